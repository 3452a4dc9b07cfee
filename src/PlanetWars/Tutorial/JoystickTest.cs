/*
 * Runs a joystick tutorial as a state machine over JoyTutorialState, fed by InputController's
 * rotation and movement events packed into one Vector4 (movement in x and y, rotation in z and w).
 * Init resets the step, hides every joystick, switches all axes off, shows the first text with the
 * rotate joystick and activates the object. Each later step switches off all axes and sets
 * couldContinue at once when its axis passes 0.5, then advances when that axis reads below 0.1.
 * After the last step ShowEndText moves the ship to a fixed pose while the joysticks blink, and
 * JoystickTestDone shows them again, reports to the TutorialManager and deactivates the object.
 */
using ElsaFen.Localization;
using PlanetWars.NewUI;
using System.Collections;
using UnityEngine;

namespace PlanetWars.Tutorial
{
    public class JoystickTest : MonoBehaviour
    {
        private TutorialManager tutorialManager;
        [SerializeField] private LocalizationText tutorialInfo;

        /// <summary>
        /// Shares its index with deviceStatesAnims in ShowInfo: 0 to 3 on entering each following
        /// step, 4 during the end movement and 5 after a tilt, so both arrays need at least six
        /// entries.
        /// </summary>
        [SerializeField] private string[] tutorial_texts;
        [SerializeField] private AnimationClip[] deviceStatesAnims;

        [SerializeField] private float endTextTime;
        /// <summary>
        /// Set directly on the qualifying reading, with no timed wait; that reading is above 0.5,
        /// so the advance always needs a later reading.
        /// </summary>
        private bool couldContinue = false;

        [SerializeField] private Transform playerShipPosition;
        [SerializeField] private Vector3 afterTutorialDesiredPosition;
        [SerializeField] private Vector3 afterTutorialDesiredRotation;
        [SerializeField] private Transform playerShipRotation;
        [SerializeField] private Animation joysAnim;
        /// <summary>
        /// Used both as a distance for the position and as degrees for the rotation in ShowEndText.
        /// </summary>
        [SerializeField] private float positionDistanceValidator;
        [SerializeField] private float lerpSpeed;

        /// <summary>
        /// Reset by Init, so running the tutorial again starts from SHOW_ROTATE_X.
        /// </summary>
        JoyTutorialState state;

        /// <summary>
        /// isMove and isRotate choose which handler may feed the state machine; rotation input is
        /// dropped once the SHOW_MOVE_X step is passed.
        /// </summary>
        private bool isMove;
        private bool isRotate;

        public void Init(TutorialManager tutorialManager)
        {
            this.tutorialManager = tutorialManager;
            InputTutorialActions.onHideAllJoys();
            state = JoyTutorialState.SHOW_ROTATE_X;
            tutorialInfo.gameObject.SetActive(true);
            isRotate = true;
            isMove = true;
            DisableAllAxis();
            // From SHOW_ROTATE_X, the zero vector shows text 0 and moves straight to
            // SHOW_ROTATE_Y.
            TutorialStateChange(Vector4.zero);
            // Activating after setup runs OnEnable if the object was inactive, which subscribes
            // the input handlers.
            gameObject.SetActive(true);
        }

        private void OnEnable()
        {
            InputController.OnRotationChange += HandleRotateChange;
            InputController.OnTransformChange += HandleTransformChange;
        }

        private void OnDisable()
        {
            InputController.OnRotationChange -= HandleRotateChange;
            InputController.OnTransformChange -= HandleTransformChange;
        }

        private void HandleRotateChange(Vector2 vec)
        {
            // Exact-zero readings pass only while couldContinue is false; once it is set, only a
            // nonzero reading below 0.1 can advance the step.
            if (vec != Vector2.zero || !couldContinue)
            {
                if (isRotate)
                {
                    Vector4 val = new Vector4(0, 0, vec.x, vec.y);
                    TutorialStateChange(val);
                }
            }
        }
        private void HandleTransformChange(Vector2 vec)
        {
            if (vec != Vector2.zero || !couldContinue)
            {
                if (isMove)
                {
                    Vector4 val = new Vector4(vec.x, vec.y, 0, 0);
                    TutorialStateChange(val);
                }
            }
        }

        private void TutorialStateChange(Vector4 vec)
        {
            switch (state)
            {
                case JoyTutorialState.SHOW_ROTATE_X:
                    InputTutorialActions.onRotateJoyShow();
                    DisableAllAxis();
                    InputTutorialActions.onChangeHorizontalState(true, true);
                    ShowInfo(0);
                    state++;
                    couldContinue = false;
                    break;

                case JoyTutorialState.SHOW_ROTATE_Y:
                    if (Mathf.Abs(vec.z) > 0.5f && !couldContinue)
                    {
                        // Every axis is switched off as soon as the tilt is seen; the advance
                        // below then enables only the next one.
                        DisableAllAxis();
                        ShowInfo(5);
                        couldContinue = true;
                    }
                    if (Mathf.Abs(vec.z) < 0.1f && couldContinue)
                    {
                        state++;
                        ShowInfo(1);
                        couldContinue = false;
                        InputTutorialActions.onChangeVerticalState(true, true);
                    }
                    break;

                case JoyTutorialState.SHOW_MOVE_X:
                    if (Mathf.Abs(vec.w) > 0.5f && !couldContinue)
                    {
                        // The move joystick is shown here, when this step's rotation reading
                        // passes 0.5.
                        InputTutorialActions.onMoveJoyShow();
                        DisableAllAxis();
                        ShowInfo(5);
                        couldContinue = true;
                    }
                    if (Mathf.Abs(vec.w) < 0.1f && couldContinue)
                    {
                        state++;
                        ShowInfo(2);
                        couldContinue = false;
                        InputTutorialActions.onChangeHorizontalState(false, true);
                        // From here only movement input drives the tutorial.
                        isRotate = false;
                        isMove = true;
                    }
                    break;

                case JoyTutorialState.SHOW_MOVE_Y:
                    if (Mathf.Abs(vec.x) > 0.5f && !couldContinue)
                    {
                        DisableAllAxis();
                        ShowInfo(5);
                        couldContinue = true;
                    }
                    if (Mathf.Abs(vec.x) < 0.1f && couldContinue)
                    {
                        state++;
                        ShowInfo(3);
                        couldContinue = false;
                        InputTutorialActions.onChangeVerticalState(false, true);
                    }
                    break;

                case JoyTutorialState.END:
                    if (Mathf.Abs(vec.y) > 0.5f && !couldContinue)
                    {
                        DisableAllAxis();
                        ShowInfo(5);
                        couldContinue = true;
                    }
                    if (Mathf.Abs(vec.y) < 0.1f && couldContinue)
                    {
                        couldContinue = false;
                        state++;
                        if (playerShipRotation.rotation.eulerAngles.y > 180)
                        {
                            afterTutorialDesiredRotation.y = 360;
                        }
                        StartCoroutine(ShowEndText());
                        StartCoroutine(JoystickBlinking());
                    }
                    break;
            }
        }

        private void ShowInfo(int order)
        {
            // The same index picks the text key and the joystick clip, which restarts on every
            // call.
            tutorialInfo.Key = tutorial_texts[order];
            joysAnim.clip = deviceStatesAnims[order];
            joysAnim.Play();
        }

        private void DisableAllAxis()
        {
            InputTutorialActions.onChangeVerticalState(true, false);
            InputTutorialActions.onChangeHorizontalState(true, false);
            InputTutorialActions.onChangeVerticalState(false, false);
            InputTutorialActions.onChangeHorizontalState(false, false);
        }
        private void EnableAllAxis()
        {
            InputTutorialActions.onChangeVerticalState(true, true);
            InputTutorialActions.onChangeHorizontalState(true, true);
            InputTutorialActions.onChangeVerticalState(false, true);
            InputTutorialActions.onChangeHorizontalState(false, true);
        }
        /// <summary>
        /// Each physics step hides the joystick animation, applies text 4 again and moves position
        /// and rotation the fraction lerpSpeed toward their targets, e.g. 0.1 takes a 10-unit gap
        /// to 9 then 8.1, so positionDistanceValidator must be above zero for the loop to end.
        /// </summary>
        IEnumerator ShowEndText()
        {
            while (true)
            {
                joysAnim.gameObject.SetActive(false);
                ShowInfo(4);
                yield return new WaitForFixedUpdate();
                playerShipPosition.position = Vector3.Lerp(playerShipPosition.position, afterTutorialDesiredPosition, lerpSpeed);
                playerShipRotation.rotation = Quaternion.Lerp(playerShipRotation.rotation, Quaternion.Euler(afterTutorialDesiredRotation), lerpSpeed);
                if (Vector3.Distance(playerShipPosition.position, afterTutorialDesiredPosition) < positionDistanceValidator)
                {
                    // Finishes only when both position and rotation (in degrees) are within
                    // positionDistanceValidator of their targets.
                    if (Quaternion.Angle(playerShipRotation.rotation, Quaternion.Euler(afterTutorialDesiredRotation)) < positionDistanceValidator)
                    {
                        JoystickTestDone();
                    }
                }
            }
        }

        private void JoystickTestDone()
        {
            StopCoroutine(JoystickBlinking());
            StopCoroutine(ShowEndText());
            // Both joysticks are shown again, since the blinking may have stopped with them
            // hidden.
            InputTutorialActions.onMoveJoyShow();
            InputTutorialActions.onRotateJoyShow();
            tutorialInfo.gameObject.SetActive(false);
            tutorialManager.OnInputModePass();
            // Deactivating stops the coroutines on this behaviour, ending ShowEndText and
            // JoystickBlinking, and OnDisable unsubscribes the input handlers; EnableAllAxis still
            // runs afterwards as a plain call.
            gameObject.SetActive(false);
            EnableAllAxis();
        }

        /// <summary>
        /// One cycle per second: all joysticks hidden for 0.5 s, then both shown for 0.5 s.
        /// </summary>
        IEnumerator JoystickBlinking()
        {
            while (true)
            {
                InputTutorialActions.onHideAllJoys();
                yield return new WaitForSeconds(0.5f);
                InputTutorialActions.onMoveJoyShow();
                InputTutorialActions.onRotateJoyShow();
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Order matters for state++; after END the value passes the last member, so no case
        /// matches and further input is ignored.
        /// </summary>
        private enum JoyTutorialState
        {
            SHOW_ROTATE_X,
            SHOW_ROTATE_Y,
            SHOW_MOVE_X,
            SHOW_MOVE_Y,
            END
        }
    }
}

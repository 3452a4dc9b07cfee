/*
 * Runs a tilt tutorial as a state machine over GyroState, fed by InputController's rotation and
 * movement events packed into one Vector4 (movement in x and y, rotation in z and w). Init must be
 * called first with the TutorialManager; it shows the first text and advances past the first step.
 * Each later step waits for its axis to pass 0.5, starts a 2-second wait that sets couldContinue,
 * and advances once that axis reads below 0.1. After the last step the gyro is calibrated, input
 * is switched off and ShowEndText moves the ship to a fixed pose while the arrows blink; reaching
 * it calls GyroTestDone, which restores input and reports back to the manager.
 */
using System.Collections;
using ElsaFen.Localization;
using PlanetWars.NewUI;
using UnityEngine;

namespace PlanetWars.Tutorial
{
    public class GyroTest : MonoBehaviour
    {
        [SerializeField] private Transform playerShipPosition;
        [SerializeField] private Vector3 afterTutorialDesiredPosition;
        [SerializeField] private Vector3 afterTutorialDesiredRotation;
        [SerializeField] private Transform playerShipRotation;
        [SerializeField] private float lerpSpeed;
        [SerializeField] private float positionDistanceValidator;

        /// <summary>
        /// Set by WaitTimeTillTrue 2 seconds after a step's tilt first passes 0.5, counted from
        /// that tilt and not from how long it is held; the step then advances on the next reading
        /// below 0.1.
        /// </summary>
        private bool couldContinue;
        private TutorialManager tutorialManager;
        /// <summary>
        /// Serialized, so the starting step comes from the inspector; from GYRO_STATE_FORWARD,
        /// Init's zero vector shows text 0 and moves straight to GYRO_STATE_LEFT.
        /// </summary>
        [SerializeField] private GyroState state;
        private GameObject text;
        [SerializeField] private AnimationClip[] deviceStatesAnims;
        /// <summary>
        /// Localization keys picked by ShowInfo: entries 0 to 3 are shown on entering each
        /// following step and entry 4 after a tilt and during the end movement, so at least five
        /// are needed.
        /// </summary>
        [SerializeField] private string[] deviceStateTexts;
        [SerializeField] private float tiltValue;
        [SerializeField] private LocalizationText gyroTutText;
        [SerializeField] private Animation gyroAnimation;
        [SerializeField] private UnityEngine.UI.Image gyroImage;

        /// <summary>
        /// isMove and isRotate choose which input handler may feed the state machine; rotation is
        /// shut off once the side step is passed.
        /// </summary>
        private bool isMove;
        private bool isRotate;

        public void Init(TutorialManager tutorialManager)
        {
            this.tutorialManager = tutorialManager;
            isRotate = true;
            isMove = true;
            TutorialStateChange(Vector4.zero);
            gyroTutText.gameObject.SetActive(true);
            // Both arrow groups start hidden; the side arrows return after the side step and the
            // forward and backward arrows after the straight step.
            InputTutorialActions.onSideArrowStateChange(false);
            InputTutorialActions.onForwardBackwardArrowsStateChanged(false);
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
            // Exact-zero readings pass only while couldContinue is false; once it is set, only
            // nonzero readings reach the state machine, so a step advances on a small but nonzero
            // value below 0.1.
            if (vec != Vector2.zero || !couldContinue)
            {
                if (isRotate)
                {
                    // Rotation occupies z and w so each step can test its own axis in one vector.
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
                case GyroState.GYRO_STATE_FORWARD:
                    ShowInfo(0);
                    gyroAnimation.Play("Gui_GyroTutorLeft");
                    // Advancing with ++ depends on the enum's declaration order.
                    state++;
                    couldContinue = false;
                    break;

                case GyroState.GYRO_STATE_LEFT:
                    if (Mathf.Abs(vec.z) > 0.5f && !couldContinue)
                    {
                        gyroAnimation.Stop();
                        gyroImage.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                        ShowInfo(4);
                        // Every qualifying reading before couldContinue is set starts another
                        // wait.
                        StartCoroutine(WaitTimeTillTrue());
                    }
                    if (Mathf.Abs(vec.z) < 0.1f && couldContinue)
                    {
                        state++;
                        ShowInfo(1);
                        gyroAnimation.Play("Gui_GyroTutorForward");
                        couldContinue = false;
                    }
                    break;

                case GyroState.GYRO_STATE_MOVE_SIDE:
                    if (Mathf.Abs(vec.w) > 0.5f && !couldContinue)
                    {
                        gyroAnimation.Stop();
                        gyroImage.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                        ShowInfo(4);
                        StartCoroutine(WaitTimeTillTrue());
                    }
                    if (Mathf.Abs(vec.w) < 0.1f && couldContinue)
                    {
                        gyroAnimation.Stop();
                        gyroImage.gameObject.SetActive(false);
                        state++;
                        ShowInfo(2);
                        couldContinue = false;
                        // From here only movement input drives the tutorial, and the side arrows
                        // are turned back on.
                        isRotate = false;
                        isMove = true;
                        InputTutorialActions.onSideArrowStateChange(true);
                    }
                    break;

                case GyroState.GYRO_STATE_MOVE_STRAIGHT:
                    if (Mathf.Abs(vec.x) > 0.5f && !couldContinue)
                    {
                        ShowInfo(4);
                        StartCoroutine(WaitTimeTillTrue());
                    }
                    if (Mathf.Abs(vec.x) < 0.1f && couldContinue)
                    {
                        state++;
                        ShowInfo(3);
                        couldContinue = false;
                        InputTutorialActions.onForwardBackwardArrowsStateChanged(true);
                    }
                    break;

                case GyroState.GYRO_STATE_END:
                    if (Mathf.Abs(vec.y) > 0.5f && !couldContinue)
                    {
                        ShowInfo(4);
                        StartCoroutine(WaitTimeTillTrue());
                    }
                    if (Mathf.Abs(vec.y) < 0.1f && couldContinue)
                    {
                        // Input is switched off here and back on in GyroTestDone, spanning the
                        // scripted return in ShowEndText.
                        GyroscopeSettings.calibrateGyro.Invoke();
                        InputController.onInputStateChange(false);
                        couldContinue = false;
                        state++;
                        // Euler angles read from a rotation lie between 0 and 360, so for a yaw
                        // above 180 the target yaw becomes 360: a ship at 350 lerps 10 degrees up
                        // to 360, which equals 0, instead of 350 degrees down if the target were
                        // 0.
                        if (playerShipRotation.rotation.eulerAngles.y > 180)
                        {
                            afterTutorialDesiredRotation.y = 360;
                        }
                        StartCoroutine(ShowEndText());
                        StartCoroutine(ArrowsBlinking());
                    }
                    break;
            }
        }

        /// <summary>
        /// A wait that ends after its step has passed leaves the next step alone.
        /// </summary>
        IEnumerator WaitTimeTillTrue()
        {
            GyroState waitingState = state;
            yield return new WaitForSeconds(2);
            if (state == waitingState)
            {
                couldContinue = true;
            }
        }

        private void ShowInfo(int order)
        {
            // The index must be within deviceStateTexts; setting Key swaps the shown text.
            gyroTutText.Key = deviceStateTexts[order];
        }

        private void GyroTestDone()
        {
            StopCoroutine(ArrowsBlinking());
            StopCoroutine(ShowEndText());
            // Both arrow groups are turned on here, since the blinking may have stopped with them
            // hidden.
            InputTutorialActions.onSideArrowStateChange(true);
            InputTutorialActions.onForwardBackwardArrowsStateChanged(true);
            gyroTutText.gameObject.SetActive(false);
            InputController.onInputStateChange(true);
            tutorialManager.OnInputModePass();
            // Deactivating the GameObject stops the coroutines still running on this behaviour,
            // ending ShowEndText and ArrowsBlinking, and OnDisable unsubscribes the input
            // handlers.
            gameObject.SetActive(false);
        }
        /// <summary>
        /// On each physics step the ship covers the fraction lerpSpeed of its remaining distance,
        /// e.g. 0.1 takes a 10-unit gap to 9 then 8.1, so positionDistanceValidator must be above
        /// zero for the loop to end.
        /// </summary>
        IEnumerator ShowEndText()
        {
            while (true)
            {
                ShowInfo(4);
                yield return new WaitForFixedUpdate();
                playerShipPosition.position = Vector3.Lerp(playerShipPosition.position, afterTutorialDesiredPosition, lerpSpeed);
                playerShipRotation.rotation = Quaternion.Euler(playerShipRotation.rotation.eulerAngles.x, playerShipRotation.rotation.eulerAngles.y, 0);
                // After roll is zeroed, Vector2.Lerp blends only pitch and yaw, and converting
                // back gives a roll of 0.
                playerShipRotation.rotation = Quaternion.Euler(Vector2.Lerp(playerShipRotation.rotation.eulerAngles, afterTutorialDesiredRotation, lerpSpeed));
                if (Vector3.Distance(playerShipPosition.position, afterTutorialDesiredPosition) < positionDistanceValidator)
                {
                    // Rotation snaps to its target once the position is close; the rotation itself
                    // is not checked.
                    playerShipRotation.rotation = Quaternion.Euler(afterTutorialDesiredRotation);
                    GyroTestDone();
                }
            }
        }

        /// <summary>
        /// One cycle per second: both arrow groups off for 0.5 s, then on for 0.5 s, until the
        /// object is deactivated.
        /// </summary>
        IEnumerator ArrowsBlinking()
        {
            while (true)
            {
                InputTutorialActions.onSideArrowStateChange(false);
                InputTutorialActions.onForwardBackwardArrowsStateChanged(false);
                yield return new WaitForSeconds(0.5f);
                InputTutorialActions.onSideArrowStateChange(true);
                InputTutorialActions.onForwardBackwardArrowsStateChanged(true);
                yield return new WaitForSeconds(0.5f);
            }
        }
        /// <summary>
        /// The order matters for state++; after GYRO_STATE_END the value moves past the last
        /// member, so no case matches and further input is ignored.
        /// </summary>
        private enum GyroState
        {
            GYRO_STATE_FORWARD,
            GYRO_STATE_LEFT,
            GYRO_STATE_MOVE_SIDE,
            GYRO_STATE_MOVE_STRAIGHT,
            GYRO_STATE_END
        }
    }
}

/*
 * Plays an intro as a sequence of IntroFrame scenes. Start shows frame 0, and each tap while idle
 * plays the fade, swaps frames at the fade's midpoint, and types the new frame's localized text
 * one character at a time. A tap while typing fills in the whole text and jumps the frame's
 * animations to their end. The State field decides what a tap does, and the Image's raycastTarget
 * is switched on for each frame and set to the frame's tapToContinue once its text is complete.
 * Moving past the last frame invokes OnIntroEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Localization;
using UnityEngine.Events;
using System.Collections;

namespace PlanetWars.GUI
{
    [System.Serializable]
    public class IntroFrame : MonoBehaviour
    {
        [Header("UI")]
        public string descriptionKey;

        /// <summary>
        /// Each entry needs a clip assigned, since EndAnimations looks up its state by
        /// anim.clip.name when a tap skips the typing.
        /// </summary>
        public Animation[] animations;

        [Header("Camera")]
        public AnimationClip cameraAnimationClip;
        /// <summary>
        /// When true, SetupCamera places the camera at position and at rotation read as Euler
        /// degrees, before any camera clip starts.
        /// </summary>
        public bool overwriteCameraTransfrom;
        public Vector3 position;
        public Vector3 rotation;

        public bool tapToContinue = true;

        /// <summary>
        /// The clip is also registered under its own name so that HidePreviousFrame can remove it
        /// by that name when the frame is left.
        /// </summary>
        public void SetupCamera(Camera mainCamera, Animation cameraAnimation)
        {
            if (overwriteCameraTransfrom)
            {
                mainCamera.transform.position = position;
                mainCamera.transform.rotation = Quaternion.Euler(rotation);
            }
            if (cameraAnimationClip != null && cameraAnimation != null)
            {
                cameraAnimation.Stop();
                cameraAnimation.clip = cameraAnimationClip;
                cameraAnimation.AddClip(cameraAnimationClip, cameraAnimationClip.name);
                cameraAnimation.Play();
            }
        }
    }
    public class IntroPlayer : MonoBehaviour
    {
        [SerializeField]
        UnityEvent OnIntroEnd;

        /// <summary>
        /// Idle lets a tap advance, Printing lets a tap finish the text, and taps during Fade or
        /// Finished are ignored.
        /// </summary>
        enum State
        {
            Idle,
            Fade,
            Printing,
            Finished
        }

        State state;

        /// <summary>
        /// Starts at -1, so with an empty frames array the first advance computes next = 0, which
        /// is not below the length, and goes straight to EndOfIntro.
        /// </summary>
        int currentFrameIndex = -1;

        [SerializeField] Text text;

        [SerializeField] Camera mainCamera;

        [SerializeField] Animation fade;

        Animation cameraAnimation;

        Button button;
        Image image;

        [Header("Settings")]
        [SerializeField] private float nextCharShowSpeed;


        [SerializeField] IntroFrame[] frames;
        /// <summary>
        /// Indexed in step with frames, so it needs at least as many entries; null entries are
        /// skipped when frames are shown or hidden.
        /// </summary>
        [SerializeField] GameObject[] gameObjects;

        /// <summary>
        /// Half the fade clip's length, e.g. 0.5 seconds for a 1-second fade; both the frame swap
        /// and the start of typing wait this long, so both happen at the fade's midpoint.
        /// </summary>
        float fadeAnimHalfTime;

        IntroFrame currentFrame;

        // Use this for initialization
        void Start()
        {
            // Requires a Button and an Image on this object and a fade Animation with a clip;
            // cameraAnimation may be null, and camera clips are then skipped.
            button = GetComponent<Button>();
            image = GetComponent<Image>();
            if (!mainCamera)
            {
                mainCamera = Camera.main;
            }
            cameraAnimation = mainCamera.GetComponent<Animation>();
            button.onClick.AddListener(OnClick);
            fadeAnimHalfTime = fade.clip.length / 2;
            if (frames.Length > 0)
            {
                PlayFrame(0);
            }
        }

        private void OnDestroy()
        {
            button.onClick.RemoveListener(OnClick);
        }

        void OnClick()
        {
            if (state == State.Idle)
            {
                ShowNextFrame();
            }
            else if (state == State.Printing)
            {
                SpeedUp();
            }
        }

        private void PlayFrame(int index)
        {
            // Re-enabled for every frame so a tap during typing can reach OnClick, whatever the
            // previous frame's tapToContinue was.
            image.raycastTarget = true;
            // Taps wait for the text, as during the fade, so only one frame prints at a time.
            state = State.Fade;
            currentFrameIndex = index;
            currentFrame = frames[index];
            currentFrame.gameObject.SetActive(true);
            if (gameObjects[currentFrameIndex] != null)
            {
                gameObjects[currentFrameIndex].SetActive(true);
            }

            currentFrame.SetupCamera(mainCamera, cameraAnimation);
            StartCoroutine(PrintText(frames[currentFrameIndex].descriptionKey));
        }

        void HidePreviousFrame(int index)
        {
            if (index < frames.Length)
            {
                if (frames[index].cameraAnimationClip != null && cameraAnimation != null)
                {
                    cameraAnimation.RemoveClip(frames[index].cameraAnimationClip.name);
                }

                frames[index].gameObject.SetActive(false);
                if(gameObjects[index] != null) {
                    gameObjects[index].SetActive(false);
                }
            }
        }

        void SpeedUp()
        {
            // Halts PrintText before the full text is written, so the typing loop cannot keep
            // appending characters onto it.
            StopAllCoroutines();
            IntroFrame currentFrame = frames[currentFrameIndex];
            text.text = LocalizationSystem.GetText(currentFrame.descriptionKey);
            EndAnimations(currentFrame);
            image.raycastTarget = currentFrame.tapToContinue;
            state = State.Idle;
        }

        void EndAnimations(IntroFrame currentFrame)
        {
            foreach (Animation anim in currentFrame.animations)
            {
                // A normalized time of 1 jumps each clip to its final pose.
                anim[anim.clip.name].normalizedTime = 1;
            }
        }

        public void ShowNextFrame()
        {
            StartCoroutine(LoadNextFrame());
        }

        IEnumerator LoadNextFrame()
        {
            int next = currentFrameIndex + 1;
            if (next < frames.Length)
            {
                fade.Play();
                state = State.Fade;
                // Real-time waits keep the fade and typing timing independent of Time.timeScale.
                yield return new WaitForSecondsRealtime(fadeAnimHalfTime);
                // PlayFrame sets the state to Fade again, so taps stay ignored until typing
                // begins.
                HidePreviousFrame(currentFrameIndex);
                PlayFrame(next);
            }
            else
            {
                EndOfIntro();
            }
        }

        IEnumerator PrintText(string descriptionKey)
        {
            yield return new WaitForSecondsRealtime(fadeAnimHalfTime);
            state = State.Printing;
            string fullText = LocalizationSystem.GetText(descriptionKey);
            text.text = string.Empty;
            // One character is appended per nextCharShowSpeed seconds, e.g. a 20-character text at
            // 0.05 takes about 1 second after the half-fade wait.
            for (int i = 0; i < fullText.Length; i++)
            {
                text.text += fullText[i];
                yield return new WaitForSecondsRealtime(nextCharShowSpeed);
            }

            state = State.Idle;
            // When the frame's tapToContinue is false, the image stops catching raycasts, so taps
            // on it no longer advance the intro.
            image.raycastTarget = currentFrame.tapToContinue;
        }

        void EndOfIntro()
        {
            // Finished makes later taps do nothing.
            state = State.Finished;
            OnIntroEnd.Invoke();
        }
    }
}

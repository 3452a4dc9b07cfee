/*
 * Additive loading-screen scene that moves the game from one scene to another. LoadScene or
 * LoadSceneNow stores the request in static fields and adds the loading-screen scene, and the new
 * instance reads those statics in Start. On the full path, FadeIn fades the overlay images in and
 * slides the canvas. The LoadScene coroutine then unloads the old active scene, loads the target
 * additively and makes it active. It then fades out at once or waits for a tap, depending on
 * waitForFeedback. LoadSceneNow only plays the slide-in, with no scene swap. FadeOut ends by
 * unloading the loading scene itself.
 */
using System;
using System.Collections;
using Facebook.Unity;
using ElsaFen.Data;
using PlanetWars.Data;
using PlanetWars.Data.Dialogs;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlanetWars.GUI;
using UnityEngine.UI;
using PlanetWars.Data.Tips;
using ElsaFen.Ads;
using ElsaFen.Localization;

namespace PlanetWars.LoadingScreen
{
    public class LoadingScreen : MonoBehaviour {
        /// <summary>
        /// Start with empty handlers so invoking them never hits null. OnSceneUnloaded fires once
        /// the old scene is gone. OnSceneLoaded fires after the new scene is in, on the error path
        /// too, and at the end of DummyLoadScene.
        /// </summary>
        public static event Action OnSceneLoaded = () => { };
        public static event Action OnSceneUnloaded = () => { };

        /// <summary>
        /// A plain static delegate rather than an event, so any code can invoke it. Each enabled
        /// loading screen responds by showing the continue button.
        /// </summary>
        public static Action OnSceneIsReady = () => { };
        /// <summary>
        /// Name of the scene that was active when LoadScene was called; LoadSceneNow leaves it
        /// unchanged.
        /// </summary>
        public static string lastLevel;

        /// <summary>
        /// Seconds each fade takes, measured in unscaled time so fades still run while the game is
        /// paused.
        /// </summary>
        public float fadeTime;
        public Camera camera;
        public AudioListener audioListener;
        /// <summary>
        /// Number of frames DummyLoadScene waits before its slide-in.
        /// </summary>
        public int fadeInDelayInFrames = 20;

        [SerializeField]
        Animator canvasAnimation;
        /// <summary>
        /// Only the clip lengths are read here: entry 1 is waited after SlideIn and entry 2 after
        /// SlideOut, so the array needs at least three clips.
        /// </summary>
        [SerializeField]
        AnimationClip[] animations;
        public Image[] fadeImage;
        /// <summary>
        /// Colors each fade image has in the scene, captured in Awake and matched to fadeImage by
        /// index; both fades run between these colors and clear.
        /// </summary>
        Color[] defaultColors;

        public ScrollRect scroll;
        public LocalizationText missionDescription;

        [SerializeField] GameObject tapToContinue;
        [SerializeField] GameObject loadingText;
        [SerializeField] GameObject touchPanel;

        /// <summary>
        /// Static so callers can store the request before a loading-screen instance exists. There
        /// is only one slot, so a second call before the first finishes overwrites it.
        /// </summary>
        static string sceneToLoad;
        static bool loadedImmediately;
        static bool shouldUnPause;
        /// <summary>
        /// Holds the unload operation first, then the load operation.
        /// </summary>
        AsyncOperation async;

        static SceneType sceneType;

        public static void LoadScene(string sceneName, bool waitForFeedback, SceneType sceneType)
        {
            lastLevel = SceneManager.GetActiveScene().name;
            LoadingScreen.waitForFeedback = waitForFeedback;
            loadedImmediately = false;
            sceneToLoad = sceneName;
            // SceneManager.LoadScene takes effect in the next frame, so the statics assigned after
            // this call are in place when the new instance's Start runs.
            SceneManager.LoadScene("SCENES/LoadingScreen", LoadSceneMode.Additive);

            //Unpause the game if we load a menu, for example back to main menu from inside the game
            shouldUnPause = sceneName.Equals("MainMenu");

            LoadingScreen.sceneType = sceneType;
        }

        public static void LoadSceneNow(bool waitForFeedback, SceneType sceneType)
        {
            LoadingScreen.waitForFeedback = waitForFeedback;
            loadedImmediately = true;
            // sceneToLoad is not set here, because this path only shows the overlay and never
            // swaps scenes.
            SceneManager.LoadScene("SCENES/LoadingScreen", LoadSceneMode.Additive);

            LoadingScreen.sceneType = sceneType;
        }

        void Awake()
        {
            defaultColors = new Color[fadeImage.Length];
            for (int i = 0; i < fadeImage.Length; ++i)
            {
                defaultColors[i] = fadeImage[i].color;
            }
        }

        void OnEnable()
        {
            // Subscribed only while enabled, so a disabled or unloaded screen stops reacting to
            // OnSceneIsReady.
            OnSceneIsReady += HandleOnSceneIsReady;
        }

        void OnDisable()
        {
            OnSceneIsReady -= HandleOnSceneIsReady;
        }

        private void Start()
        {
            SoundSystem.Play2DOneShot(SoundId.ShowLoadingScreen);

            if (missionDescription != null)
            {
                // The key is chosen once, at start.
                missionDescription.Key = GetDescriptionKey;
            }

            if (!loadedImmediately)
            {
                StartCoroutine(FadeIn());
            }
            else
            {
                // Without feedback the button appears after 0.5 s on its own; with feedback, only
                // OnSceneIsReady shows it. On this path FadeOut runs only from the button.
                if (!waitForFeedback)
                {
                    StartCoroutine(ShowContinueButton());
                }
                StartCoroutine(DummyLoadScene());
            }

            // Normalized (1, 1) is the right edge horizontally and the top edge vertically.
            scroll.normalizedPosition = new Vector2(1f, 1f);
        }

        IEnumerator ShowContinueButton()
        {
            // Real-time wait, unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(0.5f);
            tapToContinue.SetActive(true);
            touchPanel.SetActive(true);
            loadingText.SetActive(false);
        }

        string GetDescriptionKey
        {
            get
            {
                // Mission text is used only when a mission is set and the target is a level. Every
                // other case falls back to a tip, which is null when no tips asset is returned.
                if (RefsCenter.CurrentMission != null 
                    && sceneType == SceneType.SCENE_TYPE_LEVEL)
                {
                    return RefsCenter.CurrentMission.missionDescription;
                }

                return GetRandomTip;
            }
        }

        string GetRandomTip
        {
            get
            {
                if (DataCenter.tipsData.Get == null)
                {
                    return null;
                }

                // Range with int bounds excludes the maximum, so with 3 tips the index is 0, 1 or
                // 2.
                int random = UnityEngine.Random.Range(0, DataCenter.tipsData.Get.tips.Count);
                return DataCenter.tipsData.Get.tips[random];
            }
        }

        public void OnContinueButtonClick()
        {
            // Called by the continue button and, when no feedback is needed, directly by
            // OnFadeInFinished.
            StartCoroutine(FadeOut());
            touchPanel.SetActive(false);
            tapToContinue.SetActive(false);
        }

        void HandleOnSceneIsReady()
        {
            StartCoroutine(ShowContinueButton());
        }

        IEnumerator FadeIn()
        {
            // The active scene is still the one being left, so these camera poses apply when
            // leaving Intro or Deris_tutorial.
            if (SceneManager.GetActiveScene().name == "Intro")
            {
                camera.transform.position = new Vector3(-102f, 57f, 269f);
                camera.transform.rotation = Quaternion.Euler(25.552f, 317.908f, 4.836f);
                camera.fieldOfView = 45f;
            }
            if (SceneManager.GetActiveScene().name == "Deris_tutorial")
            {
                camera.transform.position = new Vector3(625, 142.2f, 2606);
                camera.transform.rotation = Quaternion.Euler(11.418f, -12.675f, -0.003f);
                camera.fieldOfView = 50f;
            }

            float currentTime = 0f;
            // The do-while sets the colors before its first yield, so the first drawn frame is
            // already part of the fade. Color.Lerp clamps t, so with fadeTime 0.5 a last step at
            // 0.52 s gives t = 1.04, clamped to 1, and lands exactly on the stored color.
            do
            {
                currentTime += Time.unscaledDeltaTime;
                for (int i = 0; i < fadeImage.Length; i++)
                {
                    fadeImage[i].color = Color.Lerp(Color.clear, defaultColors[i], currentTime / fadeTime);
                }
                yield return null;
            }
            while (currentTime < fadeTime);

            canvasAnimation.SetTrigger("SlideIn");

            yield return new WaitForSecondsRealtime(animations[1].length);

            loadingText.SetActive(true);

            StartCoroutine(LoadScene());
        }

        IEnumerator LoadScene()
        {
            // Unpauses only when the target is MainMenu, and only if a LevelManager instance
            // exists.
            if (shouldUnPause && LevelManager.Instance)
            {
                LevelManager.Instance.UnPause();
            }

            GC.Collect();
            error = false;
            // Stays false for the whole load; FadeOut sets it back only when waitForFeedback is
            // true.
            GameBehaviour.gameStarted = false;
            // Unloads the scene that was active when loading began. UnloadSceneAsync returns null
            // when the scene cannot be unloaded, which sets error.
            async = SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);

            // Enabled only while scenes swap, and disabled again once the new scene is active.
            audioListener.enabled = true;

            while (true)
            {
                // Polls once per frame until the operation reports done.
                yield return new WaitForEndOfFrame();
                if (async != null && !async.isDone)
                {
                    continue;
                }

                if (async == null)
                {
                    error = true;
                    Debug.LogError("Null in UnloadSceneAsync " + SceneManager.GetActiveScene().name);
                }
                break;
            }

            OnSceneUnloaded();

            // Fixed one-second real-time pause between unloading and loading.
            yield return new WaitForSecondsRealtime(1f);

            if (error)
            {
                // Fallback load in single mode, which replaces every loaded scene, this loading
                // screen included. No fade-out or continue button follows.
                SceneManager.LoadScene(sceneToLoad);
            }
            else 
            {
                async = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);

                while (true)
                {
                    yield return new WaitForEndOfFrame();
                    if (async != null && !async.isDone)
                    {
                        continue;
                    }

                    if (async == null)
                    {
                        Debug.LogError("Null in LoadSceneAsync " + SceneManager.GetActiveScene().name);
                    }
                    break;
                }

                // Additive loads leave the active scene unchanged, so the new scene has to be made
                // active here.
                SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneToLoad));

                audioListener.enabled = false;
            }

            // On the normal path the active scene is now the target, so these poses apply when
            // entering Intro or Deris_tutorial.
            if (SceneManager.GetActiveScene().name == "Intro")
            {
                camera.transform.position = new Vector3(313f, 220f, -3234f);
                camera.transform.rotation = Quaternion.Euler(38.50798f, 220.015f, 0.000001091054f);
                camera.fieldOfView = 45f;
            }
            if (SceneManager.GetActiveScene().name == "Deris_tutorial")
            {
                camera.transform.position = new Vector3(423.6398f, 95.99001f, -3544.928f);
                camera.transform.rotation = Quaternion.Euler(26.097f, 0.591f, 0.000f);
                camera.fieldOfView = 50f;
            }

            if (!error)
            {
                StartCoroutine(OnFadeInFinished());
            }

            OnSceneLoaded();
        }

        IEnumerator DummyLoadScene()
        {
            // Counts end-of-frame waits, so with the default of 20 the slide-in starts about 20
            // frames after Start.
            int startFrame = 0;
            while (startFrame < fadeInDelayInFrames)
            {
                yield return new WaitForEndOfFrame();
                startFrame++;
            }

            canvasAnimation.SetTrigger("SlideIn");

            yield return new WaitForSecondsRealtime(animations[1].length);

            // No scene changes on this path, but listeners still receive OnSceneLoaded.
            OnSceneLoaded();
        }

        IEnumerator OnFadeInFinished()
        {
            // With feedback the player must tap. Without it the fade-out starts right away and the
            // loading text is hidden.
            if (waitForFeedback)
            {
                StartCoroutine(ShowContinueButton());
            }
            else
            {
                OnContinueButtonClick();
                loadingText.SetActive(false);
            }
            yield return null;
        }

        IEnumerator FadeOut()
        {
            camera.enabled = false;

            // The game-start signal is sent here only when the player had to tap to continue.
            if (waitForFeedback)
            {
                GameBehaviour.gameStarted = true;
                GameBehaviour.OnSceneReady();
            }

            yield return new WaitForEndOfFrame();
            canvasAnimation.SetTrigger("SlideOut");

            yield return new WaitForSecondsRealtime(animations[2].length);

            float currentTime = 0f;
            do
            {
                currentTime += Time.unscaledDeltaTime;
                for (int i = 0; i < fadeImage.Length; i++)
                {
                    fadeImage[i].color = Color.Lerp(defaultColors[i], Color.clear, currentTime / fadeTime);
                }
                yield return new WaitForEndOfFrame();
            }
            while (currentTime < fadeTime);

            SoundSystem.Play2DSound(SoundId.HideLoadingScreen);

            // Unloading its own scene destroys this object, so nothing may follow this call.
            SceneManager.UnloadSceneAsync("SCENES/LoadingScreen");
        }

        /// <summary>
        /// Static like the other request fields, so callers can set it before an instance exists.
        /// It is read by Start, OnFadeInFinished and FadeOut.
        /// </summary>
        static bool waitForFeedback;
        /// <summary>
        /// Per-instance flag, reset at the start of each LoadScene run and set when the unload
        /// returns no operation.
        /// </summary>
        bool error;
    }
}

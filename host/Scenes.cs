using System;
using System.Linq;
using ElsaFen.UI;
using System.Reflection;
using PlanetWars.Data;
using PlanetWars.GUI;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ElsaFen.Localization;

namespace Host
{
    /// <summary>
    /// Does the part of the engine's scene files, which are not written: when the code loads a scene
    /// by name, fills it with the objects that scene holds.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.sceneLoaded -= Fill;
            SceneManager.sceneLoaded += Fill;
        }

        static void Fill(Scene scene, LoadSceneMode mode)
        {
            Console.WriteLine("[host] scene loaded: " + scene.name + " (" + mode + ")");
            switch (scene.name)
            {
                case "TitleScreen":
                    FillTitleScreen();
                    break;
                case "LoadingScreen":
                    FillLoadingScreen();
                    break;
                case "MainMenu":
                    FromFile("MainMenu");
                    break;
                case "Intro":
                    // The menu scene, opening on the intro instead of the main panel.
                    FromFile("MainMenu");
                    Object.FindObjectOfType<PanelSwitcher>().startPanel = PanelType.IntroPanel;
                    break;
                case "Credits":
                    FillCredits();
                    break;
                default:
                    FillLevel(scene.name);
                    break;
            }
        }

        static void FillTitleScreen()
        {
            NewObject("Main Camera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
            TitleScreen title = NewObject("TitleScreen", typeof(ResetData), typeof(ElsaFen.Ads.AdsInitializer)).AddComponent<TitleScreen>();
            Button tap = NewObject("TapToStart", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            tap.onClick.AddListener(title.LoadIntro);
        }

        /// <summary>
        /// Nothing in the code reads the credits: a camera, and a way back to the menu through the
        /// loading overlay, as the settings panel came.
        /// </summary>
        static void FillCredits()
        {
            NewObject("Main Camera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
            Button back = NewObject("Back", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            back.onClick.AddListener(() => PlanetWars.LoadingScreen.LoadingScreen.LoadScene("MainMenu", false, PlanetWars.LoadingScreen.SceneType.SCENE_TYPE_MENU));
        }

        static void FillLoadingScreen()
        {
            // Built inactive, so the serialized fields are set before Awake, as a scene file does.
            GameObject root = new GameObject("LoadingScreen");
            root.SetActive(false);
            PlanetWars.LoadingScreen.LoadingScreen overlay = root.AddComponent<PlanetWars.LoadingScreen.LoadingScreen>();
            overlay.fadeTime = 0.5f;
            overlay.camera = Child(root, "Camera", typeof(Camera)).GetComponent<Camera>();
            overlay.audioListener = overlay.camera.gameObject.AddComponent<AudioListener>();
            overlay.audioListener.enabled = false;
            GameObject canvas = Child(root, "Canvas", typeof(Canvas), typeof(Animator));
            overlay.fadeImage = new[] { Child(canvas, "Fade", typeof(Image)).GetComponent<Image>() };
            overlay.scroll = Child(canvas, "Description", typeof(ScrollRect)).GetComponent<ScrollRect>();
            overlay.missionDescription = Child(overlay.scroll.gameObject, "Text", typeof(Text), typeof(LocalizationText)).GetComponent<LocalizationText>();
            Set(overlay, "canvasAnimation", canvas.GetComponent<Animator>());
            Set(overlay, "animations", new[] { new AnimationClip(), new AnimationClip(), new AnimationClip() });
            Set(overlay, "tapToContinue", Child(canvas, "TapToContinue").SetActiveAnd(false));
            Set(overlay, "loadingText", Child(canvas, "LoadingText").SetActiveAnd(false));
            GameObject touchPanel = Child(canvas, "TouchPanel", typeof(Image), typeof(Button));
            touchPanel.GetComponent<Button>().onClick.AddListener(overlay.OnContinueButtonClick);
            Set(overlay, "touchPanel", touchPanel.SetActiveAnd(false));
            root.SetActive(true);
        }

        /// <summary>
        /// A level: the rig that all levels share (host/Scenes/Level), what this level adds
        /// (host/Scenes/{name}, when there is one), the mission's dialog and objectives group, or
        /// in an arena's scene the arenas' dialog and group (OBJECTIVES/Arena: the arena objective
        /// and its waves). A level that holds its own ship spawns none.
        /// </summary>
        static void FillLevel(string name)
        {
            FromFile("Level");
            if (Resources.Load("Scenes/" + name) != null)
                FromFile(name);
            LevelManager.Instance.spawnPlane = !Object.FindObjectOfType<PlayerShip>();
            Dialog dialog;
            ObjectivesGroup group;
            if (DataCenter.arenasDatabase.Get.arenas.Exists(a => a.arenaScene == name))
            {
                dialog = Resources.Load<Dialog>("OBJECTIVES/Arena/Arena_dialog");
                group = Resources.Load<ObjectivesGroup>("OBJECTIVES/Arena/Arena_objectives");
            }
            else if (RefsCenter.CurrentMission != null)
            {
                dialog = RefsCenter.CurrentMission.dialog;
                group = RefsCenter.CurrentMission.objectivesGroup;
            }
            else
                return;
            Object.FindObjectOfType<DialogManager>().dialog = dialog;
            if (group != null)
            {
                ObjectiveManager manager = ObjectiveManager.Instance;
                manager.currentObjectivesGroup = Object.Instantiate(group, manager.transform);
                manager.currentObjectivesGroup.name = group.name;
            }
        }

        /// <summary>
        /// A scene kept as one file in the prefab format (host/Scenes), whose root is inactive: its
        /// top objects become the scene's roots and wake up there.
        /// </summary>
        static void FromFile(string name)
        {
            GameObject file = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + name));
            foreach (Transform root in file.transform.Cast<Transform>().ToList())
                root.SetParent(null, false);
            Object.DestroyImmediate(file);
        }

        public static GameObject NewObject(string name, params Type[] components)
        {
            return new GameObject(name, components);
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        static GameObject SetActiveAnd(this GameObject go, bool active)
        {
            go.SetActive(active);
            return go;
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}

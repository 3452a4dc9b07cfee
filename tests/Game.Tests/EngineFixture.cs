using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from an empty engine, with its own folder for the save file and PlayerPrefs.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string dataPath;

        protected EngineTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            NewStart();
        }

        /// <summary>
        /// A new start of the app, on the same data folder.
        /// </summary>
        protected static void NewStart()
        {
            Engine.Reset();
            ElsaFen.Serialization.SerializationSystem.SetData(null);
            Host.Scenes.Register();
            // Static state that outlives Engine.Reset: each test is a new start of the app.
            ElsaFen.UI.PanelSwitcher.panelsHistory.Clear();
            typeof(PlanetWars.GameCore.Energy.EnergyController).GetField("exist", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            StandIns.ServiceStandIns.Reset();
            PlanetWars.GUI.WorkshopPanel.shipIndex = 0;
            typeof(RefsCenter).GetField("loadedMissionIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -1);
        }

        /// <summary>
        /// The player's hands: the start's commands, one a line.
        /// </summary>
        protected static void Do(params string[] commands)
        {
            foreach (string command in commands)
                Host.Program.Run(command);
        }

        /// <summary>
        /// Opens the title screen and taps through to the intro (a new player) or the main menu
        /// (a player who has done both tutorials).
        /// </summary>
        protected static void StartGame(bool newPlayer)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
            if (!newPlayer)
                PlayerData.Data.tutorialCompleted = PlayerData.Data.menuTutorialCompleted = 1;
            Do("tap TapToStart", "run 8");
        }

        protected static string TextOf(string name, int nth = 1)
        {
            return Host.Program.Find(name, true, nth.ToString()).GetComponent<UnityEngine.UI.Text>().text;
        }

        protected static bool Shown(string name)
        {
            return Host.Program.Find(name, false).activeInHierarchy;
        }

        protected static bool Interactable(string name)
        {
            return Host.Program.Find(name, true).GetComponent<UnityEngine.UI.Selectable>().IsInteractable();
        }

        /// <summary>
        /// A new player's start, through the intro's frames.
        /// </summary>
        protected static void PlayIntro()
        {
            StartGame(true);
            for (int frame = 0; frame < 3; frame++)
                Do("tap IntroPlayer", "run 2", "tap IntroPlayer", "run 1");
            Do("tap IntroPlayer", "run 1");
        }

        /// <summary>
        /// A mission's level loaded as the missions panel's Play loads it (the saved ship), past
        /// the loading overlay and the calibration panel.
        /// </summary>
        protected static void LoadMission(int planet, int mission, int inputMode = 2)
        {
            PlayerData.Data.inputMode = inputMode;
            GameManager.selectedShipPrefab = null;
            RefsCenter.CurrentPlanetIndex = planet;
            RefsCenter.CurrentMissionIndex = mission;
            PlanetWars.LoadingScreen.LoadingScreen.LoadScene(RefsCenter.CurrentMission.missionScene, true, PlanetWars.LoadingScreen.SceneType.SCENE_TYPE_LEVEL);
            Do("mouse 960 540", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
        }

        public void Dispose()
        {
            Engine.Reset();
        }
    }
}

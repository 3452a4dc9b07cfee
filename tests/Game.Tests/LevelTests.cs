/*
 * Plays levels through the engine's text commands (tap, run, key, mouse, tilt, drag, hold,
 * release) and checks the active scene, time scale, ship position and which UI objects are shown.
 * Most tests call StartGame(false), which marks both tutorials done and ends on the main menu,
 * then EnterLevel, which leaves the level paused on its calibration panel until the test taps
 * Start. ShipAt reads RefsCenter.PlayerShip, so it only works once a level has loaded. The two
 * tutorial tests share ChooseControlsInTheTutorial, which stops at the start of the chosen control
 * test.
 */
using PlanetWars.LoadingScreen;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test gets a fresh engine and its own data folder from EngineTest, so PlayerPrefs and
    /// PlayerData changes made here do not reach the next test.
    /// </summary>
    public class LevelTests : EngineTest
    {
        /// <summary>
        /// From the main menu to the level of a Deris mission, as the missions panel's Play loads
        /// it, then "tap to continue" on the loading overlay.
        /// </summary>
        static void EnterLevel(int mission, int inputMode)
        {
            // Kept null so the level uses the saved ship: the first test sets CurrentShipId to 2
            // before this runs and expects an Antioch.
            GameManager.selectedShipPrefab = null;
            // Going by the theory's rows and the dev bar test, 0 is tilt, 1 is the two sticks, and
            // 2 is keys and mouse.
            PlayerData.Data.inputMode = inputMode;
            RefsCenter.CurrentPlanetIndex = 0;
            RefsCenter.CurrentMissionIndex = mission;
            LoadingScreen.LoadScene(RefsCenter.CurrentMission.missionScene, true, SceneType.SCENE_TYPE_LEVEL);
            // Unlike the base class's LoadMission, this neither places the mouse nor taps Start,
            // so callers can set their rest input first. "run 6" covers the loading overlay and
            // "tap TouchPanel" is its tap to continue.
            Do("run 6", "tap TouchPanel", "run 3");
        }

        static Vector3 ShipAt
        {
            // Read fresh on every call, so a stored Vector3 is a snapshot that later positions are
            // compared against.
            get { return RefsCenter.PlayerShip.transform.position; }
        }

        [Fact]
        public void LevelStartsPausedWithTheSavedShipAndCalibrationBeginsTheMission()
        {
            StartGame(false);
            // Written after the menu is reached but before the level loads, which is when the
            // saved ship is chosen.
            PlayerPrefs.SetInt("CurrentShipId", 2);
            EnterLevel(1, 2);
            Assert.Equal("Deris_1_2", SceneManager.GetActiveScene().name);
            Assert.Equal(ShipType.Antioch, RefsCenter.PlayerShip.shipType);
            // The level waits at time scale 0 until calibration's Start is tapped.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("StartCalibrate/Start"));
            Assert.NotNull(Object.FindObjectOfType<GUIView>());
            // Snapshot for the cost of beginning: if energy is 20 here, it must be between 15 and
            // 15.1 after Start.
            float energy = PlayerData.Data.energy;

            Do("tap Start", "run 2");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(LevelManager.Instance.hasGameBegan);
            Assert.False(Shown("StartCalibrate"));
            Assert.True(Shown("HUD/PauseButton"));
            Assert.InRange(PlayerData.Data.energy, energy - 5f, energy - 4.9f);
            Assert.InRange(LevelTime.GetLevelTime, 1, 2);
        }

        [Fact]
        public void ALevelsSceneNameSetsTheCurrentPlanetAndMissionTheLastOnesToo()
        {
            StartGame(false);
            RefsCenter.CurrentPlanetIndex = 0;
            // Starting both indices at 0 shows that the 1 checked below comes from the scene name
            // and not from leftover state.
            RefsCenter.CurrentMissionIndex = 0;
            SceneManager.LoadScene("Deris_1_2");
            Do("run 1");
            Assert.Equal(1, RefsCenter.CurrentMissionIndex);
            Assert.NotNull(GameObject.Find("Beacon"));
            SceneManager.LoadScene("Noxis_5_1");
            Do("run 1");
            // The numbers in a scene name count from one: Noxis_5_1 gives planet 4 and mission 0,
            // as Deris_1_2 gave mission 1.
            Assert.Equal(new[] { 4, 0 }, new[] { RefsCenter.CurrentPlanetIndex, RefsCenter.CurrentMissionIndex });
            Assert.NotNull(GameObject.Find("Reactor"));
        }

        /// <summary>
        /// Each row gives one mode's rest input, its forward input and its turn input; "run 0" is
        /// the sticks' rest because no input is needed.
        /// </summary>
        [Theory]
        [InlineData(0, "tilt 0 0 -1", "hold MoveForward", "tilt 0.6 0 -0.8")]
        [InlineData(1, "run 0", "drag MoveStick 0.5 0", "drag RotateStick 0 0.5")]
        [InlineData(2, "mouse 960 540", "key W down", "mouse 1400 540")]
        public void ShipFliesAsEachInputModeSays(int mode, string rest, string forward, string turn)
        {
            StartGame(false);
            // The rest input is in place before the level loads and Start is tapped, so the ship
            // should drift less than 0.2 over the next second.
            Do(rest);
            EnterLevel(1, mode);
            Do("tap Start", "run 1");
            Vector3 start = ShipAt;
            // Ships spawn at a height of about 10.
            Assert.InRange(start.y, 9.5f, 10.1f);
            Do("run 1");
            Assert.InRange(Vector3.Distance(start, ShipAt), 0, 0.2f);

            Do(forward, "run 1");
            // More than 10 units forward in one second with the forward input held.
            Assert.True(ShipAt.z > start.z + 10);
            Assert.InRange(ShipAt.y, start.y - 0.1f, start.y + 0.1f);
            Do(turn, "run 1");
            // A yaw between 30 and 180 degrees means the ship turned right; the height may rise
            // but not fall below 9.9.
            Assert.InRange(RefsCenter.PlayerShip.shipModelRoot.eulerAngles.y, 30, 180);
            Assert.InRange(ShipAt.y, 9.9f, 50f);
        }

        [Fact]
        public void TheDevBarsButtonGoesFromTiltToSticksToKeysAndMouseAndTheShipFliesOnW()
        {
            StartGame(false);
            EnterLevel(1, 0);
            // Each tap moves one mode on: tilt to sticks (InputMode1 shown), then sticks to keys
            // and mouse (InputMode3).
            Do("mouse 960 540", "tap Start", "run 1", "tap DevBar/InputMode");
            Assert.True(Shown("Input/InputMode1"));
            Do("tap DevBar/InputMode");
            Assert.True(Shown("Input/InputMode3") && !Shown("Input/InputMode1"));
            Vector3 start = ShipAt;
            Do("key W down", "run 1");
            Assert.True(ShipAt.z > start.z + 10);
        }

        [Fact]
        public void InvertedXAxisFromThePausePanelTurnsTheOtherWay()
        {
            StartGame(false);
            EnterLevel(1, 2);
            // The mouse sits right of the 960 center, so the ship yaws into 30 to 180 degrees
            // before the axis is inverted.
            Do("mouse 1400 540", "tap Start", "run 1");
            Assert.InRange(RefsCenter.PlayerShip.shipModelRoot.eulerAngles.y, 30, 180);
            Do("tap PauseButton", "run 1", "tap InvertX", "tap Resume", "run 2");
            Assert.True(PlayerData.Data.revertXAxis);
            // The mouse never moves, so after Resume the same input turns the ship into 180 to 330
            // degrees, the other side of zero.
            Assert.InRange(RefsCenter.PlayerShip.shipModelRoot.eulerAngles.y, 180, 330);
        }

        [Fact]
        public void BlockerPushesTheShipBackAndShowsTheWarning()
        {
            StartGame(false);
            EnterLevel(1, 2);
            Do("mouse 960 540", "tap Start", "run 1");
            // A 100 by 100 wall, 2 deep, centered at height 10 and z 12, which lies in the ship's
            // path within one second on W.
            GameObject wall = new GameObject("Wall", typeof(BoxCollider));
            wall.tag = "Blocker";
            wall.AddComponent<Blocker>().show = true;
            wall.transform.position = new Vector3(0, 10, 12);
            wall.GetComponent<BoxCollider>().size = new Vector3(100, 100, 2);

            Do("key W down", "run 1");
            Assert.True(Shown("BlockWarning(Clone)"));
            Do("key W up", "run 0.3");
            // Within 0.3 seconds of letting go of W, the ship has been pushed back to a z between
            // -30 and 0.
            Assert.InRange(ShipAt.z, -30, 0);
        }

        [Fact]
        public void CamerasFollowTheShipWithTheSceneAndGraphicsSettings()
        {
            StartGame(false);
            // Set before the level loads, together with the scene's own camera settings that are
            // checked below.
            PlayerData.Data.graphicsQuality = 2;
            EnterLevel(1, 2);
            Do("mouse 960 540", "tap Start", "run 1");
            Camera main = Camera.main;
            Camera horizon = Host.Program.Find("Camera/Horizon", false).GetComponent<Camera>();
            Assert.Equal(1000f, main.farClipPlane);
            Assert.Equal(4000f, horizon.farClipPlane);
            Assert.Equal(CameraClearFlags.SolidColor, horizon.clearFlags);
            Assert.Equal(new Color(0f, 0.1f, 0.2f), horizon.backgroundColor);
            ParticleSystem flame = Host.Program.Find("Jet/Flame", false).GetComponent<ParticleSystem>();
            // Flame size while idle; with thrust held it must grow more than tenfold.
            float idle = flame.main.startSizeMultiplier;

            // Turns, then centers the mouse and waits 2 seconds so the camera can settle: 15 to 30
            // units behind, and no more than 20 degrees off the ship's heading.
            Do("key W down", "mouse 1400 540", "run 1", "mouse 960 540", "run 2");
            Assert.True(flame.main.startSizeMultiplier > idle * 10);
            Assert.InRange(Vector3.Distance(main.transform.position, ShipAt), 15, 30);
            Assert.InRange(Quaternion.Angle(RefsCenter.PlayerShip.cameraRoot.rotation, RefsCenter.PlayerShip.shipModelRoot.rotation), 0, 20);

            CameraControler camera = main.GetComponent<CameraControler>();
            float tilt = camera.xRotation;
            GameObject roof = new GameObject("Roof", typeof(BoxCollider));
            // An untagged unit box 10 above the ship; the camera must tilt its xRotation down by
            // more than 5 degrees once it is there.
            roof.transform.position = ShipAt + new Vector3(0, 10, 0);
            Do("key W up", "run 1");
            Assert.True(camera.xRotation < tilt - 5);
        }

        [Fact]
        public void PauseHoldsTheShipResumeGoesOnAndMenuLeaves()
        {
            StartGame(false);
            EnterLevel(1, 2);
            // W stays held from here until the end, which is why the ship keeps moving after
            // Resume.
            Do("mouse 960 540", "tap Start", "run 1", "key W down", "run 0.5", "tap PauseButton", "run 1");
            Vector3 held = ShipAt;
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("Pause/Resume") && Shown("Pause/Menu") && Shown("Pause/Restart"));
            Assert.False(Shown("Pause/Shop"));
            Assert.Equal(1f, Host.Program.Find("Pause/Bars/Hp", false).GetComponent<Image>().fillAmount);
            Do("run 1");
            // Exact equality: nothing moves the ship while the time scale is 0.
            Assert.Equal(held, ShipAt);

            Do("tap Resume", "run 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("Pause"));
            Assert.True(ShipAt.z > held.z + 5);

            Do("tap PauseButton", "run 1", "tap Menu", "run 8");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            // Leaving through Menu brings the time scale back to 1 for the main menu.
            Assert.Equal(1f, Time.timeScale);
        }

        static string Hint(string test)
        {
            return Host.Program.Find(test + "/Text", true).GetComponent<Text>().text;
        }

        /// <summary>
        /// The tutorial level, from its calibration panel to the control-mode choice.
        /// </summary>
        static void ChooseControlsInTheTutorial(string mode)
        {
            StartGame(false);
            Do("tilt 0 0 -1");
            // Mission 0 of planet 0 is the tutorial scene; it starts in tilt mode, with the device
            // lying flat as the rest pose.
            EnterLevel(0, 0);
            Assert.Equal("Deris_tutorial", SceneManager.GetActiveScene().name);
            Do("tap Start", "run 2", "tap PauseButton", "run 1");
            Assert.True(Shown("Pause/Resume"));
            // The tutorial's pause panel offers only Resume.
            Assert.False(Shown("Pause/Menu") || Shown("Pause/Restart") || Shown("Pause/Shop"));
            Do("tap Resume", "run 1");
            Do("tap " + mode, "tap Accept", "run 0.5");
            Assert.False(Shown("InputModePanel/Content/Waiter"));
            // The pause button stays disabled while the control test runs and comes back when the
            // test is passed.
            Assert.False(Host.Program.Find("HUD/PauseButton", false).GetComponent<Button>().enabled);
        }

        [Fact]
        public void TiltTestGoesStepByStepAndPassingItCompletesTheTutorialMission()
        {
            ChooseControlsInTheTutorial("Gyro");
            Assert.Equal("Tilt the device left or right to turn.", Hint("GyroTest"));
            // Each step advances after its input is held for about 3 seconds and then released
            // back to rest.
            Do("tilt 0.7 0 -0.7", "run 3");
            Assert.Equal("Good! Now let go.", Hint("GyroTest"));
            Do("tilt 0 0 -1", "run 1");
            Assert.Equal("Tilt the device forward or back to dive or climb.", Hint("GyroTest"));
            Do("tilt 0 0.6 -0.8", "run 3", "tilt 0 0 -1", "run 1");
            Assert.Equal("Hold the side arrows to move sideways.", Hint("GyroTest"));
            Do("hold MoveLeft", "run 3", "release MoveLeft", "run 1");
            Assert.Equal("Hold the forward or back arrow to fly on or back off.", Hint("GyroTest"));
            Do("hold MoveForward", "run 3", "release MoveForward", "run 3");
            Assert.False(Shown("GyroTest"));
            // Passing the test puts the ship within 1 unit of (0, 20, 0).
            Assert.InRange(Vector3.Distance(new Vector3(0, 20, 0), ShipAt), 0, 1);
            Do("run 4");
            Assert.True(Host.Program.Find("HUD/PauseButton", false).GetComponent<Button>().enabled);
            Assert.True(Shown("End/Victory"));
            // The tutorial's victory unlocks mission 1 of planet 0.
            Assert.False(PlayerData.IsMissionLocked(0, 1));
            Do("tap End/Menu", "run 2");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StickTestUnlocksOneAxisAtATimeAndPassingItStopsTheShip()
        {
            ChooseControlsInTheTutorial("Joystick");
            Assert.Equal("Push the right stick left or right to turn.", Hint("JoystickTest"));
            // The left stick stays hidden while the right-stick steps run.
            Assert.False(Shown("InputMode1/MoveStick"));
            Do("drag RotateStick 0 0", "run 1");
            // Only the turn axis is unlocked at this step, so the stick's vertical position stays
            // at its 0.5 center.
            Assert.Equal(0.5f, Host.Program.Find("RotateStick", true).GetComponent<ScrollRect>().normalizedPosition.y);
            Do("release RotateStick", "run 3");
            Assert.Equal("Push the right stick up or down to dive or climb.", Hint("JoystickTest"));
            Do("drag RotateStick 0.5 0", "run 1", "release RotateStick", "run 3");
            Assert.Equal("Push the left stick left or right to move sideways.", Hint("JoystickTest"));
            Do("drag MoveStick 0 0", "run 1", "release MoveStick", "run 3");
            Assert.Equal("Push the left stick up or down to fly on or back off.", Hint("JoystickTest"));
            Do("drag MoveStick 0.5 0", "run 1", "release MoveStick", "run 4");
            Assert.False(Shown("JoystickTest"));
            Vector3 stopped = ShipAt;
            Do("drag MoveStick 0.5 0", "run 3");
            // After the test is passed the ship no longer answers the left stick: three seconds of
            // forward push move it less than 0.5.
            Assert.InRange(Vector3.Distance(stopped, ShipAt), 0, 0.5f);
            Assert.True(Shown("End/Victory"));
        }
    }
}

/*
 * Plays the campaign missions end to end and checks objectives, side objectives, dialogs, drops,
 * end screens, saved progress and the fuel check on restart. Launch reaches a mission through the
 * menu, while Enter loads it directly and skips the menu, the overlay and the calibration panel.
 * The small helpers look up scene objects by path and act on them: Destroy deals 1000 damage,
 * Teleport places the ship at height 10, and Hold teleports over an area and holds
 * TakeOver/Button. Planet and mission indices are zero based: (0, 1) is Deris 2 in scene
 * Deris_1_2, (1, 0) is Umia 1, (1, 1) is Umia 2, (2, 0) is Arkos 1 and (2, 1) is Arkos 2.
 */
using System.IO;
using System.Linq;
using ElsaFen.Popups;
using GooglePlayGames;
using PlanetWars.Enemies;
using PlanetWars.ObjectiveSystem.SideObjectives;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The missions' objectives groups (src/Resources/OBJECTIVES): Deris 2 destroys a base then
    /// holds a beacon, Umia 1 captures an uplink then protects an outpost, Umia 2 picks up a cargo
    /// pod then delivers it, Arkos 1 races a timer then breaks crates and gathers their cores, Arkos 2
    /// captures a terminal and destroys a squadron, then bunkers.
    /// </summary>
    public class MissionTests : EngineTest
    {
        /// <summary>
        /// From the main menu with this mission open (the last one open is preselected), through the
        /// missions panel's Play and the loading overlay, past the calibration panel; keyboard and
        /// mouse controls, with a minigun when armed.
        /// </summary>
        static void Launch(int planet, int mission, bool armed, params string[] taps)
        {
            StartGame(false);
            PlayerData.Data.inputMode = 2;
            if (armed)
                PlayerData.Data.primaryWeapons.Add(WeaponType.Minigun);
            // Only this mission is unlocked here. Any taps run between opening the Missions panel
            // and pressing Play, for navigation the preselection does not cover, such as "tap
            // PreviousPlanet".
            PlayerData.UnlockMission(planet, mission);
            Do("tap Play", "run 0.5", "tap Missions", "run 0.5");
            Do(taps);
            Do("tap Description/Play", "mouse 960 540", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
        }

        /// <summary>
        /// Tests that use this start with the mission loaded and no menu steps, so their timings
        /// begin at load.
        /// </summary>
        static void Enter(int planet, int mission)
        {
            StartGame(false);
            LoadMission(planet, mission);
        }

        static GameObject Find(string name)
        {
            return Host.Program.Find(name, false);
        }

        /// <summary>
        /// Hides the base class's Shown. It reads activeInHierarchy, so an object under an inactive
        /// parent counts as hidden even when its own flag is set.
        /// </summary>
        static new bool Shown(string name)
        {
            return Find(name).activeInHierarchy;
        }

        static Objective Objective(string name)
        {
            return Find(name).GetComponent<Objective>();
        }

        static SideObjective Side(string name)
        {
            return Find(name).GetComponent<SideObjective>();
        }

        /// <summary>
        /// Deals 1000 damage to each name in the order given, so objectives see their targets fall
        /// one at a time.
        /// </summary>
        static void Destroy(params string[] names)
        {
            foreach (string name in names)
                Find(name).GetComponent<DestructibleObject>().TakeDamage(1000);
        }

        /// <summary>
        /// Height is fixed at 10; only x and z are chosen, the same plane Hold reads from an area's
        /// position.
        /// </summary>
        static void Teleport(float x, float z)
        {
            RefsCenter.PlayerShip.transform.position = new Vector3(x, 10, z);
        }

        static void Hold(string area, float seconds)
        {
            // Reads the area's x and z twice through Find, then holds the button for the given
            // seconds after a 0.5 s settle.
            Teleport(Find(area).transform.position.x, Find(area).transform.position.z);
            Do("run 0.5", "hold TakeOver/Button", "run " + seconds, "release TakeOver/Button");
        }

        /// <summary>
        /// Deris 2's base destroyed, its drops collected, and the beacon held until the end screen.
        /// </summary>
        static void WinDerisTwo()
        {
            // The beacon activates only once the base is complete, so the base targets must fall
            // before the ship moves to (0, 60).
            Destroy("Hangar", "Silo", "Depot");
            Do("run 3");
            Teleport(0, 60);
            Do("run 15");
        }

        [Fact]
        public void ObjectivesRunEntryByEntryWithIconsAndTheArrowUntilTheMissionEnds()
        {
            Launch(0, 1, true);
            Assert.Equal("Deris_1_2", SceneManager.GetActiveScene().name);
            Assert.True(Objective("Base").isActive);
            // The entry must be inactive and its collider disabled until the base completes.
            Assert.False(Objective("Beacon").isActive || Objective("Beacon").GetComponent<Collider>().enabled);
            ObjectiveIcon[] icons = Object.FindObjectsOfType<ObjectiveIcon>();
            // One icon per base target; the icon at the Hangar's position ties the icons to those
            // targets.
            Assert.Equal(3, icons.Length);
            Assert.Contains(icons, icon => icon.transform.position == Find("Hangar").transform.position);
            Transform arrow = Find("arrow3D(Clone)").transform;
            Assert.True(Shown("arrow3D(Clone)/Model"));
            // The 3D arrow must point within 1 degree of the current target.
            Assert.InRange(Vector3.Angle(arrow.forward, Find("Hangar").transform.position - arrow.position), 0, 1);

            // With the minigun, two seconds of fire from the launch position destroy only the
            // Hangar: one icon goes, and Base stays active until the Silo and Depot fall.
            Do("key Mouse0 down", "run 2", "key Mouse0 up", "run 0.5");
            Assert.Null(GameObject.Find("Hangar"));
            Assert.Equal(2, Object.FindObjectsOfType<ObjectiveIcon>().Length);
            Assert.True(Objective("Base").isActive);
            Destroy("Silo", "Depot");
            Do("run 0.5");
            Assert.True(Objective("Base").isCompleted);
            Assert.True(Objective("Beacon").isActive && Shown("Beacon/Area"));
            Assert.InRange(Vector3.Angle(arrow.forward, Find("Beacon/Area").transform.position - arrow.position), 0, 1);

            Do("key W down", "run 1.2", "key W up", "run 1");
            // A stayTime above zero shows the hold has begun but is not yet complete; the next 3 s
            // complete it.
            Assert.True(Objective("Beacon").stayTime > 0);
            Assert.False(Shown("HUD/Complete/Label"));
            Do("run 3");
            Assert.True(Objective("Beacon").isCompleted);
            Assert.Equal("Mission complete", TextOf("HUD/Complete/Label"));
            Assert.Equal("Leaving the mission in 4s", TextOf("HUD/Complete/Timer"));
            Assert.False(Shown("arrow3D(Clone)/Model"));
            Do("run 15");
            Assert.True(Shown("End/Victory"));
        }

        [Fact]
        public void SideObjectivesCompleteByTheirRulesWithAPopupTheScoreAndTheirTicks()
        {
            Launch(1, 1, false, "tap PreviousPlanet", "run 0.5");
            Assert.Equal("Umia_2_2", SceneManager.GetActiveScene().name);
            // The hold button appears only inside a capture area, as the teleport to (-60, 180)
            // then shows.
            Assert.False(Shown("TakeOver/Button"));
            Teleport(-60, 180);
            Do("run 0.5", "hold TakeOver/Button", "run 1");
            // After 1 s of a 2.5 s hold the bar is near half (1 / 2.5 = 0.4), so the check allows
            // 0.4 to 0.6.
            Assert.InRange(Find("TakeOver/Button/Bar").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
            Assert.Equal("Hold to capture", TextOf("TakeOver/Button/Text"));
            Do("run 1.5", "release TakeOver/Button");
            Assert.False(Shown("TakeOver/Button"));
            // Capturing one beacon gives count 1 and leaves the objective open; holding East
            // completes it.
            Assert.Equal(1, Side("Beacons").count);
            Assert.False(Side("Beacons").isCompleted);
            Hold("Beacons/SideObjectiveHoldToAction/East", 2.5f);
            Assert.True(Side("Beacons").isCompleted);
            Assert.Equal("Capture both beacons", TextOf("HUD/SideObjective/Text"));
            Assert.Equal("100", TextOf("HUD/Counters/Score"));

            Destroy("Pylon1");
            Do("run 0.5");
            Assert.False(Side("Pylons").isCompleted);
            Destroy("Pylon2");
            Do("run 0.5");
            Assert.True(Side("Pylons").isCompleted);
            Assert.Equal("Destroy the pylons", TextOf("HUD/SideObjective/Text"));
            // The score goes from 100 after the beacons to 220 after the pylons, so the pylons add
            // 120.
            Assert.Equal("220", TextOf("HUD/Counters/Score"));

            Do("tap PauseButton", "run 1");
            // In the pause menu the first side objective's text gains a [count/total] suffix.
            // Ticks show for the two completed objectives and not for the third.
            Assert.Equal("Capture both beacons [2/2]", TextOf("SideObjectives/O1"));
            Assert.True(Shown("SideObjectives/O1/Tick") && Shown("SideObjectives/O2/Tick"));
            Assert.False(Shown("SideObjectives/O3/Tick"));
        }

        [Fact]
        public void AreasCountOneStayEnemiesCountAnyKindAndAnAllyMustKeepItsShare()
        {
            Enter(1, 0);
            Teleport(-60, 100);
            Do("run 2");
            Teleport(0, 0);
            Do("run 1");
            // Leaving the Ridge drops stayTime back to 0, so the first 2 s do not count toward the
            // later 4.5 s stay.
            Assert.Equal(0f, Side("Ridge").stayTime);
            Teleport(-60, 100);
            Do("run 4.5");
            Assert.True(Side("Ridge").isCompleted);
            Assert.Equal("Nice work, a side objective is done.", TextOf("Dialog/Text"));

            foreach (string enemy in new[] { "Tank(Clone)", "RayTank(Clone)", "Robot(Clone)" })
            {
                // Enemies is checked before each kill, so it must complete only after all three
                // kinds fall.
                Assert.False(Side("Enemies").isCompleted);
                Destroy(enemy);
            }
            Assert.True(Side("Enemies").isCompleted);

            Hold("Uplink", 3.5f);
            Do("run 1");
            // The Station takes 60 damage but survives, since the run still ends in Victory.
            Find("Station").GetComponent<DestructibleObject>().TakeDamage(60);
            Do("run 35");
            Assert.True(Shown("End/Victory"));
            // The key is "planet_mission". After this run the third star is left unearned.
            Assert.Equal(new[] { true, true, false }, PlayerData.Data.missionsData["1_0"].stars);
        }

        [Fact]
        public void DestroyedTargetsDropCoinsAndCrystalsThatFlyToTheShip()
        {
            Launch(0, 1, true);
            int gold = PlayerData.Data.gold;
            Do("key Mouse0 down", "run 1.5", "key Mouse0 up");
            GameObject coin = GameObject.Find("Coin(Clone)");
            GameObject crystal = GameObject.Find("Crystal(Clone)");
            // The coin must appear within 30 units of (0, 10, 150) right after the fire.
            Assert.InRange(Vector3.Distance(coin.transform.position, new Vector3(0, 10, 150)), 0, 30);
            // The dropped crystal's pref must be the same object the Crystals side objective
            // counts.
            Assert.Same(Side("Crystals").inventoryItem, crystal.GetComponent<InventoryItem>().pref);
            Do("run 3");
            // Unity's overloaded == makes a destroyed object compare equal to null, so both drops
            // were consumed.
            Assert.True(coin == null && crystal == null);
            int value = PlayerData.Data.gold - gold;
            // A coin is worth 1, 5 or 10, and the HUD Coins counter must show the same gain.
            Assert.Contains(value, new[] { 1, 5, 10 });
            Assert.Equal(value.ToString(), TextOf("HUD/Counters/Coins"));
            Assert.Equal(1, Side("Crystals").count);
            Assert.Equal("A crystal! Collect every one you find.", TextOf("Dialog/Text"));
        }

        [Fact]
        public void DialogsShowOnCreateThenContinueOrOnTheirEventAndOnlySkippableOnesSkip()
        {
            Launch(0, 1, false);
            Do("run 1");
            Assert.Equal("Pilot, the sector is yours.", TextOf("Dialog/Text"));
            Do("key Mouse0 down", "run 0.1", "key Mouse0 up", "run 0.1");
            // The first dialog closes on a click.
            Assert.False(Shown("Dialog"));
            Do("run 1");
            Assert.Equal("Three buildings ahead. Take them down.", TextOf("Dialog/Text"));
            Do("key Mouse0 down", "run 0.1", "key Mouse0 up", "run 2");
            // The second dialog ignores the click and is still up 2 s later; it closes on its own
            // before the next 2 s end.
            Assert.True(Shown("Dialog"));
            Do("run 2");
            Assert.False(Shown("Dialog"));

            Destroy("Hangar", "Silo", "Depot");
            Do("run 0.5");
            Assert.Equal("Now hold position at the beacon.", TextOf("Dialog/Text"));
            Teleport(0, 60);
            Do("run 4");
            Assert.True(Objective("Beacon").isCompleted);
            Do("run 5");
            Assert.Equal("Well done, return to base.", TextOf("Dialog/Text"));
            Assert.False(Shown("End/Victory"));
            // The last dialog keeps the Victory screen back until it is clicked.
            Do("key Mouse0 down", "run 0.1", "key Mouse0 up", "run 0.1");
            Assert.True(Shown("End/Victory"));
        }

        [Fact]
        public void VictoryShowsTheScoreStarsRewardsAndExperienceSavesThemAndNextLoadsTheNextMission()
        {
            Launch(0, 1, false);
            int gold = PlayerData.Data.gold;
            WinDerisTwo();
            Assert.True(Shown("End/Victory"));
            Assert.False(Shown("End/Defeat"));
            // Time.timeScale is 0 while the end screen shows.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("430", TextOf("HUD/Counters/Score"));
            Assert.Equal("+4000", TextOf("Victory/Rewards/Item/Amount"));
            Assert.Equal("Experience", TextOf("Victory/Rewards/Item(Clone)/Name"));
            Assert.Equal(50, PlayerData.Data.experiencePoints);
            // Gold after the win = gold before + 4000 reward + the coins shown on the HUD, with 50
            // experience added.
            Assert.Equal(gold + 4000 + int.Parse(TextOf("HUD/Counters/Coins")), PlayerData.Data.gold);
            Do("run 3");
            Assert.True(Find("Stars/S3").GetComponent<Animator>().GetBool("Run"));
            Assert.InRange(Find("Experience/Bar").GetComponent<Image>().fillAmount, 0.45f, 0.5f);
            Assert.Equal(430, PlayerData.Data.missionsData["0_1"].score);
            Assert.Equal(new[] { true, true, true }, PlayerData.Data.missionsData["0_1"].stars);
            Assert.False(Shown("HUD/Complete/Timer"));
            // Winning (0, 1) opens (1, 0), the next planet's first mission.
            Assert.False(PlayerData.IsMissionLocked(1, 0));
            Assert.True(PlayGamesPlatform.Instance.Achievements["CgkIn8Tlg7wYEAIQAg"].IsUnlocked);

            PlayerData.Data.energy = 4;
            Do("tap Victory/Next", "run 6");
            Assert.Equal("Umia_2_1", SceneManager.GetActiveScene().name);
            Assert.True(Shown("TouchPanel"));
            Do("tap TouchPanel", "run 3", "tap Start", "run 1");
            Assert.True(Objective("Uplink").isActive);
        }

        [Fact]
        public void AFallenOutpostFailsTheMissionAndRestartAsksForFuelFirst()
        {
            Enter(1, 0);
            Hold("Uplink", 3.5f);
            Do("run 1");
            Destroy("Station");
            Do("run 0.5");
            // Defeat does not show at once; it appears between 0.5 s and 1.5 s after the Station
            // falls.
            Assert.False(Shown("End/Defeat"));
            Do("run 1");
            Assert.True(Shown("End/Defeat"));
            Assert.False(Shown("End/Victory"));
            Assert.Equal(0f, Time.timeScale);
            // A defeat in (1, 0) leaves (1, 1) locked.
            Assert.True(PlayerData.IsMissionLocked(1, 1));

            // One unit of energy is short of the 5 a restart costs (see the restart test), so the
            // popup opens instead; Cancel leads back to MainMenu.
            PlayerData.Data.energy = 1;
            Do("tap Defeat/Restart", "run 0.5");
            Assert.Single(Object.FindObjectsOfType<NoFuelPopup>());
            Do("tap Cancel", "run 2");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PauseRestartShortOfFuelOpensThePopupWithoutAnError()
        {
            Enter(0, 1);
            PlayerData.Data.energy = 1;
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured only for the pause-and-restart span and restored before
            // the assert, so "failed" is searched in that span alone.
            System.Console.SetOut(output);
            Do("tap PauseButton", "run 1", "tap Pause/Restart", "run 0.5");
            System.Console.SetOut(console);
            Assert.DoesNotContain("failed", output.ToString());
            Assert.Single(Object.FindObjectsOfType<NoFuelPopup>());
        }

        [Fact]
        public void RestartWithFuelReloadsTheMissionBehindTheOverlay()
        {
            Enter(0, 1);
            Destroy("Hangar", "Silo", "Depot");
            Do("run 0.5");
            Teleport(0, 60);
            Do("run 1");
            // Leaving the beacon after 1 s, before the hold completes, brings Defeat.
            Teleport(0, 0);
            Do("run 2");
            Assert.True(Shown("End/Defeat"));
            float energy = PlayerData.Data.energy;
            Do("tap Defeat/Restart", "run 6");
            Assert.True(Shown("TouchPanel"));
            Do("tap TouchPanel", "run 3", "tap Start", "run 1");
            Assert.Equal("Deris_1_2", SceneManager.GetActiveScene().name);
            Assert.True(Objective("Base").isActive);
            // The restart costs 5 energy; precision 0 rounds both float values before comparing
            // them.
            Assert.Equal(energy - 5, PlayerData.Data.energy, 0);
        }

        [Fact]
        public void TheMenuAfterwardsShowsTheEarnedStarsWithTheirTicksAndTheNextMissionOpen()
        {
            Launch(0, 1, false);
            // Taking 0.6 of the current HP leaves 40% of a full hull, below the 50% the third star
            // needs.
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, RefsCenter.PlayerShip.GetComponent<PlanetWars.Player.PlayerHpManager>().currentHP * 0.6f, Vector3.forward);
            WinDerisTwo();
            Do("tap End/Menu", "run 3", "tap Play", "run 0.5", "tap Missions", "run 0.5");
            // Toggle [1] on planet 0's list is Deris 2, preselected as the last open mission.
            Toggle deris2 = Find("Content/Missions").GetComponentsInChildren<Toggle>()[1];
            Assert.True(deris2.isOn);
            Assert.Equal(new[] { true, true, false }, new[] { "S1", "S2", "S3" }.Select(s => deris2.transform.Find(s).gameObject.activeSelf));
            Assert.Equal("Finish with the hull above 50%", TextOf("SideObjectives/O3"));
            Assert.Equal(new[] { true, true, false }, new[] { "O1", "O2", "O3" }.Select(s => Shown("SideObjectives/" + s + "/Tick")));
            Do("tap PreviousPlanet", "run 0.5");
            Assert.True(Find("Content/Missions").GetComponentsInChildren<Toggle>()[0].IsInteractable());
        }

        [Fact]
        public void EnemiesPlacedAsAnObjectivesTargetsHoldItsEntryAndCountWithTheFightersTheyRelease()
        {
            Enter(2, 1);
            Assert.True(Objective("Squadron").isActive);
            // The squadron's targets are the three placed enemies, in this order by name.
            Assert.Equal(new[] { "Fighter(Clone)", "Watchman(Clone)", "Cruiser(Clone)" }, Objective("Squadron").objects.Select(o => o.name));
            Hold("Terminal", 3.5f);
            Assert.True(Objective("Terminal").isCompleted);
            Assert.False(Objective("Bunkers").isActive);

            Teleport(-150, 250);
            Do("run 4");
            IntelligentEnemy[] enemies = Object.FindObjectsOfType<IntelligentEnemy>();
            // Five enemies are present after the approach: the three placed plus two they
            // released, all counted by both objectives.
            Assert.Equal(5, enemies.Length);
            foreach (IntelligentEnemy enemy in enemies)
            {
                // Checked before each kill: neither objective completes until the last enemy
                // falls.
                Assert.False(Side("Enemies").isCompleted || Objective("Squadron").isCompleted);
                enemy.TakeDamage(1000);
            }
            Do("run 0.5");
            Assert.True(Side("Enemies").isCompleted && Objective("Squadron").isCompleted);
            Assert.True(Objective("Bunkers").isActive);
        }

        [Fact]
        public void ATimedObjectiveFailsWhenItsTimeRunsOut()
        {
            Enter(2, 0);
            Do("key W down", "run 2", "key W up", "run 0.5");
            Assert.Equal("The generators! You have one minute.", TextOf("Dialog/Text"));
            Destroy("Gen1", "Gen2");
            // Two of three generators are destroyed, so the timer runs out. The mission is still
            // on after 55 s more, and Defeat shows within the next 4 s.
            Do("run 55");
            Assert.False(Shown("End/Defeat"));
            Do("run 4");
            Assert.True(Shown("End/Defeat"));
            Assert.False(Objective("Generators").isCompleted);
        }

        [Fact]
        public void TheNextEntryWaitsForAllOfTheCurrentOneAndGatheringCountsTheCollectedCores()
        {
            Enter(2, 0);
            Destroy("Gen1", "Gen2", "Gen3");
            Do("run 0.5");
            Assert.True(Objective("Crates").isActive && Objective("Cores").isActive);
            // Keeps the ship away from the crates' cores until it moves to (0, 250), where both
            // cores are gathered.
            Teleport(0, -1000);
            Destroy("Crate1", "Crate2");
            Do("run 3");
            Assert.True(Objective("Crates").isCompleted);
            Assert.False(Objective("Cores").isCompleted);
            // Crates and Cores share one group. Cores still sits at objective[1], which shows the
            // group waits for all of its objectives before moving on.
            Assert.Same(Objective("Cores"), ObjectiveManager.Instance.currentObjectives.objective[1]);
            Assert.False(Shown("HUD/Complete/Label"));

            Teleport(0, 250);
            Do("run 2");
            Assert.Equal(2, Objective("Cores").gatherList.Count);
            Assert.True(Objective("Cores").isCompleted);
            Assert.True(Shown("HUD/Complete/Label"));
            // currentObjectives becomes null once the last group is done.
            Assert.Null(ObjectiveManager.Instance.currentObjectives);
        }

        [Fact]
        public void APodIsPickedUpByHoldingOverItsPadAndLeavingThePadFirstFailsTheMission()
        {
            Enter(1, 1);
            // The ship's Pickup is bound to the Cargo objective as soon as the mission loads.
            Assert.Same(Objective("Cargo"), RefsCenter.PlayerShip.GetComponent<Pickup>().objectiveBase);
            Hold("Cargo", 2.5f);
            Assert.True(Objective("Cargo").isCompleted);
            // After the pick-up the Pod is parented under the ship's model root and carried with
            // it.
            Assert.Same(RefsCenter.PlayerShip.shipModelRoot, Find("Pod").transform.parent);
            Assert.NotNull(Object.FindObjectOfType<TemperatureSliderScript>());
            Do("run 1");
            Teleport(0, 260);
            Do("run 20");
            Assert.True(Shown("End/Victory"));

            LoadMission(1, 1);
            Teleport(0, 120);
            // The second run loads again in place. Holding for 1 s and then leaving, short of the
            // 2.5 s pick-up, fails the mission.
            Do("run 0.5", "hold TakeOver/Button", "run 1");
            Teleport(0, 0);
            Do("run 2");
            Assert.False(Objective("Cargo").isCompleted);
            Assert.True(Shown("End/Defeat"));
        }

        [Fact]
        public void AMissionWithoutADialogStartsSwapsItsPlaceholdersAndItsTargetsFall()
        {
            StartGame(false);
            // Setting both indices makes CurrentMission Umia 1, whose dialog is cleared before the
            // load.
            RefsCenter.CurrentPlanetIndex = 1;
            RefsCenter.CurrentMissionIndex = 0;
            RefsCenter.CurrentMission.dialog = null;
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            LoadMission(1, 0);
            System.Console.SetOut(console);
            Assert.DoesNotContain("Exception", output.ToString());
            Assert.True(Objective("Uplink").isActive);
            // The placeholder named Tank is gone, and a Tank(Clone) stands in its place.
            Assert.Null(GameObject.Find("Tank"));
            Destroy("Tank(Clone)");
            Do("run 0.5");
            Assert.Null(GameObject.Find("Tank(Clone)"));
            Hold("Uplink", 3.5f);
            Assert.True(Objective("Outpost").isActive);
        }

        [Fact]
        public void ObjectivesCompletedByTheirEventWhileTargetsRemainScoreOnce()
        {
            Enter(2, 0);
            Destroy("Gen1", "Gen2", "Gen3");
            Do("run 0.5");
            Teleport(0, -1000);
            int score = int.Parse(TextOf("HUD/Counters/Score"));
            Objective("Crates").CompleteThisObjective();
            Objective("Cores").CompleteThisObjective();
            Do("run 1");
            // The score rises by exactly 100 across both completion calls.
            Assert.Equal(score + 100, int.Parse(TextOf("HUD/Counters/Score")));
        }

        [Fact]
        public void CrystalsCollectedAfterTheLastObjectiveDoNotGrantTheRewardsAgain()
        {
            Enter(2, 1);
            int gold = PlayerData.Data.gold;
            Hold("Terminal", 3.5f);
            Teleport(-150, 250);
            Do("run 4");
            foreach (IntelligentEnemy enemy in Object.FindObjectsOfType<IntelligentEnemy>())
                enemy.TakeDamage(1000);
            Do("run 0.5");
            Teleport(-40, 200);
            Destroy("Bunker", "Radar");
            Do("run 10");
            Assert.Empty(Object.FindObjectsOfType<InventoryItem>());
            // Gold rises only once: 5000 reward plus the HUD coins, with no leftover inventory
            // items to pay out again.
            Assert.Equal(gold + 5000 + int.Parse(TextOf("HUD/Counters/Coins")), PlayerData.Data.gold);
        }

        [Fact]
        public void LeavingTheRidgeInALongFrameStopsItsClock()
        {
            Enter(1, 0);
            Teleport(-60, 110);
            Do("run 0.5", "key W down");
            // Each Engine.Step(1f) advances a whole second. There are at most five steps, stopping
            // once z reaches 125.
            for (int frame = 0; frame < 5 && RefsCenter.PlayerShip.transform.position.z < 125; frame++)
                Engine.Step(1f);
            Do("key W up", "run 0.5");
            Assert.True(RefsCenter.PlayerShip.transform.position.z > 115);
            Teleport(0, -200);
            Do("run 5");
            Assert.False(Side("Ridge").isCompleted);
        }

        [Fact]
        public void ACrystalNearTheShipGrowsAsItClosesIn()
        {
            Enter(0, 1);
            Destroy("Hangar");
            Do("run 1.2");
            Transform crystal = Find("Crystal(Clone)").transform;
            // The model's scale must lie between 1 - distance / 500 - 0.1 and 1; at 200 units away
            // the lower bound is 1 - 0.4 - 0.1 = 0.5.
            Assert.InRange(crystal.Find("Model").localScale.x, 1 - Vector3.Distance(crystal.position, RefsCenter.PlayerShip.transform.position) / 500 - 0.1f, 1);
        }

        [Fact]
        public void StarsAreKeptOnceEarnedTheBestScoreStaysAndTheNextMissionOpensOnce()
        {
            StartGame(false);
            PlayerData.UnlockMission(0, 1);
            // Seeds earlier progress: a score of 9999 and the third star on (0, 1), plus the first
            // star on an open (1, 0).
            PlayerData.Data.missionsData["0_1"].score = 9999;
            PlayerData.Data.missionsData["0_1"].stars[2] = true;
            PlayerData.UnlockMission(1, 0);
            PlayerData.Data.missionsData["1_0"].stars[0] = true;
            LoadMission(0, 1);
            foreach (GameObject crystal in new[] { "Hangar", "Silo", "Depot" }.Select(Find))
                crystal.GetComponent<DestroyActionManager>().DestroyActions.RemoveAt(1);
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, RefsCenter.PlayerShip.GetComponent<PlanetWars.Player.PlayerHpManager>().currentHP * 0.6f, Vector3.forward);
            WinDerisTwo();
            Assert.True(Shown("End/Victory"));
            // The third star is kept though the hull ends under half, the second is missed, and
            // 9999 is not lowered by a 430 run.
            Assert.Equal(new[] { true, false, true }, PlayerData.Data.missionsData["0_1"].stars);
            Assert.Equal(9999, PlayerData.Data.missionsData["0_1"].score);
            Assert.True(PlayerData.Data.missionsData["1_0"].stars[0]);
            Assert.False(PlayGamesPlatform.Instance.Achievements.ContainsKey("CgkIn8Tlg7wYEAIQEw"));
        }
    }
}

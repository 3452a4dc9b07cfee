/*
 * Plays the arenas through the game's own scenes. EnterArena goes from the main menu to a running
 * arena, and ClearWaves destroys every enemy and waits out the gap before the next wave. The tests
 * then read the wave counter, banners, rewards, pickups, end panel, saved bests, pause menu and
 * leaderboard. Gold is set on entry, so the arena's cost can be checked against what is left. Most
 * assertions depend on timing: about 1.2 seconds after the last kill the banner is up with a
 * 3-second countdown, and ClearWaves allows 5.5 seconds for each wave to cover both.
 */
using System.Linq;
using GooglePlayGames;
using PlanetWars.Data;
using PlanetWars.Enemies;
using PlanetWars.GUI;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The arenas (ARENAS_DATABASE): Deris (free) and Umia (500 gold), fifteen waves each of the
    /// tiers' ground, turret and plane enemies; a pickup after each wave; rewards every fifth.
    /// </summary>
    public class ArenaTests : EngineTest
    {
        /// <summary>
        /// From the main menu through the arena panel's Play and the loading overlay, past the
        /// calibration panel.
        /// </summary>
        static void EnterArena(int arena, int gold)
        {
            StartGame(false);
            PlayerData.Data.inputMode = 2;
            PlayerData.Data.arenaTutorialShowed = 1;
            PlayerData.Data.gold = gold;
            Do("tap Play", "run 0.5", "tap Arena", "run 0.5");
            // Each Next moves the panel on by one arena, so arena 1 needs one tap and arena 0
            // none.
            for (int i = 0; i < arena; i++)
                Do("tap Content/Next");
            // Six seconds pass for loading, then TouchPanel and Start dismiss the calibration
            // panel and one more second lets the first wave appear.
            Do("tap Content/Play", "mouse 960 540", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
        }

        static DestructibleObject[] Enemies()
        {
            return Object.FindObjectsOfType<DestructibleObject>();
        }

        /// <summary>
        /// Destroys the wave's enemies, and after the gap the next wave is there.
        /// </summary>
        static void ClearWaves(int count)
        {
            for (int i = 0; i < count; i++)
            {
                foreach (DestructibleObject enemy in Enemies())
                    enemy.TakeDamage(100000);
                Do("run 5.5");
            }
        }

        static PlayerHpManager Hull
        {
            get { return RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>(); }
        }

        [Fact]
        public void PlayTakesTheArenasCostAndLoadsItsLevelWithItsEnvironmentAndFirstWave()
        {
            EnterArena(1, 600);
            Arena umia = DataCenter.arenasDatabase.Get.arenas[1];
            Assert.Equal("Arena_2", SceneManager.GetActiveScene().name);
            // 600 gold less Umia's cost of 500 leaves 100.
            Assert.Equal(100, PlayerData.Data.gold);
            Assert.Same(umia, ArenaEnemySpawnManager.currentArenaData);
            Assert.Same(umia.enviroSet, EnviroManager.instance.enviroSet);
            Assert.Equal(0, ArenaEnemySpawnManager.currentArenaWave);
            // The first wave has a single enemy, and it may be any of the four kinds listed.
            Assert.Contains(Enemies().Single().name, new[] { "RayTank(Clone)", "Tank(Clone)", "RayTurret(Clone)", "Watchman(Clone)" });
        }

        [Fact]
        public void AWaveCountsOnlyOnceClearedAndTheBannerCountsDownToTheNext()
        {
            // Deris costs nothing, so no gold is needed.
            EnterArena(0, 0);
            ClearWaves(2);
            DestructibleObject[] third = Enemies();
            // The third wave has two enemies, so one kill alone must not complete it.
            Assert.Equal(2, third.Length);
            third[0].TakeDamage(100000);
            Do("run 1");
            Assert.Equal(2, ArenaEnemySpawnManager.currentArenaWave);
            Assert.False(Shown("Complete/Label"));

            third[1].TakeDamage(100000);
            // The second kill completes wave 3, and after 1.2 seconds the banner shows the count
            // and a 3-second countdown.
            Do("run 1.2");
            Assert.Equal(3, ArenaEnemySpawnManager.currentArenaWave);
            Assert.Equal("Wave finished: 3", TextOf("Complete/Label"));
            Assert.Equal("Next wave in 3s", TextOf("Complete/Timer"));
            Assert.Empty(Enemies());
            // Once the countdown has run, the banner is gone and the fourth wave's two enemies are
            // there.
            Do("run 4");
            Assert.False(Shown("Complete/Label"));
            Assert.Equal(2, Enemies().Length);
        }

        [Fact]
        public void EveryFifthWaveAndOnlyItGrantsItsRewardsWithThePopup()
        {
            EnterArena(0, 0);
            int eridium = PlayerData.Data.eridium;
            ClearWaves(4);
            // Waves one to four pay nothing. The fifth gives 200 gold and the reward popup.
            Assert.Equal(0, PlayerData.Data.gold);
            Assert.False(Shown("SideObjective/Rewards"));
            ClearWaves(1);
            Assert.Equal(200, PlayerData.Data.gold);
            Assert.True(Shown("SideObjective/Rewards"));
            Assert.Equal("Reward received", TextOf("SideObjective/Text"));
            Assert.Equal("+200", TextOf("SideObjective/Rewards/Item/Amount"));

            ClearWaves(4);
            // The tenth wave pays in eridium instead: gold stays at 200 and eridium rises by 5.
            Assert.Equal(new[] { 200, eridium }, new[] { PlayerData.Data.gold, PlayerData.Data.eridium });
            ClearWaves(1);
            Assert.Equal(new[] { 200, eridium + 5 }, new[] { PlayerData.Data.gold, PlayerData.Data.eridium });
        }

        [Fact]
        public void AfterEachWaveAPickupAppearsThatGivesHealthTheShieldOrSpeedWithItsPopup()
        {
            EnterArena(0, 0);
            // Hull is set to 1, so a health pickup's effect shows clearly.
            Hull.currentHP = 1;
            ClearWaves(1);
            ArenaPickup pickup = Object.FindObjectsOfType<ArenaPickup>().Single();
            // The pickup appears at one of two fixed points.
            Assert.Contains(pickup.transform.position, new[] { new Vector3(0, 10, 60), new Vector3(60, 10, 100) });
            // Putting the ship on the pickup collects it within half a second, whichever of the
            // three kinds it is.
            RefsCenter.PlayerShip.transform.position = pickup.transform.position;
            Do("run 0.5");
            Assert.Null(GameObject.Find(pickup.name));
            Assert.Contains(TextOf("SideObjective/Text"), new[] { "Health restored", "Shield restored", "Speed boost" });

            // Each bonus prefab is then spawned on the ship, so all three effects are tested
            // whatever the random pickup was.
            ArenasDatabase database = DataCenter.arenasDatabase.Get;
            Hull.currentHP = 1;
            Object.Instantiate(database.healthBonusPrefab, RefsCenter.PlayerShip.transform.position, Quaternion.identity);
            Do("run 0.5");
            // Health adds half the ship's health to the remaining 1, compared to 3 decimals.
            Assert.Equal(1 + RefsCenter.PlayerShip.Statistics.health / 2, Hull.currentHP, 3);
            Assert.Equal("Health restored", TextOf("SideObjective/Text"));

            Object.Instantiate(database.shieldBonusPrefab, RefsCenter.PlayerShip.transform.position, Quaternion.identity);
            Do("run 0.5");
            Assert.True(Hull.isImmortal && Hull.respawnShield.activeSelf);
            Assert.Equal("Shield restored", TextOf("SideObjective/Text"));

            PlayerControler controler = RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerControler>();
            Object.Instantiate(database.speedBonusPrefab, RefsCenter.PlayerShip.transform.position, Quaternion.identity);
            Do("run 0.5");
            // The speed bonus multiplies speed by 1.5.
            Assert.Equal(1.5f, controler.speedMultiplier);
            Assert.Equal("Speed boost", TextOf("SideObjective/Text"));
            // Ten seconds later the speed boost and the shield's immortality have both run out.
            Do("run 10");
            Assert.Equal(1f, controler.speedMultiplier);
            Assert.False(Hull.isImmortal);
        }

        [Fact]
        public void TheArenaEndsAfterItsFifteenthWaveWithStarsByWaveAndItsScoreOnTheBoard()
        {
            EnterArena(0, 0);
            WeaponInfo laser = DataCenter.weaponsDatabase.Get.weapons.Find(weapon => weapon.weaponID == WeaponType.ChannelLaser);
            // Ammo is read before the waves, so the ten-round bonus at the end can be checked.
            int ammo = laser.WeaponScript.Data.ammoCount;
            ClearWaves(14);
            foreach (DestructibleObject enemy in Enemies())
                enemy.TakeDamage(100000);
            // After the fifteenth wave the banner counts down to leaving instead of to a next
            // wave, and the end panel is not yet shown.
            Do("run 1.2");
            Assert.Equal("Leaving the mission in 3s", TextOf("Complete/Timer"));
            Assert.False(Shown("ArenaEnd"));
            Do("run 4", "run 2");
            Assert.True(Shown("ArenaEnd"));
            Assert.Empty(Enemies());
            Assert.Equal(ammo + 10, laser.WeaponScript.Data.ammoCount);
            // All three stars play their Run animation, since wave 15 was reached.
            Assert.Equal(new[] { true, true, true }, new[] { "S1", "S2", "S3" }.Select(s => Host.Program.Find("ArenaEnd/Stars/" + s, true).GetComponent<Animator>().GetBool("Run")));
            Assert.Equal("Survive 15 waves", TextOf("ArenaEnd/Waves/W15"));
            Assert.True(Shown("ArenaEnd/Waves/W15/Tick"));
            int score = SelfCreatedSingleton<GameManager>.Instance.LevelScore;
            Assert.True(score > 0);
            // The run's score and wave 15 are saved as arena 0's bests.
            Assert.Equal(new[] { score, 15 }, new[] { PlayerData.Data.arenas[0].highScore, PlayerData.Data.arenas[0].highWave });

            // Back in the arena panel the saved bests are shown. The leaderboard holds one row:
            // rank 1, the name Player and the score.
            Do("tap ArenaEnd/Menu", "run 3", "tap Play", "run 0.5", "tap Arena", "run 0.5");
            Assert.Equal(score.ToString(), TextOf("Content/HighScore"));
            Assert.Equal("15", TextOf("Content/HighWave"));
            ArenaUserProfile row = Host.Program.Find("Leaderboard/Rows", true).GetComponentsInChildren<ArenaUserProfile>().Single();
            Assert.Equal("1 Player " + score, string.Join(" ", new[] { "Rank", "Name", "Score" }.Select(part => row.transform.Find(part).GetComponent<Text>().text)));
        }

        [Fact]
        public void ADefeatEndsTheArenaTooAndOnlyABetterScoreOrWaveReplacesTheBest()
        {
            EnterArena(0, 0);
            ClearWaves(6);
            // After six waves the ship is killed, which also ends the arena.
            Hull.KillPlayer();
            Do("run 3");
            Assert.True(Shown("ArenaEnd"));
            // Six waves reach the five-wave milestone but not the ten-wave one.
            Assert.Equal(new[] { true, false }, new[] { "W5", "W10" }.Select(w => Shown("ArenaEnd/Waves/" + w + "/Tick")));
            int best = PlayerData.Data.arenas[0].highScore;
            Assert.Equal(6, PlayerData.Data.arenas[0].highWave);

            Do("tap ArenaEnd/Menu", "run 3", "tap Play", "run 0.5", "tap Arena", "run 0.5");
            // The second run enters the same arena without the mouse step and ends after two
            // waves, with a lower score.
            Do("tap Content/Play", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
            ClearWaves(2);
            Hull.KillPlayer();
            Do("run 3");
            Assert.True(SelfCreatedSingleton<GameManager>.Instance.LevelScore < best);
            // Neither best is replaced by the weaker run.
            Assert.Equal(new[] { best, 6 }, new[] { PlayerData.Data.arenas[0].highScore, PlayerData.Data.arenas[0].highWave });
            // Both runs are reported to arena 0's leaderboard, two entries in all, and the first
            // is the first run's best.
            string board = GameServicesWrapper.GetArenaStringFromId(0);
            Assert.Equal(best, PlayGamesPlatform.Instance.ReportedScores.First(entry => entry.leaderboardID == board).value);
            Assert.Equal(2, PlayGamesPlatform.Instance.ReportedScores.Count(entry => entry.leaderboardID == board));
        }

        [Fact]
        public void RestartIsOfferedInTheArenaOnlyWithItsCostInGold()
        {
            EnterArena(1, 600);
            // With 100 gold left, below Umia's 500, the pause menu hides Restart.
            Do("tap PauseButton");
            Assert.False(Shown("Pause/Restart"));
            // The second tap closes the pause menu. After gold is set to 500, the third tap
            // reopens it and Restart is offered.
            Do("tap PauseButton");
            PlayerData.Data.gold = 500;
            Do("tap PauseButton");
            Assert.True(Shown("Pause/Restart"));
            Do("tap Pause/Restart", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
            Assert.Equal("Arena_2", SceneManager.GetActiveScene().name);
            // Restarting reloads the same arena and charges the 500 again.
            Assert.Equal(0, PlayerData.Data.gold);
        }
    }
}

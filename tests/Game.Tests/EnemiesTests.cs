/*
 * Plays real missions against the enemies placed in them. It checks waking and sleeping by
 * distance, aiming and pooled missiles, beams, ground movement and avoidance, aircraft release and
 * hovering, the boss shield, the electric wall, the health bar, and the ship's shield, hull and
 * death. EnterLevel starts the game and loads a mission with extra primary weapons. Load does the
 * same for tests that first change saved data, and Ahead moves the ship along the way. The tests
 * drive the ship with key commands and sample state every tenth or twentieth of a second. They
 * combine flags across the loop, so a rule must hold at every sampled step, not only at the end.
 */
using System.Collections.Generic;
using System.Linq;
using ElsaFen.Serialization;
using Fabric.Answers;
using GooglePlayGames;
using PlanetWars.Data;
using PlanetWars.Enemies;
using PlanetWars.Enemies.AI;
using PlanetWars.Enemies.HealthBar;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The enemies that the missions' groups place, each a copy ("Tank(Clone)"): Umia 1 a tank, a ray
    /// tank and a robot past the outpost, Umia 2 a turret past the drop zone, Arkos 1 the shielded boss and
    /// a ray turret past the crates, Arkos 2 a fighter, a watchman and a cruiser to destroy, Vesper 1 an
    /// electric wall of three towers across the way. Where the way to them crosses the mission's areas,
    /// the ship starts further on (Ahead).
    /// </summary>
    public class EnemiesTests : EngineTest
    {
        static void EnterLevel(int planet, int mission, params WeaponType[] primary)
        {
            StartGame(false);
            Load(planet, mission, primary);
        }

        static void Load(int planet, int mission, params WeaponType[] primary)
        {
            // The weapons are appended to the player's saved primary weapons before the mission
            // loads.
            PlayerData.Data.primaryWeapons.AddRange(primary);
            LoadMission(planet, mission);
        }

        static void Ahead(float z)
        {
            // Keeps x at 0 and height at 10, and sets only how far along the way the ship is.
            RefsCenter.PlayerShip.transform.position = new Vector3(0, 10, z);
        }

        static T Enemy<T>(string name) where T : Component
        {
            GameObject enemy = GameObject.Find(name);
            // A missing object gives null instead of an exception, so loops can test whether an
            // enemy has fallen.
            return enemy ? enemy.GetComponent<T>() : null;
        }

        static PlayerHpManager Ship
        {
            get { return RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>(); }
        }

        static Vector3 ShipAt
        {
            get { return RefsCenter.PlayerShip.transform.position; }
        }

        static int FlyingMissiles
        {
            // Counts active Missile objects, that is, the turret's missiles in flight at that
            // moment.
            get { return Object.FindObjectsOfType<Missile>().Length; }
        }

        [Fact]
        public void ATurretWakesAsTheShipComesNearShootsWithinItsAttackRangeAndSleepsWhenTheShipLeaves()
        {
            EnterLevel(1, 1);
            Ahead(150);
            Turret turret = Enemy<Turret>("Turret(Clone)");
            EnemyTurretController controller = turret.GetEnemyBehaviour<EnemyTurretController>();
            Cannon cannon = turret.GetEnemyBehaviour<Cannon>();
            // Before the ship comes near, neither range counts it and the aiming and gun
            // components are off.
            Assert.False(turret.activationDistance.InRange || controller.enabled || cannon.enabled);

            // Four seconds forward bring the ship within 120 to 200 units: inside the activation
            // range but not yet the attack range, and no missile is in flight.
            Do("key W down", "run 4", "key W up", "run 0.3");
            Assert.InRange(Vector3.Distance(ShipAt, turret.transform.position), 120, 200);
            Assert.True(turret.activationDistance.InRange && controller.enabled && cannon.enabled);
            Assert.False(turret.atackDistance.InRange);
            Assert.Equal(0, FlyingMissiles);

            // After 1.5 more seconds the ship is inside the attack range and missiles are flying.
            Do("run 1.5");
            Assert.True(turret.atackDistance.InRange);
            Assert.True(FlyingMissiles > 0);

            // Twelve seconds in reverse take the ship past 200 units, and every range flag and
            // component goes off again.
            Do("key S down", "run 12", "key S up", "run 0.5");
            Assert.True(Vector3.Distance(ShipAt, turret.transform.position) > 200);
            Assert.False(turret.activationDistance.InRange || turret.atackDistance.InRange || controller.enabled || cannon.enabled);
        }

        [Fact]
        public void TheTurretAimsWithinItsLimitsAndFiresSeriesOfPooledMissilesWhileItSeesTheShip()
        {
            EnterLevel(1, 1);
            Ahead(150);
            Turret turret = Enemy<Turret>("Turret(Clone)");
            Transform gun = turret.transform.Find("Base/Gun");
            // Collects each distinct missile object seen over six seconds. Seeing only one to
            // three means the turret reuses its pooled missiles instead of making new ones.
            var missiles = new HashSet<Missile>();
            Do("key W down", "run 4", "key W up");
            for (int i = 0; i < 60; i++)
            {
                Do("run 0.1");
                missiles.UnionWith(Object.FindObjectsOfType<Missile>());
            }
            // The gun points within 10 degrees of the ship's snap point, and its hits have brought
            // the shield down to 20 or less.
            Assert.InRange(Vector3.Angle(gun.forward, RefsCenter.PlayerShip.snapPoint.position - gun.position), 0, 10);
            Assert.InRange(Ship.currentShieldHP, 0, 20);
            Assert.InRange(missiles.Count, 1, 3);

            // A rock in the line of sight stops the series; without it the turret fires again.
            var rock = new GameObject("Rock", typeof(BoxCollider)) { layer = 13 };
            // A box 40 wide and 30 high at z 400, on layer 13.
            rock.GetComponent<BoxCollider>().size = new Vector3(40, 30, 4);
            rock.transform.position = new Vector3(0, 8, 400);
            int seen = 0;
            for (int i = 0; i < 40; i++)
            {
                Do("run 0.1");
                // The first six samples are skipped, giving missiles already in flight time to go.
                // From then on, no missile may be seen for the rest of the four seconds.
                seen += i > 5 ? FlyingMissiles : 0;
            }
            Assert.Equal(0, seen);
            Object.Destroy(rock);
            // With the rock gone, firing starts again within 1.5 seconds.
            Do("run 1.5");
            Assert.True(FlyingMissiles > 0);

            // Behind the turret the gun stops at its horizontal limit, 90 degrees aside, and holds fire.
            Do("key W down", "run 4", "key W up", "run 3");
            // Past z 470 the ship is behind the turret, yet still within attack range.
            Assert.True(ShipAt.z > 470 && turret.atackDistance.InRange);
            // A yaw of 268 to 272 degrees is the -90 degree limit, read through localEulerAngles
            // in the 0 to 360 range.
            Assert.InRange(turret.transform.Find("Base").localEulerAngles.y, 268, 272);
            // For two seconds no missile may be in flight.
            for (int i = 0; i < 20; i++)
            {
                Do("run 0.1");
                Assert.Equal(0, FlyingMissiles);
            }
        }

        [Fact]
        public void GroundForcesDriveAtTheShipSteerAroundObstaclesAndStopAtTheirDistance()
        {
            EnterLevel(1, 0);
            Ahead(120);
            Tank tank = Enemy<Tank>("Tank(Clone)");
            RayTank rayTank = Enemy<RayTank>("RayTank(Clone)");
            Robot robot = Enemy<Robot>("Robot(Clone)");
            // The tank takes its tier's hull and ranges, and its gun the tier's damage per second.
            Assert.Equal(new[] { 100f, 300f, 150f }, new[] { tank.Hp, tank.activationDistance.distance, tank.atackDistance.distance });
            // A small rock at x 9 and z 495.
            var rock = new GameObject("Rock", typeof(BoxCollider));
            rock.GetComponent<BoxCollider>().size = new Vector3(6, 4, 6);
            rock.transform.position = new Vector3(9, 2, 495);

            Do("key W down", "run 5", "key W up");
            // avoided keeps the highest collisionFactor the tank reaches, and swerve its lowest x.
            // swerve starts at 0, so only a move to negative x lowers it.
            float avoided = 0, swerve = 0;
            bool heldWhileFiring = true, fired = false;
            for (int i = 0; i < 100; i++)
            {
                // The ray tank's position and beam state are read before each step.
                // heldWhileFiring fails only if the beam was on both before and after a step and
                // the tank moved during it.
                Vector3 rayTankAt = rayTank.transform.position;
                bool firing = rayTank.GetEnemyBehaviour<RayGun>().isRayOn;
                Do("run 0.1");
                avoided = Mathf.Max(avoided, tank.GetEnemyBehaviour<Enemy2DAvoidObstaclesSystem>().collisionFactor);
                swerve = Mathf.Min(swerve, tank.transform.position.x);
                fired |= firing;
                heldWhileFiring &= !firing || !rayTank.GetEnemyBehaviour<RayGun>().isRayOn || rayTank.transform.position == rayTankAt;
            }
            // A collisionFactor above 0.3 and a swerve more than one unit to negative x show that
            // the tank steered around the rock.
            Assert.True(avoided > 0.3f && swerve < -1);
            Assert.True(fired && heldWhileFiring);

            Assert.Equal(6.5f, tank.GetEnemyBehaviour<Cannon>().gunSetting.damage, 3);
            Assert.True(tank.positionReached);
            // The tank has stopped 55 to 64 units from the ship, with zero speed and its look-at
            // component off.
            Assert.InRange(Vector3.Distance(tank.transform.position, ShipAt), 55, 64);
            Assert.Equal(0f, tank.GetEnemyBehaviour<Enemy2DMoveController>().speed);
            Assert.False(tank.GetEnemyBehaviour<Enemy2DLookAt>().enabled);
            Assert.True(robot.transform.position.z < 520);
            Assert.True(robot.GetComponent<Animator>().GetBool("IsOn"));
            // The robot's Move flag is on exactly while it has not reached its position.
            Assert.Equal(!robot.positionReached, robot.GetComponent<Animator>().GetBool("Move"));
        }

        [Fact]
        public void AircraftWarpInReleaseFightersThatFlyToTheirStartPointChaseTheShipAndHoverAtTheirPost()
        {
            EnterLevel(2, 1);
            Cruiser cruiser = Enemy<Cruiser>("Cruiser(Clone)");
            Watchman watchman = Enemy<Watchman>("Watchman(Clone)");
            Fighter fighter = Enemy<Fighter>("Fighter(Clone)");
            var post = watchman.transform.position;
            // Two seconds after loading, the cruiser's warp component is off and the cruiser sits
            // at z 399 to 401.
            Do("run 2");
            Assert.False(cruiser.GetComponent<EnemyWarp>().enabled);
            Assert.InRange(cruiser.transform.position.z, 399, 401);

            Do("key W down", "run 4", "key W up");
            // Waits up to three seconds for a second fighter to appear.
            for (int i = 0; i < 30 && Object.FindObjectsOfType<Fighter>().Length == 1; i++)
                Do("run 0.1");
            Fighter released = Object.FindObjectsOfType<Fighter>().First(f => f != fighter);
            EnemyStartMove start = released.GetEnemyBehaviour<EnemyStartMove>();
            // The start point is read before the fighter moves; it lies 19 to 21 units above the
            // cruiser.
            Vector3 point = start.CalculatePointToGlobalPosition();
            bool reached = false;
            start.OnReachedPoint += () => reached = true;
            // While it flies to that point its cannon stays off.
            Assert.True(start.enabled && !released.Cannon.enabled);
            Assert.InRange(point.y - cruiser.transform.position.y, 19, 21);

            bool hoveredOnlyStaying = true;
            for (int i = 0; i < 60; i++)
            {
                Do("run 0.1");
                EnemySidestepCube cube = watchman.GetEnemyBehaviour<EnemySidestepCube>();
                // The watchman's hover component must be on exactly while its sidestep cube stays
                // in place.
                hoveredOnlyStaying &= watchman.GetEnemyBehaviour<EnemySimHoverInAir>().enabled == cube.StayInPlace;
                Vector3 off = watchman.transform.position - post;
                // It moves, but stays within 21 units of its post sideways and along the way and
                // 11 units up or down; the message gives the offset.
                Assert.True(Mathf.Abs(off.x) < 21 && Mathf.Abs(off.y) < 11 && Mathf.Abs(off.z) < 21, off.ToString());
            }
            Assert.True(hoveredOnlyStaying);
            Assert.NotEqual(post, watchman.transform.position);
            // Three fighters by now: the placed one and two more. The released one has reached its
            // point, its start component is off and its cannon is on.
            Assert.Equal(3, Object.FindObjectsOfType<Fighter>().Length);
            Assert.True(reached && !start.enabled);
            Assert.True(released.Cannon.enabled);
            // The placed fighter flies at a height of 8 to 12 within 100 units of the ship, and
            // the ship's shield is below 50.
            Assert.InRange(fighter.transform.position.y, 8, 12);
            Assert.True(Vector3.Distance(fighter.transform.position, ShipAt) < 100);
            Assert.True(Ship.currentShieldHP < 50);
        }

        [Fact]
        public void RayGunsHoldTheirTurretWhileTheirBeamGrowsAndTheBossWidensItsBeamBeforeFiring()
        {
            EnterLevel(2, 0);
            Ahead(250);
            EnemyTurretController rayTurret = Enemy<EnemyTurretController>("RayTurret(Clone)");
            // firstLength starts at -1 to mean no reading yet. shield starts at 50 and keeps the
            // lowest shield seen.
            float firstLength = -1, bossWidth = 0, shield = 50;
            bool heldWhileFiring = true, bossFired = false;
            Do("key W down", "run 4", "key W up");
            for (int i = 0; i < 120; i++)
            {
                Do("run 0.05");
                shield = Mathf.Min(shield, Ship.currentShieldHP);
                foreach (PlanetWars.Enemies.Ray beam in Object.FindObjectsOfType<PlanetWars.Enemies.Ray>())
                {
                    bool on = beam.rayQuads.activeSelf;
                    // Beams left of x -30 are checked against the ray turret and the others as the
                    // boss's.
                    if (beam.transform.position.x < -30)
                    {
                        // Records the turret beam's length in the first sample in which it is on.
                        firstLength = on && firstLength < 0 ? beam.transform.localScale.z : firstLength;
                        // Whenever that beam is on, the turret's turnSpeed must be 0.
                        heldWhileFiring &= !on || rayTurret.turnSpeed == 0;
                    }
                    else
                    {
                        // The boss beam's widest x scale is tracked only while it is off.
                        // bossFired needs the beam on once that width has passed 2.9.
                        bossWidth = on ? bossWidth : Mathf.Max(bossWidth, beam.transform.localScale.x);
                        bossFired |= on && bossWidth > 2.9f;
                    }
                }
            }
            Assert.InRange(firstLength, 1, 50);
            Assert.True(heldWhileFiring && bossFired);
            // By the end the turret's turnSpeed is back at 5, and the beams have brought the
            // shield below 30.
            Assert.Equal(5f, rayTurret.turnSpeed);
            Assert.True(shield < 30);

            // A finished boss shot takes its beam away: each beam left is a working one.
            Do("run 4");
            // Every object named Beam(Clone) that is left must still carry a Ray.
            Assert.All(Object.FindObjectsOfType<Transform>().Where(t => t.name == "Beam(Clone)"),
                t => Assert.NotNull(t.GetComponent<PlanetWars.Enemies.Ray>()));
        }

        [Fact]
        public void ABeamPassesThroughWhatItCannotHarmAndKeepsItsFullLength()
        {
            EnterLevel(2, 0);
            Ahead(250);
            Transform beam = null;
            Do("key W down", "run 4", "key W up");
            float length = 160, last = 0;
            // Stops once the beam is shorter than 150 and has changed by less than 5 since the
            // last sample, that is, once it has settled against the ship.
            for (int i = 0; i < 100 && !(length < 150 && Mathf.Abs(length - last) < 5); i++)
            {
                Do("run 0.05");
                last = length;
                PlanetWars.Enemies.Ray ray = Object.FindObjectsOfType<PlanetWars.Enemies.Ray>().FirstOrDefault(r => r.transform.position.x < -30);
                beam = ray ? ray.transform : null;
                // A missing or off beam counts as 160, its full length, so only a beam cut short
                // stops the loop.
                length = ray && ray.rayQuads.activeSelf ? beam.localScale.z : 160;
            }
            Assert.InRange(length, 1, 150);

            // The ship leaves the beam, and a rock of no layer that the beam harms crosses it.
            RefsCenter.PlayerShip.transform.position += new Vector3(40, 0, 0);
            Do("run 0.05");
            // Out of the ship's way, the beam is back at 160 within one step.
            Assert.Equal(160f, beam.localScale.z);
            var rock = new GameObject("Rock", typeof(BoxCollider));
            rock.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
            // The rock stands 40 units along the beam, well within its 160.
            rock.transform.position = beam.position + beam.forward * 40;
            Do("run 0.1");
            Assert.Equal(160f, beam.localScale.z);
        }

        [Fact]
        public void TheBossShieldTakesTheShipsShotsFirstAndBreaksWithItsEffect()
        {
            EnterLevel(2, 0, WeaponType.Minigun);
            Ahead(250);
            Turret boss = Enemy<Turret>("Boss(Clone)");
            Assert.Equal(90f, boss._Shield.shieldHp);
            Assert.Equal(210f, boss.Hp);
            Assert.NotNull(GameObject.Find("Boss(Clone)/ShieldBubble(Clone)"));
            Do("key W down", "run 3", "key W up");
            bool hullKept = true;
            // Fires half-second bursts until the shield breaks, at most 30 of them. hullKept needs
            // the hull at 210 whenever the shield still holds.
            for (int i = 0; i < 30 && boss._Shield.isShieldAvailable; i++)
            {
                Do("key Mouse0 down", "run 0.2", "key Mouse0 up", "run 0.3");
                hullKept &= !boss._Shield.isShieldAvailable || boss.Hp == 210;
            }
            Assert.True(hullKept);
            Assert.False(boss._Shield.isShieldAvailable);
            // A spark marks the break, and one step later the bubble is gone.
            Assert.NotNull(GameObject.Find("Spark(Clone)"));
            Do("run 0.1");
            Assert.Null(GameObject.Find("Boss(Clone)/ShieldBubble(Clone)"));
            Do("key Mouse0 down", "run 0.5", "key Mouse0 up");
            // Further fire now reaches the hull.
            Assert.True(boss.Hp < 200);
        }

        [Fact]
        public void AnElectricWallBlocksTheShipUntilATowerFallsAndCountsItsAchievementOnce()
        {
            EnterLevel(3, 0, WeaponType.Minigun);
            // The wall holds two Blocker objects.
            Assert.Equal(2, Object.FindObjectsOfType<Blocker>().Length);
            Do("key W down", "run 6");
            // With W held for six seconds the ship gets no further than z 115 to 130.
            Assert.InRange(ShipAt.z, 115, 130);

            // Fires bursts until Tower1 is gone, at most ten.
            for (int i = 0; i < 10 && Enemy<Building>("Tower1"); i++)
                Do("key Mouse0 down", "run 0.2", "key Mouse0 up", "run 0.3");
            Assert.Null(Enemy<Building>("Tower1"));
            // Its fall removes every blocker. With W still down, the ship passes z 160 within two
            // seconds, and the achievement has one step.
            Assert.Empty(Object.FindObjectsOfType<Blocker>());
            Do("run 2");
            Assert.True(ShipAt.z > 160);
            Assert.Equal(1, PlayGamesPlatform.Instance.Achievements["CgkIn8Tlg7wYEAIQIA"].CurrentSteps);

            // Destroying Tower0 as well leaves the achievement at one step, so it is counted only
            // once.
            Enemy<Building>("Tower0").TakeDamage(40);
            Do("run 0.5");
            Assert.Null(Enemy<Building>("Tower0"));
            Assert.Equal(1, PlayGamesPlatform.Instance.Achievements["CgkIn8Tlg7wYEAIQIA"].CurrentSteps);
        }

        [Fact]
        public void TheEnemyNearestTheAimPointShowsItsHealthAndShieldBar()
        {
            EnterLevel(2, 0);
            Ahead(250);
            Turret boss = Enemy<Turret>("Boss(Clone)");
            HealthBarManager bar = Object.FindObjectOfType<HealthBarManager>();
            // The boss is rendered from the start, but the bar's renderer is off before the ship
            // moves.
            Assert.True(boss.IsRendered);
            Assert.False(bar.GetComponent<MeshRenderer>().enabled);
            Do("key W down", "run 4", "key W up", "run 0.1");
            // The enemy closest to the ship is the ray turret, yet the bar is shown 18 units above
            // the boss, full, with its shield part active.
            Assert.Same(Enemy<Turret>("RayTurret(Clone)"), EnemyFinder.GetClosestEnemy(ShipAt));
            Assert.True(bar.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(boss.transform.position + new Vector3(0, 18, 0), bar.transform.position);
            Assert.Equal(1f, bar.transform.Find("Health").localScale.x);
            Assert.True(bar.transform.Find("Shield").gameObject.activeSelf);

            boss.TakeDamage(100);
            Do("run 0.1");
            // After 100 damage the health scale is between 0.52 and 0.53, which is (210 - 100) /
            // 210, about 0.524. The shield part is hidden.
            Assert.InRange(bar.transform.Find("Health").localScale.x, 0.52f, 0.53f);
            Assert.False(bar.transform.Find("Shield").gameObject.activeSelf);
        }

        [Fact]
        public void MissilesTakeTheShieldThenTheHullTheHudAndHitEffectFollowAndTheShieldRegenerates()
        {
            StartGame(false);
            // Ea at level 10 is saved before the mission loads.
            SerializationSystem.Data.artifactsData[ArtifactNames.Ea] = new ArtifactSerializationData { currentLevel = 10 };
            Load(1, 1);
            Ahead(150);
            ShipStatistics stats = RefsCenter.PlayerShip.Statistics;
            // The hull starts at 1.1 times the ship's health, compared to 3 decimals.
            Assert.Equal(stats.health * 1.1f, Ship.currentHP, 3);
            Image shieldBar = Host.Program.Find("HUD/Bars/Shield", true).GetComponent<Image>();
            Image hpBar = Host.Program.Find("HUD/Bars/Hp", true).GetComponent<Image>();

            Do("key W down", "run 4", "key W up");
            // With only 12 shield the hull is hit soon. The loop runs until the hull first drops,
            // at most six seconds.
            Ship.currentShieldHP = 12;
            float hull = Ship.currentHP;
            bool pointer = false, hullKept = true;
            for (int i = 0; i < 60 && Ship.currentHP == hull; i++)
            {
                Do("run 0.1");
                pointer |= GameObject.Find("HitPointer(Clone)");
                // The hull may only drop once the shield is at 0. A HitPointer must appear at
                // least once.
                hullKept &= Ship.currentShieldHP == 0 || Ship.currentHP == hull;
            }
            Assert.True(pointer && hullKept);
            Assert.Equal(0f, Ship.currentShieldHP);
            Assert.True(Ship.currentHP < hull);
            Assert.Equal(0f, shieldBar.fillAmount);
            // The HUD bars show the percentages divided by 100, and the turret is recorded as the
            // last enemy to hit the ship.
            Assert.Equal(Ship.GetHpPercent / 100f, hpBar.fillAmount);
            Assert.Same(Enemy<Turret>("Turret(Clone)"), PlayerHpManager.lastEnemy);

            // After backing away for three seconds and waiting four more, the shield has
            // regenerated and its bar follows.
            Do("key S down", "run 3", "key S up", "run 4");
            Assert.True(Ship.currentShieldHP > 0);
            Assert.Equal(Ship.GetShieldPercent / 100f, shieldBar.fillAmount);
        }

        [Fact]
        public void TheArtifactsRaiseTheShieldAndHullForGoodNotJustAtTheStart()
        {
            StartGame(false);
            SerializationSystem.Data.artifactsData[ArtifactNames.Ea] = new ArtifactSerializationData { currentLevel = 10 };
            SerializationSystem.Data.artifactsData[ArtifactNames.Gawirond] = new ArtifactSerializationData { currentLevel = 10 };
            Load(0, 1);
            ShipStatistics stats = RefsCenter.PlayerShip.Statistics;
            Do("run 4");
            // Four seconds in, the shield is at 1.1 times its base, so the raise holds beyond the
            // starting value.
            Assert.Equal(stats.shield * 1.1f, Ship.currentShieldHP, 3);
            Ship.currentShieldHP = 0;
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, 5, Vector3.forward);
            // With the shield emptied, a hit of 5 takes the raised hull of 1.1 times health down
            // by exactly 5.
            Assert.Equal(stats.health * 1.1f - 5, Ship.currentHP, 3);
        }

        [Fact]
        public void AHitEmptiesTheShieldFirstAndTheHitThatEmptiesItAlsoReachesTheHull()
        {
            EnterLevel(1, 0);
            PlayerHpManager ship = Ship;
            ship.currentShieldHP = 30;
            ship.currentHP = 100;
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, 20, Vector3.forward);
            // A 20 hit on a shield of 30 leaves 10 and the hull untouched.
            Assert.Equal(new[] { 10f, 100f }, new[] { ship.currentShieldHP, ship.currentHP });
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, 25, Vector3.forward);
            // The 25 hit empties the remaining 10 of shield and also takes the full 25 off the
            // hull, 100 down to 75, not just the 15 left over.
            Assert.Equal(new[] { 0f, 75f }, new[] { ship.currentShieldHP, ship.currentHP });
            ship.isImmortal = true;
            // An immortal ship takes no hull damage.
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, 25, Vector3.forward);
            Assert.Equal(75f, ship.currentHP);
        }

        [Fact]
        public void AtZeroHullTheShipExplodesTheEnemiesIdleTheDeathIsCountedOnceAndTheMissionFails()
        {
            EnterLevel(1, 1);
            Ahead(150);
            Turret turret = Enemy<Turret>("Turret(Clone)");
            Do("key W down", "run 4", "key W up", "run 1.5");
            Assert.True(turret.atackDistance.InRange);
            // Shield 0 and hull 1, so the next missile that hits kills the ship.
            Ship.currentShieldHP = 0;
            Ship.currentHP = 1;
            for (int i = 0; i < 30 && !Ship.isPlayerDead; i++)
                Do("run 0.1");
            Assert.True(Ship.isPlayerDead);
            Assert.Equal(1, PlayerData.Data.deaths);
            // On death the turret stops, its attack range no longer counts the ship and its cannon
            // is off.
            Assert.False(turret.enabled || turret.atackDistance.InRange || turret.GetEnemyBehaviour<Cannon>().enabled);
            AnswersEvent death = Assert.Single(Answers.LoggedEvents, e => e.Name == "playerDead");
            Assert.Equal("Umia_2_2", death.Attributes["level"]);
            // One playerDead event names the level and the turret, as the last enemy to hit.
            Assert.Equal(turret.ToString(), death.Attributes["enemy"]);

            Do("run 0.5");
            // Half a second later time runs below half speed, the explosion is shown and the model
            // is detached with a rigidbody.
            Assert.True(Time.timeScale < 0.5f);
            Assert.True(RefsCenter.PlayerShip.transform.Find("Explosion").gameObject.activeSelf);
            GameObject debris = GameObject.Find("Model");
            Assert.Null(debris.transform.parent);
            Assert.NotNull(debris.GetComponent<Rigidbody>());
            // More damage and a second KillPlayer must not count another death.
            RefsCenter.PlayerShip.DealDamage(Vector3.zero, 10, Vector3.forward);
            Ship.KillPlayer();
            Do("run 2");
            Assert.Equal(1, PlayerData.Data.deaths);
            // Two seconds on, time is stopped, the camera sits about 15 up and 40 back, and the
            // defeat panel is shown without the victory one.
            Assert.Equal(0f, Time.timeScale);
            Assert.InRange(Vector3.Distance(RefsCenter.PlayerShip.cameraControler.transform.localPosition, new Vector3(0, 15, -40)), 0, 1);
            Assert.True(Host.Program.Find("End/Defeat", true).activeInHierarchy);
            Assert.False(Host.Program.Find("End/Victory", false).activeSelf);

            Do("tap End/Menu", "run 3");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            // After NewStart and StartGame, the saved count read back is still 1.
            NewStart();
            StartGame(false);
            Assert.Equal(1, PlayerData.Data.deaths);
        }

        [Fact]
        public void AShipBlownUpOutsideTheFightGoesBackToTheMenu()
        {
            EnterLevel(1, 0);
            // The explosion alone, with no enemy involved, counts a death and returns to the main
            // menu within four seconds.
            RefsCenter.PlayerShip.ExplodePlayer();
            Do("run 4");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerData.Data.deaths);
        }
    }
}

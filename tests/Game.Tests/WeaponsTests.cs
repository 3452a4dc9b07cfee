/*
 * Puts the player ship into one mission level with chosen saved weapons and ammo, drives it
 * through HUD buttons or mouse and keys, and checks the results. The checks cover how guns are
 * fitted and picked, heat and ammo, aiming and locking, splash damage and scoring. EnterLevel sets
 * up the saved data before the level loads. The small helpers then read live state: Control finds
 * the ship's WeaponControl, Target finds a building by name, and Sprite reads a HUD icon. Building
 * Hp starts at 40, as the splash test shows when 10 damage leaves 30. Hangar, Silo and Depot are
 * the buildings shot at.
 */
using ElsaFen.Serialization;
using PlanetWars.Enemies;
using PlanetWars.NewUI;
using PlanetWars.ObjectPoolSystem;
using PlanetWars.Player.ShootingSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WeaponsTests : EngineTest
    {
        /// <summary>
        /// Deris mission 2, whose level holds three buildings ahead of the ship (Hangar, then Silo and
        /// Depot behind it on either side), with these weapons saved and this much secondary ammo.
        /// </summary>
        static void EnterLevel(int inputMode, WeaponType[] primary, WeaponType[] secondary, int ammo = 0)
        {
            // Weapons and ammo must be in the saved data before LoadMission, since the fitting
            // test reads the holders straight after it returns.
            StartGame(false);
            PlayerData.Data.primaryWeapons.AddRange(primary);
            PlayerData.Data.secondaryWeapons.AddRange(secondary);
            foreach (WeaponType weapon in secondary)
                SerializationSystem.Data.weaponsData[weapon].ammoCount = ammo;
            // Tests with inputMode 0 or 1 press HUD buttons, and those with 2 use mouse and keys.
            LoadMission(0, 1, inputMode);
        }

        static WeaponControl Control
        {
            // This is looked up on each read, so it always gives the ship now in play.
            get { return RefsCenter.PlayerShip.GetComponent<WeaponControl>(); }
        }

        static Building Target(string name)
        {
            GameObject building = GameObject.Find(name);
            // A destroyed building is no longer found, so tests use a null result to mean the
            // target is gone.
            return building ? building.GetComponent<Building>() : null;
        }

        static string Sprite(string name)
        {
            // Returns the sprite's name, so icon checks compare against weapon names.
            return Host.Program.Find(name, true).GetComponent<Image>().sprite.name;
        }

        [Fact]
        public void SavedWeaponsAreFittedOnTheHoldersAndTheHudShowsTheFirstOfEachKind()
        {
            EnterLevel(0, new[] { WeaponType.Laser, WeaponType.Minigun }, new[] { WeaponType.Tesla });
            Transform root = RefsCenter.PlayerShip.shipModelRoot;
            Weapon laser = root.Find("Laser").GetComponent<Weapon>();
            Weapon minigun = root.Find("Minigun").GetComponent<Weapon>();
            Weapon tesla = root.Find("Tesla").GetComponent<Weapon>();
            // gunID counts within a kind: Laser is 0 and Minigun 1 among the primaries, and Tesla
            // is 0 as the first secondary.
            Assert.Equal(new[] { 0, 1, 0 }, new[] { laser.gunID, minigun.gunID, tesla.gunID });
            // The laser's Right mount must sit within 1 mm of the ship's Right holder, and the
            // tesla's Center mount on Center; the minigun takes the Left holder.
            Assert.InRange(Vector3.Distance(root.Find("Right").position, laser.transform.Find("Right").position), 0, 0.001f);
            Assert.InRange(Vector3.Distance(root.Find("Center").position, tesla.transform.Find("Center").position), 0, 0.001f);
            Assert.Same(minigun, root.Find("Left").GetComponent<Holder>().weapon);
            Assert.Same(tesla, root.Find("Center").GetComponent<Holder>().weapon);
            Assert.Equal(11f, laser.damage);

            Assert.Same(laser, Control.primaryWeapon);
            Assert.Same(tesla, Control.secondaryWeapon);
            Assert.Equal("Laser", Sprite("PrimaryFire/Icon"));
            // PrimaryChange shows the gun that comes next, Minigun, while Laser is current.
            Assert.Equal("Minigun", Sprite("PrimaryChange"));
            Assert.Equal("Tesla", Sprite("SecondaryFire/Icon"));
            // With the default ammo of 0, the count reads 0 and the secondary button is inactive.
            Assert.Equal("0", TextOf("SecondaryFire/Ammo"));
            Assert.False(Host.Program.Find("SecondaryFire", true).GetComponent<UI_Button>().isActive);
        }

        [Theory]
        [InlineData(WeaponType.Minigun, "Plasma")]
        [InlineData(WeaponType.Laser, "LaserBeam")]
        [InlineData(WeaponType.Rockets, "Rocket")]
        [InlineData(WeaponType.ChannelLaser, "ChannelRocket")]
        [InlineData(WeaponType.Tesla, "TeslaBolt")]
        public void EachGunDestroysTheBuildingAheadWithItsOwnShotsAndScores(WeaponType gun, string shot)
        {
            // This relies on WeaponType putting each primary at or before Rockets; ChannelLaser
            // and Tesla fall after it.
            bool primary = gun <= WeaponType.Rockets;
            EnterLevel(0, primary ? new[] { gun } : new WeaponType[0], primary ? new WeaponType[0] : new[] { gun }, 5);
            string button = primary ? "PrimaryFire" : "SecondaryFire";
            // The secondary control of input mode 0 is shown only when a secondary is fitted.
            Assert.Equal(!primary, Shown("InputMode0/Secondary"));
            // There are at most 20 rounds of 0.25 s hold, so a primary gets up to 5 s to bring the
            // Hangar down. The loop stops early once Target returns null.
            for (int i = 0; i < 20 && Target("Hangar"); i++)
            {
                Do("hold " + button, "run 0.25");
                // The first round proves that this gun spawns its own shot prefab.
                if (i == 0)
                    Assert.NotNull(GameObject.Find(shot + "(Clone)"));
                // A chain lands some 0.8 s after its shot; the next waits for it.
                if (!primary)
                    Do("release " + button, gun == WeaponType.ChannelLaser ? "run 0.75" : "run 0.25");
            }
            // The release after the loop ends held fire, so nothing keeps firing into the other
            // buildings.
            Do("release " + button, "run 0.5");

            Assert.Null(Target("Hangar"));
            Assert.NotNull(GameObject.Find("Debris(Clone)"));
            // One building gives 10 points.
            Assert.Equal("10", TextOf("HUD/Counters/Score"));
            Assert.Equal(1, PlayerData.Data.buildingDestroyed);
            // The chain jumps on from the Hangar, so both Silo and Depot must be below their
            // starting 40.
            if (gun == WeaponType.ChannelLaser)
                Assert.True(Target("Silo").Hp < 40 && Target("Depot").Hp < 40);
            if (!primary)
                Assert.InRange(SerializationSystem.Data.weaponsData[gun].ammoCount, 1, 4);
        }

        [Fact]
        public void HeldFireHeatsTheGunUntilItBlocksAndItFiresAgainOnceCooled()
        {
            EnterLevel(0, new[] { WeaponType.Minigun }, new WeaponType[0]);
            Weapon minigun = Control.primaryWeapon;
            // The counter adds up shots from every cannon on the minigun.
            int[] shots = { 0 };
            foreach (CannonBase cannon in minigun.GetComponentsInChildren<CannonBase>())
                cannon.OnCannonShoot += () => shots[0]++;
            Image fill = Host.Program.Find("PrimaryFire", true).GetComponent<Image>();
            UI_Button button = fill.GetComponent<UI_Button>();

            // After 1.5 s of held fire, heat is near half, the button fill mirrors it, and 16 to
            // 22 shots is about 11 to 15 per second.
            Do("hold PrimaryFire", "run 1.5");
            Assert.InRange(minigun.overheat, 0.4f, 0.6f);
            Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
            Assert.InRange(shots[0], 16, 22);
            Assert.False(Shown("HUD/Overheat"));

            // Held for 3.1 s in all, the gun has blocked, and the button and HUD overlay show it.
            Do("run 1.6");
            Assert.True(minigun.isWeaponBlocked);
            Assert.True(button.isBlocked);
            Assert.True(Shown("HUD/Overheat"));
            int blockedAt = shots[0];
            // While blocked, one more second of held fire adds no shot.
            Do("run 1");
            Assert.Equal(blockedAt, shots[0]);
            Assert.InRange(minigun.overheat, 0.1f, 0.9f);

            // Two seconds after release, heat is back to 0, every block flag clears and the fill
            // is full again.
            Do("release PrimaryFire", "run 2");
            Assert.Equal(0f, minigun.overheat);
            Assert.False(minigun.isWeaponBlocked || button.isBlocked || Shown("HUD/Overheat"));
            Assert.Equal(1f, fill.fillAmount);
            Do("hold PrimaryFire", "run 0.5");
            Assert.True(shots[0] > blockedAt);
        }

        [Fact]
        public void AnOverheatedGunsButtonStaysBlockedWhenTheControlsComeBack()
        {
            EnterLevel(0, new[] { WeaponType.Minigun }, new WeaponType[0]);
            UI_Button button = Host.Program.Find("PrimaryFire", true).GetComponent<UI_Button>();
            // 3.2 s of held fire blocks the minigun before the controls change.
            Do("hold PrimaryFire", "run 3.2", "release PrimaryFire");
            Assert.True(Control.primaryWeapon.isWeaponBlocked);
            // Three taps go round the three input modes and back to mode 0.
            Do("tap DevBar/InputMode", "tap DevBar/InputMode", "tap DevBar/InputMode", "run 0.1");
            Assert.True(Shown("Input/InputMode0") && button.isBlocked);
            // The blocked state must reach the material's colour, not only the flag.
            Assert.Equal(button.blockedColor, button.Get_UI_ButtonMaterial.GetColor("_Color"));
        }

        [Fact]
        public void SecondaryShotsSpendSavedAmmoAndAtZeroTheButtonIsOff()
        {
            // Input mode 1 with a channel laser and 2 rounds.
            EnterLevel(1, new WeaponType[0], new[] { WeaponType.ChannelLaser }, 2);
            int[] shots = { 0 };
            Control.secondaryWeapon.GetComponentInChildren<CannonBase>().OnCannonShoot += () => shots[0]++;
            UI_Button button = Host.Program.Find("SecondaryFire", true).GetComponent<UI_Button>();
            Assert.Equal("2", TextOf("SecondaryFire/Ammo"));
            Assert.True(button.isActive);

            // Each press and release spends one round, and the HUD shows the count left.
            Do("hold SecondaryFire", "run 0.1", "release SecondaryFire", "run 1");
            Assert.Equal("1", TextOf("SecondaryFire/Ammo"));
            Do("hold SecondaryFire", "run 0.1", "release SecondaryFire", "run 1");
            Assert.Equal("0", TextOf("SecondaryFire/Ammo"));
            // At 0 the button is inactive and takes no raycasts, so taps can't reach it.
            Assert.False(button.isActive || button.image.raycastTarget);

            // A third press fires nothing, and the saved count stays at 0.
            Do("hold SecondaryFire", "run 0.1", "release SecondaryFire", "run 1");
            Assert.Equal(2, shots[0]);
            Assert.Equal(0, SerializationSystem.Data.weaponsData[WeaponType.ChannelLaser].ammoCount);
        }

        [Fact]
        public void ChangeButtonsCycleThroughEachKindAndTheHudShowsTheCurrentAndNextIcons()
        {
            EnterLevel(1, new[] { WeaponType.Laser, WeaponType.Minigun, WeaponType.Rockets }, new[] { WeaponType.ChannelLaser, WeaponType.Tesla }, 3);
            // Changing steps to the next saved primary: Laser to Minigun, with Rockets now shown
            // as next.
            Do("tap PrimaryChange", "run 0.1");
            Assert.Equal("Minigun", Control.primaryWeapon.name);
            Assert.Equal("Minigun", Sprite("PrimaryFire/Icon"));
            Assert.Equal("Rockets", Sprite("PrimaryChange"));
            // Two more taps go Rockets and then back round to Laser.
            Do("tap PrimaryChange", "tap PrimaryChange", "run 0.1");
            Assert.Equal("Laser", Control.primaryWeapon.name);
            Assert.Equal("Minigun", Sprite("PrimaryChange"));

            // The ammo shown must come from the saved count of the secondary changed to, even when
            // it is set after the level loaded.
            SerializationSystem.Data.weaponsData[WeaponType.Tesla].ammoCount = 7;
            Do("tap SecondaryChange", "run 0.1");
            Assert.Equal("Tesla", Control.secondaryWeapon.name);
            Assert.Equal("Tesla", Sprite("SecondaryFire/Icon"));
            // With two secondaries, the one after Tesla is ChannelLaser again.
            Assert.Equal("ChannelLaser", Sprite("SecondaryChange"));
            Assert.Equal("7", TextOf("SecondaryFire/Ammo"));

            // The held fire of the weapon changed from stops.
            Weapon laser = Control.primaryWeapon;
            Do("hold PrimaryFire", "run 0.2", "tap PrimaryChange", "run 0.2");
            // The laser's shoot flag is cleared, though PrimaryFire is still held.
            Assert.False(laser.shoot);
        }

        [Fact]
        public void GunsAimWhereTheCrosshairIsAndHomingAndChainingGunsLockOnTheTarget()
        {
            EnterLevel(2, new[] { WeaponType.Minigun, WeaponType.Rockets }, new[] { WeaponType.ChannelLaser }, 3);
            // Snap is the Hangar's child that locking guns take as their target.
            Transform snap = GameObject.Find("Hangar").transform.Find("Snap");
            Do("key Mouse0 down", "run 0.1", "key Mouse0 up");
            Weapon minigun = Control.primaryWeapon;
            // The minigun has no lock but aims at a point near z 142. The crosshair sits within 5
            // px of that point on screen.
            Assert.Null(minigun.tTarget_new);
            Assert.InRange(minigun.target.z, 141.9f, 142.1f);
            Vector3 aim = GUIView.Instance.AimPoint.rectTransform.position;
            Assert.InRange(Vector2.Distance(aim, Camera.main.WorldToScreenPoint(minigun.target)), 0, 5);

            // A press of Q changes the gun once, however long it is held.
            Do("key Q down", "run 0.3", "key Q up", "key Mouse0 down", "run 0.1", "key Mouse0 up");
            Assert.Equal("Rockets", Control.primaryWeapon.name);
            // Rockets lock onto the Hangar's Snap.
            Assert.Same(snap, Control.primaryWeapon.tTarget_new);

            // The right button fires the channel laser: ammo goes from 3 to 2, and the chain
            // reaches Silo and Depot.
            Do("key Mouse1 down", "run 0.1", "key Mouse1 up", "run 2");
            Assert.Equal(2, SerializationSystem.Data.weaponsData[WeaponType.ChannelLaser].ammoCount);
            Assert.True(Target("Silo").Hp < 40 && Target("Depot").Hp < 40);

            // After the mouse goes to 1900 540 and back to 960 540, the press finds no target. It
            // locks nothing, shows NoTarget and spends no ammo.
            Do("mouse 1900 540", "run 1", "mouse 960 540", "run 0.5", "key Mouse1 down", "run 0.1", "key Mouse1 up");
            Assert.Null(Control.secondaryWeapon.tTarget_new);
            Assert.True(Shown("HUD/NoTarget"));
            Assert.Equal(2, SerializationSystem.Data.weaponsData[WeaponType.ChannelLaser].ammoCount);
        }

        [Fact]
        public void AChainFiredWhileAnotherIsInFlightLeavesTheFirstOnItsWay()
        {
            EnterLevel(2, new WeaponType[0], new[] { WeaponType.ChannelLaser }, 2);
            Do("key Mouse1 down", "run 0.1", "key Mouse1 up", "run 0.2", "key Mouse1 down", "run 0.1", "key Mouse1 up", "run 0.5");
            // The first chain has landed (27.5 on the hangar), the second not yet.
            Assert.Equal(12.5f, Target("Hangar").Hp, 3);
            Do("run 0.5");
            Assert.Null(Target("Hangar"));
            // The second chain, still in flight, destroys the Hangar and leaves the Silo at 12.5.
            Assert.Equal(12.5f, Target("Silo").Hp, 3);
        }

        [Fact]
        public void OnlyTheSelectedGunOfAKindFires()
        {
            EnterLevel(0, new[] { WeaponType.Minigun, WeaponType.Laser }, new WeaponType[0]);
            Weapon laser = RefsCenter.PlayerShip.shipModelRoot.Find("Laser").GetComponent<Weapon>();
            // The laser is gunID 1 while gun 0 is selected, so its shoot flag alone makes no beam.
            laser.shoot = true;
            Do("run 0.5");
            Assert.Null(GameObject.Find("LaserBeam(Clone)"));

            // Selecting gunID 1 lets the laser's shoot flag fire.
            Control.currentPrimaryGunID = 1;
            Do("run 0.5");
            Assert.NotNull(GameObject.Find("LaserBeam(Clone)"));
        }

        [Fact]
        public void RocketSplashHitsEachDestructibleInItsRadiusOnceTheFartherLaterButNoAlly()
        {
            EnterLevel(0, new[] { WeaponType.Rockets }, new WeaponType[0]);
            // The ally has 40 Hp, and the splash must leave it whole.
            GameObject ally = new GameObject("Ally", typeof(BoxCollider));
            ally.AddComponent<Ally>().Hp = 40;
            ally.transform.position = new Vector3(20, 10, 160);
            // A second collider of the hangar, which points at it.
            GameObject part = new GameObject("Part", typeof(BoxCollider));
            part.AddComponent<EnemyBasePointer>().enemyBase = Target("Hangar");
            part.transform.position = new Vector3(10, 10, 150);

            // Radius, damage and cannon are set while the pooled explosion is inactive, before
            // SetActive(true) starts it.
            GameObject explosion = ObjectPooler.PoolObject(Resources.Load<GameObject>("Weapons/Shots/RocketHit"), new Vector3(4, 10, 150), Quaternion.identity);
            Explode explode = explosion.GetComponent<Explode>();
            explode.radius = 40;
            explode.damage = 10;
            explode.cannon = Control.primaryWeapon.GetComponentInChildren<RocketGun>();
            explosion.SetActive(true);
            Do("run 0.1");
            // After 0.1 s only the Hangar, near the blast, has lost 10 (40 to 30), though two of
            // its colliders are in range. The Silo, farther off, is untouched.
            Assert.Equal(30f, Target("Hangar").Hp);
            Assert.Equal(40f, Target("Silo").Hp);
            Do("run 0.5");
            // Half a second later, Silo and Depot have taken their 10 too and the Hangar still
            // only once, while the ally keeps 40.
            Assert.Equal(new[] { 30f, 30f, 30f, 40f }, new[] { Target("Hangar").Hp, Target("Silo").Hp, Target("Depot").Hp, ally.GetComponent<Ally>().Hp });
        }

        [Fact]
        public void ADestroyedTargetScoresOnceAndLeavesDebris()
        {
            EnterLevel(0, new WeaponType[0], new WeaponType[0]);
            Building hangar = Target("Hangar");
            var others = new System.Collections.Generic.HashSet<DestructibleObject> { Target("Silo"), Target("Depot") };
            // With Silo and Depot in the set, the Silo's closest is the Hangar; once the Hangar is
            // gone the result is null.
            Assert.Same(hangar, Target("Silo").GetClosestEnemy(others));
            // 30 of its 40 Hp leaves it standing, with no score yet.
            hangar.TakeDamage(30);
            Assert.Equal("0", TextOf("HUD/Counters/Score"));
            // The two further hits land after its Hp has already run out, yet score, the destroyed
            // count and debris each count only once.
            hangar.TakeDamage(30);
            hangar.TakeDamage(30);
            Do("run 0.1");
            Assert.Null(Target("Hangar"));
            Assert.Equal("10", TextOf("HUD/Counters/Score"));
            Assert.Equal(1, PlayerData.Data.buildingDestroyed);
            Assert.Single(Object.FindObjectsOfType<Derbies>());
            Assert.Null(Target("Silo").GetClosestEnemy(others));
        }
    }
}

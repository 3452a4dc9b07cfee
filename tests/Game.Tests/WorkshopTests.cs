/*
 * Goes through the workshop by taps, checking each step. The player goes round the ships in both
 * directions and buys a ship or skin with gold or eridium. Stats are upgraded until the ship can
 * tier up. The tests also check what stays saved: owned items, the chosen ship id, the skin index
 * and, across a restart, the ship on show. ShownShip and ShownMaterial read the ship model under
 * ShipRoot. Every test first buys the Standard X-5, whose gold price is 0.
 */
using ElsaFen.Serialization;
using ElsaFen.UI;
using PlanetWars.Data;
using PlanetWars.GUI;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WorkshopTests : EngineTest
    {
        static string ShownShip()
        {
            Transform root = Host.Program.Find("ShipRoot", false).transform;
            // The last child of ShipRoot is taken as the ship on show.
            return root.GetChild(root.childCount - 1).GetComponent<PlayerShip>().shipType.ToString();
        }

        [Fact]
        public void ShipsGoRoundALockedOneShowsItsBuyButtonsAndBuyingItUnlocksIt()
        {
            StartGame(false);
            PlayerData.Data.gold = 2500;
            Do("tap Workshop", "run 0.5");
            Assert.Equal("Standard X-5", TextOf("Content/ShipName"));
            Assert.True(Shown("Content/Lock"));
            // The X-5 starts locked but costs 0 gold, so buying it only unlocks it.
            Assert.Equal("0", TextOf("BuyGold/Price"));
            Do("tap BuyGold", "run 0.2", "tap Confirm", "run 0.2");
            Assert.False(Shown("Content/Lock"));
            Assert.False(Shown("Content/BuyButtons/BuyGold"));

            Do("tap Next", "run 0.2");
            Assert.Equal("Standard Nemesis", TextOf("Content/ShipName"));
            Assert.Equal("Nemesis", ShownShip());
            // Nemesis costs 2000, so the 2500 gold drops to 500.
            Assert.Equal("2000", TextOf("BuyGold/Price"));
            Do("tap BuyGold", "run 0.2", "tap Confirm", "run 0.2");
            Assert.Contains("nemesis", PlayerData.Data.ownedItems);
            Assert.Equal(500, PlayerData.Data.gold);
            Assert.False(Shown("Content/Lock"));

            Do("tap Next", "run 0.2");
            Assert.Equal("Antioch", ShownShip());
            // Leaving while the locked Antioch is on show brings back the Nemesis and saves its
            // id, 1.
            Do("tap TopBar/Bar/Back", "run 0.2");
            Assert.Equal("Nemesis", ShownShip());
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentShipId"));
            // From Nemesis, Previous goes to the X-5 and then round to Thanatos, and Next from
            // Thanatos comes back to the X-5, so the ring wraps both ways.
            Do("tap Workshop", "run 0.2", "tap Previous", "run 0.2", "tap Previous", "run 0.2");
            Assert.Equal("Thanatos", ShownShip());
            Do("tap Next", "run 0.2");
            Assert.Equal("Standard X-5", TextOf("Content/ShipName"));
        }

        [Fact]
        public void GoingRoundLockedShipsLeavesOneRefreshOnTheShownShipsItemOnly()
        {
            StartGame(false);
            PlayerData.Data.gold = 2000;
            Do("tap Workshop", "run 0.5", "tap BuyGold", "tap Confirm", "run 0.2");
            // Next, Next, Previous ends back on Nemesis. It must hold a single bought handler, and
            // Antioch, already left, none.
            Do("tap Next", "run 0.2", "tap Next", "run 0.2", "tap Previous", "run 0.2");
            Assert.Equal("Standard Nemesis", TextOf("Content/ShipName"));
            Assert.Single(ShopDatabase.FindShopItemById("nemesis").OnItemBought.GetInvocationList());
            Assert.Null(ShopDatabase.FindShopItemById("antioch").OnItemBought);
        }

        [Fact]
        public void StatsAreUpgradedWithGoldAndOnceTheShopsUpgradeHasMaxedThemTheShipTiersUp()
        {
            StartGame(false);
            PlayerData.Data.eridium = 150;
            Do("tap Workshop", "run 0.5", "tap BuyGold", "tap Confirm", "run 0.2");
            PlayerData.Data.gold = 300;
            Do("tap Speed/Buy/Upgrade", "run 0.2");
            Assert.Equal("Level 1", TextOf("Speed/Level"));
            Assert.Equal("100", TextOf("Speed/Buy/Price"));
            // Two upgrades cost 100 each: after the first, the price shows 100, and 300 gold falls
            // to 100. Level 2 then asks 150, more than is left, so Upgrade is off.
            Do("tap Speed/Buy/Upgrade", "run 0.2");
            Assert.Equal("Level 2", TextOf("Speed/Level"));
            Assert.Equal("150", TextOf("Speed/Buy/Price"));
            Assert.Equal(100, PlayerData.Data.gold);
            Assert.False(Interactable("Speed/Buy/Upgrade"));
            // Tier up stays off while the stats aren't maxed.
            Assert.False(Interactable("TierUp/Button"));

            Do("tap TopBar/Bar/Back", "run 0.2", "tap Shop", "run 1", "tap Tabs/UTILITIES", "run 0.2", "tap BuyEridium 7", "run 0.2");
            // The utilities item bought with eridium is the full ship upgrade.
            Assert.Equal("Full ship upgrade", TextOf("BuyPopup(Clone)/Item"));
            Do("tap Confirm", "run 0.2", "tap TopBar/Bar/Back", "run 0.2", "tap Workshop", "run 0.5");
            // It takes all 150 eridium. The shield reaches level 5 with its buy control hidden,
            // and tier up turns on.
            Assert.Equal(0, PlayerData.Data.eridium);
            Assert.Equal("Level 5", TextOf("Shield/Level"));
            Assert.False(Shown("Shield/Buy"));
            Assert.True(Interactable("TierUp/Button"));
            Do("tap TierUp/Button", "run 0.2");
            Assert.Equal("Tier 2", TextOf("TierUp/Tier/Text"));
            // Tiering up brings the stats back to level 1, with the health upgrade now at 600.
            Assert.Equal("Level 1", TextOf("Health/Level"));
            Assert.Equal("600", TextOf("Health/Buy/Price"));
            Assert.Equal(166f, WorkshopPanel.selectedShip.Statistics.health);
        }

        [Fact]
        public void TheShipChosenIsShownAgainAtTheNextStart()
        {
            StartGame(false);
            UnityEngine.Purchasing.StandInStore.PayNextPurchase();
            // The dollar purchase on the ERIDIUM tab comes before Nemesis is bought with eridium,
            // which the test never sets by hand.
            Do("tap Shop", "run 1.5", "tap Tabs/ERIDIUM", "run 0.2", "tap BuyDollar", "run 1.5", "tap TopBar/Bar/Back", "run 0.5");
            Do("tap Workshop", "run 0.5", "tap Next", "run 0.2", "tap BuyEridium", "tap Confirm", "run 0.2", "tap TopBar/Bar/Back", "run 0.2");
            // The pause comes before the restart, and the Nemesis chosen must be on show again
            // after it.
            Engine.ApplicationPause(true);

            NewStart();
            StartGame(false);
            Assert.Equal("Nemesis", ShownShip());
        }

        static string ShownMaterial()
        {
            // Reads the material of the first mesh under ShipRoot, which is how the tests tell the
            // skins apart.
            return Host.Program.Find("ShipRoot", false).GetComponentInChildren<MeshRenderer>().sharedMaterial.name;
        }

        [Fact]
        public void AFreeSkinIsAppliedAndALockedOneShowsItsBuyButtonsAndIsAppliedOnceBought()
        {
            StartGame(false);
            PlayerData.Data.eridium = 50;
            Do("tap Workshop", "run 0.5", "tap BuyGold", "tap Confirm", "run 0.2");
            Do("tap SkinButton(Clone) 2", "run 0.2");
            Assert.Equal("Crimson X-5", TextOf("Content/ShipName"));
            // The locked crimson skin is already shown before it is bought, at 50 eridium, and
            // tier up is hidden while it is locked.
            Assert.Equal("x5_crimson", ShownMaterial());
            Assert.Equal("50", TextOf("BuyEridium/Price"));
            Assert.False(Shown("Content/TierUp"));
            Do("tap BuyEridium", "tap Confirm", "run 0.2");
            // Buying saves the skin as index 1 on the X-5 and hides its buy button.
            Assert.Equal(1, SerializationSystem.Data.shipData[ShipType.X_5].skinIndex);
            Assert.False(Shown("Content/BuyButtons/BuyEridium"));
            Assert.Equal("x5_crimson", ShownMaterial());

            Do("tap SkinButton(Clone) 1", "run 0.2", "tap TopBar/Bar/Back", "run 0.2");
            // Choosing the first skin button and leaving shows the standard material.
            Assert.Equal("x5_standard", ShownMaterial());
            SerializationSystem.SetData(null);
            // After SetData(null), the X-5's skin index reads 0 and the 50 eridium stays spent.
            Assert.Equal(0, SerializationSystem.Data.shipData[ShipType.X_5].skinIndex);
            Assert.Equal(0, PlayerData.Data.eridium);
        }
    }
}

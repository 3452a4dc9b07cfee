/*
 * Drives the shop, armory and banner screens by taps and checks balances, owned items, weapon data
 * and what survives a reload. OpenShop starts the game, sets gold and eridium directly, and opens
 * the shop, so each shop test begins from known balances. A buy goes through a popup that Confirm
 * closes. Some tests call SetData(null) to show a change reached the saved data.
 */
using System;
using System.Linq;
using ElsaFen.Serialization;
using ElsaFen.UI;
using GooglePlayGames;
using PlanetWars.Data;
using PlanetWars.GameCore.Energy;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : EngineTest
    {
        /// <summary>
        /// Reports whether the nth object with this name, counting from 1, is active in the
        /// hierarchy.
        /// </summary>
        static bool IsShown(string name, int nth = 1)
        {
            return Host.Program.Find(name, false, nth.ToString()).activeInHierarchy;
        }

        static void OpenShop(int gold, int eridium)
        {
            StartGame(false);
            PlayerData.Data.gold = gold;
            PlayerData.Data.eridium = eridium;
            Do("tap Shop", "run 1.5");
        }

        [Fact]
        public void ShopOpensOnItsTabAndABuyConfirmedInThePopupChangesTheBalancesAndTheSave()
        {
            // Starting from 3000 gold and 200 eridium, the first item's eridium buy costs 10.
            // Confirming it closes the popup and leaves 4000 gold and 190 eridium.
            OpenShop(3000, 200);
            Assert.Equal(PanelType.ShopPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("1000 credits", TextOf("ShopItem(Clone)/Name"));
            // This is the second eridium price on the tab, not the price of the item bought below.
            Assert.Equal("40", TextOf("BuyEridium/Price", 2));
            Do("tap BuyEridium", "run 0.2");
            Assert.Equal("Buy this item for eridium?", TextOf("BuyPopup(Clone)/Message"));
            Assert.Equal("1000 credits", TextOf("BuyPopup(Clone)/Item"));
            Assert.Equal("10", TextOf("BuyPopup(Clone)/Price"));
            Do("tap Confirm", "run 1.5");
            Assert.Null(UnityEngine.Object.FindObjectOfType<ElsaFen.Popups.BuyPopup>());
            Assert.Equal("4000", TextOf("GoldCount"));
            Assert.Equal("190", TextOf("EridiumCount"));

            // Remove ads then takes eridium from 190 to 90, a cost of 100, and shows as Owned.
            Do("tap Tabs/UTILITIES", "run 0.2");
            Assert.Equal("Remove ads", TextOf("ShopItem(Clone)/Name"));
            Do("tap BuyEridium", "tap Confirm");
            Assert.Equal("Owned", TextOf("ShopItem(Clone)/Owned"));

            // After a save and reload, both balances and the owned id are kept.
            SerializationSystem.SaveData();
            SerializationSystem.SetData(null);
            Assert.Equal(4000, PlayerData.Data.gold);
            Assert.Equal(90, PlayerData.Data.eridium);
            Assert.Contains("removeads", PlayerData.Data.ownedItems);
        }

        [Fact]
        public void TabsOpenedAgainAndAgainLeaveOneRefreshOnAnItemTillTheShopGoes()
        {
            OpenShop(0, 300);
            // Switching tabs back and forth must not add handlers. The remove-ads item keeps a
            // single OnItemBought handler, including after a buy.
            Do("tap Tabs/UTILITIES", "run 0.2", "tap Tabs/BOOST", "run 0.2", "tap Tabs/UTILITIES", "run 0.2");
            ShopItem removeAds = ShopDatabase.FindShopItemById("removeads");
            Assert.Single(removeAds.OnItemBought.GetInvocationList());
            Do("tap BuyEridium", "tap Confirm", "run 0.2");
            Assert.Single(removeAds.OnItemBought.GetInvocationList());
            Assert.Equal("Owned", TextOf("ShopItem(Clone)/Owned"));

            // Destroying the shop removes that last handler, leaving the event null.
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<ShopManager>().gameObject);
            Do("run 0.1");
            Assert.Null(removeAds.OnItemBought);
        }

        [Fact]
        public void EachKindOfItemHasItsOwnEffect()
        {
            OpenShop(20000, 2000);
            // Each buy prepares the item with its currency and then confirms in the popup a frame
            // later.
            Action<string, BuyType> buy = (id, type) =>
            {
                ShopDatabase.FindShopItemById(id).PrepareToBuy(type);
                Do("run 0.1", "tap Confirm", "run 0.1");
            };
            // The two currency swaps balance out: gold stays at 20000 and eridium rises by 10.
            buy("neweridium50", BuyType.GOLD);
            buy("gold5000", BuyType.ERIDIUM);
            Assert.Equal(20000, PlayerData.Data.gold);
            Assert.Equal(2010, PlayerData.Data.eridium);

            // Max energy adds 5 to capacity. A refill sets energy to the maximum and afterwards is
            // no longer available.
            buy("maxenergy", BuyType.ERIDIUM);
            Assert.Equal(5, PlayerData.Data.aditionalEnergyCapacity);
            buy("energyrefill", BuyType.ERIDIUM);
            Assert.Equal(EnergyController.GetMaxEnergyLevel(), PlayerData.Data.energy);
            Assert.False(ShopDatabase.FindShopItemById("energyrefill").IsAvailableToBuy());

            buy("energyboost", BuyType.ERIDIUM);
            Assert.True(PlayerData.HasActiveBoostOfType("energyboost"));
            buy("goldminer", BuyType.ERIDIUM);
            buy("starterpack", BuyType.ERIDIUM);
            // The starter pack adds nemesis and minigun after its own id in the owned list.
            Assert.Equal(new[] { "goldminer", "starterpack", "nemesis", "minigun" }, PlayerData.Data.ownedItems);
            // Ammo for gold gives the channel laser 20 rounds for 500 gold.
            buy("ammo_channellaser", BuyType.GOLD);
            Assert.Equal(20, SerializationSystem.Data.weaponsData[WeaponType.ChannelLaser].ammoCount);
            Assert.Equal(19500, PlayerData.Data.gold);

            // Changing fraction opens the fraction panel and sets the avatar flag to 1. The six
            // eridium buys bring 2010 down to 1540.
            buy("changefraction", BuyType.ERIDIUM);
            Assert.Equal(PanelType.FractionPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal(1, PlayerData.Data.shouldOpenAvatarPanel);
            Assert.Equal(2010 - 100 - 20 - 40 - 200 - 60 - 50, PlayerData.Data.eridium);
        }

        [Fact]
        public void ShortOfCurrencyThePopupHasNoConfirmAndACancelledBuyTakesNothing()
        {
            // With 5 eridium the popup explains the shortfall and hides Confirm, and Cancel closes
            // it. With 50, opening and cancelling again takes nothing, and both openings are
            // counted, giving 2.
            OpenShop(0, 5);
            Do("tap BuyEridium", "run 0.2");
            Assert.Equal("You don't have enough eridium.", TextOf("BuyPopup(Clone)/Message"));
            Assert.False(IsShown("BuyPopup(Clone)/Confirm"));
            Do("tap Cancel", "run 0.2");
            Assert.Null(UnityEngine.Object.FindObjectOfType<ElsaFen.Popups.BuyPopup>());

            PlayerData.Data.eridium = 50;
            Do("tap BuyEridium", "run 0.2", "tap Cancel", "run 0.2");
            Assert.Equal(0, PlayerData.Data.gold);
            Assert.Equal(50, PlayerData.Data.eridium);
            Assert.Equal(2, PlayerData.Data.buyPopupOpened);
        }

        [Fact]
        public void ABoostCanBeBoughtAgainOnceItHasExpired()
        {
            OpenShop(0, 100);
            // On the boost tab, the second eridium button buys the gold boost, which then shows as
            // Owned.
            Do("tap Tabs/BOOST", "run 0.2", "tap BuyEridium 2", "tap Confirm", "run 0.2");
            Assert.True(PlayerData.HasActiveBoostOfType("goldboost"));
            Assert.Equal("Owned", TextOf("ShopItem(Clone)/Owned"));

            // Backdating expiresAt by a minute ends the boost. Reopening the tab shows the third
            // eridium button again.
            PlayerData.Data.boosts[0].expiresAt = DateTime.Now.AddMinutes(-1).ToString();
            Do("tap Tabs/BOOST", "run 0.2");
            Assert.False(PlayerData.HasActiveBoostOfType("goldboost"));
            Assert.True(IsShown("ShopItem(Clone)/BuyButtons/BuyEridium", 3));
        }

        [Fact]
        public void EridiumForDollarsIsGrantedOnlyWhenTheStorePays()
        {
            // The first dollar buy is declined by StandInStore, records neweridium50 and grants
            // nothing. PayNextPurchase lets only the next purchase through.
            OpenShop(0, 0);
            Do("tap Tabs/ERIDIUM", "run 0.2", "tap BuyDollar", "run 0.5");
            Assert.Equal(0, PlayerData.Data.eridium);
            Assert.Equal("neweridium50", StandInStore.DeclinedPurchases.Last());

            StandInStore.PayNextPurchase();
            // The paid buy on the second dollar button grants 300 eridium, updates the label,
            // unlocks an achievement and logs the count.
            Do("tap BuyDollar 2", "run 1.5");
            Assert.Equal(300, PlayerData.Data.eridium);
            Assert.Equal("300", TextOf("EridiumCount"));
            Assert.True(PlayGamesPlatform.Instance.Achievements["CgkIn8Tlg7wYEAIQFA"].IsUnlocked);
            Assert.Equal(300, Fabric.Answers.Answers.LoggedEvents.Last(e => e.Name == "eridiumBought").Attributes["eridiumCount"]);
        }

        [Fact]
        public void ArmoryBuysAndLevelsUpWeaponsWhichJoinTheSavedListsAndBuysAmmo()
        {
            StartGame(false);
            PlayerData.Data.gold = 8000;
            // Buying the second weapon and upgrading it once take gold from 8000 to 6350: 150 for
            // level 2 and 1500 for the minigun. The next upgrade then costs 210.
            Do("tap Armory", "run 1", "tap Buy 2", "tap Confirm", "run 0.2");
            Assert.Equal(WeaponType.Minigun, Assert.Single(PlayerData.Data.primaryWeapons));
            Assert.Equal("150", TextOf("WeaponButton(Clone)/UpgradePrice"));
            Do("tap Upgrade", "run 0.2");
            Assert.Equal("Level 2", TextOf("WeaponButton(Clone)/Level", 2));
            Assert.Equal("210", TextOf("WeaponButton(Clone)/UpgradePrice"));
            Assert.Equal(6350, PlayerData.Data.gold);

            Do("tap Special", "run 0.2");
            Assert.Equal("Channel laser", TextOf("WeaponButton(Clone)/Name"));
            Do("tap Buy", "tap Confirm", "run 0.2");
            Assert.Equal(WeaponType.ChannelLaser, Assert.Single(PlayerData.Data.secondaryWeapons));
            Assert.Equal("0", TextOf("Ammo/Count"));
            // The channel laser and 20 rounds bought with gold take 6350 down to 850, which is
            // 5500 between them.
            Do("tap BuyAmmo", "run 0.2", "tap BuyGold", "tap Confirm", "tap Close", "run 0.2");
            Assert.Equal("20", TextOf("Ammo/Count"));
            Assert.Equal(850, PlayerData.Data.gold);
        }

        [Fact]
        public void UpgradePriceBelowLevelTwoIsTheLevelTwoPriceAndShortOfGoldTheUpgradeIsOff()
        {
            StartGame(false);
            PlayerData.Data.ownedItems.Add("laser");
            // A laser at level 0 shows an upgrade price of 100. With 100 gold, one upgrade reaches
            // level 1, after which the button is not interactable and a second tap changes
            // nothing.
            SerializationSystem.Data.weaponsData[WeaponType.Laser].level = 0;
            PlayerData.Data.gold = 100;
            Do("tap Armory", "run 1");
            Assert.Equal("100", TextOf("WeaponButton(Clone)/UpgradePrice"));
            Do("tap Upgrade", "run 0.2");
            Assert.Equal(1, SerializationSystem.Data.weaponsData[WeaponType.Laser].level);
            Assert.False(Interactable("Upgrade"));
            Do("tap Upgrade", "run 0.2");
            Assert.Equal(1, SerializationSystem.Data.weaponsData[WeaponType.Laser].level);
        }

        [Fact]
        public void BannerShowsAChoiceAndSavesItOnceItsElementIsOwned()
        {
            StartGame(false);
            PlayerData.Data.eridium = 30;
            Material banner = UnityEngine.Object.FindObjectOfType<Banner>().GetComponent<Renderer>().material;
            // Choosing the second, locked shape previews it and shows the lock. Leaving without
            // buying puts Shape0_1 back.
            Do("tap Banner", "run 0.5", "tap BannerButton(Clone) 2", "run 0.2");
            Assert.Equal("ShapeStar_1", banner.GetTexture("_MainTex").name);
            Assert.True(IsShown("Content/Lock"));
            Do("tap TopBar/Bar/Back", "run 0.5");
            Assert.Equal("Shape0_1", banner.GetTexture("_MainTex").name);

            Do("tap Banner", "run 0.5", "tap BannerButton(Clone) 2", "run 0.2");
            // The shape costs 25 eridium, taking 30 to 5. Once owned, the shape and the second
            // color stay after leaving and reload as 1 and 1.
            Assert.Equal("25", TextOf("BuyEridium/Price"));
            Do("tap BuyEridium", "tap Confirm", "run 0.2");
            Assert.False(IsShown("Content/Lock"));
            Do("tap Colors", "run 0.2", "tap BannerButton(Clone) 2", "run 0.2", "tap TopBar/Bar/Back", "run 0.5");
            Assert.Equal("ShapeStar_1", banner.GetTexture("_MainTex").name);
            Assert.Equal(new Color(0.8f, 0.1f, 0.1f, 1f), banner.GetColor("_Color"));
            SerializationSystem.SetData(null);
            Assert.Equal(1, PlayerData.Data.bannerShape);
            Assert.Equal(1, PlayerData.Data.bannerColor);
            Assert.Equal(5, PlayerData.Data.eridium);
        }
    }
}

/*
 * Tests the game's ad placements from start to finish. A served document, or the bundled resources
 * when none is served or it cannot be read, sets each placement's ad type and wait time. Placement
 * buttons are then tapped, and the tests check the ad SDK's recorded shows, the display listener's
 * states, the reward and finish callbacks and the analytics events. Tests that depend on the
 * remote configuration serve Document before opening the title screen, and expect it to be in
 * effect once OpenTitleScreen returns. StateAfter covers the SDK test buttons that print their
 * state into a Text.
 */
using System;
using ElsaFen.Ads;
using Fabric.Answers;
using Heyzap;
using PlanetWars;
using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : ServicesTest
    {
        /// <summary>
        /// PlayNextMissionAd always shows a video (probability 1). RestartGameAd is an interstitial
        /// with probability 0, and the tests expect it neither fetched nor shown.
        /// ExtraRewardMissions is a prewarmed rewarded video, expected to be available as soon as
        /// its placement exists. maxWaitTime 3 tells this document apart from the resources, which
        /// give 5.
        /// </summary>
        const string Document = "{'maxWaitTime': 3, 'tagsConfiguration': [{'tag': 'PlayNextMissionAd', 'adType': 'Video', 'probability': 1}, " +
            "{'tag': 'RestartGameAd', 'adType': 'Interstitial', 'prewarm': true, 'probability': 0}, " +
            "{'tag': 'ExtraRewardMissions', 'adType': 'RewardedVideo', 'prewarm': true, 'probability': 1}]}";

        /// <summary>
        /// Runs half a second of engine time after the load, so the title screen's startup has run
        /// before the tests read the ads configuration.
        /// </summary>
        static void OpenTitleScreen()
        {
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
        }

        /// <summary>
        /// A loading button that shows the placement's ad, as the end screens' buttons do.
        /// </summary>
        static AdsHelper Placement(AdConfigurationId id)
        {
            GameObject go = new GameObject(id.ToString(), typeof(RectTransform), typeof(Image), typeof(ProButton));
            // The object stays inactive while its components are added and their fields are set.
            // Unity runs Awake and OnEnable of LoadingButton and AdsHelper only when it is
            // activated again, so both see a complete setup.
            go.SetActive(false);
            go.GetComponent<ProButton>().targetGraphic = go.GetComponent<Image>();
            LoadingButton loading = go.AddComponent<LoadingButton>();
            // Hands LoadingButton the icon object and text transform it uses, under the field
            // names loadingIcon and textTransform.
            Host.Scenes.Set(loading, "loadingIcon", new GameObject("Icon", typeof(RectTransform)));
            Host.Scenes.Set(loading, "textTransform", new GameObject("Text", typeof(RectTransform)).GetComponent<RectTransform>());
            AdsHelper ads = go.AddComponent<AdsHelper>();
            // configId picks this placement's entry in the ads configuration, and loadingButton
            // links the helper to the button set up above.
            Host.Scenes.Set(ads, "configId", id);
            Host.Scenes.Set(ads, "loadingButton", loading);
            go.SetActive(true);
            // The object carries the placement's name, so a Do("tap <placement>") step reaches
            // this button, and the tap calls ShowAd.
            go.GetComponent<ProButton>().onClick.AddListener(ads.ShowAd);
            return ads;
        }

        /// <summary>
        /// Three cases. The served Document gives Video and 3. No document at all, and a served
        /// page that is not a configuration, both fall back to the resources, which give
        /// Interstitial and 5.
        /// </summary>
        [Theory]
        [InlineData(Document, AdType.Video, 3f)]
        [InlineData(null, AdType.Interstitial, 5f)]
        [InlineData("<html>Sign in</html>", AdType.Interstitial, 5f)]
        public void AdsConfigurationComesFromTheServedDocumentOrElseFromResources(string served, AdType nextMissionAd, float maxWaitTime)
        {
            // Null means nothing is served, so only the resources are left.
            if (served != null)
                ServeDocument(served);
            OpenTitleScreen();
            Assert.Equal(nextMissionAd, AdsSystem.AdsConfiguration[AdConfigurationId.PlayNextMissionAd].adType);
            Assert.Equal(maxWaitTime, DataCenter.adsSettings.Get.config.maxWaitTime);
        }

        [Fact]
        public void PlacementsShowTheirAdAsConfiguredWhileTheLoadingButtonWaits()
        {
            ServeDocument(Document);
            OpenTitleScreen();
            AdsHelper next = Placement(AdConfigurationId.PlayNextMissionAd);
            AdsHelper restart = Placement(AdConfigurationId.RestartGameAd);
            Placement(AdConfigurationId.ExtraRewardMissions);
            Assert.True(HZIncentivizedAd.IsAvailable("ExtraRewardMissions"));
            Assert.False(HZInterstitialAd.IsAvailable("RestartGameAd"));

            // Starts true, so the later Assert.False also fails when the SDK never reports a
            // "show". The listener copies the button's interactable flag at the moment the video
            // shows.
            bool interactableWhileShown = true;
            HZVideoAd.adDisplayListener += (state, tag) => { if (state == "show") interactableWhileShown = next.Button.interactable; };
            string finished = null;
            // A null error is recorded as "closed" for the video and as "skipped" for the
            // interstitial, so each assertion shows which placement ended the ad process.
            next.OnFinishedAdProcess = error => finished = error ?? "closed";
            restart.OnFinishedAdProcess = error => finished = error ?? "skipped";
            Do("tap PlayNextMissionAd");
            // One video for this tag. The button was disabled while it showed and is enabled again
            // afterwards, and exactly one AdClosed event names the placement.
            Assert.Equal(new[] { "PlayNextMissionAd" }, HZVideoAd.ShownTags);
            Assert.False(interactableWhileShown);
            Assert.True(next.Button.interactable);
            Assert.Equal("closed", finished);
            Assert.Equal("PlayNextMissionAd", Assert.Single(Answers.LoggedEvents, e => e.Name == "AdClosed").Attributes["configId"]);

            // With probability 0 no interstitial is shown, yet the process still finishes with no
            // error.
            Do("tap RestartGameAd");
            Assert.Equal("skipped", finished);
            Assert.Empty(HZInterstitialAd.ShownTags);
        }

        [Fact]
        public void AnIncentivizedAdGrantsItsRewardOnceForEachShow()
        {
            ServeDocument(Document);
            OpenTitleScreen();
            AdsHelper reward = Placement(AdConfigurationId.ExtraRewardMissions);
            int grants = 0;
            reward.OnGrantReward = () => grants++;
            // Two taps give two grants and two shows, so the reward follows each show, not just
            // the first.
            Do("tap ExtraRewardMissions");
            Assert.Equal(1, grants);
            Do("tap ExtraRewardMissions");
            Assert.Equal(2, grants);
            Assert.Equal(2, HZIncentivizedAd.ShownTags.Count);
        }

        [Fact]
        public void RemoveAdsBoughtInTheShopStopsPlacementsButNotRewardedAds()
        {
            ServeDocument(Document);
            StartGame(false);
            // Eridium is set before the shop opens, so the purchase below can be paid for.
            PlayerData.Data.eridium = 100;
            // Buys through the shop UI, with engine time run between the taps. The purchase is
            // expected to add removeads to ownedItems.
            Do("tap Shop", "run 1.5", "tap Tabs/UTILITIES", "run 0.2", "tap BuyEridium", "tap Confirm");
            Assert.Contains("removeads", PlayerData.Data.ownedItems);

            AdsHelper next = Placement(AdConfigurationId.PlayNextMissionAd);
            AdsHelper reward = Placement(AdConfigurationId.ExtraRewardMissions);
            string finished = null;
            next.OnFinishedAdProcess = error => finished = error ?? "skipped";
            int grants = 0;
            reward.OnGrantReward = () => grants++;
            // With removeads owned, the video placement finishes with no error and shows nothing,
            // while the rewarded placement still grants its reward once.
            Do("tap PlayNextMissionAd", "tap ExtraRewardMissions");
            Assert.Equal("skipped", finished);
            Assert.Empty(HZVideoAd.ShownTags);
            Assert.Equal(1, grants);
        }

        /// <summary>
        /// Builds a component of type T on an object that also has a Button, and points its state
        /// field at a new Text. It then runs the given calls and returns what the component wrote
        /// there.
        /// </summary>
        static string StateAfter<T>(Action<T> fetchAndShow) where T : Component
        {
            Text state = new GameObject("State", typeof(Text)).GetComponent<Text>();
            T test = new GameObject(typeof(T).Name, typeof(Button)).AddComponent<T>();
            Host.Scenes.Set(test, "state", state);
            fetchAndShow(test);
            return state.text;
        }

        [Fact]
        public void AdTestButtonsFetchAndShowThroughTheSdkAndPrintTheStateTheyAreTold()
        {
            // The incentivized test's second Show reports failed while only one show is recorded.
            // The banner test reports loaded after its show.
            Assert.Equal("VideoAdTest [default] State: hide", StateAfter<VideoAdTest>(t => { t.Fetch(); t.Show(); }));
            Assert.Equal("InterstitialAdTest [default] State: available", StateAfter<InterstitialAdTest>(t => t.Fetch()));
            Assert.Equal("IncentivizedAdTest [default] State: failed", StateAfter<IncentivizedAdTest>(t => { t.Fetch(); t.Show(); t.Show(); }));
            Assert.Equal("BanerAdTest [default] State: loaded", StateAfter<BanerAdTest>(t => { t.Fetch(); t.Show(); }));
            Assert.Equal(new[] { "default" }, HZIncentivizedAd.ShownTags);
            Assert.Equal(new[] { "default" }, HZBannerAd.ShownTags);
        }
    }
}

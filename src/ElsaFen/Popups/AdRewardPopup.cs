using System;
using ElsaFen.Ads;
using ElsaFen.Serialization;
using PlanetWars.GUI;
using UnityEngine;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Offers a reward for watching an ad in the main menu: one ad each for the rewards of
    /// AdsSettings.mainMenuRewardedAds (eridium, credits, energy), each again only after its
    /// interval since the last one watched (lastAdWatchTimes).
    /// </summary>
    public class AdRewardPopup : PopupBase
    {
        [SerializeField] private AdsHelper[] adsHelpers;
        [SerializeField] private RewardItem[] rewardItems;

        public void Setup()
        {
            RewardedAdSettings[] ads = DataCenter.adsSettings.Get.mainMenuRewardedAds;
            for (int i = 0; i < adsHelpers.Length; i++)
            {
                int id = i;
                rewardItems[i].Setup(ads[i].reward);
                adsHelpers[i].OnGrantReward = () => GrantReward(id);
                adsHelpers[i].Button.interactable = DateTime.Now >= PlayerData.Data.lastAdWatchTimes[i].AddSeconds(ads[i].adInterval);
            }
        }

        private void GrantReward(int id)
        {
            DataCenter.adsSettings.Get.mainMenuRewardedAds[id].reward.Grant();
            PlayerData.Data.lastAdWatchTimes[id] = DateTime.Now;
            SerializationSystem.SaveData();
            Setup();
        }
    }
}

using System;
using System.Collections.Generic;
using ElsaFen.Serialization;
using PlanetWars.Data.Rewards;
using UnityEngine;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Offers the daily reward when it is due: shows the day's rewards, grants them and sets the
    /// time of the next one (the start of the next day). The days repeat in a cycle.
    /// </summary>
    public class DailyRewardsPopup : PopupBase
    {
        [SerializeField] private List<Rewards> dailyRewards;
        [SerializeField] private DailyRewardPanel rewardPanel;

        public void Setup()
        {
            Rewards rewards = dailyRewards[PlayerData.Data.lastDailyRewardId % dailyRewards.Count];
            rewardPanel.CreateRewardsPanel(rewards);
            rewards.GrantReward();
            PlayerData.Data.lastDailyRewardId++;
            PlayerData.Data.nextDailyRewardTime = DateTime.Today.AddDays(1).ToString();
            SerializationSystem.SaveData();
        }
    }
}

namespace ElsaFen.Popups
{
    /// <summary>
    /// The game's popups; each Get opens a new one from its prefab in Resources "UI/Popups".
    /// </summary>
    public static class PopupsManager
    {
        public static PopupObj<BuyPopup> buyPopup = new PopupObj<BuyPopup>("UI/Popups/BuyPopup");
        public static PopupObj<AmmoPopup> ammoPopup = new PopupObj<AmmoPopup>("UI/Popups/AmmoPopup");
        public static PopupObj<NoFuelPopup> noFuelPopup = new PopupObj<NoFuelPopup>("UI/Popups/NoFuelPopup");
        public static PopupObj<DailyRewardsPopup> dailyRewardsPopup = new PopupObj<DailyRewardsPopup>("UI/Popups/DailyRewardsPopup");
        public static PopupObj<AdRewardPopup> adRewardPopup = new PopupObj<AdRewardPopup>("UI/Popups/AdRewardPopup");
        public static PopupObj<UpdatePopup> updatePopup = new PopupObj<UpdatePopup>("UI/Popups/UpdatePopup");
    }
}

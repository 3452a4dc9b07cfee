namespace ElsaFen.Popups
{
    /// <summary>
    /// Offers the daily reward when it is due.
    /// </summary>
    public class DailyRewardsPopup : PopupBase
    {
        public void Setup()
        {
        }
    }
}

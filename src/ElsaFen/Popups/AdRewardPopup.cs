namespace ElsaFen.Popups
{
    /// <summary>
    /// Offers a reward for watching an ad in the main menu.
    /// </summary>
    public class AdRewardPopup : PopupBase
    {
        public void Setup()
        {
        }
    }
}

namespace ElsaFen.Popups
{
    /// <summary>
    /// What the buy popup asks: confirm a price in a currency, or tell that the currency is short.
    /// </summary>
    public enum PopupType
    {
        GOLD,
        NOGOLD,
        ERIDIUM,
        NOERIDIUM,
    }
}

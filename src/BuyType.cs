/// <summary>
/// Payment kinds for a purchase: dollar, eridium, gold or free.
/// </summary>
public enum BuyType
{
	DOLLAR,
	ERIDIUM,
	GOLD,
	FREE
}

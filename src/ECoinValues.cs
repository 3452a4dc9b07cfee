/// <summary>
/// Coin denominations whose integer value is the coin value: 1, 5 or 10.
/// </summary>
public enum ECoinValues
{
    COIN_VALUE_1 = 1,
    COIN_VALUE_5 = 5,
    COIN_VALUE_10 = 10,
}

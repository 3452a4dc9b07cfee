/*
 * Turns a shop item's price list into clickable buttons: Setup hides and unhooks all four buttons
 * through Disable, then for each price entry picks that currency's button, writes the price into
 * its child Text and hooks a click that calls the item's PrepareToBuy in that currency.
 */
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One buy button per currency. Setup shows a button, with its price, for each price entry of the
/// item; a click starts the purchase in that currency.
/// </summary>
public class BuyButtons : MonoBehaviour
{
    [SerializeField]
    private Button dollarButton;
    [SerializeField]
    private Button eridiumButton;
    [SerializeField]
    private Button goldButton;
    [SerializeField]
    private Button freeButton;

    public void Setup(ShopItem shopItem)
    {
        // Clearing the old listeners first stops a reused button from stacking clicks, so one
        // click cannot start several purchases.
        Disable();

        foreach (ShopItem.BuyList price in shopItem.price)
        {
            Button button = GetButton(price.buyCurrency);
            if (button == null)
            {
                continue;
            }

            Text priceText = button.GetComponentInChildren<Text>(true);
            if (priceText != null)
            {
                priceText.text = price.value.ToString();
            }

            BuyType currency = price.buyCurrency;
            // A GOLD entry makes the gold button call PrepareToBuy(GOLD); two entries in one
            // currency would give that button two listeners and the later price.
            button.onClick.AddListener(() => shopItem.PrepareToBuy(currency));
            button.gameObject.SetActive(true);
        }
    }

    public void Disable()
    {
        foreach (Button button in new Button[] { dollarButton, eridiumButton, goldButton, freeButton })
        {
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
                button.gameObject.SetActive(false);
            }
        }
    }

    private Button GetButton(BuyType buyType)
    {
        switch (buyType)
        {
            case BuyType.DOLLAR:
                return dollarButton;
            case BuyType.ERIDIUM:
                return eridiumButton;
            case BuyType.GOLD:
                return goldButton;
            // Every currency other than dollar, eridium and gold lands on the free button.
            default:
                return freeButton;
        }
    }
}

/*
 * Fills one shop entry from its ShopItem: image, localized name, sale label, and either an owned
 * label or live buy buttons.
 */
using ElsaFen;
using ElsaFen.Localization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
	[HideInInspector]
	public ShopItem		shopItem;
	public Image        itemImage;
	public GameObject   itemName;
	public GameObject	saleLabel;
	public GameObject   ownedLabel;
	public BuyButtons	buyButtons;

	/// <summary>
	/// shopItem must be assigned before this call. Every label and the buy buttons are reset first,
	/// so a reused button keeps nothing from an earlier item.
	/// </summary>
	public void PopulateButton()
	{
		saleLabel.SetActive(false);
		ownedLabel.SetActive(false);
		buyButtons.Disable();
		itemImage.sprite = shopItem.itemSprite;
		itemName.GetComponent<LocalizationText>().Key = shopItem.nameKey;

		if (shopItem.sale)
		{
			saleLabel.SetActive(true);
		}

		// An item that can't be bought shows as owned and hides the sale label even when it is on
		// sale.
		if (!shopItem.IsAvailableToBuy())
		{
			ownedLabel.SetActive(true);
			saleLabel.SetActive(false);
		}
		else
		{
			buyButtons.Setup(shopItem);
		}
	}
}

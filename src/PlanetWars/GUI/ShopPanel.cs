/*
 * Shows a shop canvas together with this panel, creating it from a prefab on first show and
 * reusing it afterwards.
 */
using ElsaFen;
using ElsaFen.UI;
using UnityEngine;

namespace PlanetWars.GUI
{
	public class ShopPanel : PrimePanel
	{
		public GameObject shopCanvas;
		private ShopManager shop;
		/// <summary>
		/// Static, so other code can choose the shop category before this panel is shown.
		/// </summary>
		public static ItemType whatToOpen;

		protected override void ShowContent()
		{
			base.ShowContent();
			if (!shop)
			{
				// Instantiated only once; later shows reactivate the same ShopManager and
				// regenerate its content.
				shop = Instantiate(shopCanvas).GetComponent<ShopManager>();
			}
			shop.gameObject.SetActive(true);
			shop.GenerateShopContent(whatToOpen);
		}

		protected override void HideContent()
		{
			base.HideContent();
			// The shop may not exist yet if the panel is hidden before its first show.
			if (shop)
			{
				shop.gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Consumable shop item that, after the base purchase, sets shouldOpenNamePanel to 1 and opens the
 * player name input panel. It is always available to buy, because ShopItem returns true.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;
using ElsaFen.UI;
using static ElsaFen.UI.PanelSwitcher;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "CHANGENAME", menuName = "Shop/Consumable/Change Name")]
	public class ChangeName : ConsumableItem
	{
		public ChangeName ()
		{
		}

		public override void Buy (BuyType buyType)
		{
			base.Buy (buyType);
            PlayerData.Data.shouldOpenNamePanel = 1;
            ShowPanel (PanelType.InputPlayerNamePanel);
        }

		public override bool IsAvailableToBuy ()
		{
return base.IsAvailableToBuy ();
		}
	}
}

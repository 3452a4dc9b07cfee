/*
 * Consumable shop item that, after the base purchase, sets the shouldOpenAvatarPanel flag to 1 and
 * opens the fraction panel through PanelSwitcher, passing false as the second argument. Its
 * availability is the same as ShopItem's.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;
using ElsaFen.UI;
using static ElsaFen.UI.PanelSwitcher;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "CHANGEFRACTION", menuName = "Shop/Consumable/Change Fraction")]
	public class ChangeFraction : ConsumableItem
	{
		public ChangeFraction ()
		{
		}

		public override void Buy (BuyType buyType)
		{
			base.Buy (buyType);
            PlayerData.Data.shouldOpenAvatarPanel = 1;
            ShowPanel (PanelType.FractionPanel, false);
        }


		public override bool IsAvailableToBuy ()
		{
			return base.IsAvailableToBuy ();
		}
	}
}

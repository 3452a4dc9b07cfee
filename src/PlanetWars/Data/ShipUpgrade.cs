/*
 * Consumable that sets the current player ship's health, shield and speed levels to 5 and respawns
 * the ship in the workshop panel. When no player ship is set, Buy returns before charging
 * anything. IsAvailableToBuy stays true until all three levels equal 5.
 */
using UnityEngine;
using PlanetWars.Data;
using PlanetWars.GUI;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "SHIPUPGRADE", menuName = "Shop/Consumable/Ship Upgrade")]
	public class ShipUpgrade : ConsumableItem
	{
		public ShipUpgrade ()
		{
		}

		public override void Buy(BuyType buyType)
		{
			if (!RefsCenter.PlayerShip)
				return;
			
			base.Buy (buyType);

			RefsCenter.PlayerShip.Data.shipLevels.health = 5;
			RefsCenter.PlayerShip.Data.shipLevels.shield = 5;
			RefsCenter.PlayerShip.Data.shipLevels.speed = 5;
			WorkshopPanel.SpawnShip ();
		}

		public override bool IsAvailableToBuy(){
return (RefsCenter.PlayerShip == null || (RefsCenter.PlayerShip.Data.shipLevels.health != 5 || RefsCenter.PlayerShip.Data.shipLevels.shield != 5 || RefsCenter.PlayerShip.Data.shipLevels.speed != 5));


		}
	}
}

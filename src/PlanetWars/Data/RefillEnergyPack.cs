/*
 * Consumable that fills energy to the maximum after its price is charged. It reports itself
 * unavailable when current energy is already at or above EnergyController's maximum level.
 */
using UnityEngine;
using PlanetWars.Data;
using PlanetWars.GameCore.Energy;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "ENERGYREFILL", menuName = "Shop/Consumable/Energy Refill")]
    public class RefillEnergyPack : ConsumableItem
    {
        public RefillEnergyPack()
        {
        }

        public override void Buy(BuyType buyType)
        {
            base.Buy(buyType);
            EnergyController.SetEnergyToMax();
        }
        public override bool IsAvailableToBuy()
        {
            return PlayerData.Data.energy < EnergyController.GetMaxEnergyLevel();
        }
    }
}

/*
 * Serializable data for a purchasable weapon: text keys, prefabs and upgrade pricing, plus the
 * Weapon component on weaponPrefab, which is looked up on first access and cached.
 */
using System;
using UnityEngine;

namespace PlanetWars.Data
{
    [Serializable]
    public class WeaponInfo : BuyableBase
    {
        public string name;
        public string descriptionKey;
        public WeaponType weaponID;
        public GameObject weaponPrefab;
        public GameObject meshPrefab;
        public int upgradeCost;
        public int upgradeCostMultiplier;

        private Weapon weaponScript;

        public Weapon WeaponScript
        {
            get
            {
                // Unity's bool test on a component is false for a missing or destroyed one, so the
                // lookup repeats until it finds a Weapon; a null weaponPrefab throws here.
                if (!weaponScript)
                {
                    weaponScript = weaponPrefab.GetComponent<Weapon>();
                }
                return weaponScript;
            }
        }
    }
}

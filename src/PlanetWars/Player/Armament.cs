/*
 * Spawns the player's saved primary and secondary weapons at startup and attaches each weapon's
 * cannons to the matching holder slots.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PlanetWars.Player
{
    using PlanetWars.Player.ShootingSystem;

    public class Armament : PlayerBehaviour
    {
        [Space(3)]
        public Transform weaponSpawnTransfrom;
        [Space(3)]
        public List<Holder> primaryWeapons = new List<Holder>();
        public List<Holder> specialWeapons = new List<Holder>();

        void Start()
        {
            SpawnWeapons(PlayerData.Data.primaryWeapons, primaryWeapons);
            SpawnWeapons(PlayerData.Data.secondaryWeapons, specialWeapons);
        }

        void SpawnWeapons(List<WeaponType> serializationData, List<Holder> armamentType)
        {
            for (int i = 0; i < serializationData.Count; i++)
            {
                // The slot index i becomes gunID even when earlier slots are NONE, e.g. [A, NONE,
                // B] gives gunIDs 0 and 2.
                var weaponType = serializationData[i];

                if (weaponType != WeaponType.NONE)
                {
                    // The prefab comes from the weapons database keyed by type, and the instance
                    // is parented under the spawn transform with unit scale.
                    var weaponPrefab = DataCenter.weaponsDatabase.Get.WeaponsDictionary[weaponType].weaponPrefab;
                    var weaponGO = Instantiate(weaponPrefab, weaponSpawnTransfrom.position, weaponSpawnTransfrom.rotation, weaponSpawnTransfrom);
                    weaponGO.name = weaponPrefab.name;
                    weaponGO.transform.localScale = Vector3.one;

                    var weaponComponent = weaponGO.GetComponent<Weapon>();
                    weaponComponent.gunID = i;

                    if (!weaponComponent)
                    {
                        continue;
                    }

                    foreach (var cannon in weaponComponent.GetAllCannons)
                    {
                        // Each cannon's HolderID indexes the given holder list; the cannon moves
                        // to that holder and the holder records the weapon, so a later weapon
                        // claiming the same holder replaces the earlier one.
                        cannon.transform.position = armamentType[cannon.HolderID].transform.position;
                        armamentType[cannon.HolderID].weapon = weaponComponent;
                    }
                }
            }
        }
    }
}

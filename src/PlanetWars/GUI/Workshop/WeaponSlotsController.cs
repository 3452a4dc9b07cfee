/*
 * Base for a weapons tab. Subclasses supply the weapons the tab lists and the player's saved slot
 * list for that category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlanetWars.Data;

namespace PlanetWars.GUI.Workshop
{
    public abstract class WeaponSlotsController : MonoBehaviour
    {
        public abstract List<WeaponType> SavedSlots { get; }
        public abstract List<WeaponInfo> AvailableWeapons { get; }
    }
}

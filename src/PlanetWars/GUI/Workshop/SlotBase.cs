/*
 * Base for workshop slot behaviours. Init stores the owning slot controller so that subclasses'
 * OnClick can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    public abstract class SlotBase : MonoBehaviour {

        protected WeaponSlotsController root;

        public abstract void OnClick();

        public virtual void Init(WeaponSlotsController root)
        {
            this.root = root;
        }
    }
}

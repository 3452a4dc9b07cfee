using UnityEngine;

namespace PlanetWars.NewUI
{
    /// <summary>
    /// Base of the in-game fire buttons: shows the weapons of its slot once WeaponControl has found
    /// them and whenever a weapon is changed, and passes pointer presses on.
    /// </summary>
    public abstract class WeaponButton : MonoBehaviour
    {
        [SerializeField]
        protected Sprite missed_ico_default;

        protected WeaponControl weaponControl;

        protected virtual EquipmentType equipmentType { get { return EquipmentType.PRIMARY_WEAPON; } }

        protected virtual void OnEnable()
        {
            WeaponControl.OnWeaponInit += HandleOnWeaponInit;
            WeaponControl.OnWeaponChange += WeaponChange;
        }

        protected virtual void OnDisable()
        {
            WeaponControl.OnWeaponInit -= HandleOnWeaponInit;
            WeaponControl.OnWeaponChange -= WeaponChange;
        }

        /// <summary>
        /// Looks the WeaponControl up again when the ship it was on is gone.
        /// </summary>
        public virtual void WeaponChange(EquipmentType equipmentType)
        {
            if (!weaponControl)
            {
                weaponControl = FindObjectOfType<WeaponControl>();
            }
        }

        public abstract void OnButtonDown();

        public abstract void OnButtonUp();

        private void HandleOnWeaponInit()
        {
            WeaponChange(equipmentType);
        }
    }
}

/*
 * Drives the primary weapon button. When the primary weapon changes, it shows the current weapon's
 * icon and the icon of the weapon after it, wrapping to the first. It follows the static cooldown
 * event to fill the button's border Image and to block or unblock the UI_Button. Presses and
 * releases are passed to WeaponControl's static primary handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Audio;

namespace PlanetWars.NewUI
{
    [RequireComponent(typeof(UI_Button))]
    public class PrimaryWeaponButton_New : WeaponButton
    {
        private UI_Button ui_button;
        private Image border;

        public Image primaryButtonIco;
        public Image primarySwitchIco;

        /// <summary>
        /// Calls when you update primary wepaon cool down bar
        /// <param name="fillValue">cooldown normalized value</param>/>
        /// </summary>
        public static System.Action<float, bool> OnPrimaryWeaponBarUpdate = (a, b) => { };

        protected override void OnEnable()
        {
            base.OnEnable();
            // The border is the Image on this object. It must be fetched before any cooldown
            // update arrives.
            border = GetComponent<Image>();
            OnPrimaryWeaponBarUpdate += HandleOnPrimaryWeaponBarUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            OnPrimaryWeaponBarUpdate -= HandleOnPrimaryWeaponBarUpdate;
        }

        public override void WeaponChange(EquipmentType equipmentType)
        {
            base.WeaponChange(equipmentType);
            int nextWeapon = 0;
            // Only primary weapon changes update the icons; any other equipment type leaves them
            // as they are.
            switch (equipmentType)
            {
                case EquipmentType.PRIMARY_WEAPON:
                    if (weaponControl.primaryWeapon != null && weaponControl.primaryWeapon.weaponIcon != null)
                    {
                        primaryButtonIco.sprite = weaponControl.primaryWeapon.weaponIcon;
                    }
                    else
                    {
                        // missed_ico_default is the fallback when there is no weapon or it has no
                        // icon.
                        primaryButtonIco.sprite = missed_ico_default;
                    }

                    nextWeapon = weaponControl.currentPrimaryGunID;
                    nextWeapon++;

                    // Wraps to the first weapon. With 3 weapons and current ID 2, 3 is not below
                    // 3, so the preview shows weapon 0.
                    nextWeapon = (nextWeapon < weaponControl.GetWeaponCount(EquipmentType.PRIMARY_WEAPON)) ? nextWeapon : 0;
                    
                    Weapon next = weaponControl.GetPrimaryWeapon(nextWeapon);
                    if (next != null && next.weaponIcon != null)
                    {
                        primarySwitchIco.sprite = next.weaponIcon;
                    }
                    else
                    {
                        primarySwitchIco.sprite = missed_ico_default;
                    }
                    break;
            }
        }

        public override void OnButtonDown()
        {
            WeaponControl.OnPrimaryButtonDown();
        }

        public override void OnButtonUp()
        {
            WeaponControl.OnPrimaryButtonUp(); 
        }

        private Material GetButtonMaterial
        {
            get
            {
                // Looks up the UI_Button once and caches it. Because of this, the null check in
                // the handler also guarantees ui_button is set before it is used.
                if (ui_button == null)
                {
                    ui_button = GetComponent<UI_Button>();
                }
                if (ui_button != null)
                {
                    return ui_button.Get_UI_ButtonMaterial;
                }
                return null;
            }
        }

        private void HandleOnPrimaryWeaponBarUpdate(float fillValue, bool isBlocked)
        {
            if (GetButtonMaterial == null)
                return;

            // Inverts the cooldown, so a reported 0.25 fills 0.75 of the border. Values outside
            // 0..1 are clamped first.
            fillValue = 1 - Mathf.Clamp(fillValue, 0f, 1f);

            border.fillAmount = fillValue;

            // Calls block or unblock only when the state actually changes, so the button is not
            // blocked or unblocked again every update.
            if(isBlocked && ! ui_button.isBlocked)
            {
                ui_button.BlockButton();
            }
            else if(! isBlocked && ui_button.isBlocked)
            {
                ui_button.UnblockButton();
            }
        }
    }
}

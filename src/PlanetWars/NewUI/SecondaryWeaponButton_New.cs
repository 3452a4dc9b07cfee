/*
 * Drives the secondary weapon button, with the same icon, cooldown and press handling as the
 * primary one plus an ammo counter. The ammo event sets the count text, enables the button only
 * while ammo is above zero, and stops cooldown updates from repainting the border while ammo is
 * empty. If the weapon after the current one is missing or has no icon, the button's whole parent
 * object is hidden instead of showing a fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Audio;
namespace PlanetWars.NewUI
{
    [RequireComponent(typeof(UI_Button))]
    public class SecondaryWeaponButton_New : WeaponButton
    {
        protected override EquipmentType equipmentType { get { return EquipmentType.SECONDARY_WEAPON; } }

        private UI_Button ui_button;
        private Image border;

        public Image SecondaryButtonIco;
        public Image SecondarySwitchIco;
        public Text AmmoCount;

        /// <summary>
        /// Set by ammo updates. While false, cooldown updates are ignored, so the border keeps its
        /// last fill.
        /// </summary>
        private bool shouldShowCooldown = true;

        /// <summary>
        /// Calls when you update secondary wepaon cool down bar
        /// <param name="fillValue">cooldown normalized value</param>/>
        /// </summary>
        public static System.Action<float, bool> OnSecondaryWeaponBarUpdate = (a, b) => { };

        /// <summary>
        /// Calls when you update secondary weapon ammo count
        /// <param name="ammo">ammo count</param>/>
        /// </summary>
        public static System.Action<int> OnSecondaryWeaponAmmoUpdate = (a) => { };

        protected override void OnEnable()
        {
            base.OnEnable();
            // The border Image must be cached before the cooldown event can fire.
            border = GetComponent<Image>();
            OnSecondaryWeaponBarUpdate += HandleOnSecondaryWeaponBarUpdate;
            OnSecondaryWeaponAmmoUpdate += HandleOnSecondaryWeaponAmmoUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            OnSecondaryWeaponBarUpdate -= HandleOnSecondaryWeaponBarUpdate;
            OnSecondaryWeaponAmmoUpdate -= HandleOnSecondaryWeaponAmmoUpdate;
        }

        public override void WeaponChange(EquipmentType equipmentType)
        {

            base.WeaponChange(equipmentType);
            int nextWeapon = 0;
            switch (equipmentType)
            {
                // Only secondary weapon changes are handled; other equipment types leave the icons
                // unchanged.
                case EquipmentType.SECONDARY_WEAPON:
                    if (weaponControl.secondaryWeapon != null && weaponControl.secondaryWeapon.weaponIcon != null)
                    {
                        SecondaryButtonIco.sprite = weaponControl.secondaryWeapon.weaponIcon;
                    }
                    else
                    {
                        SecondaryButtonIco.sprite = missed_ico_default;
                    }

                    nextWeapon = weaponControl.currentSecondaryGunID;
                    nextWeapon++;

                    // Wraps to index 0. With 2 weapons and current ID 1, the preview shows weapon
                    // 0.
                    nextWeapon = (nextWeapon < weaponControl.GetWeaponCount(EquipmentType.SECONDARY_WEAPON)) ? nextWeapon : 0;
                    
                    Weapon next = weaponControl.GetSecondaryWeapon(nextWeapon);
                    if (next != null && next.weaponIcon != null)
                    {
                        SecondarySwitchIco.sprite = next.weaponIcon;
                    }
                    else
                    {
                        // Hides the parent object rather than showing the default icon. Nothing in
                        // this method shows it again when a later change finds a valid next
                        // weapon.
                        transform.parent.gameObject.SetActive(false);
                    }

                    break;
            }
        }

        public override void OnButtonDown()
        {
            WeaponControl.OnSecondaryButtonDown();
        }

        public override void OnButtonUp()
        {
            WeaponControl.OnSecondaryButtonUp();
        }

        private Material GetButtonMaterial
        {
            get
            {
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

        private void HandleOnSecondaryWeaponBarUpdate(float fillValue, bool isBlocked)
        {
            // Returns early when there is no UI_Button or material. It also makes sure ui_button
            // is cached before the calls below.
            if (GetButtonMaterial == null)
                return;

            if (!shouldShowCooldown)
                return;

            // A reported 0.25 of cooldown fills 0.75 of the border; values outside 0..1 are
            // clamped first.
            fillValue = 1 - Mathf.Clamp(fillValue, 0f, 1f);

            border.fillAmount = fillValue;

            // Block and unblock are called only on a change of state.
            if (isBlocked && !ui_button.isBlocked)
            {
                ui_button.BlockButton();
            }
            else if (!isBlocked && ui_button.isBlocked)
            {
                ui_button.UnblockButton();
            }
        }

        /// <summary>
        /// Public so it can be called directly. The first ammo update comes before any cooldown
        /// update, so ui_button is cached here too.
        /// </summary>
        public void HandleOnSecondaryWeaponAmmoUpdate(int value)
        {
            if (ui_button == null)
            {
                ui_button = GetComponent<UI_Button>();
            }

            AmmoCount.text = value.ToString();
            // With 0 ammo, the text reads "0", the button is deactivated and stops receiving
            // raycasts so taps pass through it, and cooldown display pauses until ammo returns.
            bool isActive = value > 0;
            shouldShowCooldown = value > 0;
            ui_button.SetActive(isActive);
            ui_button.image.raycastTarget = isActive;
        }
    }
}

/*
 * Finds the shop's ammo pack for a weapon, shows its sprite, count and buy buttons, and passes the
 * pack's OnItemBought on as OnAmmoPackageBought.
 */
using System;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Offers the ammo pack of one weapon; OnAmmoPackageBought fires when it has been bought.
    /// </summary>
    public class AmmoPopup : PopupBase
    {
        [SerializeField] private Image packImage;
        [SerializeField] private Text countLabel;
        [SerializeField] private BuyButtons buyButtons;

        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check.
        /// </summary>
        public Action OnAmmoPackageBought = () => { };

        private AmmoPack ammoPack;

        private void OnDestroy()
        {
            // Unsubscribes so a later purchase of the pack no longer calls into this destroyed
            // popup.
            if (ammoPack != null)
            {
                ammoPack.OnItemBought -= HandleAmmoPackBought;
            }
        }

        public void Setup(WeaponType weapon)
        {
            // The first ammo entry that is an AmmoPack for this weapon; if there is none, the
            // buttons stay hidden.
            ammoPack = (AmmoPack) DataCenter.shopDatabase.Get.ammo.Find(x => x is AmmoPack && ((AmmoPack) x).weapon == weapon);
            if (ammoPack == null)
            {
                buyButtons.Disable();
                return;
            }

            packImage.sprite = ammoPack.itemSprite;
            countLabel.text = ammoPack.count.ToString();
            ammoPack.OnItemBought += HandleAmmoPackBought;
            buyButtons.Setup(ammoPack);
        }

        private void HandleAmmoPackBought()
        {
            OnAmmoPackageBought();
        }
    }
}

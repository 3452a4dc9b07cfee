using System;
using ElsaFen.Localization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Asks to confirm a purchase in gold or eridium, or tells that the currency is short. Confirm
    /// buys the item and calls onBought; cancel calls onCancel. Both close the popup.
    /// </summary>
    public class BuyPopup : PopupBase
    {
        [SerializeField] private LocalizationText messageText;
        [SerializeField] private LocalizationText itemName;
        [SerializeField] private Text priceText;
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button cancelButton;

        private ShopItem shopItem;
        private BuyType buyType;
        private Action onBought;
        private Action onCancel;

        private void Awake()
        {
            confirmButton.onClick.AddListener(Confirm);
            cancelButton.onClick.AddListener(Cancel);
        }

        private void OnDestroy()
        {
            confirmButton.onClick.RemoveListener(Confirm);
            cancelButton.onClick.RemoveListener(Cancel);
        }

        /// <summary>
        /// The message key is "BUY_POPUP_" followed by the popup type, e.g. BUY_POPUP_NOGOLD.
        /// </summary>
        public void ShowPopup(PopupType popupType, ShopItem shopItem, Action onBought, Action onCancel)
        {
            this.shopItem = shopItem;
            this.onBought = onBought;
            this.onCancel = onCancel;
            // The menu tutorial's purchase steps count the openings.
            PlayerData.Data.buyPopupOpened++;
            buyType = (popupType == PopupType.ERIDIUM || popupType == PopupType.NOERIDIUM) ? BuyType.ERIDIUM : BuyType.GOLD;

            messageText.Key = "BUY_POPUP_" + popupType;
            itemName.Key = shopItem.nameKey;

            ShopItem.BuyList price = shopItem.price.Find(x => x.buyCurrency == buyType);
            priceText.text = price != null ? price.value.ToString() : string.Empty;

            // Without enough currency there is nothing to confirm.
            confirmButton.gameObject.SetActive(popupType == PopupType.GOLD || popupType == PopupType.ERIDIUM);
        }

        private void Confirm()
        {
            ClosePopup();
            shopItem.Buy(buyType);
            if (onBought != null)
            {
                onBought();
            }
        }

        private void Cancel()
        {
            ClosePopup();
            if (onCancel != null)
            {
                onCancel();
            }
        }
    }
}

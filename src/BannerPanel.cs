/*
 * Lets the player customize the main-menu banner by choosing shapes, patterns or colours from
 * three tabs of generated buttons. A tab's buttons are created from the banner database the first
 * time it is opened and only shown again after that. Switching tabs hides all buttons and resets
 * the banner preview to its default look. Picking an owned or free element applies it; picking a
 * locked one previews it, shows the lock sprite and opens the buy buttons. A purchase then reruns
 * the selection so the element is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.UI;
using System.Collections.Generic;
using Sounds;
using ElsaFen.Utils;
using System;
using System.Linq;
using PlanetWars;
using PlanetWars.Data;

public class BannerPanel : PrimePanel
{
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject buttonPrefab;
    /// <summary>
    /// Holds the button being created; it is only used within one step of the creation loop.
    /// </summary>
    private GameObject currentButton;
    [SerializeField]
    private GameObject lockSprite;
    [SerializeField]
    private BuyButtons buyButtons;

    /// <summary>
    /// Remembered so the purchase callback can apply again the element that was on display when the
    /// buy buttons opened.
    /// </summary>
    private BannerElement lastBannerElement;
    /// <summary>
    /// One cached list per tab; an empty list means that tab's buttons have not been built yet.
    /// </summary>
    private List<GameObject> bannersShapesButtons = new List<GameObject>();
    private List<GameObject> bannersPatternsButtons = new List<GameObject>();
    private List<GameObject> bannersColorsButtons = new List<GameObject>();

    private void DisableButtons()
    {
        foreach (var buttonObject in bannersShapesButtons)
        {
            buttonObject.SetActive(false);
        }
        foreach (var buttonObject in bannersPatternsButtons)
        {
            buttonObject.SetActive(false);
        }
        foreach (var buttonObject in bannersColorsButtons)
        {
            buttonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tab index 0 is shapes, 1 is patterns and 2 is colours; any other value leaves every button
    /// hidden.
    /// </summary>
    public void SwitchContent(int id)
    {
        DisableButtons();
        UpdateLock(false);

        // Resets the preview so a locked element from the previous tab does not stay on display.
        Singleton<MainMenuRefsCenter>.Instance.banner.SetDefaultBannerAppearance();

        switch (id)
        {
                case 0:
                // Buttons are built only while the list is empty; if the database list is also
                // empty, this branch runs again on every visit and adds nothing.
                if (bannersShapesButtons.Count == 0)
                {
                    foreach (BannerShape bannerShape in DataCenter.bannersDatabase.Get.BannersShapes)
                    {
                        currentButton = Instantiate(buttonPrefab);
                        currentButton.GetComponent<BannerButton>().Setup(bannerShape,ChangeBannerElement);
                        // Passing false keeps the prefab's local layout inside the scroll view
                        // instead of preserving its world position.
                        currentButton.transform.SetParent(scrollView.transform, false);
                        bannersShapesButtons.Add(currentButton);
                    }
                }
                else
                {
                    foreach (GameObject buttonObject in bannersShapesButtons)
                    {
                        buttonObject.SetActive(true);
                    }
                }       
                break;
            case 1:
                if (bannersPatternsButtons.Count == 0)
                {
                    foreach (BannerPattern pattern in DataCenter.bannersDatabase.Get.BannersPatterns)
                    {
                        currentButton = Instantiate(buttonPrefab);
                        currentButton.GetComponent<BannerButton>().Setup(pattern, ChangeBannerElement);
                        currentButton.transform.SetParent(scrollView.transform, false);
                        bannersPatternsButtons.Add(currentButton);
                    }
                }
                else
                {
                    foreach (GameObject buttonObject in bannersPatternsButtons)
                    {
                        buttonObject.SetActive(true);
                    }
                }
                break;
            case 2:
                if (bannersColorsButtons.Count == 0)
                {
                    foreach (BannerColor bannerColor in DataCenter.bannersDatabase.Get.BannersColors)
                    {
                        currentButton = Instantiate(buttonPrefab);
                        currentButton.GetComponent<BannerButton>().Setup(bannerColor,ChangeBannerElement);
                        currentButton.transform.SetParent(scrollView.transform, false);
                        bannersColorsButtons.Add(currentButton);
                    }
                }
                else
                {
                    foreach (GameObject buttonObject in bannersColorsButtons)
                    {
                        buttonObject.SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
    }

    void ChangeBannerElement(BannerElement bannerElement)
    {
        if (IsBannerElementAvailable(bannerElement))
        {
            Singleton<MainMenuRefsCenter>.Instance.banner.UpdateBannerElement(bannerElement, true);
            UpdateLock(false);
        }
        else
        {
            Singleton<MainMenuRefsCenter>.Instance.banner.UpdateBannerElement(bannerElement, false);
            UpdateLock(true);
            ShopItem shopItem = ShopDatabase.FindShopItemById(bannerElement.shopId);
            lastBannerElement = bannerElement;

            // Once the item is bought, UpdatePanel clears the lock and reruns this method with
            // lastBannerElement, which then passes the ownership check.
            shopItem.OnItemBought += UpdatePanel;

            buyButtons.Setup(shopItem);
        }
    }

    void UpdatePanel()
    {
        UpdateLock(false);
        ChangeBannerElement(lastBannerElement);
    }

    protected override void ShowContent()
    {
        UpdateLock(false);
        SwitchContent(0);
        base.ShowContent();
    }

    /// <summary>
    /// Always hides the buy buttons; the flag only drives the lock sprite, and true shows it.
    /// </summary>
    void UpdateLock(bool isAvailable)
    {
        buyButtons.Disable();
        lockSprite.SetActive(isAvailable);
    }

    bool IsBannerElementAvailable(BannerElement bannerElement)
    {
        // An empty shop id marks a free element; otherwise the id must be among the player's owned
        // items.
        if (bannerElement.shopId == string.Empty || PlayerData.Data.ownedItems.Contains(bannerElement.shopId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaving the panel restores the default banner look, so an unbought preview does not remain.
    /// </summary>
    protected override void HideContent()
    {
        base.HideContent();
        Singleton<MainMenuRefsCenter>.Instance.banner.SetDefaultBannerAppearance();
    }
}

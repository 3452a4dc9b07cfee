/*
 * Displays one weapon as a row in the workshop weapon list: its name, description, level, next
 * upgrade price and ammo count. The row also switches between a buy button and upgrade controls
 * depending on whether the player owns the weapon. Init binds the row to a weapon info and calls
 * Reload, which refreshes every label from the weapon's data. Buying, levelling up and buying ammo
 * each end in Reload, so the row shows the new state. IsWeaponAvailable decides ownership, and the
 * recursive CalcPrice gives the gold cost of each level.
 */
using ElsaFen.Localization;
using ElsaFen.Popups;
using PlanetWars.GUI.SelectionList;
using PlanetWars.Popups;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
  public class WeaponButton : SelectionItem
  {
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Image iconBackground;
    [SerializeField]
    private LocalizationText weaponNameLabel;
    [SerializeField]
    private LocalizationText weaponDescription;
    [SerializeField]
    private LocalizationText levelLabel;
    [SerializeField]
    private LocalizationText upgradeLabel;
    [SerializeField]
    private GameObject ammoButton;
    [SerializeField]
    private GameObject ammoLabel;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private ProButton upgradeButton;
    [NonSerialized]
    public PlanetWars.Data.WeaponInfo weaponInfo;
    /// <summary>
    /// Keeps the shop item between OnBuy and WeaponBought so the handler can unsubscribe from the
    /// same item it joined.
    /// </summary>
    private PlanetWars.Data.ShopItem currentShopItem;
    public GameObject basicButtons;

    public void Init(WeaponsList rootList, PlanetWars.Data.WeaponInfo weaponInfo)
    {
      this.Init(rootList);
      this.weaponInfo = weaponInfo;
      this.ChangeButtonText();
      this.Reload();
    }

    protected override void HandleItemSelection(SelectionItem selectionItem)
    {
      base.HandleItemSelection(selectionItem);
      // Selection changes re-run the buy/upgrade check, so the upgrade button's gold test reflects
      // the player's current gold.
      this.ChangeButtonText();
    }

    public void Reload()
    {
      // Only non-primary weapons that the player owns show the ammo label and the ammo button;
      // primary weapons hide both.
      bool isPrimary = this.weaponInfo.WeaponScript.equipmentType == EquipmentType.PRIMARY_WEAPON;
      this.weaponNameLabel.Key = this.weaponInfo.shopId;
      this.weaponDescription.Key = this.weaponInfo.descriptionKey;
      // The count is written to the Text on the label's first child, so the label prefab must keep
      // that child at index 0.
      this.ammoLabel.transform.GetChild(0).GetComponent<Text>().text = this.weaponInfo.WeaponScript.Data.ammoCount.ToString();
      this.StartCoroutine(this.Resize());
      this.ammoLabel.SetActive(!isPrimary && this.IsWeaponAvailable(this.weaponInfo));
      this.levelLabel.FillText(this.weaponInfo.WeaponScript.Data.level);
      // The label shows the price of the next level, e.g. a weapon at level 3 shows CalcPrice(4).
      this.upgradeLabel.FillText(this.CalcPrice(this.weaponInfo.WeaponScript.Data.level + 1));
      this.icon.sprite = this.weaponInfo.WeaponScript.weaponIconWithBorder;
      this.ammoButton.SetActive(!isPrimary && this.IsWeaponAvailable(this.weaponInfo));
      this.ChangeButtonText();
      this.UpdateStars();
    }

    private IEnumerator Resize()
    {
      // Waiting until the end of the frame lets the new ammo text settle. Turning the
      // ContentSizeFitter off and on again then makes it resize to that text.
      yield return new WaitForEndOfFrame();
      ContentSizeFitter csf = this.ammoLabel.GetComponent<ContentSizeFitter>();
      csf.enabled = false;
      csf.enabled = true;
    }

    private void UpdateStars()
    {
    }

    private void ChangeButtonText()
    {
      if (this.IsWeaponAvailable(this.weaponInfo))
      {
        this.upgradeLabel.gameObject.SetActive(true);
        this.upgradeButton.gameObject.SetActive(true);
        // Example: at level 3 the button is clickable only when CalcPrice(4) is no more than the
        // player's gold.
        this.upgradeButton.interactable = this.CalcPrice(this.weaponInfo.WeaponScript.Data.level + 1) <= PlayerData.Data.gold;
        this.buyButton.SetActive(false);
      }
      else
      {
        this.upgradeLabel.gameObject.SetActive(false);
        this.upgradeButton.gameObject.SetActive(false);
        this.buyButton.SetActive(true);
      }
    }

    public bool IsWeaponAvailable(PlanetWars.Data.WeaponInfo weaponInfo)
    {
      // A weapon with an empty shop id is free and counts as available without any purchase.
      if (!(weaponInfo.shopId == string.Empty) && !PlayerData.HasNonConsumableItem(weaponInfo.shopId))
        return false;
      return true;
    }

    public void OnBuy()
    {
      // WeaponBought is unsubscribed when the purchase is cancelled or completed.
      this.currentShopItem = PlanetWars.Data.ShopDatabase.FindShopItemById(this.weaponInfo.shopId);
      // The handler is attached before PrepareToBuy so that a completed purchase reaches
      // WeaponBought.
      this.currentShopItem.OnItemBought += this.WeaponBought;
      this.currentShopItem.OnBuyCancelled += () => this.currentShopItem.OnItemBought -= this.WeaponBought;
      this.currentShopItem.PrepareToBuy(BuyType.GOLD);
    }

    private void WeaponBought()
    {
      // Detaching first stops a later purchase of the same shop item from adding this weapon
      // again.
      this.currentShopItem.OnItemBought -= this.WeaponBought;
      // The weapon id goes into the owned list that matches its equipment type; any other type
      // adds nothing but still reloads.
      if (this.weaponInfo.WeaponScript.equipmentType == EquipmentType.PRIMARY_WEAPON)
        PlayerData.Data.primaryWeapons.Add(this.weaponInfo.weaponID);
      if (this.weaponInfo.WeaponScript.equipmentType == EquipmentType.SECONDARY_WEAPON)
      {
        PlayerData.Data.secondaryWeapons.Add(this.weaponInfo.weaponID);
        // The achievement unlocks once the owned secondary count equals the number of secondary
        // weapons in the database.
        if (PlayerData.Data.secondaryWeapons.Count == DataCenter.weaponsDatabase.Get.weapons.Where(x => x.WeaponScript.equipmentType == EquipmentType.SECONDARY_WEAPON).Count())
          GameServicesWrapper.UnlockAchievement(21);
      }
      this.Reload();
    }

    public void OnLevelUp()
    {
      int num = this.CalcPrice(this.weaponInfo.WeaponScript.Data.level + 1);
      // TryBuy charges the gold; if it fails, the level stays the same and the upgrade button is
      // disabled.
      if (PlayerData.TryBuy(num))
      {
        ++this.weaponInfo.WeaponScript.Data.level;
        AnalyticsWrapper.LogEvent("weaponUpgrade", new Dictionary<string, object>()
        {
          {
            "weapon",
            this.weaponInfo.name
          }
        });
        TrophiesController.OnTrophyUpdate(TrophiesNames.Wyposazony);
      }
      else
        this.upgradeButton.interactable = false;
      // The reload runs on both paths, so the level, the next price and the button state are
      // refreshed either way.
      this.Reload();
    }

    /// <summary>
    /// Returns the total price of reaching forLevel, built up recursively from level 2. Example
    /// with upgradeCost 100 and multiplier 50: level 2 costs 100, level 3 costs 150, level 4 costs
    /// 250. A forLevel below 2 costs the same as level 2.
    /// </summary>
    public int CalcPrice(int forLevel)
    {
      if (forLevel < 2)
        forLevel = 2;
      if (forLevel == 2)
        return this.weaponInfo.upgradeCost;
      return this.CalcPrice(forLevel - 1) + (forLevel - 2) * this.weaponInfo.upgradeCostMultiplier;
    }

    public void OnBuyAmmo()
    {
      AmmoPopup ammoPopup = PopupsManager.ammoPopup.Get;
      ammoPopup.Setup(this.weaponInfo.weaponID);
      // Reload is hooked to the popup's purchase event so the ammo label updates after ammo is
      // bought.
      ammoPopup.OnAmmoPackageBought += this.Reload;
    }

    protected override void OnClick()
    {
    }
  }
}

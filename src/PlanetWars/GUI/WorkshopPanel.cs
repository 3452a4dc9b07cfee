/*
 * Runs the main-menu workshop screen, which shows one ship at a time from the ship database, lets
 * the player cycle ships, buy locked ones and raise a ship's tier. The static shipIndex is the
 * shared cursor: Awake, NextShip, PrevShip and purchases move it. SpawnShip then instantiates an
 * inert display copy of that ship under the menu's ship root, saves the index to PlayerPrefs and
 * raises OnNewShipSelected, which this panel answers with UpdateContent to refresh the name and
 * tier widgets. IsShipAvailable answers ownership but also, as a side effect, tracks the locked
 * ship's shop item and updates the lock, skin and buy controls. lastShipIndex lets HideContent
 * return to an owned ship when the panel closes on a locked one.
 */
using ElsaFen.Localization;
using ElsaFen.UI;
using PlanetWars.Data;
using PlanetWars.GUI.Workshop;
using PlanetWars.Player;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
  public class WorkshopPanel : PrimePanel
  {
    /// <summary>
    /// The PlayerShip component of the current display copy, set by SpawnShip; it is null until the
    /// first spawn.
    /// </summary>
    public static PlayerShip selectedShip;
    [SerializeField]
    private Text shipname;
    [SerializeField]
    private ShipStatisticsList shipStatisticsArea;
    /// <summary>
    /// The empty default lets RefreshView invoke it without a null check.
    /// </summary>
    public Action<ShopItem> OnItemBought = a => {};
    /// <summary>
    /// Index into the database ship list, shared by all static members and persisted under
    /// "CurrentShipId".
    /// </summary>
    public static int shipIndex;
    /// <summary>
    /// Read from the spawned ship's data; it indexes the current ship's skins list for the name
    /// label and the skin ownership check.
    /// </summary>
    public static int lastSkinId;
    private static GameObject currentShip;
    private List<ShipDescription> ships;
    /// <summary>
    /// 0 means nothing to restore on hide, and -1 stands for index 0. Any other value is the index
    /// from which HideContent starts searching forward for an owned ship.
    /// </summary>
    private int lastShipIndex;
    [SerializeField]
    private GameObject lockPrefab;
    [SerializeField]
    private GameObject[] upgradeButtons = new GameObject[3];
    [SerializeField]
    private GameObject skinsPrefab;
    [HideInInspector]
    public ShopItem currentShopItem;
    [SerializeField]
    private BuyButtons buyButtons;
    [SerializeField]
    private ProButton tierUpButton;
    [SerializeField]
    private GameObject tierUpButtonParrent;
    [SerializeField]
    private LocalizationText tierUpText;
    [SerializeField]
    private List<Sprite> tierIcons;
    [SerializeField]
    private Image actualTierIcon;
    [SerializeField]
    private Image nextTierIcon;
    [SerializeField]
    private LocalizationText actualTierText;
    /// <summary>
    /// The empty default means the event can be raised even with no subscribers.
    /// </summary>
    public static Action<PlayerShip> OnNewShipSelected = a => {};

    public static ShipDescription currentShipData
    {
      get
      {
        return DataCenter.shipsDatabase.Get.ships[WorkshopPanel.shipIndex];
      }
    }

    protected override void Awake()
    {
      base.Awake();
      // These events are static, so the panel unsubscribes in OnDestroy to avoid being called
      // after it is destroyed.
      StatisticItem.OnShipStatsUpgrade += this.ActivateTierUpButton;
      this.ships = DataCenter.shipsDatabase.Get.ships;
      WorkshopPanel.shipIndex = PlayerPrefs.GetInt("CurrentShipId", 0);
      Ship.OnShipBought += this.HandleOnShipBought;
      // After the first purchase, the saved index is advanced with wrap-around to the next owned
      // ship. For example, with 5 ships and a saved index of 4 that is not owned, the search moves
      // to 0. Each check also updates the lock UI.
      if (PlayerData.Data.firstShipBought == 1)
      {
        while (!this.IsShipAvailable(WorkshopPanel.shipIndex))
        {
          ++WorkshopPanel.shipIndex;
          // Adding Count before the modulo keeps the result non-negative; the same pattern is used
          // for stepping backwards.
          WorkshopPanel.shipIndex = (WorkshopPanel.shipIndex + this.ships.Count) % this.ships.Count;
        }
        WorkshopPanel.shipIndex = WorkshopPanel.shipIndex > this.ships.Count ? this.ships.Count - 1 : WorkshopPanel.shipIndex;
      }
      WorkshopPanel.OnNewShipSelected += this.UpdateContent;
    }

    private void OnDestroy()
    {
      StatisticItem.OnShipStatsUpgrade -= this.ActivateTierUpButton;
      Ship.OnShipBought -= this.HandleOnShipBought;
      WorkshopPanel.OnNewShipSelected -= this.UpdateContent;
    }

    private void HandleOnShipBought(int obj)
    {
      // The bought ship becomes current, and spawning it also saves it as the selected ship.
      WorkshopPanel.shipIndex = obj;
      WorkshopPanel.SpawnShip();
    }

    protected override void SetContent(bool active)
    {
      base.SetContent(active);
      // While the workshop is shown, the free-moving camera is off and the ship root and rotating
      // camera are on; hiding reverses this.
      Singleton<MainMenuRefsCenter>.Instance.movingCamera.enabled = !active;
      Singleton<MainMenuRefsCenter>.Instance.shipRoot.SetActive(active);
      Singleton<MainMenuRefsCenter>.Instance.camRotate.enabled = active;
    }

    protected override void ShowContent()
    {
      base.ShowContent();
      PlayerData.Data.workshopOpened = 1;
      // Before any ship purchase, a display ship is spawned only when ship 0 is not owned.
      if (PlayerData.Data.firstShipBought == 0 && !this.IsShipAvailable(0))
        WorkshopPanel.SpawnShip();
      foreach (GameObject gameObject in this.upgradeButtons)
        gameObject.SetActive(true);
      Singleton<MainMenuRefsCenter>.Instance.camRotate.SetRotTarget(Singleton<MainMenuRefsCenter>.Instance.workshopCameraPosition, SideRotate.DisplaySide.Left);
      // Resetting to 0 means that closing the panel without browsing leaves the selected ship
      // unchanged.
      this.lastShipIndex = 0;
      this.UpdateContent();
    }

    protected override void HideContent()
    {
      base.HideContent();
      foreach (GameObject gameObject in this.upgradeButtons)
        gameObject.SetActive(false);
      Singleton<MainMenuRefsCenter>.Instance.camRotate.SetRotTarget(null, SideRotate.DisplaySide.Center);
      // After the first purchase, closing the panel must leave an owned ship selected. Before it,
      // the display ship is simply destroyed.
      if (PlayerData.Data.firstShipBought == 1)
      {
        if (this.lastShipIndex != 0)
        {
          if (this.lastShipIndex == -1)
            WorkshopPanel.shipIndex = 0;
          else
            WorkshopPanel.shipIndex = this.lastShipIndex;
          // Walks forward with wrap-around to the nearest owned ship; spawning it also saves it as
          // current.
          while (!this.IsShipAvailable(WorkshopPanel.shipIndex))
          {
            ++WorkshopPanel.shipIndex;
            WorkshopPanel.shipIndex = (WorkshopPanel.shipIndex + this.ships.Count) % this.ships.Count;
          }
          WorkshopPanel.SpawnShip();
        }
        // Sets the player ship's skin back to the skin index stored in its data.
        if (RefsCenter.PlayerShip != null)
          RefsCenter.PlayerShip.GetPlayerBehaviour<SkinController>().SetSkin(RefsCenter.PlayerShip.Data.skinIndex);
      }
      else
        UnityEngine.Object.Destroy(WorkshopPanel.currentShip);
    }

    private void CleanShipSpawnRoot()
    {
      foreach (Transform transform in Singleton<MainMenuRefsCenter>.Instance.shipRoot.transform)
        UnityEngine.Object.Destroy(transform.gameObject);
    }

    public void NextShip()
    {
      ++WorkshopPanel.shipIndex;
      // Example: with 4 ships, stepping forward from index 3 wraps to 0.
      WorkshopPanel.shipIndex = (WorkshopPanel.shipIndex + this.ships.Count) % this.ships.Count;
      if (this.IsShipAvailable(WorkshopPanel.shipIndex))
      {
        this.lastShipIndex = 0;
      }
      else
      {
        // On a locked ship, the ship just left (index - 1, wrapped) is remembered as the search
        // start for HideContent. Leaving index 0 stores -1, because 0 already means nothing to
        // restore.
        this.lastShipIndex = WorkshopPanel.shipIndex;
        --this.lastShipIndex;
        this.lastShipIndex = (this.lastShipIndex + this.ships.Count) % this.ships.Count;
        if (this.lastShipIndex == 0)
          this.lastShipIndex = -1;
      }
      WorkshopPanel.SpawnShip();
    }

    public void PrevShip()
    {
      --WorkshopPanel.shipIndex;
      WorkshopPanel.shipIndex = (WorkshopPanel.shipIndex + this.ships.Count) % this.ships.Count;
      if (this.IsShipAvailable(WorkshopPanel.shipIndex))
      {
        this.lastShipIndex = 0;
      }
      else
      {
        // This mirrors NextShip: stepping back remembers index + 1, wrapped.
        this.lastShipIndex = WorkshopPanel.shipIndex;
        ++this.lastShipIndex;
        this.lastShipIndex = (this.lastShipIndex + this.ships.Count) % this.ships.Count;
        if (this.lastShipIndex == 0)
          this.lastShipIndex = -1;
      }
      WorkshopPanel.SpawnShip();
    }

    public void UpdateLock(bool status, bool showSkins)
    {
      if (this.lockPrefab != null)
        this.lockPrefab.SetActive(!status);
      if (this.skinsPrefab != null)
        this.skinsPrefab.SetActive(showSkins);
      // The buy buttons are always cleared, then set up again only for a tracked shop item that
      // the player does not yet own.
      this.buyButtons.Disable();
      if (this.currentShopItem != null && !PlayerData.HasNonConsumableItem(this.currentShopItem.productId))
        this.buyButtons.Setup(this.currentShopItem);
      this.ActivateTierUpButton();
      this.SetTierDesc();
    }

    public bool IsShipAvailable(int shipIndex)
    {
      // A ship with an empty shop id is free and counts as owned.
      if (!(this.ships[shipIndex].shopId == string.Empty) && !PlayerData.HasNonConsumableItem(this.ships[shipIndex].shopId))
      {
        // RefreshView leaves the previous item first, so only the current item holds it, once.
        if (this.currentShopItem != null)
          this.currentShopItem.OnItemBought -= this.RefreshView;
        // For a locked ship, its shop item is tracked so that buying it calls RefreshView; the
        // lock is shown and the skins are hidden.
        this.currentShopItem = ShopDatabase.FindShopItemById(this.ships[shipIndex].shopId);
        this.currentShopItem.OnItemBought += this.RefreshView;
        this.UpdateLock(false, false);
        return false;
      }
      // For an owned ship, tracking stops and the panel shows it unlocked with skins.
      if (this.currentShopItem != null)
      {
        this.currentShopItem.OnItemBought -= this.RefreshView;
        this.currentShopItem = null;
      }
      this.UpdateLock(true, true);
      return true;
    }

    /// <summary>
    /// Same ownership test as IsShipAvailable, but without changing the tracked item or the UI.
    /// </summary>
    public bool IsShipAvailableReal(int shipIndex)
    {
      return this.ships[shipIndex].shopId == string.Empty || PlayerData.HasNonConsumableItem(this.ships[shipIndex].shopId);
    }

    public void RefreshView()
    {
      // Listeners are told first; the item may be null if no locked ship is tracked.
      this.OnItemBought(this.currentShopItem);
      if (this.currentShopItem != null && this.currentShopItem.itemType == ItemType.SHIP)
      {
        // After a ship purchase, its index becomes the ship to restore on hide and first-purchase
        // mode ends. The selection event is raised again so the name and tier widgets refresh.
        this.lastShipIndex = this.ships.FindIndex(x => x.shopId == this.currentShopItem.productId);
        PlayerData.Data.firstShipBought = 1;
        WorkshopPanel.OnNewShipSelected(WorkshopPanel.selectedShip);
        this.currentShopItem = null;
      }
      this.UpdateLock(true, true);
    }

    public static void SpawnShip()
    {
      UnityEngine.Object.Destroy(WorkshopPanel.currentShip);
      List<ShipDescription> ships = DataCenter.shipsDatabase.Get.ships;
      // The copy is created at the ship root's pose, then parented to it, and its local scale is
      // reset to 1.
      WorkshopPanel.currentShip = UnityEngine.Object.Instantiate<GameObject>(ships[WorkshopPanel.shipIndex].prefab, Singleton<MainMenuRefsCenter>.Instance.shipRoot.transform.position, Singleton<MainMenuRefsCenter>.Instance.shipRoot.transform.rotation);
      WorkshopPanel.currentShip.transform.SetParent(Singleton<MainMenuRefsCenter>.Instance.shipRoot.transform);
      WorkshopPanel.currentShip.transform.localScale = Vector3.one;
      PlayerShip component = WorkshopPanel.currentShip.GetComponent<PlayerShip>();
      WorkshopPanel.selectedShip = component;
      WorkshopPanel.lastSkinId = WorkshopPanel.selectedShip.Data.skinIndex;
      // To make the copy a display model, its camera root is turned off, its Rigidbody removed,
      // the MonoBehaviours on its root object disabled and its particle objects deactivated.
      component.cameraRoot.gameObject.SetActive(false);
      UnityEngine.Object.Destroy(WorkshopPanel.currentShip.GetComponent<Rigidbody>());
      foreach (MonoBehaviour monoBehaviour in WorkshopPanel.currentShip.GetComponents<MonoBehaviour>())
        monoBehaviour.enabled = false;
      foreach (ParticleSystem particleSystem in WorkshopPanel.currentShip.GetComponentsInChildren<ParticleSystem>())
        particleSystem.gameObject.SetActive(false);
      // The index is saved before listeners are notified.
      WorkshopPanel.SaveCurrentShip();
      WorkshopPanel.OnNewShipSelected(WorkshopPanel.selectedShip);
    }

    public override void UpdateContent()
    {
      base.UpdateContent();
      this.UpdateContent(WorkshopPanel.selectedShip);
    }

    public void UpdateContent(PlayerShip ship)
    {
      base.UpdateContent();
      ShipDescription shipDescription = this.ships[WorkshopPanel.shipIndex];
      // The label is the skin name followed by the ship name, so lastSkinId must be a valid index
      // into this ship's skins.
      this.shipname.text = string.Format("{0} {1}", shipDescription.skins[WorkshopPanel.lastSkinId].skinName, shipDescription.shipName);
      this.ActivateTierUpButton();
      this.SetTierDesc();
    }

    private static void SaveCurrentShip()
    {
      List<ShipDescription> ships = DataCenter.shipsDatabase.Get.ships;
      // The index and the matching prefab are stored for the game to use outside the menu.
      PlayerPrefs.SetInt("CurrentShipId", WorkshopPanel.shipIndex);
      GameManager.selectedShipPrefab = ships[WorkshopPanel.shipIndex].prefab;
      PlayerPrefs.Save();
    }

    public void OnTierUpButtonClick()
    {
      // Raising the tier resets health, shield and speed levels to 1 and marks the ship's
      // statistics for recalculation.
      ++WorkshopPanel.selectedShip.Data.shipTier;
      WorkshopPanel.selectedShip.Data.shipLevels.health = 1f;
      WorkshopPanel.selectedShip.Data.shipLevels.shield = 1f;
      WorkshopPanel.selectedShip.Data.shipLevels.speed = 1f;
      WorkshopPanel.selectedShip.statisticsAreDirty = true;
      this.ActivateTierUpButton();
      this.SetTierDesc();
    }

    public void ActivateTierUpButton()
    {
      // The button's parent is shown first; only the last branch may hide it again.
      if (this.tierUpButtonParrent != null)
        this.tierUpButtonParrent.SetActive(true);
      if (WorkshopPanel.selectedShip != null && this.tierUpButtonParrent != null)
      {
        // Tiers below 2 can be raised only for an owned ship with an active skin, and the button
        // works only once all three stats reach level 5.
        if (WorkshopPanel.selectedShip.Data.shipTier < 2 && PlayerData.HasNonConsumableItem(this.ships[WorkshopPanel.shipIndex].shopId) && this.isSkinActive())
        {
          this.tierUpButtonParrent.SetActive(true);
          this.tierUpText.Key = "TIER_UP";
          this.tierUpButton.interactable = this.IsShipFullyUpgrade();
        }
        else if (WorkshopPanel.selectedShip.Data.shipTier == 2 && this.isSkinActive())
        {
          // At tier 2 the label reads MAX_TIER and the button is disabled.
          this.tierUpText.Key = "MAX_TIER";
          this.tierUpButton.interactable = false;
          this.tierUpText.textComponent.alignment = TextAnchor.MiddleCenter;
        }
        else
        {
          // Otherwise the button stays visible only if the ship is owned and the skin is active.
          if (PlayerData.HasNonConsumableItem(this.ships[WorkshopPanel.shipIndex].shopId) && this.isSkinActive())
            return;
          this.tierUpButtonParrent.SetActive(false);
        }
      }
    }

    private bool isSkinActive()
    {
      // A skin with an empty shop id is free and always active.
      if (this.ships[WorkshopPanel.shipIndex].skins[WorkshopPanel.lastSkinId].shopId == string.Empty)
        return true;
      return PlayerData.HasNonConsumableItem(this.ships[WorkshopPanel.shipIndex].skins[WorkshopPanel.lastSkinId].shopId);
    }

    private bool IsShipFullyUpgrade()
    {
      // A ship counts as fully upgraded only when health, shield and speed all equal exactly 5.
      if (WorkshopPanel.selectedShip.Data.shipLevels.health == 5.0 && WorkshopPanel.selectedShip.Data.shipLevels.shield == 5.0)
        return WorkshopPanel.selectedShip.Data.shipLevels.speed == 5.0;
      return false;
    }

    public void SetTierDesc()
    {
      if (WorkshopPanel.selectedShip == null || WorkshopPanel.selectedShip.Data == null || (this.nextTierIcon == null || this.actualTierText == null) || this.actualTierIcon == null)
        return;
      int shipTier = WorkshopPanel.selectedShip.Data.shipTier;
      this.nextTierIcon.gameObject.SetActive(true);
      // The displayed tier is one-based, so tier 0 shows 1. The icons are indexed by the
      // zero-based tier, so tiers 0 to 2 need three sprites. The next-tier icon is hidden at tier
      // 2.
      this.actualTierText.FillText(shipTier + 1);
      this.actualTierIcon.sprite = this.tierIcons[WorkshopPanel.selectedShip.Data.shipTier];
      if (shipTier < 2)
        this.nextTierIcon.sprite = this.tierIcons[shipTier + 1];
      else
        this.nextTierIcon.gameObject.SetActive(false);
    }
  }
}

/*
 * Puts the chosen skin on all SkinChanger components and decides whether its index may be saved.
 * In the main menu workshop, a skin that is neither free nor owned is only shown: its shop item is
 * locked in, its index is held in lastSkinId, and buying any skin saves that index and respawns
 * the ship. PanelSwitcher events keep workshopPanel pointing at the open workshop panel, so the
 * purchase handler is attached only while that panel is shown.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ElsaFen.UI;
using UnityEngine;
using PlanetWars.Data;
using PlanetWars.GUI;

namespace PlanetWars.Player
{
    public class SkinController : PlayerBehaviour
    {
        [SerializeField] private List<SkinChanger> skinChangers = new List<SkinChanger>();
        
        private WorkshopPanel workshopPanel;
        private int lastSkinId;
        
        protected override void Awake()
        {
            base.Awake();
            PanelSwitcher.OnPanelChanged += HandlePanelChange;
            PanelSwitcher.BeforePanelChanged += HandleBeforePanelChange;

            // PanelSwitcher events only fire on panel changes, so a workshop panel that already
            // exists (a ship spawned in the workshop) is looked up and subscribed here.
            workshopPanel = FindObjectOfType<WorkshopPanel>();
            if (workshopPanel)
            {
                workshopPanel.OnItemBought += SkinBought;
            }
            
            var id = playerShip.Data.skinIndex;
            SetSkin(id);
        }
        private void OnDestroy()
        {
            // Static events keep their handlers alive, so they are removed here to stop callbacks
            // into a destroyed controller.
            PanelSwitcher.BeforePanelChanged -= HandleBeforePanelChange;
            PanelSwitcher.OnPanelChanged -= HandlePanelChange;

            if (workshopPanel)
            {
                workshopPanel.OnItemBought -= SkinBought;
            }
        }
        
        private void HandlePanelChange(PrimePanel panel)
        {
            if (panel.panelType == PanelType.WorkshopPanel)
            {
                workshopPanel = (WorkshopPanel) panel;
                workshopPanel.OnItemBought += SkinBought;
            }
        }
        
        private void HandleBeforePanelChange(PrimePanel currentPanel)
        {
            if (currentPanel.panelType == PanelType.WorkshopPanel)
            {
                workshopPanel.OnItemBought -= SkinBought;
                workshopPanel = null;
            }
        }
        
        private void SkinBought(ShopItem shopItem)
        {
            if (shopItem && shopItem.itemType == ItemType.SKIN)
            {
                // Saves the skin that was being previewed when the purchase completed, not
                // anything taken from the bought item.
                playerShip.Data.skinIndex = lastSkinId;
                WorkshopPanel.SpawnShip();
            }
        }
        
        public void SetSkin(int skinIndex)
        {
            var skin = GetSkin(skinIndex);
            // Visuals change before the ownership check, so locked skins are shown too.
            foreach (var skinChanger in skinChangers)
            {
                skinChanger.ChanageSkin(skin);
            }
            
            if (IsSkinAvailable(skin))
            {
                playerShip.Data.skinIndex = skinIndex;
            }
            else
            {
                lastSkinId = skinIndex;
            }
        }
        
        private bool IsSkinAvailable(PlanetWars.Data.Skin skin)
        {
            // Outside the workshop every skin counts as available, so a saved index is applied
            // without a shop check.
            if (SceneManager.GetActiveScene().name == "MainMenu" && PanelSwitcher.currentPanel.panelType == PanelType.WorkshopPanel)
            {
                if (workshopPanel == null)
                    return false;
                
                // An empty shop id marks a free skin.
                if (skin.shopId == string.Empty || PlayerData.HasNonConsumableItem(skin.shopId))
                {
                    if (workshopPanel.currentShopItem && workshopPanel.currentShopItem.itemType == ItemType.SKIN)
                    {
                        // The refresh handler is detached before the pending item is dropped, so a
                        // later purchase of that item no longer refreshes the view.
                        workshopPanel.currentShopItem.OnItemBought -= workshopPanel.RefreshView;
                        if (workshopPanel.IsShipAvailable(WorkshopPanel.shipIndex))
                        {
                            workshopPanel.UpdateLock(true, true);
                        }
                        workshopPanel.currentShopItem = null;
                    }
                    
                    return true;    
                }
                
                workshopPanel.currentShopItem = ShopDatabase.FindShopItemById(skin.shopId);
                workshopPanel.UpdateLock(false, true);
                // Locks the panel on this skin's shop item and refreshes the view when that item
                // is bought.
                workshopPanel.currentShopItem.OnItemBought += workshopPanel.RefreshView;
                return false;
            }
            
            return true;
        }
        
        private PlanetWars.Data.Skin GetSkin(int id)
        {
            // No bounds check here: both shipID and id must be valid indices.
            return DataCenter.shipsDatabase.Get.ships[playerShip.shipID].skins[id];
        }
    }    
}

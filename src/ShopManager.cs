/*
 * Builds the shop's item list for one ItemType. GenerateShopContent records the type, destroys the
 * previous buttons and instantiates a button prefab under shopContent for each matching database
 * item. Non-consumables, energy refills and ship upgrades get RefreshView on OnItemBought, so
 * buying one rebuilds the list. An energy refill also rebuilds the list while utilities are shown,
 * and OnDestroy detaches RefreshView from every database item.
 */
using PlanetWars.GameCore.Energy;
using PlanetWars.Data;
using UnityEngine;
using System.Collections.Generic;

internal class BuySettings
{
    public ShopItem shopItem;
    public BuyType buyType;
}

public class ShopManager : MonoBehaviour
{
    [SerializeField]
    GameObject shopContent;
    [SerializeField]
    GameObject itemPrefab;
    GameObject currentItem;
    List<GameObject> currentItems = new List<GameObject>();

    ItemType currentItemType;

    public void AddEridium()
    {
        PlayerData.AddEridium(10000);
    }

    void OnEnable()
    {
        EnergyController.OnEnergyRefilled += HandleOnEnergyRefilled;
    }

    void OnDisable()
    {
        EnergyController.OnEnergyRefilled -= HandleOnEnergyRefilled;
    }

    void OnDestroy()
    {
        foreach (ShopItem item in DataCenter.shopDatabase.Get.Items)
            item.OnItemBought -= RefreshView;
    }

    void HandleOnEnergyRefilled()
    {
        if (currentItemType == ItemType.UTILITIES || currentItemType == ItemType.UTILITIES)
        {
            RefreshView();
        }
        // The handler unsubscribes itself after the first refill, so later refills do not rebuild
        // the list until OnEnable runs again.
        EnergyController.OnEnergyRefilled -= HandleOnEnergyRefilled;
    }

    public void GenerateShopContent(ItemType itemType)
    {
        currentItemType = itemType;
        foreach (GameObject item in currentItems)
            Destroy(item);
        currentItems.Clear();
        foreach (ShopItem item in DataCenter.shopDatabase.Get.Items)
        {
            if (item.itemType == itemType)
            {
                currentItem = Instantiate(itemPrefab);
                currentItem.GetComponent<ShopItemButton>().shopItem = item;
                if (item is RefillEnergyPack || !(item is ConsumableItem) || item is ShipUpgrade)
                {
                    // Removing before adding keeps a single subscription, even though the list is
                    // regenerated many times.
                    item.OnItemBought -= RefreshView;
                    item.OnItemBought += RefreshView;
                }
                currentItem.GetComponent<ShopItemButton>().PopulateButton();
                currentItem.transform.SetParent(shopContent.transform, false);
                currentItems.Add(currentItem);
            }
        }
    }

    void RefreshView()
    {
        GenerateShopContent(currentItemType);
    }
}

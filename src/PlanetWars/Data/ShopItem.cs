/*
 * Base ScriptableObject for shop entries, holding an id, display keys, a sprite and one price per
 * currency. PrepareToBuy routes the chosen currency: DOLLAR goes to IAPManager, and gold or
 * eridium opens the buy popup with OnItemBought and OnBuyCancelled when the player can afford it,
 * or the not-enough popup otherwise. Buy, which subclasses extend, deducts the matching price,
 * logs analytics, checks ship-collection achievements and updates a trophy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PlanetWars.Data;
using ElsaFen.Serialization;
using ElsaFen.Popups;
using PlanetWars.GameCore.Energy;

namespace PlanetWars.Data
{
	public class ShopItem : ScriptableObject
	{
		/// <summary>
		/// One price option; an item can list several, one per currency, and value is truncated to
		/// int when charged.
		/// </summary>
		[Serializable]
		public class BuyList
		{
			public BuyType buyCurrency;
			public float value;
		}

		public ItemType itemType;
		public string productId;
		public string nameKey;
		public string descriptionKey;
		public Sprite itemSprite;
		public bool sale;

		public List<BuyList> price;

		public Action OnItemBought;
		public Action OnBuyCancelled;

		/// <summary>
		/// FREE does nothing here, and DOLLAR only starts the store purchase, so this path does not
		/// call Buy.
		/// </summary>
		public void PrepareToBuy (BuyType buyType)
		{
			switch (buyType)
			{
			case BuyType.FREE:
				break;
			case (BuyType.DOLLAR):
				IAPManager.BuyProductID (productId);
				break;
			case (BuyType.GOLD):
				if (PlayerHasEnoughMoney (buyType))
					PopupsManager.buyPopup.Get.ShowPopup (PopupType.GOLD, this, OnItemBought, OnBuyCancelled);
                else
					PopupsManager.buyPopup.Get.ShowPopup (PopupType.NOGOLD, this, null, OnBuyCancelled);
				break;
			case (BuyType.ERIDIUM):
				if (PlayerHasEnoughMoney (buyType))
					PopupsManager.buyPopup.Get.ShowPopup (PopupType.ERIDIUM, this, OnItemBought, OnBuyCancelled);
				else
					PopupsManager.buyPopup.Get.ShowPopup (PopupType.NOERIDIUM, this, null, OnBuyCancelled);
				break;
			}
		}

		public virtual void Buy (BuyType buyType)
		{
			// Only entries whose currency equals buyType are charged. FREE, or a currency with no
			// entry, charges nothing and skips the analytics and achievement checks, but the
			// trophy update below runs on every call. Example: a price of 150.9 gold removes 150
			// gold.
			foreach (BuyList buy in price)
			{
				if (buy.buyCurrency == buyType)
				{
					switch (buyType)
					{
                        case (BuyType.DOLLAR):
                            break;
                        case (BuyType.GOLD):
                            PlayerData.Data.gold -= (int) buy.value;
				            break;
                        case (BuyType.ERIDIUM):
                            PlayerData.Data.eridium -= (int) buy.value;
                            break;
                    }
                    AnalyticsWrapper.LogEvent("buyEvent", new Dictionary<string, object>() { { "buyType", buyType.ToString() }, { "buyItem", this.ToString() } });
                    if (PlayerData.PlayerHasAllShips())
                    {
                        GameServicesWrapper.UnlockAchievement(12);
                    }
                    if (PlayerData.PlayerHasTwoShips())
                    {
                        GameServicesWrapper.UnlockAchievement(13);
                    }
                }
			}
            TrophiesController.OnTrophyUpdate(TrophiesNames.Kolekcjoner);
        }

		public virtual bool IsAvailableToBuy ()
		{
			return true;
		}

		/// <summary>
		/// DOLLAR returns true whenever a dollar price exists. For gold and eridium it compares the
		/// balance with the first matching price, so a balance of 100 meets a price of 100. No
		/// matching entry, or FREE, returns false.
		/// </summary>
		public bool PlayerHasEnoughMoney (BuyType buyType)
		{
			foreach (BuyList buy in price)
			{
				if (buy.buyCurrency == buyType)
				{
					switch (buyType)
					{
					case (BuyType.DOLLAR):
						return true;
					case (BuyType.GOLD):
						if (PlayerData.Data.gold >= buy.value)
							return true;
						return false;
					case (BuyType.ERIDIUM):
						if (PlayerData.Data.eridium >= buy.value)
							return true;
						return false;
					}
				}
			}
			return false;
		}
	}
}

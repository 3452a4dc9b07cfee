/*
 * Shop catalogue asset with nine category lists filled in the editor. On enable, the lists are
 * concatenated into one Items list, which FindShopItemById searches by product id. OnEnable
 * depends on the list that Awake creates, and every category list must be non-null because
 * AddRange throws on null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace PlanetWars.Data
{
	[CreateAssetMenuAttribute(fileName = "SHOP_DATABASE", menuName = "More/Shop Database", order = 2)]
	public class ShopDatabase : AdvScriptableObject
	{
		#region Fields
		public List<ShopItem> eridium;
		public List<ShopItem> spaceCredits;
		public List<ShopItem> ships;
		public List<ShopItem> skins;
		public List<ShopItem> weapons;
		public List<ShopItem> ammo;
		public List<ShopItem> usabilities;
		public List<ShopItem> boosts;
		public List<ShopItem> banners;

		/// <summary>
		/// Combined view of all category lists, rebuilt by OnEnable and exposed read-only through
		/// Items.
		/// </summary>
		private List<ShopItem> items;

		public List<Sprite> currencySprites;
		#endregion Fields

		#region Properties
		public List<ShopItem> Items { get { return items; } }
		#endregion Properties

		#region Constructors
		public ShopDatabase(List<ShopItem> items)
		{
			this.items = items;
		}
		#endregion Constructors

		#region Methods
		public void Awake()
		{
			this.items = new List<ShopItem>();
		}

		public void OnEnable()
		{
			// Clearing first stops a repeated enable from appending every category twice. The
			// category order below decides which item Find returns when two items share a product
			// id.
			items.Clear();
			items.AddRange(eridium);
			items.AddRange(spaceCredits);
			items.AddRange(ships);
			items.AddRange(skins);
			items.AddRange(weapons);
			items.AddRange(ammo);
			items.AddRange(usabilities);
			items.AddRange(boosts);
			items.AddRange(banners);
		}

		/// <summary>
		/// Searches the shared database from DataCenter rather than this instance, and returns null
		/// when nothing matches.
		/// </summary>
		public static ShopItem FindShopItemById(string productId)
		{
			return DataCenter.shopDatabase.Get.Items.Find(x => x.productId == productId);
		}
		#endregion Methods
	}
}

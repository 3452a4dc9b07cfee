/*
 * Asset holding the inventory's entries as a serializable list; each entry bundles display data, a
 * current count, limits and lock state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : ScriptableObject {

	#region CLASSES

	[System.Serializable]

	public class InventoryList
	{
		public string name;
		public string description;
		public int count;
		/// <summary>
		/// InventoryManager finds this entry through the item reference, and uses name as the
		/// PlayerPrefs key.
		/// </summary>
		public InventoryItem item;
		public bool isLocked;
		public bool isInfinite;
		public int maxCount;
		public Sprite texture;

		public InventoryList(string name, string description, int count, InventoryItem item, bool isLocked, bool isInfinite, int maxCount, Sprite texture)
		{
			this.name = name;
			this.description = description;
			this.count = count;
			this.item = item;
			this.isLocked = isLocked;
			this.isInfinite = isInfinite;
			this.maxCount = maxCount;
			this.texture = texture;
		}
	}


	#endregion

	#region GLOBAL VARIABLES

	public List<InventoryList> items = new List<InventoryList>();

	#endregion

}

/*
 * Static access point for the inventory: it lazily loads the Inventory asset from Resources,
 * persists each entry's count and lock flag to PlayerPrefs, and adjusts counts by item reference.
 * Add and Use find the entry with GetPositionInArray, change its count and raise
 * OnInventroyChanged with the new total. Calls made before LoadData see whatever counts the asset
 * already holds.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour {

	#region DELEGATES

	public delegate void onInventoryChanged(InventoryItem item, int value);

	#endregion

	#region MANAGER_VARIABLES

	private static Inventory m_inventory;

	public static Inventory inventroy
	{
		get 
		{
			if(m_inventory == null)
			{
				// Loaded once and cached in the static field; a failed load or wrong type leaves
				// it null, and the next access tries again.
				m_inventory = Resources.Load("DATA/INVENTORY") as Inventory;
			}

			return m_inventory;
		}
	}

	public static onInventoryChanged OnInventroyChanged;

	#endregion

	#region METHODS

	public static void LoadData()
	{
		if(inventroy.items == null || inventroy.items.Count == 0)
		{
			return;
		}

		for (int i = 0; i < inventroy.items.Count; i++) 
		{
			// Keys are the entry name and the name plus "_isLocked", so entries sharing a name
			// share saved values; missing keys give count 0 and unlocked.
			inventroy.items[i].count = PlayerPrefs.GetInt(inventroy.items[i].name, 0);
			inventroy.items[i].isLocked = PlayerPrefs.GetInt(inventroy.items[i].name + "_isLocked", 0) > 0;
		}
	}

	public static void SaveData()
	{
		if(inventroy.items == null || inventroy.items.Count == 0)
		{
			return;
		}

		for (int i = 0; i < inventroy.items.Count; i++) 
		{
			PlayerPrefs.SetInt(inventroy.items[i].name, inventroy.items[i].count);
			PlayerPrefs.SetInt(inventroy.items[i].name + "_isLocked", inventroy.items[i].isLocked ? 1 : 0);
		}
	}

	/// <summary>
	/// Adds the inventroy item.
	/// </summary>
	/// <param name="item">Item.</param>
	public static void AddInventoryItem(InventoryItem item, int addValue)
	{
		var curItem = GetPositionInArray(item);
		if(curItem < 0)
		{
			return;
		}

		if(inventroy != null)
		{
			// The raw amount is applied; maxCount, isInfinite and isLocked are not consulted.
			inventroy.items[curItem].count += addValue;
		}

		if(OnInventroyChanged != null)
		{
			// Listeners receive the updated total, not the delta, e.g. 3 plus 2 reports 5.
			OnInventroyChanged(item, inventroy.items[curItem].count);
		}
	}

	/// <summary>
	/// Uses the inventroy item.
	/// </summary>
	/// <param name="item">Item.</param>
	public static void UseInventoryItem(InventoryItem item, int subtractValue)
	{
		var curInventoryItemPosition = GetPositionInArray(item);
		if(curInventoryItemPosition < 0)
		{
			return;
		}

		if(inventroy != null)
		{
			inventroy.items[curInventoryItemPosition].count -= subtractValue;
		}

		if(OnInventroyChanged != null)
		{
			OnInventroyChanged(item, inventroy.items[curInventoryItemPosition].count);
		}
	}

	/// <summary>
	/// Gets the inventroy item count.
	/// </summary>
	/// <returns>The inventroy item count.</returns>
	/// <param name="item">Item.</param>
	public static int GetInventoryItemCount(InventoryItem item)
	{
		var count = 0;

		// Items with no entry report 0.
		if(inventroy != null && GetPositionInArray(item) >= 0)
		{
			count = inventroy.items[GetPositionInArray(item)].count;
		}

		return count;
	}

	/// <summary>
	/// Gets the position in array.
	/// </summary>
	/// <returns>The in array.</returns>
	/// <param name="item">Item.</param>
	private static int GetPositionInArray(InventoryItem item)
	{
		// Matches by reference and takes the first hit; returns -1 when no entry matches.
		var positionInArray = -1;

		if(inventroy != null)
		{
			for(int i=0; i<inventroy.items.Count; i++)
			{
				if(inventroy.items[i].item == item)
				{
					positionInArray = i;
					break;
				}
			}
		}

		return positionInArray;
	}

	#endregion
}

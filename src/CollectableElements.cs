/*
 * Serializable wrapper holding a single inventory item reference.
 */
using System;

using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class CollectableElements
{
	public InventoryItem item;
}

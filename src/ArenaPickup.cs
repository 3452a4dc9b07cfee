using System;
using UnityEngine;

/// <summary>
/// A pickup of an arena level. OnArenaPickupCollected tells which kind was collected.
/// </summary>
public class ArenaPickup : MonoBehaviour
{
    public static Action<ArenaPickupType> OnArenaPickupCollected = delegate { };
}

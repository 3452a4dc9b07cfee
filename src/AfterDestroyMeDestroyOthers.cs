/*
 * When destroyed, calls OnDestroyMe on each listed DestroyMe that still exists, skipping entries
 * that are unset or already destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfterDestroyMeDestroyOthers : MonoBehaviour
{
    [SerializeField]
    private List<DestroyMe> objectsToDestroy;

    private void OnDestroy()
    {
        foreach(DestroyMe obj in objectsToDestroy)
        {
            if (obj)
                obj.OnDestroyMe();
                
        }
    }
}

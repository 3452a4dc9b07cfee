/*
 * Base for pickups: the first trigger contact from a Player-tagged collider raises the static
 * OnCollected event and then runs the subclass's Collect.
 */
using System;
using UnityEngine;

public abstract class InventoryItem : MonoBehaviour
{
    public InventoryItem pref;
    public float coneValue = 25f;

    public static Action<InventoryItem> OnCollected = delegate { };

    private bool touched;

    protected abstract void Update();

    protected abstract void Collect();

    void OnTriggerEnter(Collider coll)
    {
        // touched makes collection one-shot even if more trigger events arrive.
        if (touched)
        {
            return;
        }

        if (coll.CompareTag("Player"))
        {
            touched = true;
            if (OnCollected != null)
            {
                OnCollected(this);
            }
            Collect();
        }
    }
}

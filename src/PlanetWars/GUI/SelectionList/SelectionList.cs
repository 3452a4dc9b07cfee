using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.GUI.SelectionList
{
    /// <summary>
    /// A list of items of which one is selected; every item that joined the list is told of each
    /// new selection.
    /// </summary>
    public class SelectionList : MonoBehaviour
    {
        [SerializeField]
        private SelectionItem itemPrefab;
        [SerializeField]
        private Transform itemsRoot;

        protected List<SelectionItem> items = new List<SelectionItem>();
        protected int itemId;

        public Action<SelectionItem> OnItemSelected = a => { };

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Keeps the items already spawned and adds or removes items until there are count.
        /// </summary>
        protected void SpawnItems(int count)
        {
            while (items.Count < count)
            {
                items.Add(Instantiate(itemPrefab, itemsRoot));
            }

            while (items.Count > count)
            {
                Destroy(items[items.Count - 1].gameObject);
                items.RemoveAt(items.Count - 1);
            }
        }

        public void OnSelectedItemChanged(SelectionItem item)
        {
            itemId = items.IndexOf(item);
            HandleNewWeaponSelection(item);
        }

        protected virtual void HandleNewWeaponSelection(SelectionItem item)
        {
            OnItemSelected(item);
        }
    }
}

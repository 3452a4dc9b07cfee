/*
 * Ties an item to one SelectionList. Init subscribes the item to the list's selection event, and a
 * click on the item's Button reports the item to the list. The list then calls HandleItemSelection
 * on every subscribed item, and subclasses override it to show the selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.SelectionList
{
    /// <summary>
    /// One item of a SelectionList; a click on its button selects it.
    /// </summary>
    public class SelectionItem : MonoBehaviour
    {
        [SerializeField]
        protected Color selectedColor = Color.white;

        private SelectionList selectionList;
        private Button button;

        protected virtual void Awake()
        {
            button = GetComponent<Button>();
            if (button)
            {
                button.onClick.AddListener(OnClick);
            }
        }

        protected virtual void OnDestroy()
        {
            if (button)
            {
                button.onClick.RemoveListener(OnClick);
            }

            if (selectionList)
            {
                selectionList.OnItemSelected -= HandleItemSelection;
            }
        }

        public void Init(SelectionList selectionList)
        {
            // Calling Init again with another list first drops the old subscription, so the item
            // answers only the latest list.
            if (this.selectionList)
            {
                this.selectionList.OnItemSelected -= HandleItemSelection;
            }

            this.selectionList = selectionList;
            selectionList.OnItemSelected += HandleItemSelection;
        }

        /// <summary>
        /// Called on every item of the list when the selection changes.
        /// </summary>
        protected virtual void HandleItemSelection(SelectionItem selectionItem)
        {
        }

        protected virtual void OnClick()
        {
            // Needs Init first, since selectionList is set only there.
            selectionList.OnSelectedItemChanged(this);
        }
    }
}

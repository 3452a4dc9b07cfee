/*
 * On click, asks the shop manager to regenerate its content for this toggle's item type.
 */
using ElsaFen;
using UnityEngine.EventSystems;
using UnityEngine;

public class ShopToggle : MonoBehaviour, IPointerClickHandler
{
    public ShopManager shopManager;
    public ItemType toggleType;
    public void OnPointerClick(PointerEventData eventData)
    {
        shopManager.GenerateShopContent(toggleType);
    }

}

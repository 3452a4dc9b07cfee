/*
 * Base for popups; ClosePopup destroys the popup's GameObject unless overridden.
 */
using UnityEngine;

public abstract class PopupBase : MonoBehaviour
{
    public virtual void ClosePopup()
    {
        Destroy(gameObject);
    } 
}

using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
    /// <summary>
    /// A button that shows a lock and cannot be used while IsLocked says so.
    /// </summary>
    public abstract class LockedButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject lockObject;
        [SerializeField]
        private Selectable selectable;

        protected virtual void Start()
        {
            TryLock();
        }

        protected abstract bool IsLocked();

        protected void TryLock()
        {
            bool locked = IsLocked();

            if (lockObject)
            {
                lockObject.SetActive(locked);
            }

            if (selectable)
            {
                selectable.interactable = !locked;
            }
        }
    }
}

using UnityEngine;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Handle to a popup prefab under Resources. Every Get opens a new popup from the prefab; the
    /// popup destroys itself when closed. Get gives null when the prefab is missing.
    /// </summary>
    public class PopupObj<T> where T : PopupBase
    {
        private readonly string resourcesPath;

        public PopupObj(string resourcesPath)
        {
            this.resourcesPath = resourcesPath;
        }

        public T Get
        {
            get
            {
                GameObject prefab = Resources.Load<GameObject>(resourcesPath);
                if (prefab == null)
                {
                    Debug.LogError("Popup prefab not found: " + resourcesPath);
                    return null;
                }
                return Object.Instantiate(prefab).GetComponent<T>();
            }
        }
    }
}

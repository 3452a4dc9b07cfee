using UnityEngine;

namespace ElsaFen.Data
{
    /// <summary>
    /// Handle to an asset under a Resources folder. Get loads it on first use, runs its Init when it
    /// is an IResourcesObj, and gives null while the asset is missing.
    /// </summary>
    public class ResourcesObj<T> where T : Object
    {
        private readonly string resourcesPath;
        private T asset;

        public ResourcesObj(string resourcesPath)
        {
            this.resourcesPath = resourcesPath;
        }

        public T Get
        {
            get
            {
                if (asset == null)
                {
                    asset = Resources.Load<T>(resourcesPath);
                    IResourcesObj resourcesObj = asset as IResourcesObj;
                    if (resourcesObj != null)
                    {
                        resourcesObj.Init();
                    }
                }
                return asset;
            }
        }
    }
}

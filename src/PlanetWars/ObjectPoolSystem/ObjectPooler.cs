using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.ObjectPoolSystem
{
    /// <summary>
    /// Pools of inactive copies, one pool per prefab. A copy counts as free while it is inactive,
    /// so callers hand it back by deactivating it. Pools grow on demand.
    /// </summary>
    public static class ObjectPooler
    {
        private static Dictionary<GameObject, ObjectPoolItem> pools = new Dictionary<GameObject, ObjectPoolItem>();

        /// <summary>
        /// Makes sure the prefab's pool holds at least count copies.
        /// </summary>
        public static void Init(GameObject prefab, int count)
        {
            if (prefab == null)
            {
                return;
            }

            ObjectPoolItem item = GetPool(prefab);
            item.amountToPool = Mathf.Max(item.amountToPool, count);

            while (item.pooledObjects.Count < item.amountToPool)
            {
                item.pooledObjects.Add(CreateCopy(item, prefab.transform.position, prefab.transform.rotation));
            }
        }

        /// <summary>
        /// Returns an inactive copy of the prefab at the prefab's own position.
        /// </summary>
        public static GameObject PoolObject(GameObject prefab)
        {
            return PoolObject(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        /// <summary>
        /// Returns an inactive copy placed at position and rotation; the caller activates it.
        /// </summary>
        public static GameObject PoolObject(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            ObjectPoolItem item = GetPool(prefab);
            // Copies destroyed by their own code (or by a scene change) leave the pool.
            item.pooledObjects.RemoveAll(x => x == null);

            foreach (GameObject pooled in item.pooledObjects)
            {
                if (!pooled.activeSelf)
                {
                    pooled.transform.position = position;
                    pooled.transform.rotation = rotation;
                    return pooled;
                }
            }

            GameObject copy = CreateCopy(item, position, rotation);
            item.pooledObjects.Add(copy);
            return copy;
        }

        public static GameObject PoolObject(GameObject prefab, Vector3 position, Quaternion rotation, bool active)
        {
            GameObject pooled = PoolObject(prefab, position, rotation);
            pooled.SetActive(active);
            return pooled;
        }

        /// <summary>
        /// Forgets every pool; called when a level loads.
        /// </summary>
        public static void Clear()
        {
            pools.Clear();
        }

        private static ObjectPoolItem GetPool(GameObject prefab)
        {
            ObjectPoolItem item;
            if (!pools.TryGetValue(prefab, out item))
            {
                item = new ObjectPoolItem(prefab);
                pools.Add(prefab, item);
            }
            return item;
        }

        private static GameObject CreateCopy(ObjectPoolItem item, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Object.Instantiate(item.objectToPool, position, rotation);
            copy.SetActive(false);
            return copy;
        }
    }
}

/*
 * Serializable settings for a single object pool entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.ObjectPoolSystem
{
    [Serializable]
    public class ObjectPoolItem
    {
        public int amountToPool;
        public GameObject objectToPool;
        public bool shouldExpand;

        /// <summary>
        /// Starts empty and is hidden in the inspector.
        /// </summary>
        [HideInInspector]
        public List<GameObject> pooledObjects = new List<GameObject>();

        /// <summary>
        /// Turns on expansion and leaves amountToPool at zero.
        /// </summary>
        public ObjectPoolItem(GameObject objectToPool)
        {
            this.objectToPool = objectToPool;
            shouldExpand = true;
        }
    }
}

using System;
using UnityEngine;

namespace PlanetWars.Enemies
{
    /// <summary>
    /// Sits on a mesh object and reports when the mesh starts or stops being rendered.
    /// </summary>
    public class MeshVisibilityHelper : MonoBehaviour
    {
        public Action<bool> OnVisibleChange = a => { };

        private void OnBecameVisible()
        {
            OnVisibleChange(true);
        }

        private void OnBecameInvisible()
        {
            OnVisibleChange(false);
        }
    }
}

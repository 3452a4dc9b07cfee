/*
 * Tracks whether a mesh is being rendered. Awake adds a MeshVisibilityHelper to the mesh's object
 * and forwards its changes to IsRendered and OnVisibleChanged. Without a mesh, IsRendered stays
 * false and the event never fires.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies
{
    public class StaticObject : MonoBehaviour
    {
        [SerializeField]
        private Renderer mesh;
        private MeshVisibilityHelper visibilityHelper;

        /// <summary>
        /// Starts as a no-op delegate so it can be invoked without a null check.
        /// </summary>
        public Action<StaticObject, bool> OnVisibleChanged = (a,b) => { };
        public bool IsRendered { get; private set; }

        protected virtual void Awake()
        {
            if (mesh)
            {
                visibilityHelper = mesh.gameObject.AddComponent<MeshVisibilityHelper>();
                visibilityHelper.OnVisibleChange += HandleVisibleChange;
            }
        }

        protected virtual void OnDestroy()
        {
            if (visibilityHelper)
            {
                visibilityHelper.OnVisibleChange -= HandleVisibleChange;
            }
        }

        void HandleVisibleChange(bool state)
        {
            IsRendered = state;
            OnVisibleChanged(this, state);
        }
    }
}

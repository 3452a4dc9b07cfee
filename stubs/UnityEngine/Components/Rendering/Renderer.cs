// Stand-in for Unity's UnityEngine.Renderer (engine not available here).
namespace UnityEngine
{
    /// Keeps its materials and flags; nothing is drawn. Bounds are a unit cube (or the local box a
    /// subclass gives) placed by the transform. After each frame's LateUpdate it sends
    /// OnBecameVisible / OnBecameInvisible to its object when isVisible changes.
    public class Renderer : Component
    {
        static int camerasFrame = -1;
        static Camera[] cameras = new Camera[0];

        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        [System.NonSerialized] bool wasVisible;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// As in Unity, the first read gives this renderer its own copy of the shared material and
        /// assigns it, so changes do not reach other renderers using the same asset.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
                }
                m_Materials[0] = OwnCopy(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        /// Each read copies every shared material not yet owned by this renderer; the array itself
        /// is a copy, so it must be assigned back to change the renderer.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    m_Materials[i] = OwnCopy(m_Materials[i]);
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material OwnCopy(Material shared)
        {
            if (shared == null || shared.instanceOwner == this)
            {
                return shared;
            }
            string baseName = shared.name ?? "";
            var copy = new Material(shared) { name = baseName.EndsWith(" (Instance)") ? baseName : baseName + " (Instance)" };
            copy.instanceOwner = this;
            return copy;
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        /// The world axis-aligned box around the renderer's local box.
        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal virtual Bounds WorldBounds()
        {
            Bounds local = LocalBounds();
            return StandInGeometry.WorldBounds(transform, local.center, local.size);
        }

        protected virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        /// Seen by some enabled camera: the renderer is enabled, its object active, and its bounds
        /// reach into a camera's view between the clip planes.
        public bool isVisible
        {
            get
            {
                if (this == null || !m_Enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Bounds b = bounds;
                if (camerasFrame != Time.frameCount)
                {
                    camerasFrame = Time.frameCount;
                    cameras = Camera.allCameras;
                }
                foreach (Camera cam in cameras)
                {
                    if (cam != null && cam.isActiveAndEnabled && cam.Sees(b, gameObject.layer))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // The renderer's part of the frame loop (the core calls it as it calls a script's).
        void LateUpdate()
        {
            bool visible = isVisible;
            if (visible != wasVisible)
            {
                wasVisible = visible;
                Messages.Send(gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }

        void OnDisable()
        {
            if (wasVisible)
            {
                wasVisible = false;
                Messages.Send(gameObject, "OnBecameInvisible", null);
            }
        }
    }
}

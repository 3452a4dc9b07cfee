// Stand-in for Unity's UnityEngine.SpriteRenderer (engine not available here).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX;
        [SerializeField] bool m_FlipY;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }

        public bool flipY
        {
            get { return m_FlipY; }
            set { m_FlipY = value; }
        }

        /// The sprite's own rectangle when it has a size, else the unit square.
        protected override Bounds LocalBounds()
        {
            if (m_Sprite != null && m_Sprite.rect.width > 0 && m_Sprite.rect.height > 0)
            {
                return m_Sprite.bounds;
            }
            // Unity's bounds with no sprite have zero size instead.
            return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        }
    }
}

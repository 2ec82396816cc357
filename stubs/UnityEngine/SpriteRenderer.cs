// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds its sprite; bounds come from the sprite's size,
// the object's position and scale.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Sprite != null ? m_Sprite.size : Vector2.zero;
                Vector3 scale = transform.LossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f));
            }
        }
    }
}

// Stand-in for UnityEngine.UI.Image (Unity UI package): holds the sprite, fill amount and hit-test threshold; draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public float alphaHitTestMinimumThreshold
        {
            get => m_AlphaHitTestMinimumThreshold;
            set => m_AlphaHitTestMinimumThreshold = value;
        }
    }
}

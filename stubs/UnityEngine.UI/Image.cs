// Stand-in for the engine's UnityEngine.UI.Image (not the engine's code): sprite, color and fillAmount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>Kept within 0..1 (infinities clamp to an end; NaN is kept, as the engine keeps it).</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value;
        }
    
        /// <summary>Sizes the image to its sprite; nothing is drawn here, so nothing changes.</summary>
        public void SetNativeSize() { }
    }
}

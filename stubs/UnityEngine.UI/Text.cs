// Stand-in for the engine's UnityEngine.UI.Text (not the engine's code): a text holder; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}

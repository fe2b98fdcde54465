// Stand-in for the engine's UnityEngine.UI.RawImage (not the engine's code): the texture it shows; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        [SerializeField] private Texture2D m_Texture;

        public Texture2D texture
        {
            get => m_Texture;
            set => m_Texture = value;
        }
    }
}

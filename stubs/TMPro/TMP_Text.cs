// Stand-in for TextMesh Pro's TMPro.TMP_Text (not the package's code): the text, color, font and material a text component holds; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private Color m_fontColor = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private TMP_FontAsset m_fontAsset;
        [SerializeField] private Material m_fontMaterial;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public Color color
        {
            get => m_fontColor;
            set => m_fontColor = value;
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set => m_fontAsset = value;
        }

        public Material fontMaterial
        {
            get => m_fontMaterial;
            set => m_fontMaterial = value;
        }
    }
}

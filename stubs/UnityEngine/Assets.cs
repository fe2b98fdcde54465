// Stand-in for the engine's asset types Sprite, Material, TextAsset and ScriptableObject (not the engine's code):
// plain objects with a name that the host makes with new (or CreateInstance); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;

        /// <summary>The picture it is cut from, if any.</summary>
        public Texture2D texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Material : Object { }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text = "";

        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text => m_Text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}

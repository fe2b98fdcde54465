// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (not the package's code): a named font asset with no glyphs.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontAsset() { }

        /// <summary>For the host: a font asset with the given name.</summary>
        public TMP_FontAsset(string name)
        {
            this.name = name ?? "";
        }
    }
}

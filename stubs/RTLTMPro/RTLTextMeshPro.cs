// Stand-in for RTLTMPro's RTLTMPro.RTLTextMeshPro (not the package's code): a UI text holder; the text is kept as given, nothing is drawn.
namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TMP_Text
    {
    }
}

// Stand-in for RTLTMPro's RTLTMPro.RTLTextMeshPro3D (not the package's code): a world-space text holder; the text is kept as given, nothing is drawn.
namespace RTLTMPro
{
    public class RTLTextMeshPro3D : TMPro.TMP_Text
    {
    }
}

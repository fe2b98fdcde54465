// Stand-in for the engine's UnityEngine.RectTransform (not the engine's code): the transform of a UI object; only its
// Transform part is used by the game's scripts.
namespace UnityEngine
{
    public class RectTransform : Transform { }
}

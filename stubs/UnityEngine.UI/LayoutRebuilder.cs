// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity UI package): there is no layout engine here, so a forced
// rebuild leaves every RectTransform as the code and the host set it.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

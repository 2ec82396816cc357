// Stand-in for DG.Tweening.ShortcutExtensionsTMPText (DOTween Pro's TextMesh Pro module): fading a text.
using TMPro;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.alpha, a => target.alpha = a,
                (start, f) => start + (endValue - start) * f, duration, target);
        }
    }
}

// Stand-in for DOTween's UI module (Demigiant DOTweenModuleUI, DG.Tweening; not served by NuGet here): DOFade on
// Image, Text and CanvasGroup and DOColor on Image, as src/ calls them. The target is the faded component.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.alpha,
                e => target.alpha = TweenMath.Lerp(start, endValue, e)));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = default(Color);
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.color,
                e => target.color = new Color(TweenMath.Lerp(start.r, endValue.r, e), TweenMath.Lerp(start.g, endValue.g, e),
                    TweenMath.Lerp(start.b, endValue.b, e), TweenMath.Lerp(start.a, endValue.a, e))));
        }

        private static Tweener FadeGraphic(Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.color.a,
                e =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, TweenMath.Lerp(start, endValue, e));
                }));
        }
    }
}

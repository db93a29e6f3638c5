// Stand-in for DOTween's extension methods and DOVirtual (DG.Tweening): the shortcuts the game code calls
// (DOAnchorPos, DOFade, DOFillAmount, DOPunchScale), SetEase/OnComplete/Kill and DOVirtual.EasedValue.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.anchoredPosition;
                return t =>
                {
                    var position = new Vector2(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t);
                    if (snapping)
                    {
                        position = new Vector2((float)Math.Round(position.x), (float)Math.Round(position.y));
                    }

                    target.anchoredPosition = position;
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.alpha;
                return t => target.alpha = start + (endValue - start) * t;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.fillAmount;
                return t => target.fillAmount = start + (endValue - start) * t;
            });
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Shakes localScale around its start value by punch, vibrato times, fading out; ends at the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var tweener = new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                return t =>
                {
                    var swing = (float)Math.Sin(t * Math.PI * Math.Max(vibrato, 1));
                    var factor = (swing < 0f ? swing * Mathf.Clamp01(elasticity) : swing) * (1f - t);
                    target.localScale = new Vector3(start.x + punch.x * factor, start.y + punch.y * factor, start.z + punch.z * factor);
                };
            });
            tweener.ease = Ease.Linear;
            return tweener;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }

            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }

            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween (no OnComplete unless complete is true, then it jumps to the end first). Null is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.Stop(complete);
    }

    public static class DOVirtual
    {
        /// <summary>Value between from and to at lifetimePercentage (0..1, clamped) along the ease; exactly `to` at 1.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            if (lifetimePercentage >= 1f)
            {
                return to;
            }

            return from + (to - from) * EaseCurve.Evaluate(easeType, Math.Max(lifetimePercentage, 0f));
        }
    }
}

// Stand-in for DOTween's core (DG.Tweening): Tween/Tweener, TweenCallback, Ease and the per-frame update.
// Tweens run over frames: a hidden DontDestroyOnLoad "[DOTween]" MonoBehaviour (made again if destroyed)
// advances them in its Update by Time.deltaTime, writes the interpolated value into the real property and
// calls OnComplete at the end. Safe mode: a tween whose target was destroyed is killed silently.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven eases, numbered from Linear as 0, unlike DOTween's Ease, which starts with Unset
    /// and holds many more curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack,
        InOutBack
    }

    public abstract class Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;
        private float _elapsed;

        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        protected Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
            TweenRunner.Add(this);
        }

        internal bool active { get; private set; } = true;

        /// <summary>Advances by dt; the start value is read on the first step.</summary>
        internal void Step(float dt)
        {
            if (!active)
            {
                return;
            }

            if (_target == null)
            {
                active = false;
                return;
            }

            _elapsed += dt;
            var t = _duration > 0f ? Math.Min(_elapsed / _duration, 1f) : 1f;
            Apply(t);
            if (t >= 1f)
            {
                Complete();
            }
        }

        internal void Stop(bool complete)
        {
            if (!active)
            {
                return;
            }

            if (complete && _target != null)
            {
                Apply(1f);
                Complete();
            }

            active = false;
        }

        private void Apply(float t)
        {
            _apply ??= _startup();
            _apply(EaseCurve.Evaluate(ease, t));
        }

        private void Complete()
        {
            active = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
            : base(target, duration, startup) { }
    }

    internal static class EaseCurve
    {
        private const float Overshoot = 1.70158f;

        /// <summary>Eased position for t in 0..1 (Back eases overshoot in between, end exactly at 0 and 1).</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    const float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s + 1f) * t - s));
                    }

                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                default:
                    return t;
            }
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static TweenRunner _instance;

        public static void Add(Tween tween)
        {
            if (_instance == null)
            {
                var host = new GameObject("[DOTween]");
                DontDestroyOnLoad(host);
                _instance = host.AddComponent<TweenRunner>();
            }

            _tweens.Add(tween);
        }

        private void Update()
        {
            if (this != _instance)
            {
                return;
            }

            var dt = Time.deltaTime;
            foreach (var tween in _tweens.ToArray())
            {
                try
                {
                    tween.Step(dt);
                }
                catch (Exception e)
                {
                    tween.Stop(false);
                    Debug.LogException(e);
                }
            }

            _tweens.RemoveAll(tween => !tween.active);
        }
    }
}

// Stand-in for DOTween (DG.Tweening): the shortcuts the project calls tween for real over game time,
// driven each frame by a kept runner object, with the Linear, InOutCubic and OutBounce eases.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutCubic, OutBounce }

    public class Tweener
    {
        internal Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Ease ease;

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
                    if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
                    return n * (t -= 2.625f / d) * t + 0.984375f;
                default: return t;
            }
        }
    }

    /// <summary>Runs the tweens each frame, like DOTween's own kept object; a tween ends with its target.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Start(Object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                if (t.target == null) { tweens.Remove(t); continue; }
                t.apply(Tweener.Evaluate(t.ease, Math.Min(1, t.elapsed / t.duration)));
                if (t.elapsed >= t.duration) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform transform, float endValue, float duration)
        {
            float start = transform.position.x;
            return TweenRunner.Start(transform, duration, k => { Vector3 p = transform.position; transform.position = new Vector3(start + (endValue - start) * k, p.y, p.z); });
        }

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            float start = transform.localPosition.y;
            return TweenRunner.Start(transform, duration, k => { Vector3 p = transform.localPosition; transform.localPosition = new Vector3(p.x, start + (endValue - start) * k, p.z); });
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            Color start = image.color;
            return TweenRunner.Start(image, duration, k => image.color = Color.Lerp(start, endValue, k));
        }
    }
}

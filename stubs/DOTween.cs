// Stands in for the DOTween library (DG.Tweening): a small tween engine of our own, stepped by the host each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack }

    public enum PathType { CatmullRom }

    public enum PathMode { Full3D }

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        float delay, elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        bool started, isFrom;
        internal bool done;
        internal Action jumpFrom, begin;
        internal Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        // Jumps the target to the given value now and tweens back to the value it has now.
        public Tweener From()
        {
            isFrom = true;
            jumpFrom();
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Update(float dt)
        {
            if (target == null)
            {
                done = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
                return;
            if (!started)
            {
                started = true;
                if (!isFrom)
                    begin();
            }
            float t = duration > 0 ? (elapsed - delay) / duration : 1f;
            if (t < 1f)
            {
                apply(Eval(ease, t));
                return;
            }
            apply(1f);
            done = true;
            if (onComplete != null)
                onComplete();
        }

        static float Eval(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return t * (2 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // The tween runs from the value read when it starts (or, after From(), from the given value) to "to".
        static Tweener Make<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp)
        {
            T from = to;
            Tweener tween = new Tweener(target, duration);
            tween.jumpFrom = () => { from = to; to = get(); set(from); };
            tween.begin = () => from = get();
            tween.apply = k => set(lerp(from, to, k));
            return tween;
        }

        static float Lerp(float a, float b, float k) => a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        static Color Lerp(Color a, Color b, float k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));

        // Piecewise-linear at even speed from the start through each waypoint in order.
        static Vector3 PathPoint(Vector3 start, Vector3[] path, float k)
        {
            float total = 0;
            Vector3 prev = start;
            foreach (Vector3 p in path)
            {
                total += (p - prev).magnitude;
                prev = p;
            }
            float left = k * total;
            prev = start;
            foreach (Vector3 p in path)
            {
                float d = (p - prev).magnitude;
                if (d > 0 && left <= d)
                    return Lerp(prev, p, left / d);
                left -= d;
                prev = p;
            }
            return prev;
        }

        static Tweener Fade(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, float to)
        {
            return Make(target, duration, () => get().a, a => { Color c = get(); c.a = a; set(c); }, to, Lerp);
        }

        public static Tweener DOScale(this Transform t, float to, float duration)
        {
            return t.DOScale(new Vector3(to, to, to), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            return Make(t, duration, () => t.localScale, v => t.localScale = v, to, Lerp);
        }

        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            return Make(t, duration, () => t.position, v => t.position = v, to, Lerp);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration)
        {
            return Make(t, duration, () => t.localPosition, v => t.localPosition = v, to, Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform t, float to, float duration)
        {
            return Make(t, duration, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, to, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration)
        {
            return Make(t, duration, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, to, Lerp);
        }

        /// <summary>
        /// pathType and pathMode are ignored, so the target moves along straight segments between
        /// the waypoints, while DOTween with CatmullRom follows a curve through them.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode = PathMode.Full3D)
        {
            Vector3[] points = (Vector3[])path.Clone();
            return Make(t, duration, () => t.position, v => t.position = v, points[points.Length - 1], (a, b, k) => PathPoint(a, points, k));
        }

        public static Tweener DOFade(this SpriteRenderer r, float to, float duration)
        {
            return Fade(r, duration, () => r.color, c => r.color = c, to);
        }

        public static Tweener DOFade(this Graphic g, float to, float duration)
        {
            return Fade(g, duration, () => g.color, c => g.color = c, to);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration)
        {
            return Make(r, duration, () => r.color, c => r.color = c, to, Lerp);
        }


        public static Tweener DOOrthoSize(this Camera c, float to, float duration)
        {
            return Make(c, duration, () => c.orthographicSize, s => c.orthographicSize = s, to, Lerp);
        }
    }

    internal static class TweenRunner
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener t)
        {
            tweens.Add(t);
        }

        // A copy is stepped, so tweens started in a callback first move on the next Step.
        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
                if (!t.done)
                    t.Update(dt);
            tweens.RemoveAll(t => t.done);
        }

        internal static void Clear()
        {
            foreach (Tweener t in tweens)
                t.done = true;
            tweens.Clear();
        }
    }
}

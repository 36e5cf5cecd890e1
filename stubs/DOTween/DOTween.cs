// Small working replacement of the DOTween tweening library (DG.Tweening), with only what the game's
// scripts call: tweens of a transform's position, scale and rotation and of a Text's alpha run over
// their duration after their delay, as From or relative tweens; punches end where they began; DOKill
// stops them. Easing is linear. The engine stand-in's frame loop updates them after coroutines.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, InOutSine, InExpo, OutExpo, InOutExpo, InOutBack }

    public enum RotateMode { Fast }

    public class Tweener
    {
        internal readonly UnityEngine.Object target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        Vector3 start, end;
        readonly float duration;
        float delay, elapsed;
        bool relative, started;
        PunchOptions? punch;
        internal bool killed;

        internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, PunchOptions? punch = null)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.punch = punch;
            TweenManager.tweens.Add(this);
        }

        /// <summary>Jumps to the given value now and tweens back to the current one.</summary>
        public Tweener From()
        {
            Vector3 current = get();
            set(end);
            end = current;
            return this;
        }

        public Tweener SetRelative() { relative = punch == null; return this; }
        /// <summary>
        /// The ease is ignored here, while DOTween applies the given curve, and tweens never given
        /// one use DOTween's default OutQuad rather than a straight line.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
        public Tweener SetDelay(float seconds) { delay = seconds; return this; }

        /// <summary>Returns false once the tween is over.</summary>
        internal bool Update(float deltaTime)
        {
            if (killed || target == null) return false;
            elapsed += deltaTime;
            if (elapsed < delay) return true;
            if (!started)
            {
                start = get();
                if (relative) end = start + end;
                started = true;
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            if (punch is PunchOptions p)
                set(start + end * (t >= 1 ? 0 : p.Wave(t)));
            else
                set(Vector3.Lerp(start, end, t));
            return t < 1;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, punch, duration, new PunchOptions(vibrato, elasticity));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, punch, duration, new PunchOptions(vibrato, elasticity));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }

        public static int DOKill(this Transform target)
        {
            int count = 0;
            foreach (Tweener t in TweenManager.tweens)
                if (ReferenceEquals(t.target, target) && !t.killed) { t.killed = true; count++; }
            return count;
        }
    }
}

namespace DG.Tweening.Core
{
    public static class TweenManager
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Update(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray())
                if (!t.Update(deltaTime)) tweens.Remove(t);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>A punch swings past its start vibrato times, each swing smaller, and settles back.</summary>
    public struct PunchOptions
    {
        readonly int vibrato;
        readonly float elasticity;

        public PunchOptions(int vibrato, float elasticity) { this.vibrato = Math.Max(1, vibrato); this.elasticity = elasticity; }

        internal float Wave(float t)
        {
            return (float)(Math.Sin(t * Math.PI * vibrato) * (1 - t) * (t * vibrato < 1 ? 1 : Math.Min(1, elasticity)));
        }
    }
}

// Stand-in for the DOTween library (DG.Tweening): a small tween engine that the engine stand-in's
// PlayerLoop drives once a frame. Tweens start on creation unless paused, run on inactive objects and
// stop when their target is destroyed. Written from the calls in src/.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutElastic, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, waited, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, paused, started, killed;
        internal TweenCallback onStart, onComplete;

        // Delay and all loops: the room the tween takes in a sequence.
        internal float span => delay + duration * loops;

        internal virtual void Begin() { }
        internal virtual void Apply(float time) { }
        internal virtual void MakeRelative() => relative = true;

        internal virtual void Rewind()
        {
            waited = elapsed = 0;
            paused = true;
            if (started) Apply(0);
        }

        // The loop that a time falls in, and the fraction of that loop.
        internal (int loop, float fraction) Split(float time)
        {
            if (duration <= 0) return (0, 1);
            int loop = Math.Max(0, (int)MathF.Ceiling(time / duration) - 1);
            return (loop, time / duration - loop);
        }

        // Advances the tween; false once it is over.
        internal bool Update(float dt)
        {
            if (killed || target is UnityEngine.Object o && o == null) return false;
            if (paused) return true;
            if (!started)
            {
                waited += dt;
                if (waited < delay) return true;
                dt = waited - delay;
                started = true;
                Begin();
                DOTween.Call(onStart);
            }
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * loops;
            Apply(done ? duration * loops : elapsed);
            if (done)
            {
                killed = true;
                DOTween.Call(onComplete);
            }
            return !done;
        }
    }

    // Moves a value from where it is when the tween starts to its end value, or shakes it around there.
    public class Tweener : Tween
    {
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to, end;
        internal bool shortestTurn;
        internal Func<float, Vector3> shake;

        internal override void Begin()
        {
            from = get();
            to = relative ? from + end : end;
            if (shortestTurn) to.z = from.z + ((to.z - from.z) % 360 + 540) % 360 - 180;
        }

        internal override void Apply(float time)
        {
            var (loop, f) = Split(time);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            set(shake != null ? from + shake(f) : from + (to - from) * Eased(f));
        }

        float Eased(float f)
        {
            if (ease == Ease.Linear) return f;
            if (ease == Ease.OutQuad) return f * (2 - f);
            if (f <= 0 || f >= 1) return f;
            float period = 0.45f, s = period / 4, x = f * 2 - 1;
            float wave = MathF.Sin((x - s) * 2 * MathF.PI / period);
            return x < 0 ? -0.5f * MathF.Pow(2, 10 * x) * wave : 0.5f * MathF.Pow(2, -10 * x) * wave + 1;
        }
    }

    // Tweens played one after another; a restarted loop first sets them back in reverse order.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int loopPlayed;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            tweens.Add(t);
            duration += t.span;
            return this;
        }

        internal override void MakeRelative() => tweens.ForEach(t => t.relative = true);

        internal override void Apply(float time)
        {
            var (loop, f) = Split(time);
            if (loop != loopPlayed) SetBack(loop);
            float start = 0, local = f * duration;
            foreach (Tween t in tweens)
            {
                float own = local - start - t.delay;
                start += t.span;
                if (own < 0) break;
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                t.Apply(Math.Min(own, t.duration * t.loops));
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            SetBack(0);
        }

        void SetBack(int loop)
        {
            loopPlayed = loop;
            for (int i = tweens.Count - 1; i >= 0; i--)
                if (tweens[i].started) tweens[i].Apply(0);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>
        /// The complete argument is ignored: tweens are only marked killed, without reaching their
        /// end or calling OnComplete, whereas DOTween completes them first when it is true.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            int n = active.Count;
            active.ForEach(t => t.killed = true);
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
                if (!t.Update(dt)) active.Remove(t);
        }

        // As the library's safe mode does, an error in a callback is logged and the tweens go on.
        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { UnityEngine.Debug.Log("DOTween: error in a tween callback: " + e.Message); }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(new Tween { delay = delay, onComplete = callback });
    }

    public static class TweenExtensions
    {
        public static void Play(this Tween t) => t?.paused = false;
        public static void Pause(this Tween t) => t?.paused = true;
        public static void Rewind(this Tween t, bool includeDelay = true) => t?.Rewind();
        /// <summary>
        /// complete is ignored here too, unlike DOTween, which jumps the tween to its end before
        /// killing it when complete is true.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false) => t?.killed = true;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t?.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t?.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t?.MakeRelative(); return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t?.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t?.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t?.loops = loops;
            t?.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Add(new Tweener { target = target, get = get, set = set, end = end, duration = duration });

        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            To(t, () => t.position, v => t.position = v, end, duration);

        public static Tweener DOMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(end, 0), duration);

        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, end), duration);

        /// <summary>
        /// Only the z angle is tweened, from the 2D transform's angle; the x and y of end are
        /// dropped.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tween = To(t, () => new Vector3(0, 0, t.rotation.angle), v => t.rotation = new Quaternion { angle = v.z }, end, duration);
            tween.shortestTurn = mode == RotateMode.Fast;
            return tween;
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, end, duration);

        public static Tweener DOFade(this Image image, float end, float duration) =>
            To(image, () => new Vector3(image.color.a, 0), v => image.color = new Color(image.color.r, image.color.g, image.color.b, v.x), new Vector3(end, 0), duration);

        /// <summary>
        /// randomness and fadeOut are ignored, and the shake keeps one random direction for its
        /// whole run, whereas DOTween varies the direction as it vibrates.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut) =>
            Shake(t, () => t.localScale, v => t.localScale = v, duration, RandomDirection() * strength, vibrato);

        /// <summary>
        /// elasticity is ignored; the punch only swings along the given vector, dying down.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            Shake(t, () => t.localScale, v => t.localScale = v, duration, punch, vibrato);

        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) =>
            Shake(t, () => t.position, v => t.position = v, duration, RandomDirection() * strength, vibrato);

        /// <summary>
        /// complete is ignored, as in Kill.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> own = DOTween.active.FindAll(t => t.target == (object)target);
            own.ForEach(t => t.killed = true);
            return own.Count;
        }

        // Swings by the amount and back, dying down, and ends where it started.
        static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 amount, int vibrato)
        {
            Tweener t = To(target, get, set, amount, duration);
            t.shake = f => amount * ((1 - f) * MathF.Sin(f * MathF.PI * vibrato));
            return t;
        }

        static Vector3 RandomDirection() => new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
    }
}

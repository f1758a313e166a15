// Stand-in for DG.Tweening (DOTween): a small real tween engine. Tweens move a value from its start
// (read when the tween starts, after its delay) to the end over the duration with the named ease,
// on scaled time, stepped by the engine's frame loop; sequences place tweens and callbacks on one
// timeline. Target calls act on every standalone tween of that target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal TweenCallback onComplete, onPlay, onStepComplete;
        internal float elapsed;
        internal bool started, paused, killed, completed;
        internal Sequence owner;

        internal bool Infinite => loops < 0 || loops == int.MaxValue;
        internal float FullDuration => Infinite ? float.PositiveInfinity : delay + duration * loops;
        internal bool Alive => !killed && !completed;

        public bool IsPlaying() => Alive && !paused;
        public void Kill(bool complete = false) { if (complete) Complete(); killed = true; }
        public void Complete() => Complete(false);
        public void Complete(bool withCallbacks) { if (Alive && !Infinite) Goto(FullDuration, withCallbacks); }
        internal abstract void Goto(float time, bool withCallbacks = true);
    }

    public sealed class Tweener : Tween
    {
        internal Action startup;
        internal Action<float, float, int> apply; // eased progress, raw progress, loop index
        int _stepsDone;

        internal override void Goto(float time, bool withCallbacks = true)
        {
            if (!Alive) return;
            elapsed = time;
            if (time < delay) return;
            if (!started)
            {
                started = true;
                startup();
                onPlay?.Invoke();
                if (!Alive) return;
            }
            float t = time - delay;
            int loopsNow = duration <= 0 ? (Infinite ? 0 : loops) : (int)Math.Floor(t / duration);
            bool finished = !Infinite && loopsNow >= loops;
            if (finished) loopsNow = loops;
            while (_stepsDone < loopsNow)
            {
                _stepsDone++;
                apply(1, 1, _stepsDone - 1);
                if (finished && _stepsDone == loops) completed = true;
                onStepComplete?.Invoke();
                if (killed) return;
            }
            if (finished)
            {
                completed = true;
                onComplete?.Invoke();
                return;
            }
            float raw = (t - loopsNow * duration) / duration;
            apply(EaseCurve.Evaluate(ease, raw, overshoot), raw, loopsNow);
        }
    }

    public sealed class Sequence : Tween
    {
        class Entry { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Entry> _entries = new List<Entry>();
        float _lastInsert;

        Sequence Insert(float at, Tween tween, TweenCallback callback)
        {
            if (started)
            {
                Debug.LogWarning("DOTween: a Sequence that has started takes no more elements");
                return this;
            }
            if (tween != null) tween.owner = this;
            _entries.Add(new Entry { at = at, tween = tween, callback = callback });
            _lastInsert = at;
            duration = Math.Max(duration, at + (tween?.FullDuration ?? 0));
            return this;
        }

        public Sequence Append(Tween t) => Insert(duration, t, null);
        public Sequence Join(Tween t) => Insert(_lastInsert, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Insert(duration, null, callback);

        /// <summary>
        /// Loops, delay and ease set on a sequence have no effect in this stub, because its entries
        /// are played by raw elapsed time and it completes once at its duration; DOTween repeats,
        /// delays and eases a whole sequence.
        /// </summary>
        internal override void Goto(float time, bool withCallbacks = true)
        {
            if (!Alive) return;
            if (!started)
            {
                started = true;
                onPlay?.Invoke();
            }
            elapsed = time;
            foreach (var e in _entries.OrderBy(e => e.at).ToList())
            {
                if (e.at > time) break;
                if (e.callback != null)
                {
                    if (e.fired) continue;
                    e.fired = true;
                    if (withCallbacks) e.callback();
                }
                else e.tween.Goto(time - e.at, withCallbacks);
                if (!Alive) return;
            }
            if (time >= duration)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Engine.tweenStep += Tick;
            Engine.onReset += () => _tweens.Clear();
        }

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween { _tweens.Add(tween); return tween; }

        static void Tick(float dt)
        {
            foreach (var t in _tweens.ToList())
                if (t.owner == null && t.Alive && !t.paused)
                {
                    try { t.Goto(t.elapsed + dt); }
                    catch (Exception e) { t.killed = true; Engine.LogException(e); }
                }
            _tweens.RemoveAll(t => t.owner != null || !t.Alive);
        }

        internal static List<Tween> ForTarget(object target) =>
            _tweens.Where(t => t.owner == null && t.Alive && ReferenceEquals(t.target, target)).ToList();

        // ----- value tweens over float arrays
        internal static Tweener To(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
        {
            var tween = new Tweener { target = target, duration = duration };
            float[] start = null;
            tween.startup = () => start = get();
            tween.apply = (e, raw, loop) =>
            {
                // Only Incremental changes the value from one loop to the next here. Yoyo plays
                // every loop forward like Restart, while DOTween's Yoyo runs every other loop
                // backwards.
                float k = e + (tween.loopType == LoopType.Incremental ? loop : 0);
                set(start.Select((s, i) => s + (end[i] - s) * k).ToArray());
            };
            return Add(tween);
        }

        /// <summary>Shake and punch: offset(progress) is added to the start value and is zero at the end.</summary>
        internal static Tweener Offset(object target, Func<float[]> get, Action<float[]> set, float duration, Func<float, int, float> offset)
        {
            var tween = new Tweener { target = target, duration = duration, ease = Ease.Linear };
            float[] start = null;
            tween.startup = () => start = get();
            tween.apply = (e, raw, loop) => set(start.Select((s, i) => raw >= 1 ? s : s + offset(raw, i)).ToArray());
            return Add(tween);
        }

        internal static Tweener Jump(object target, Func<float[]> get, Action<float[]> set, float[] end, float power, int jumps, float duration)
        {
            var tween = new Tweener { target = target, duration = duration };
            float[] start = null;
            tween.startup = () => start = get();
            tween.apply = (e, raw, loop) =>
            {
                float hop = raw >= 1 ? 0 : power * Mathf.Sin(Mathf.PI * (raw * Math.Max(jumps, 1) % 1f));
                set(start.Select((s, i) => s + (end[i] - s) * e + (i == 1 ? hop : 0)).ToArray());
            };
            return Add(tween);
        }

        internal static Func<float, int, float> Shake(float[] strength, bool fadeOut) =>
            (p, i) => (UnityEngine.Random.value * 2 - 1) * strength[i] * (fadeOut ? 1 - p : 1);

        internal static Func<float, int, float> Punch(float[] punch, int vibrato) =>
            (p, i) => punch[i] * Mathf.Sin(p * Mathf.PI * Math.Max(vibrato, 1)) * (1 - p);
    }

    static class EaseCurve
    {
        public static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - (-2 * t + 2) * (-2 * t + 2)) + 1) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: { float u = t - 1; return 1 + (s + 1) * u * u * u + s * u * u; }
                case Ease.InOutBack:
                    {
                        float c = s * 1.525f;
                        return t < 0.5f ? (float)(Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c)) / 2 : (float)(Math.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2;
                    }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float[] F(Vector3 v) => new[] { v.x, v.y, v.z };
        static float[] F(Vector2 v) => new[] { v.x, v.y };
        static Vector3 V3(float[] f) => new Vector3(f[0], f[1], f[2]);
        static Vector2 V2(float[] f) => new Vector2(f[0], f[1]);

        // ----- transforms
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => F(t.localScale), v => t.localScale = V3(v), F(endValue), duration);
        /// <summary>
        /// snapping is ignored in this stub, as on the other shortcuts that take it; DOTween rounds
        /// the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => F(t.position), v => t.position = V3(v), F(endValue), duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => F(t.localPosition), v => t.localPosition = V3(v), F(endValue), duration);
        /// <summary>
        /// mode is ignored: each Euler angle moves straight from its start to its end. So 350 to 10
        /// degrees turns back through 340 degrees, where DOTween's Fast mode takes the shortest
        /// 20-degree route.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => F(t.eulerAngles), v => t.eulerAngles = V3(v), F(endValue), duration);
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            DOTween.Jump(t, () => F(t.position), v => t.position = V3(v), F(endValue), jumpPower, numJumps, duration);
        /// <summary>
        /// vibrato and randomness are ignored here and in the other shake shortcuts. The offset is
        /// a fresh random value on each frame the tween steps, shrinking linearly when fadeOut is
        /// set, instead of DOTween's set number of shakes.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Offset(t, () => F(t.localPosition), v => t.localPosition = V3(v), duration, DOTween.Shake(F(Vector3.one * strength), fadeOut));
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            t.DOShakeRotation(duration, new Vector3(0, 0, strength), vibrato, randomness, fadeOut);
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Offset(t, () => F(t.localEulerAngles), v => t.localEulerAngles = V3(v), duration, DOTween.Shake(F(strength), fadeOut));
        /// <summary>
        /// elasticity is ignored: the offset always swings fully to both sides of the start, as
        /// with DOTween's elasticity 1. Vibrato 10 gives ten half-waves of sin(p·π·10), scaled by
        /// (1 − p) so they fade out.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Offset(t, () => F(t.localScale), v => t.localScale = V3(v), duration, DOTween.Punch(F(punch), vibrato));

        // ----- rect transforms
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => F(t.anchoredPosition), v => t.anchoredPosition = V2(v), F(endValue), duration);
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => new[] { t.anchoredPosition.x }, v => t.anchoredPosition = new Vector2(v[0], t.anchoredPosition.y), new[] { endValue }, duration);
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => new[] { t.anchoredPosition.y }, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v[0]), new[] { endValue }, duration);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => F(t.sizeDelta), v => t.sizeDelta = V2(v), F(endValue), duration);
        public static Tweener DOJumpAnchorPos(this RectTransform t, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            DOTween.Jump(t, () => F(t.anchoredPosition), v => t.anchoredPosition = V2(v), F(endValue), jumpPower, numJumps, duration);
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Offset(t, () => F(t.anchoredPosition), v => t.anchoredPosition = V2(v), duration, DOTween.Shake(new[] { strength, strength }, fadeOut));
        public static Tweener DOPunchAnchorPos(this RectTransform t, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            DOTween.Offset(t, () => F(t.anchoredPosition), v => t.anchoredPosition = V2(v), duration, DOTween.Punch(F(punch), vibrato));

        // ----- camera, graphics, lines
        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Offset(c, () => F(c.transform.position), v => c.transform.position = V3(v), duration, DOTween.Shake(F(Vector3.one * strength), fadeOut));
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            DOTween.To(g, () => new[] { g.color.a }, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v[0]), new[] { endValue }, duration);
        public static Tweener DOColor(this LineRenderer line, Color2 startValue, Color2 endValue, float duration)
        {
            float[] C(Color2 c) => new[] { c.ca.r, c.ca.g, c.ca.b, c.ca.a, c.cb.r, c.cb.g, c.cb.b, c.cb.a };
            return DOTween.To(line, () => C(startValue), v =>
            {
                line.startColor = new Color(v[0], v[1], v[2], v[3]);
                line.endColor = new Color(v[4], v[5], v[6], v[7]);
            }, C(endValue), duration);
        }

        // ----- target calls
        public static int DOComplete(this Component target, bool withCallbacks = false) => Each(target, t => t.Complete(withCallbacks));
        public static int DOKill(this Component target, bool complete = false) => Each(target, t => t.Kill(complete));
        public static int DOPause(this Component target) => Each(target, t => t.paused = true);
        public static int DOTogglePause(this Component target) => Each(target, t => t.paused = !t.paused);

        static int Each(object target, Action<Tween> action)
        {
            var tweens = DOTween.ForTarget(target);
            tweens.ForEach(action);
            return tweens.Count;
        }
    }
}

// Stand-in for DOTween: eased tweens of numbers and transform positions, advanced each frame on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void DOSetter<T>(T pNewValue);

    /// <summary>
    /// Only four eases exist in this stub; DOTween's Ease enum has many more, such as Linear.
    /// </summary>
    public enum Ease { OutQuad, InOutQuart, InOutExpo, OutElastic }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        internal static bool safeMode = true;
        private static DOTweenComponent _host;

        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true)
        {
            // This stub ignores recycleAllByDefault and returns nothing, while DOTween's Init uses
            // it to recycle tweens and returns a settings object.
            safeMode = useSafeMode;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(e => setter(Tweener.Lerp(startValue, endValue, e)), duration, null));
        }

        // The tick object is made on first use, and again after it was destroyed (the old tweens go with it).
        internal static Tweener Add(Tweener t)
        {
            if (_host == null)
            {
                tweens.Clear();
                _host = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tweener t in DOTween.tweens.ToArray())
                t.Step(Time.deltaTime);
        }
    }

    public class Tweener
    {
        private readonly Action<float> _apply;
        private readonly float _duration;
        private readonly UnityEngine.Object _target;
        private float _elapsed;
        private Ease _ease = Ease.OutQuad;
        private TweenCallback _onUpdate, _onComplete;

        internal Tweener(Action<float> apply, float duration, UnityEngine.Object target)
        {
            _apply = apply;
            _duration = duration;
            _target = target;
        }

        public Tweener SetEase(Ease ease) { _ease = ease; return this; }
        public Tweener OnUpdate(TweenCallback action) { _onUpdate = action; return this; }
        public Tweener OnComplete(TweenCallback action) { _onComplete = action; return this; }

        internal void Step(float dt)
        {
            // A destroyed target stops the tween quietly.
            if ((object)_target != null && _target == null) { DOTween.tweens.Remove(this); return; }
            _elapsed += dt;
            bool done = _elapsed >= _duration;
            try
            {
                _apply(done ? 1f : Evaluate(_ease, _elapsed / _duration));
                if (_onUpdate != null) _onUpdate();
            }
            catch (Exception)
            {
                if (!DOTween.safeMode) throw;
                done = true;
                _onComplete = null;
            }
            if (!done) return;
            DOTween.tweens.Remove(this);
            try
            {
                if (_onComplete != null) _onComplete();
            }
            catch (Exception e)
            {
                if (!DOTween.safeMode) throw;
                Debug.Log("DOTween: error in OnComplete: " + e);
            }
        }

        internal static float Lerp(float a, float b, float e)
        {
            return e == 1f ? b : a + (b - a) * e;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    return t < 0.5f ? 0.5f * MathF.Pow(2f, 20f * t - 10f) : 1f - 0.5f * MathF.Pow(2f, 10f - 20f * t);
                case Ease.OutElastic:
                    // Period 0.3 of the duration: overshoots, then settles on the end value.
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * (2f * MathF.PI) / 0.3f) + 1f;
                default:
                    return t * (2f - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// These shortcuts lack the optional snapping argument that DOTween's move shortcuts take.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, false, endValue, 7, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Move(t, false, new Vector3(endValue, 0f, 0f), 1, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Move(t, false, new Vector3(0f, endValue, 0f), 2, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Move(t, true, new Vector3(0f, endValue, 0f), 2, duration);
        }

        // Tweens the coordinates in the mask (1 = x, 2 = y, 4 = z) and keeps the others as they are.
        private static Tweener Move(Transform t, bool local, Vector3 end, int mask, float duration)
        {
            Vector3 s = local ? t.localPosition : t.position;
            return DOTween.Add(new Tweener(e =>
            {
                Vector3 p = local ? t.localPosition : t.position;
                if ((mask & 1) != 0) p.x = Tweener.Lerp(s.x, end.x, e);
                if ((mask & 2) != 0) p.y = Tweener.Lerp(s.y, end.y, e);
                if ((mask & 4) != 0) p.z = Tweener.Lerp(s.z, end.z, e);
                if (local) t.localPosition = p; else t.position = p;
            }, duration, t));
        }
    }
}

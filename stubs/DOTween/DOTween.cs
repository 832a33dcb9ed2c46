// Replacement for the DOTween tweening library: the calls the scripts make. Tweens advance on the
// engine's frames in scaled time; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { InQuad, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal Action onComplete;

        public Tween SetId(object id)
        {
            this.id = id;
            return this;
        }

        // -1 loops for ever.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal void Complete()
        {
            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            onComplete?.Invoke();
        }

        // A Yoyo loop plays the previous one backwards.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (loops != -1 && elapsed >= duration * loops) return false;
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            return true;
        }

        void Apply(float t)
        {
            apply(ease == Ease.InQuad ? t * t : t * (2f - t));
        }
    }

    public static class DOTween
    {
        static TweenRunner runner;

        class TweenRunner : MonoBehaviour
        {
            public readonly List<Tween> tweens = new List<Tween>();

            void Update()
            {
                foreach (Tween tween in tweens.ToList())
                {
                    if ((object)tween.target != null && tween.target == null) tweens.Remove(tween);
                    else if (tweens.Contains(tween) && !tween.Advance(Time.deltaTime))
                    {
                        tweens.Remove(tween);
                        tween.Complete();
                    }
                }
            }
        }

        internal static Tween Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        internal static Tween Move(UnityEngine.Object target, Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            return Add(target, duration, t => set(from + (to - from) * t));
        }

        // Fades the alpha from the target's colour now to endValue.
        internal static Tween Fade(UnityEngine.Object target, Color from, float endValue, float duration, Action<Color> set)
        {
            return Add(target, duration, t => set(new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * t)));
        }

        public static Tween To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, t => setter(startValue + (endValue - startValue) * t));
        }

        /// <summary>
        /// Only tweens whose SetId equals the argument are killed. DOTween also kills by target, so
        /// here Kill(transform) stops nothing unless that transform was passed to SetId.
        /// </summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            if (runner == null) return;
            foreach (Tween tween in runner.tweens.Where(t => Equals(t.id, targetOrId)).ToList())
            {
                runner.tweens.Remove(tween);
                if (complete) tween.Complete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Move(target, target.position, endValue, duration, v => target.position = v);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Move(target, target.localPosition, endValue, duration, v => target.localPosition = v);
        }

        // Fast takes the end angles within one turn; FastBeyond360 keeps the turns past 360.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) endValue = new Vector3(endValue.x % 360f, endValue.y % 360f, endValue.z % 360f);
            return DOTween.Move(target, target.rotation.eulerAngles, endValue, duration, v => target.rotation = Quaternion.Euler(v));
        }

        // Shakes vibrato times along punch, dying away, and comes back to where it started.
        public static Tween DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            Vector3 start = target.position;
            // elasticity and snapping are ignored here, whereas in DOTween they shape the shake
            // and round it to whole values.
            return DOTween.Add(target, duration, t => target.position = start + punch * (MathF.Sin(t * vibrato * MathF.PI) * (1f - t)));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored, whereas in DOTween true rounds the position to whole values.
            return DOTween.Move(target, target.anchoredPosition, endValue, duration, v => target.anchoredPosition = v);
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Fade(target, target.color, endValue, duration, c => target.color = c);
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Fade(target, target.color, endValue, duration, c => target.color = c);
        }
    }
}

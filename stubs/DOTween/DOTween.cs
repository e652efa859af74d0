// Replacement for the part of DOTween (DG.Tweening) that the scripts call: tweens of a component's
// position, scale, rotation and alpha, sequences of intervals and callbacks, delays, loops, eases,
// OnComplete and DOKill. A hidden runner behaviour ticks them once a frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's many eases exist here.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public abstract class Tween
    {
        internal Component target;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// -1 loops for ever, each loop from the start value again.
        /// </summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            this.onComplete = action;
            return this;
        }

        /// <summary>
        /// Moves the tween on by the frame's time; true once it has finished.
        /// </summary>
        internal abstract bool Advance(float deltaTime);
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal Func<Action<float>> begin;
        private Action<float> apply;

        internal override bool Advance(float deltaTime)
        {
            this.elapsed += deltaTime;
            if (this.elapsed < this.delay)
            {
                return false;
            }

            // start values are taken when the delay ends
            this.apply = this.apply ?? this.begin();
            float passed = this.duration > 0f ? (this.elapsed - this.delay) / this.duration : 1f;
            bool done = this.loops >= 0 && passed >= Math.Max(this.loops, 1);
            float t = done ? 1f : passed % 1f;
            this.apply(this.ease == Ease.Linear ? t : t * (2f - t));
            return done;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        private float length;
        private int next;

        /// <summary>
        /// Only intervals and callbacks can be appended here, while DOTween's Sequence also takes
        /// tweens.
        /// </summary>
        public Sequence AppendInterval(float interval)
        {
            this.length += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            this.callbacks.Add(new KeyValuePair<float, TweenCallback>(this.length, callback));
            return this;
        }

        /// <summary>
        /// SetLoops and SetEase are ignored here and a Sequence always runs once, whereas DOTween
        /// can loop a Sequence.
        /// </summary>
        internal override bool Advance(float deltaTime)
        {
            this.elapsed += deltaTime;
            float passed = this.elapsed - this.delay;
            while (this.next < this.callbacks.Count && this.callbacks[this.next].Key <= passed)
            {
                this.callbacks[this.next++].Value();
            }

            return passed >= this.length && this.next == this.callbacks.Count;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static Tweener To(Component target, float duration, Func<Action<float>> begin)
        {
            return Add(new Tweener { target = target, duration = duration, begin = begin });
        }

        internal static int Kill(Component target)
        {
            var found = tweens.FindAll(tween => ReferenceEquals(tween.target, target) && !tween.killed);
            found.ForEach(tween => tween.killed = true);
            return found.Count;
        }

        private static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                // a new play session: the tweens of the last one went with its runner
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }

            tweens.Add(tween);
            return tween;
        }

        private static void Tick(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if ((object)tween.target != null && tween.target == null)
                {
                    tween.killed = true;
                }

                if (tween.killed)
                {
                    continue;
                }

                try
                {
                    if (tween.Advance(deltaTime))
                    {
                        tween.killed = true;
                        tween.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            tweens.RemoveAll(tween => tween.killed);
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                Tick(Time.deltaTime);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Stops the component's tweens; their callbacks don't run.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return t => target.anchoredPosition = from + (endValue - from) * t;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + (Vector3.one * endValue - from) * t;
            });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Quaternion from = target.rotation;
                return t => target.rotation = new Quaternion(from.x + (endValue.x - from.x) * t, from.y + (endValue.y - from.y) * t,
                    from.z + (endValue.z - from.z) * t, from.w + (endValue.w - from.w) * t);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    Color color = target.color;
                    color.a = from + (endValue - from) * t;
                    target.color = color;
                };
            });
        }
    }
}

// Stand-in for DOTween (DG.Tweening): the transform tweens that src/ starts, SetDelay, OnComplete,
// DOKill and DOPause. Each tween moves its value linearly from where it is when it starts to the
// end over its duration as the host's frames pass, then calls its OnComplete. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        internal Transform target;
        internal float duration, delay, elapsed;
        internal bool paused;
        internal Func<Action<float>> begin;
        internal TweenCallback onComplete;
        Action<float> apply;

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.target) running.Remove(t);
                if (!t.target || t.paused) continue;
                t.elapsed += deltaTime;
                if (t.elapsed < t.delay) continue;
                if (t.apply == null) t.apply = t.begin();
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01((t.elapsed - t.delay) / t.duration);
                t.apply(k);
                if (k < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Transform target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            Tween.running.Add(t);
            return t;
        }

        static Tweener Value(Transform target, float duration, Func<float> get, Action<float> set, float end)
        {
            return To(target, duration, () =>
            {
                float start = get();
                return k => set(start + (end - start) * k);
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 start = t.position;
                return k => t.position = Vector3.Lerp(start, end, k);
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 start = t.localPosition;
                return k => t.localPosition = Vector3.Lerp(start, end, k);
            });
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return Value(t, duration, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end);
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            return Value(t, duration, () => t.localPosition.x, v => t.localPosition.x = v, end);
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            return Value(t, duration, () => t.localPosition.y, v => t.localPosition.y = v, end);
        }

        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 start = t.localScale;
                return k => t.localScale = Vector3.Lerp(start, new Vector3(end, end, end), k);
            });
        }

        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return Value(t, duration, () => t.localScale.x, v => t.localScale.x = v, end);
        }

        public static Tweener DOScaleY(this Transform t, float end, float duration)
        {
            return Value(t, duration, () => t.localScale.y, v => t.localScale.y = v, end);
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, duration, () => t.rotation, q => t.rotation = q, end, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, duration, () => t.localRotation, q => t.localRotation = q, end, mode);
        }

        static Tweener Rotate(Transform t, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
        {
            return To(t, duration, () =>
            {
                Quaternion start = get();
                Vector3 from = start.eulerAngles;
                if (mode == RotateMode.LocalAxisAdd) return k => set(start * Quaternion.Euler(end * k));
                return k => set(Quaternion.Euler(Mathf.LerpAngle(from.x, end.x, k), Mathf.LerpAngle(from.y, end.y, k), Mathf.LerpAngle(from.z, end.z, k)));
            });
        }

        public static int DOKill(this Component target)
        {
            return Tween.running.RemoveAll(t => t.target == target.transform);
        }

        public static int DOPause(this Component target)
        {
            int paused = 0;
            foreach (Tween t in Tween.running)
            {
                if (t.target != target.transform || t.paused) continue;
                t.paused = true;
                paused++;
            }
            return paused;
        }
    }
}

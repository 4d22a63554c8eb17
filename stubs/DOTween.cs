// Stand-in for DOTween (DG.Tweening), which no registry serves: the shortcuts the scripts call.
// Each tween moves its value frame by frame in scaled time, linearly, and ends on the exact end
// value; OnStepComplete and OnComplete run when it ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        internal Component target;
        internal float duration;
        internal float elapsed;
        internal bool paused;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tweener Add(Component target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            if (duration <= 0)
            {
                apply(1f);
                // Callbacks are added after the shortcut returns, so an instant tween ends at the
                // next update, where they run, without setting its value again.
                tween.apply = k => { };
            }
            running.Add(tween);
            return tween;
        }

        internal static void Clear()
        {
            running.Clear();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in running.ToList())
            {
                if (tween.target.gameObject.destroyed)
                {
                    running.Remove(tween);
                    continue;
                }
                if (tween.paused)
                {
                    continue;
                }
                tween.elapsed += deltaTime;
                float k = tween.duration <= 0 ? 1f : Math.Min(1f, tween.elapsed / tween.duration);
                EngineHost.Guard(() => tween.apply(k));
                if (k >= 1f)
                {
                    running.Remove(tween);
                    if (tween.onStepComplete != null) EngineHost.Guard(() => tween.onStepComplete());
                    if (tween.onComplete != null) EngineHost.Guard(() => tween.onComplete());
                }
            }
        }

        internal static int Pause(Component target)
        {
            List<Tween> found = running.Where(t => t.target == target && !t.paused).ToList();
            found.ForEach(t => t.paused = true);
            return found.Count;
        }

        internal static float Mix(float from, float to, float k)
        {
            // Progress is mapped linearly here, unlike DOTween, whose default ease is OutQuad.
            return k >= 1f ? to : from + (to - from) * k;
        }

        internal static Vector3 Mix(Vector3 from, Vector3 to, float k)
        {
            return new Vector3(Mix(from.x, to.x, k), Mix(from.y, to.y, k), Mix(from.z, to.z, k));
        }

        // A shake: random offsets that fade out over the tween, then the start value again.
        internal static Func<float, Vector3> Shake(float strength, int vibrato, float randomness)
        {
            return k =>
            {
                if (k >= 1f)
                {
                    return Vector3.zero;
                }
                float fade = strength * (1f - k);
                float turn = (float)Math.Sin(k * vibrato * Math.PI) + UnityEngine.Random.Range(-randomness, randomness) / 180f;
                return new Vector3(fade * turn, fade * UnityEngine.Random.Range(-1f, 1f), fade * (float)Math.Cos(k * vibrato * Math.PI));
            };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T OnStepComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStepComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub; DOTween rounds the tweened values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.Add(target, duration, k => target.position = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.x;
            return DOTween.Add(target, duration, k =>
            {
                Vector3 position = target.position;
                position.x = DOTween.Mix(from, endValue, k);
                target.position = position;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.y;
            return DOTween.Add(target, duration, k =>
            {
                Vector3 position = target.position;
                position.y = DOTween.Mix(from, endValue, k);
                target.position = position;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTween.Add(target, duration, k => target.localPosition = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.y;
            return DOTween.Add(target, duration, k => target.localPosition.y = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.eulerAngles;
            // Each Euler angle is interpolated linearly and may go the long way round. With
            // RotateMode.Fast, DOTween takes the shortest rotation.
            return DOTween.Add(target, duration, k => target.eulerAngles = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Add(target, duration, k => target.localScale = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.y;
            return DOTween.Add(target, duration, k => target.localScale.y = DOTween.Mix(from, endValue, k));
        }

        /// <summary>Moves to the end in a straight line, with numJumps arcs of jumpPower height.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.Add(target, duration, k =>
            {
                Vector3 position = DOTween.Mix(from, endValue, k);
                if (k < 1f)
                {
                    position.y += jumpPower * (float)Math.Abs(Math.Sin(k * numJumps * Math.PI));
                }
                target.position = position;
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            Func<float, Vector3> shake = DOTween.Shake(strength, vibrato, randomness);
            return DOTween.Add(target, duration, k => target.localPosition = from + shake(k));
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness)
        {
            Transform transform = target.transform;
            Vector3 from = transform.localPosition;
            Func<float, Vector3> shake = DOTween.Shake(strength, vibrato, randomness);
            return DOTween.Add(target, duration, k => transform.localPosition = from + shake(k));
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, float strength, int vibrato, float randomness)
        {
            Transform transform = target.transform;
            Vector3 from = transform.eulerAngles;
            Func<float, Vector3> shake = DOTween.Shake(strength, vibrato, randomness);
            return DOTween.Add(target, duration, k => transform.eulerAngles = from + shake(k));
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float from = target.orthographicSize;
            return DOTween.Add(target, duration, k => target.orthographicSize = DOTween.Mix(from, endValue, k));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            // Logging every fade is particular to this stub; DOTween's DOFade writes nothing.
            EngineHost.Print(target.name + " fades to " + endValue.ToString("0.0#", CultureInfo.InvariantCulture) + " in " + duration.ToString("0.0#", CultureInfo.InvariantCulture) + " s");
            return DOTween.Add(target, duration, k => target.color.a = DOTween.Mix(from, endValue, k));
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }
    }
}

// Stand-in for DOTween (DG.Tweening, not served by a package registry): the tweens the scripts start,
// driven by the frame loop, linear, each ending exactly at its end value. A tween whose target is
// destroyed stops.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal Component target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal bool done;

        internal void Advance(float dt)
        {
            if (target == null)
            {
                done = true;
                return;
            }
            elapsed += dt;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(t);
            done = t >= 1f;
        }
    }

    public static class Tweens
    {
        static Tween Start(Component target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            Frames.tweens.Add(tween);
            return tween;
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = target.color.a;
            return Start(target, duration, t =>
            {
                Color c = target.color;
                c.a = Mathf.Lerp(start, endValue, t);
                target.color = c;
            });
        }

        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = target.position;
            return Start(target, duration, t =>
                target.position = Vector3.Lerp(start, endValue, t) + new Vector3(0, jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * t))));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return Start(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return Start(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        // Random offsets up to strength around the start, shrinking to nothing when fadeOut is set;
        // it ends back at the start.
        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 start = target.localPosition;
            return Start(target, duration, t =>
            {
                float size = t >= 1f ? 0 : strength * (fadeOut ? 1 - t : 1);
                target.localPosition = start + new Vector3(UnityEngine.Random.Range(-size, size), UnityEngine.Random.Range(-size, size));
            });
        }

        public static int DOKill(this Transform target)
        {
            int killed = 0;
            foreach (Tween tween in Frames.tweens)
                if (ReferenceEquals(tween.target, target) && !tween.done)
                {
                    tween.done = true;
                    killed++;
                }
            return killed;
        }
    }
}

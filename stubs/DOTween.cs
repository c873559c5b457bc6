// A small working replacement for DOTween (DG.Tweening): the two tweens the scripts start, played in game time by
// a component that the frame loop updates. Not the DOTween package.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform in a straight line to endValue over duration.</summary>
        public static void DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            var from = target.position;
            Play(target, duration, p => target.position = from + (endValue - from) * p);
        }

        /// <summary>
        /// Swings the scale out by punch and back vibrato times, the backward swings cut to elasticity, fading to
        /// the scale it started from when duration ends.
        /// </summary>
        public static void DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var from = target.localScale;
            Play(target, duration, p =>
            {
                var swing = (float)Math.Sin(p * Math.PI * 2 * Math.Max(vibrato, 1)) * (1 - p);
                target.localScale = from + punch * (swing < 0 ? swing * elasticity : swing);
            });
        }

        static void Play(Transform target, float duration, Action<float> apply)
        {
            var tween = target.gameObject.AddComponent<TweenRunner>();
            tween.duration = duration;
            tween.apply = apply;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal float duration, elapsed;
        internal Action<float> apply;

        void Update()
        {
            elapsed += Time.deltaTime;
            var progress = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            apply(progress);
            if (progress >= 1) Destroy(this);
        }
    }
}

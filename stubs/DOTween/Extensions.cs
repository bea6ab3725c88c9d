// Stands in for DOTween's ShortcutExtensions (DOMove, DOLocalMove, DOScale, DORotate, DOPath,
// DOLocalPath, DOShakePosition, DOShakeRotation), TweenSettingsExtensions and TweenExtensions.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a TweenerCore around a start function that reads the target's values
    /// when the tween begins and returns a setter for eased progress. The settings and control
    /// extensions only set fields on the tween. Sequence entries are placed at the sequence's
    /// current duration.
    /// </summary>
    public static class ShortcutExtensions
    {
        internal static TweenerCore<Vector3, Vector3, VectorOptions> To(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () => { var from = get(); return e => set(from + (end - from) * e); });

        /// <summary>
        /// Here snapping is ignored, while DOTween rounds the tweened values to whole numbers when
        /// it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.position, v => target.position = v, endValue);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        // Fast turns the short way; FastBeyond360 runs the euler angles through every value up to the end.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
                Vector3 fromEuler = from.eulerAngles;
                return e => target.rotation = mode == RotateMode.Fast ? Quaternion.Lerp(from, to, e) : Quaternion.Euler(fromEuler + (endValue - fromEuler) * e);
            });

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, path, duration, pathType, false, false);

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, path, duration, pathType, true, false);

        // From where the target is when the tween starts, through the waypoints (offsets from there when relative).
        internal static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, IList<Vector3> wps, float duration, PathType pathType, bool local, bool relative) =>
            new TweenerCore<Vector3, Path, PathOptions>(target, duration, () =>
            {
                var points = new Vector3[wps.Count + 1];
                points[0] = local ? target.localPosition : target.position;
                for (int i = 0; i < wps.Count; i++) points[i + 1] = relative ? points[0] + wps[i] : wps[i];
                var path = new Path(points, pathType);
                return e => { if (local) target.localPosition = path.At(e); else target.position = path.At(e); };
            });

        /// <summary>
        /// Here randomness is ignored and each axis offset is drawn on its own within strength,
        /// while DOTween uses randomness to vary the shake direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Shake(target, duration, strength, vibrato, fadeOut, () => { var from = target.localPosition; return o => target.localPosition = from + o; });

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Shake(target, duration, strength, vibrato, fadeOut, () => { var from = target.localRotation; return o => target.localRotation = from * Quaternion.Euler(o); });

        // vibrato shakes a second to random offsets within strength, shrinking when fadeOut, back to the start at the end.
        static Tweener Shake(Transform target, float duration, Vector3 strength, int vibrato, bool fadeOut, Func<Action<Vector3>> begin) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                var offsets = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                    offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * (fadeOut ? 1f - (float)i / n : 1f);
                var set = begin();
                return e =>
                {
                    float f = Math.Clamp(e, 0, 1) * n;
                    int i = Math.Min((int)f, n - 1);
                    set(offsets[i] + (offsets[i + 1] - offsets[i]) * (f - i));
                };
            }) { ease = Ease.Linear };
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (!t.complete) t.playing = true; return t; }

        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>
        /// This only sets a flag, while DOTween's Kill also takes an optional complete argument
        /// that first sends the tween to its end.
        /// </summary>
        public static void Kill(this Tween t) => t.killed = true;

        // Active until it is killed or done.
        public static bool IsActive(this Tween t) => !t.killed && !t.complete;
    }
}

// Stands in for DOTween Pro's animation components: ABSAnimationComponent (the onComplete event),
// DOTweenPath (an object flying its waypoints) and DOTweenAnimation (one simple tween set on an object).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UnityEvent onComplete = new UnityEvent();
        public bool autoPlay = true;

        protected Tweener tween;
        // The component's tween, made once.
        protected abstract Tweener Tween();

        void Awake()
        {
            if (tween != null) return;
            Tween();
            if (!autoPlay) tween.Pause();
        }

        public virtual void DOPlay() => Tween().Play();
        public virtual void DOPause() => Tween().Pause();
        public virtual void DORestart(bool fromHere = false) => Tween().Restart(fromHere);
    }

    public enum DOTweenAnimationType { LocalMove, LocalRotate, Scale }
}

namespace DG.Tweening
{
    // The waypoints are offsets from where the object is when the path (re)starts, so a pooled
    // object flies the same route from wherever it is placed; the tween is made on Awake and
    // plays at once when autoPlay; DORestart replays it.
    public class DOTweenPath : ABSAnimationComponent
    {
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public bool isLocal;
        public PathType pathType = PathType.CatmullRom;
        public List<Vector3> wps = new List<Vector3>();

        protected override Tweener Tween() => tween ??= ShortcutExtensions.PathTween(transform, wps, duration, pathType, isLocal, true)
            .SetEase(easeType).OnComplete(() => onComplete.Invoke());

        public override void DORestart(bool fromHere = false) => Tween().Restart(true);
    }

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;

        protected override Tweener Tween()
        {
            if (tween != null) return tween;
            Transform t = transform;
            tween = animationType == DOTweenAnimationType.LocalMove ? ShortcutExtensions.To(t, duration, () => t.localPosition, v => t.localPosition = v, endValueV3)
                : animationType == DOTweenAnimationType.Scale ? ShortcutExtensions.To(t, duration, () => t.localScale, v => t.localScale = v, endValueV3)
                : new TweenerCore<Quaternion, Vector3, Plugins.Options.QuaternionOptions>(t, duration, () =>
                {
                    Quaternion from = t.localRotation, to = Quaternion.Euler(endValueV3);
                    return e => t.localRotation = Quaternion.Lerp(from, to, e);
                });
            tween.SetEase(easeType).OnComplete(() => onComplete.Invoke());
            tween.loops = loops; tween.loopType = loopType;
            return tween;
        }
    }
}

// Stands in for DOTween Pro's animation components: ABSAnimationComponent (the onComplete event),
// DOTweenPath (an object flying its waypoints) and DOTweenAnimation (a timed tween on an object).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UnityEvent onComplete = new UnityEvent();

        protected Tweener tween;
        // The component's tween, made once.
        protected abstract Tweener Tween();

        void Awake() => Tween();

        public virtual void DOPlay() => Tween().Play();
        public virtual void DOPause() => Tween().Pause();
        public virtual void DORestart(bool fromHere = false) => Tween().Restart(fromHere);
    }
}

namespace DG.Tweening
{
    // The waypoints are offsets from where the object is when the path (re)starts, so a pooled
    // object flies the same route from wherever it is placed; the tween is made on Awake and
    // plays at once; DORestart replays it.
    public class DOTweenPath : ABSAnimationComponent
    {
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public List<Vector3> wps = new List<Vector3>();

        protected override Tweener Tween() => tween ??= ShortcutExtensions.PathTween(transform, wps, duration, PathType.CatmullRom, false, true)
            .SetEase(easeType).OnComplete(() => onComplete.Invoke());

        public override void DORestart(bool fromHere = false) => Tween().Restart(true);
    }

    // The game only plays, pauses and restarts it: its tween runs its time and moves nothing.
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public float duration = 1;

        protected override Tweener Tween() => tween ??= new TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(transform, duration, () => e => { })
            .OnComplete(() => onComplete.Invoke());
    }
}

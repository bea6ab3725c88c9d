// Stands in for DOTween's tweens (Tween, Tweener, TweenerCore, Sequence, DOTween.Sequence) and its
// update loop: tweens play on game time from Engine.FrameUpdate, start on the frame after they are
// made (taking their start values then), and die with their target.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Transform target;
        internal float duration, position;
        internal bool playing = true, complete, killed, nested, listed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween() { TweenManager.Add(this); }

        // Puts the tween at this time; false when its target is gone.
        internal abstract bool Goto(float time);

        // One frame of play; false when its target is gone.
        internal bool Advance(float dt)
        {
            position += dt;
            // The small margin keeps float sums of frame times from costing an extra frame.
            bool end = position >= duration - 1e-4f;
            if (end) position = duration;
            if (!Goto(position)) return false;
            if (end) { complete = true; playing = false; onComplete?.Invoke(); }
            return true;
        }
    }

    public abstract class Tweener : Tween
    {
        // Takes the start values and returns what sets the target at an eased fraction.
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(Transform target, float duration, Func<Action<float>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup;
        }

        internal override bool Goto(float time)
        {
            if (target == null) return false;
            apply ??= setup();
            apply(Eased(duration > 0 ? time / duration : 1));
            return true;
        }

        // Plays again from the start; fromHere takes the start values anew on the next frame.
        internal void Restart(bool fromHere)
        {
            position = 0; complete = false; playing = true;
            if (fromHere) apply = null;
            TweenManager.Add(this);
        }

        float Eased(float x) => ease switch
        {
            Ease.Linear => x,
            Ease.OutElastic => x <= 0 ? 0 : x >= 1 ? 1 : MathF.Pow(2, -10 * x) * MathF.Sin((x - 0.075f) * 2 * MathF.PI / 0.3f) + 1,
            _ => x * (2 - x),
        };
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float last = -1;

        internal Sequence() { ease = Ease.Linear; }

        // Parts are kept in time order; parts at the same time in the order they were added.
        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null) { tween.nested = true; duration = Math.Max(duration, at + tween.duration); }
            int i = items.FindIndex(p => p.at > at);
            items.Insert(i < 0 ? items.Count : i, (at, tween, callback));
        }

        internal override bool Goto(float time)
        {
            foreach (var (at, tween, callback) in items.ToArray())
            {
                float end = at + (tween?.duration ?? 0);
                if (time < at || end <= last) continue;
                if (callback != null) { callback(); continue; }
                if (!tween.Goto(Math.Min(time - at, tween.duration))) return false;
                if (time >= end) tween.onComplete?.Invoke();
            }
            last = time;
            return true;
        }
    }

    public class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(Transform target, float duration, Func<Action<float>> setup) : base(target, duration, setup) { }
    }

    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static float lastTime;

        // Subscribes again each time, since Engine.Reset clears the frame listeners; the clock
        // going back also means a reset, which drops the tweens of the objects it destroyed.
        internal static void Add(Tween t)
        {
            if (Time.time < lastTime) { foreach (var old in tweens) old.listed = false; tweens.Clear(); }
            lastTime = Time.time;
            if (!t.listed) { t.listed = true; tweens.Add(t); }
            Engine.FrameUpdate -= Update;
            Engine.FrameUpdate += Update;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            lastTime = Time.time;
            foreach (var t in tweens.ToArray())
                if (t.playing && !t.complete && !t.killed && !t.nested && !t.Advance(dt)) t.killed = true;
            tweens.RemoveAll(t =>
            {
                bool gone = t.killed || t.nested || t.complete || ((object)t.target != null && t.target == null);
                if (gone) t.listed = false;
                return gone;
            });
        }
    }
}

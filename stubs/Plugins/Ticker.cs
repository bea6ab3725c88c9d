// Plumbing for the plugin stand-ins below (vp_Timer, iTween, MiniItween): jobs stepped once a frame
// on game time from Engine.FrameUpdate, each returning false when it is done.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Ticker
{
    static readonly List<Func<float, bool>> jobs = new List<Func<float, bool>>();
    static float lastTime;

    // Subscribes again each time, since Engine.Reset clears the frame listeners; the clock going
    // back also means a reset, which drops the jobs of the objects it destroyed.
    internal static void Add(Func<float, bool> job)
    {
        if (Time.time < lastTime) jobs.Clear();
        lastTime = Time.time;
        jobs.Add(job);
        Engine.FrameUpdate -= Update;
        Engine.FrameUpdate += Update;
    }

    static void Update()
    {
        float dt = Time.deltaTime;
        lastTime = Time.time;
        foreach (var job in jobs.ToArray())
            if (!job(dt)) jobs.Remove(job);
    }

    internal static float Ease(string type, float x) => type switch
    {
        "linear" => x,
        "easeInCirc" => 1 - MathF.Sqrt(1 - x * x),
        "easeInOutSin" or "easeInOutSine" => (1 - MathF.Cos(MathF.PI * x)) / 2,
        "easeOutElastic" => x <= 0 ? 0 : x >= 1 ? 1 : MathF.Pow(2, -10 * x) * MathF.Sin((x - 0.075f) * 2 * MathF.PI / 0.3f) + 1,
        "easeOutQuart" => 1 - MathF.Pow(1 - x, 4),
        "QuadInOut" => x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x),
        _ => x >= 1 ? 1 : 1 - MathF.Pow(2, -10 * x),
    };
}

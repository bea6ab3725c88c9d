// Stands in for DOTween's enums, callback delegate and plugin option/path types (DG.Tweening,
// DG.Tweening.Plugins.Options, DG.Tweening.Plugins.Core.PathCore).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutElastic }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public enum RotateMode { Fast, FastBeyond360 }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // The curve through the waypoints, sampled into short straight pieces so that a fraction of
    // the tween is the same fraction of the path's length (constant speed, as DOTween moves).
    public class Path
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>();
        readonly float total;

        internal Path(Vector3[] wps, PathType type)
        {
            for (int i = 0; i < wps.Length - 1; i++)
            {
                Vector3 a = i > 0 ? wps[i - 1] : wps[0] * 2f - wps[1], d = i < wps.Length - 2 ? wps[i + 2] : wps[i + 1] * 2f - wps[i];
                int steps = type == PathType.CatmullRom ? 10 : 1;
                for (int k = 0; k < steps; k++) points.Add(CatmullRom(a, wps[i], wps[i + 1], d, (float)k / steps));
            }
            points.Add(wps[wps.Length - 1]);
            for (int i = 0; i < points.Count - 1; i++) { lengths.Add(Vector3.Distance(points[i], points[i + 1])); total += lengths[i]; }
        }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t) =>
            (b * 2f + (c - a) * t + (a * 2f - b * 5f + c * 4f - d) * (t * t) + (b * 3f - a - c * 3f + d) * (t * t * t)) * 0.5f;

        internal Vector3 At(float fraction)
        {
            float goal = fraction * total;
            for (int i = 0; i < lengths.Count; i++)
            {
                if (goal <= lengths[i] && lengths[i] > 0) return points[i] + (points[i + 1] - points[i]) * (goal / lengths[i]);
                goal -= lengths[i];
            }
            return fraction <= 0 ? points[0] : points[points.Count - 1];
        }
    }
}

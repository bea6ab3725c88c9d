// Stands in for the iTween plugin: Hash, MoveTo along "path" (Transforms or points) or to "position",
// over "time" (or at "speed") after "delay", with "easetype" and "orienttopath"; DrawPath draws nothing
// (there is no editor here).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void DrawPath(Transform[] path) { }

    // Moves from where the object is, through the path's points on a Catmull-Rom curve.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        var nodes = new List<Vector3> { t.position };
        if (args["path"] is Transform[] ts) foreach (var node in ts) nodes.Add(node.position);
        else if (args["path"] is Vector3[] vs) nodes.AddRange(vs);
        else nodes.Add(args["position"] is Transform p ? p.position : (Vector3)args["position"]);
        float length = 0;
        for (int i = 0; i < nodes.Count - 1; i++) length += Vector3.Distance(nodes[i], nodes[i + 1]);
        float time = args.Contains("speed") ? length / Convert.ToSingle(args["speed"]) : args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
        float elapsed = args.Contains("delay") ? -Convert.ToSingle(args["delay"]) : 0;
        string ease = args["easetype"]?.ToString() ?? "easeOutExpo";
        bool orient = args["orienttopath"] is bool o && o;
        Ticker.Add(dt =>
        {
            if (t == null) return false;
            if ((elapsed += dt) < 0) return true;
            Vector3 pos = At(nodes, Ticker.Ease(ease, time > 0 ? Math.Min(elapsed / time, 1) : 1));
            if (orient && pos != t.position) t.rotation = Quaternion.LookRotation(pos - t.position);
            t.position = pos;
            return elapsed < time;
        });
    }

    static Vector3 At(List<Vector3> p, float f)
    {
        int n = p.Count - 1;
        if (n == 0) return p[0];
        float x = Math.Clamp(f, 0, 1) * n, u;
        int i = Math.Min((int)x, n - 1);
        u = x - i;
        Vector3 a = i > 0 ? p[i - 1] : p[0] * 2f - p[1], b = p[i], c = p[i + 1], d = i + 2 <= n ? p[i + 2] : c * 2f - b;
        return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u)) * 0.5f;
    }
}

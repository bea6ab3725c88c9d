// Stands in for the MiniItween plugin: MoveTo / RotateTo of an object over a time with the easing
// named (start values taken at the call), DeleteType stopping an object's running moves of a type.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiniItween
{
    public enum EasingType { easeInCirc, easeInOutSin, easeOutElastic, easeOutQuart, QuadInOut }

    public enum Type { MoveTo, RotateTo }

    static readonly List<MiniItween> running = new List<MiniItween>();

    GameObject obj;
    Type type;
    bool deleted;

    public static MiniItween MoveTo(GameObject obj, Vector3 position, float time, EasingType easingType) => MoveTo(obj, position, time, easingType, false);

    public static MiniItween MoveTo(GameObject obj, Vector3 position, float time, EasingType easingType, bool isLocal)
    {
        Transform t = obj.transform;
        Vector3 from = isLocal ? t.localPosition : t.position;
        return Run(obj, Type.MoveTo, time, easingType.ToString(), e =>
        {
            Vector3 v = from + (position - from) * e;
            if (isLocal) t.localPosition = v; else t.position = v;
        });
    }

    public static MiniItween RotateTo(GameObject obj, Quaternion rotation, float time, bool isLocal)
    {
        Transform t = obj.transform;
        Quaternion from = isLocal ? t.localRotation : t.rotation;
        return Run(obj, Type.RotateTo, time, "linear", e =>
        {
            Quaternion q = Quaternion.Lerp(from, rotation, e);
            if (isLocal) t.localRotation = q; else t.rotation = q;
        });
    }

    public static void DeleteType(GameObject obj, Type type)
    {
        foreach (var tween in running)
            if (tween.obj == obj && tween.type == type) tween.deleted = true;
    }

    static MiniItween Run(GameObject obj, Type type, float time, string ease, Action<float> set)
    {
        var tween = new MiniItween { obj = obj, type = type };
        running.Add(tween);
        float elapsed = 0;
        Ticker.Add(dt =>
        {
            bool going = !tween.deleted && obj != null;
            if (going)
            {
                elapsed += dt;
                set(Ticker.Ease(ease, time > 0 ? Math.Min(elapsed / time, 1) : 1));
                going = elapsed < time;
            }
            if (!going) running.Remove(tween);
            return going;
        });
        return tween;
    }
}

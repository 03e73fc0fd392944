// Stand-in for iTween, the animation plug-in: each call puts its object in the end state at once.
// MoveTo, MoveBy, RotateTo and RotateBy set it; the From calls, ScaleBy and ShakePosition leave it as it is;
// ValueTo sends its "onUpdate" method the "to" value.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInCubic, easeOutCubic, easeInOutQuad }
    public enum LoopType { loop, pingPong }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    static Vector3 Apply(Vector3 v, Hashtable args, bool by, float scale = 1)
    {
        float Axis(string key, float old) => args.ContainsKey(key) ? (by ? old : 0) + Convert.ToSingle(args[key]) * scale : old;
        return new Vector3(Axis("x", v.x), Axis("y", v.y), Axis("z", v.z));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = target.transform;
        if (args["isLocal"] is true) t.localPosition = Apply(t.localPosition, args, false);
        else t.position = Apply(t.position, args, false);
    }

    public static void MoveBy(GameObject target, Hashtable args) => target.transform.localPosition = Apply(target.transform.localPosition, args, true);
    public static void RotateTo(GameObject target, Hashtable args) => target.transform.localEulerAngles = Apply(target.transform.localEulerAngles, args, false);
    public static void RotateBy(GameObject target, Hashtable args) => target.transform.localEulerAngles = Apply(target.transform.localEulerAngles, args, true, 360);
    public static void ValueTo(GameObject target, Hashtable args) => target.SendMessage((string)args["onUpdate"], args["to"]);
    public static void MoveFrom(GameObject target, Hashtable args) { }
    public static void RotateFrom(GameObject target, Hashtable args) { }
    public static void ScaleFrom(GameObject target, Hashtable args) { }
    public static void ScaleBy(GameObject target, Hashtable args) { }
    public static void ShakePosition(GameObject target, Hashtable args) { }
    public static void Stop(GameObject target) { }
}

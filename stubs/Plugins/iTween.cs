// Stand-in for the iTween tweening asset: the calls the game makes. A tween is a component on the
// tweened object that runs over simulated time, sets the final value and sends "oncomplete" (to
// "oncompletetarget", default the tweened object, with "oncompleteparams"). Looping tweens keep running
// and send "oncomplete" at the end of each pass. Hash keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBounce, easeInOutBack }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Rotate, Punch }

    Kind kind;
    Vector3 from, to;
    float duration = 1f, elapsed;
    /// <summary>
    /// The ease is linear by default in this stub, while iTween's own default ease type is
    /// easeOutExpo.
    /// </summary>
    EaseType ease = EaseType.linear;
    LoopType loop = LoopType.none;
    bool forward = true;
    Hashtable args;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLower()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position;
        Launch(target, args, Kind.Move, start, Axes(args, start));
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.position;
        Vector3 start = Axes(args, end);
        target.transform.position = start;
        Launch(target, args, Kind.Move, start, end);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localScale;
        Launch(target, args, Kind.Scale, start, args.ContainsKey("scale") ? (Vector3)args["scale"] : Axes(args, start));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.localScale;
        Vector3 start = args.ContainsKey("scale") ? (Vector3)args["scale"] : Axes(args, end);
        target.transform.localScale = start;
        Launch(target, args, Kind.Scale, start, end);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localEulerAngles;
        Vector3 amount = Axes(args, Vector3.zero);
        if (args.ContainsKey("speed")) args["time"] = amount.magnitude / Convert.ToSingle(args["speed"]);
        Launch(target, args, Kind.Rotate, start, start + amount);
    }

    public static void PunchRotation(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localEulerAngles;
        Launch(target, args, Kind.Punch, start, Axes(args, Vector3.zero));
    }

    /// <summary>Stops every tween of the object, leaving its values where they are.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.enabled = false;
        foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
    }

    static Vector3 Axes(Hashtable args, Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && old.enabled) { old.enabled = false; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.from = from;
        t.to = to;
        t.args = args;
        // Only time, easetype and looptype are read here, plus speed in RotateAdd and the
        // oncomplete keys in Complete; delay, onstart and onupdate are ignored in this stub,
        // though iTween honours them.
        if (args.ContainsKey("time")) t.duration = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
        if (args.ContainsKey("looptype")) t.loop = (LoopType)args["looptype"];
    }

    void Update()
    {
        // A copy made by Instantiate carries no tween.
        if (args == null) { Destroy(this); return; }
        elapsed += Time.deltaTime;
        float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        Apply(forward ? p : 1f - p);
        if (p < 1f) return;
        if (loop == LoopType.none) { enabled = false; Destroy(this); }
        else
        {
            elapsed = 0f;
            if (loop == LoopType.pingPong) forward = !forward;
        }
        Complete();
    }

    void Apply(float p)
    {
        float e = Ease(p);
        switch (kind)
        {
            case Kind.Move: transform.position = Vector3.LerpUnclamped(from, to, e); break;
            case Kind.Scale: transform.localScale = Vector3.LerpUnclamped(from, to, e); break;
            case Kind.Rotate: transform.localEulerAngles = Vector3.LerpUnclamped(from, to, e); break;
            case Kind.Punch:
                // A damped swing that starts and ends at the original rotation.
                float swing = Mathf.Sin(p * Mathf.PI * 4f) * (1f - p);
                transform.localEulerAngles = from + to * swing;
                break;
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeOutBounce:
                if (p < 1f / 2.75f) return 7.5625f * p * p;
                if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                p -= 2.625f / 2.75f;
                return 7.5625f * p * p + 0.984375f;
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                p *= 2f;
                if (p < 1f) return 0.5f * (p * p * ((s + 1f) * p - s));
                p -= 2f;
                return 0.5f * (p * p * ((s + 1f) * p + s) + 2f);
            default:
                return p;
        }
    }

    void Complete()
    {
        if (!args.ContainsKey("oncomplete")) return;
        GameObject target = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
        if (target != null)
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}

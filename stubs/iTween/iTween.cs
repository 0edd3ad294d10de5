// Replacement for the iTween tweening library (not its code), written from the demo's calls. A
// tween is an iTween component on the object it moves: after its delay it reads where the object
// is, eases to the target over its time, lands exactly on it, sends oncomplete and removes itself.
// Several tweens on one object run side by side.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeOutBounce }

    enum Kind { Move, Scale, Rotate }

    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    string tweenName;
    bool local;
    float time, delay, elapsed;
    bool begun, stopped;
    Vector3 fromVector, toVector;
    Quaternion fromRotation, toRotation;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.tweenName = args["name"] as string;
        // This stub reads only name, islocal, time, delay, the target, easetype, oncomplete and
        // oncompletetarget. It ignores iTween's speed, looptype and oncompleteparams, so every
        // tween plays once over its time and the completion message carries no argument.
        tween.local = kind == Kind.Scale || (args.ContainsKey("islocal") && (bool)args["islocal"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        object to = args[kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation"];
        if (to is Quaternion) tween.toRotation = (Quaternion)to;
        else if (kind == Kind.Rotate) tween.toRotation = Quaternion.Euler((Vector3)to);
        else tween.toVector = (Vector3)to;
        running.Add(tween);
    }

    public static void Stop(GameObject target) { Stop(target, false); }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween tween in Running())
        {
            Transform t = tween.transform;
            while (includechildren && t != target.transform && t.parent != null) t = t.parent;
            if (t == target.transform) tween.Halt();
        }
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in Running())
        {
            if (tween.tweenName == name) tween.Halt();
        }
    }

    public static float FloatUpdate(float currentValue, float targetValue, float speed)
    {
        return currentValue + (targetValue - currentValue) * speed * Time.deltaTime;
    }

    public static Vector2 Vector2Update(Vector2 currentValue, Vector2 targetValue, float speed)
    {
        return new Vector2(FloatUpdate(currentValue.x, targetValue.x, speed), FloatUpdate(currentValue.y, targetValue.y, speed));
    }

    static iTween[] Running()
    {
        running.RemoveAll(t => t == null);
        return running.ToArray();
    }

    void Halt()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        if (!begun)
        {
            if (delay > 0)
            {
                delay -= Time.deltaTime;
                return;
            }
            begun = true;
            fromVector = kind == Kind.Scale ? transform.localScale : local ? transform.localPosition : transform.position;
            fromRotation = local ? transform.localRotation : transform.rotation;
        }
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
        Apply(Ease(t));
        if (t < 1f) return;
        Halt();
        string oncomplete = args["oncomplete"] as string;
        GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (oncomplete != null && receiver != null) receiver.SendMessage(oncomplete);
    }

    void Apply(float e)
    {
        if (kind == Kind.Rotate)
        {
            Quaternion r = e >= 1f ? toRotation : Quaternion.Slerp(fromRotation, toRotation, e);
            if (local) transform.localRotation = r;
            else transform.rotation = r;
            return;
        }
        Vector3 v = e >= 1f ? toVector : Vector3.Lerp(fromVector, toVector, e);
        if (kind == Kind.Scale) transform.localScale = v;
        else if (local) transform.localPosition = v;
        else transform.position = v;
    }

    float Ease(float t)
    {
        // Without an easetype, or with one given as a string, this cast throws, whereas iTween
        // defaults to easeOutExpo and accepts names; here, too, only five types exist.
        switch ((EaseType)args["easetype"])
        {
            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            default: return Bounce(t);
        }
    }

    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}

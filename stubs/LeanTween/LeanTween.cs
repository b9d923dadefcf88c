// Stand-in for the LeanTween tween library, which can't be had here: linear tweens of a value, a
// local position or a rotation over the engine stand-in's time, and delayed calls, run by one
// hidden MonoBehaviour. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, elapsed, from, to = 1;
    internal bool started;
    internal Action<float> apply;
    internal Action begin;
    private Action onStart, onComplete;
    private Action<float> onUpdate;

    public LTDescr setOnStart(Action action) { onStart = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }

    /// <summary>Advances the tween; true once it has finished.</summary>
    internal bool Advance(float dt)
    {
        if (target is object && target == null) return true;
        if (delay > 0) { delay -= dt; if (delay > 1e-6f) return false; dt = -delay; }
        if (!started)
        {
            started = true;
            begin?.Invoke();
            onStart?.Invoke();
        }
        elapsed += dt;
        float t = time <= 0 || elapsed >= time - 1e-4f ? 1 : elapsed / time;
        apply?.Invoke(t);
        onUpdate?.Invoke(from + (to - from) * t);
        if (t < 1) return false;
        onComplete?.Invoke();
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(GameObject target, float time, Action<float> apply, Action begin = null)
    {
        if (runner == null)
        {
            GameObject host = new GameObject("~LeanTween");
            DontDestroyOnLoad(host);
            runner = host.AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = target, time = time, apply = apply, begin = begin };
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            bool finished = true;
            // A tween whose callback throws is passed to EngineHost.Fail and dropped, and the
            // other tweens still advance that frame. LeanTween's own update loop does not catch
            // errors from callbacks.
            try { finished = tween.Advance(Time.deltaTime); }
            catch (Exception e) { EngineHost.Fail(e); }
            if (finished) tweens.Remove(tween);
        }
    }

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr tween = Add(null, time, null);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static LTDescr moveLocal(GameObject obj, Vector3 to, float time) => Towards(obj, time, false, from => to);

    public static LTDescr moveLocalX(GameObject obj, float to, float time) => Towards(obj, time, false, from => new Vector3(to, from.y, from.z));

    public static LTDescr moveLocalY(GameObject obj, float to, float time) => Towards(obj, time, false, from => new Vector3(from.x, to, from.z));

    public static LTDescr rotateLocal(GameObject obj, Vector3 to, float time) => Towards(obj, time, true, from => to);

    public static LTDescr rotateZ(GameObject obj, float to, float time) => Towards(obj, time, true, from => new Vector3(from.x, from.y, to));

    /// <summary>Moves or turns obj from where it is when the tween starts to the end made from that start.</summary>
    private static LTDescr Towards(GameObject obj, float time, bool rotate, Func<Vector3, Vector3> end)
    {
        Transform at = obj.transform;
        Vector3 from = default, to = default;
        return Add(obj, time, t =>
        {
            if (rotate) at.localEulerAngles = Vector3.Lerp(from, to, t);
            else at.localPosition = Vector3.Lerp(from, to, t);
        }, () =>
        {
            from = rotate ? at.localEulerAngles : at.localPosition;
            to = end(from);
        });
    }

    public static LTDescr delayedCall(float delay, Action action) => Add(null, 0, null).setDelay(delay).setOnComplete(action);
}

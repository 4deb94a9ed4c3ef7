// Small working replacement for LeanTween: value, scale, moveLocalY, alpha and delayedCall tweens
// with their ease curves, advanced once a frame by UnityEngine.Host.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInSine, easeOutSine, easeOutBack }

// Named by ILeanTween only.
public class LTRect { }
public class LTBezierPath { }
public class LTSpline { }

public class LTDescr {
    internal GameObject target;
    internal float time, passed;
    // Run when the tween first runs: reads the start value and gives the function that applies an
    // eased ratio and returns the value for onUpdate.
    internal Func<Func<float, float>> start;
    Func<float, float> apply;
    LeanTweenType ease;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) => this; // time scale is always 1

    // False once finished: the end value is applied, then onComplete runs.
    internal bool Advance(float dt) {
        if (start != null) {
            apply = start();
            start = null;
        }
        passed += dt;
        var end = passed >= time - 1e-4f;
        var value = apply?.Invoke(end ? 1 : Ease(passed / time));
        if (value.HasValue) onUpdate?.Invoke(value.Value);
        if (end) onComplete?.Invoke();
        return !end;
    }

    float Ease(float t) {
        const float c1 = 1.70158f, c3 = c1 + 1;
        switch (ease) {
            case LeanTweenType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeOutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
            default: return t;
        }
    }
}

public static class LeanTween {
    static readonly List<LTDescr> tweens = new();

    static LTDescr Add(GameObject target, float time, Func<Func<float, float>> start) {
        var d = new LTDescr { target = target, time = time, start = start };
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) {
        return Add(gameObject, time, () => t => from + (to - from) * t);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) {
        var tr = gameObject.transform;
        return Add(gameObject, time, () => {
            var from = tr.localScale;
            return t => { tr.localScale = from + (to - from) * t; return t; };
        });
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => scale(rectTrans.gameObject, to, time);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) {
        var tr = gameObject.transform;
        return Add(gameObject, time, () => {
            var p = tr.localPosition;
            var from = p.y;
            return t => { p = tr.localPosition; p.y = from + (to - from) * t; tr.localPosition = p; return p.y; };
        });
    }

    // Fades the Graphic (e.g. the Image) on the rect's object.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) {
        return Add(rectTrans.gameObject, time, () => {
            var g = rectTrans.GetComponent<Graphic>();
            var from = g == null ? 0 : g.color.a;
            return t => {
                var c = g == null ? Color.white : g.color;
                c.a = from + (to - from) * t;
                if (g != null) g.color = c;
                return c.a;
            };
        });
    }

    public static LTDescr delayedCall(float delayTime, Action callback) {
        return Add(null, delayTime, null).setOnComplete(callback);
    }

    // Called by Host.Frame; tweens on destroyed objects are dropped.
    internal static void Update() {
        foreach (var d in tweens.ToArray()) {
            if (!(d.target is null) && d.target == null || !d.Advance(Time.deltaTime)) tweens.Remove(d);
        }
    }

    internal static void Clear() => tweens.Clear();
}

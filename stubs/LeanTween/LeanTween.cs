// Stand-in for the LeanTween tweening library: a small working replacement driven by the stand-in engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(LTDescr t) { tweens.Add(t); return t; }

    public static LTDescr delayedCall(float delay, Action onComplete) { return Add(new LTDescr { time = delay, onComplete = onComplete }); }

    public static LTDescr delayedCall(GameObject go, float delay, Action onComplete) { return Add(new LTDescr { go = go, time = delay, onComplete = onComplete }); }

    public static LTDescr value(float from, float to, float time) { return Add(new LTDescr { kind = LTDescr.Value, from = from, to = to, time = time }); }

    public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(new LTDescr { kind = LTDescr.Scale, go = go, toV = to, time = time }); }

    public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(new LTDescr { kind = LTDescr.Move, go = go, toV = to, time = time }); }

    public static LTDescr move(GameObject go, Vector3[] path, float time) { return Add(new LTDescr { kind = LTDescr.Path, go = go, path = new LTBezierPath(path), time = time }); }

    public static LTDescr moveSpline(GameObject go, Vector3[] path, float time) { return Add(new LTDescr { kind = LTDescr.Path, go = go, path = new LTBezierPath(path, true), time = time }); }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Rotate, go = go, toV = axis, to = degrees, time = time });
    }

    public static void cancel(GameObject go)
    {
        foreach (LTDescr t in tweens) if ((object)t.go == go) t.done = true;
        tweens.RemoveAll(t => t.done);
    }

    public static void HostReset()
    {
        foreach (LTDescr t in tweens) t.done = true;
        tweens.Clear();
    }

    public static void HostUpdate()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (t.done) continue;
            if ((object)t.go != null && t.go == null) { Drop(t); continue; }
            bool finished = false;
            try { finished = t.Step(Time.deltaTime); }
            catch (Exception e) { Engine.ReportException(e); }
            if (!finished || t.done) continue;
            Drop(t);
            try { t.onComplete?.Invoke(); }
            catch (Exception e) { Engine.ReportException(e); }
        }
    }

    static void Drop(LTDescr t) { t.done = true; tweens.Remove(t); }
}

// One running tween; setters return the same descriptor.
public class LTDescr
{
    internal const int Delay = 0, Value = 1, Scale = 2, Move = 3, Path = 4, Rotate = 5;
    internal int kind;
    internal GameObject go;
    internal float time, passed, from, to, lastAngle;
    internal Vector3 fromV, toV;
    internal LTBezierPath path;
    internal bool started, done, orient;
    internal Func<float, float> ease = r => r;
    internal Action<float> onUpdate;
    internal Action onStart, onComplete;

    public LTDescr setOnUpdate(Action<float> a) { onUpdate = a; return this; }
    public LTDescr setOnStart(Action a) { onStart = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setEaseInQuad() { ease = r => r * r; return this; }
    public LTDescr setEaseOutQuad() { ease = r => -r * (r - 2f); return this; }
    public LTDescr setEaseOutBack() { ease = r => { const float s = 1.70158f; r -= 1f; return r * r * ((s + 1f) * r + s) + 1f; }; return this; }
    public LTDescr setOrientToPath2d(bool on) { orient = on; return this; }

    // Advances by dt; returns true when the tween has reached its end.
    internal bool Step(float dt)
    {
        Transform tr = go != null ? go.transform : null;
        if (!started)
        {
            started = true;
            if (kind == Scale) fromV = tr.localScale;
            else if (kind == Move) fromV = tr.position;
            onStart?.Invoke();
        }
        passed += dt;
        float r = passed >= time - 1e-5f ? 1f : Mathf.Clamp01(passed / time);
        if (kind == Delay) return r >= 1f;
        float e = ease(r);
        if (kind == Scale) tr.localScale = fromV + (toV - fromV) * e;
        else if (kind == Move) tr.position = fromV + (toV - fromV) * e;
        else if (kind == Rotate)
        {
            tr.localRotation = tr.localRotation * Quaternion.AngleAxis(to * e - lastAngle, toV);
            lastAngle = to * e;
        }
        else if (kind == Path)
        {
            Vector3 p = path.point(e);
            tr.position = p;
            if (orient)
            {
                Vector3 d = e < 1f ? path.point(e + 0.001f) - p : p - path.point(e - 0.001f);
                if (d.sqrMagnitude > 0f) tr.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            }
        }
        onUpdate?.Invoke(kind == Value ? from + (to - from) * e : e);
        return r >= 1f;
    }
}

// Cubic Bezier path (groups of 4: start, control near end, control near start, end) or Catmull-Rom spline, by arc length.
public class LTBezierPath
{
    const int Samples = 30;
    readonly Vector3[] p;
    readonly int n;
    readonly bool spline;
    readonly float[] cum;
    public float distance;

    public LTBezierPath(Vector3[] pts) : this(pts, false) { }

    internal LTBezierPath(Vector3[] pts, bool spline)
    {
        p = pts;
        this.spline = spline;
        n = pts == null ? 0 : spline ? pts.Length - 3 : pts.Length / 4;
        if (n < 1) throw new ArgumentException("LeanTween: a path needs at least four points");
        cum = new float[n * Samples + 1];
        Vector3 prev = Eval(0f);
        for (int k = 1; k < cum.Length; k++)
        {
            Vector3 q = Eval(k / (float)Samples);
            cum[k] = cum[k - 1] + Vector3.Distance(prev, q);
            prev = q;
        }
        distance = cum[cum.Length - 1];
    }

    Vector3 Eval(float u)
    {
        int s = Mathf.Min((int)u, n - 1);
        float t = u - s, m = 1f - t;
        if (spline)
        {
            Vector3 a = p[s], b = p[s + 1], c = p[s + 2], d = p[s + 3];
            return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
        }
        int i = s * 4;
        return p[i] * (m * m * m) + p[i + 2] * (3f * m * m * t) + p[i + 1] * (3f * m * t * t) + p[i + 3] * (t * t * t);
    }

    public Vector3 point(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        if (distance <= 0f) return Eval(ratio * n);
        float d = ratio * distance;
        int k = 1;
        while (k < cum.Length - 1 && cum[k] < d) k++;
        float seg = cum[k] - cum[k - 1];
        float f = seg > 0f ? Mathf.Clamp01((d - cum[k - 1]) / seg) : 0f;
        return Eval((k - 1 + f) / Samples);
    }
}

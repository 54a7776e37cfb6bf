// Stand-in for the NGUI tweens: UITweener, TweenPosition, TweenAlpha, TweenRotation (not the real NGUI).
using System.Collections.Generic;
using UnityEngine;

// Runs only after Play(); advances each frame over `duration` (ignoring timeScale by default), then runs onFinished once.
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay, duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;
    float factor, delayLeft;
    int dir = 1;
    bool playing;

    public float tweenFactor { get => factor; set => factor = Mathf.Clamp01(value); }
    public bool isPlaying => playing && enabled;

    public void Play(bool forward) { dir = forward ? 1 : -1; playing = true; enabled = true; delayLeft = delay; }
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Toggle() => Play(dir < 0);
    public void ResetToBeginning() { factor = dir > 0 ? 0 : 1; Sample(factor, false); }

    void Update()
    {
        if (!playing) return;
        float dt = ignoreTimeScale || Time.timeScale == 0 ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delayLeft > 0) { delayLeft -= dt; return; }
        factor += (duration > 0 ? dt / duration : 1f) * dir;
        bool finished = false;
        if (style == Style.Loop) { if (factor > 1) factor -= Mathf.FloorToInt(factor); else if (factor < 0) factor += 1 - Mathf.CeilToInt(factor); }
        else if (style == Style.PingPong)
        {
            if (factor > 1) { factor = 2 - factor; dir = -1; }
            else if (factor < 0) { factor = -factor; dir = 1; }
        }
        else if (factor >= 1 || factor <= 0) { factor = Mathf.Clamp01(factor); finished = true; }
        Sample(factor, finished);
        if (!finished) return;
        playing = false;
        enabled = false;
        current = this;
        try { EventDelegate.Execute(onFinished); } finally { current = null; }
    }

    public void Sample(float f, bool isFinished) => OnUpdate(animationCurve != null ? animationCurve.Evaluate(Mathf.Clamp01(f)) : f, isFinished);
    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get => worldSpace ? transform.position : transform.localPosition;
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) => value = Vector3.LerpUnclamped(from, to, f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mValue = 1f;
    public float value
    {
        get => mValue;
        set { mValue = value; var w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) => value = from + (to - from) * f;
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
    protected override void OnUpdate(float f, bool isFinished) => value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f));
}

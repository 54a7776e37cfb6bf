// Stand-in for the NGUI tweens: UITweener, TweenPosition, TweenAlpha, TweenRotation (not the real NGUI).
using System.Collections.Generic;
using UnityEngine;

// Runs only after Play(); advances each frame over `duration` (ignoring timeScale), then runs onFinished once.
public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay, duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>
    /// Nothing here reads callWhenFinished. In NGUI it names a method sent as a message to
    /// eventReceiver when the tween ends.
    /// </summary>
    public string callWhenFinished;
    float factor, delayLeft;
    int dir = 1;
    bool playing;

    public void Play(bool forward) { dir = forward ? 1 : -1; playing = true; enabled = true; delayLeft = delay; }

    void Update()
    {
        if (!playing) return;
        float dt = Time.unscaledDeltaTime;
        if (delayLeft > 0) { delayLeft -= dt; return; }
        factor += (duration > 0 ? dt / duration : 1f) * dir;
        bool finished = false;
        if (factor >= 1 || factor <= 0) { factor = Mathf.Clamp01(factor); finished = true; }
        Sample(factor, finished);
        if (!finished) return;
        playing = false;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void Sample(float f, bool isFinished) => OnUpdate(animationCurve != null ? animationCurve.Evaluate(Mathf.Clamp01(f)) : f, isFinished);
    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) => transform.localPosition = Vector3.LerpUnclamped(from, to, f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f, bool isFinished) { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) => transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f));
}

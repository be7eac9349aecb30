// Stands in for NGUI's UITweener and the tweens TweenPosition, TweenAlpha and TweenScale: a factor 0..1 sampled each frame on the player loop.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, which has a style (once, loop, ping-pong), an animation curve, a play
/// direction and a choice of scaled time, this stub always plays once forward on RealTime with a
/// linear factor.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime, mFactor;

    protected virtual void Update()
    {
        float delta = RealTime.deltaTime, time = RealTime.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += duration > 0f ? delta / duration : delta * 1000f;
        if (mFactor > 1f || duration <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener prev = current;
            current = this;
            try { EventDelegate.Execute(onFinished); }
            finally { current = prev; }
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { enabled = true; }

    // Back to the start, sampled there; the delay counts again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

// Fades the UIRect on this object (a widget or a panel), or the first widget below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect rect
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            return r != null ? r : GetComponentInChildren<UIRect>();
        }
    }

    public float value
    {
        get { UIRect r = rect; return r != null ? r.alpha : 1f; }
        set { UIRect r = rect; if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

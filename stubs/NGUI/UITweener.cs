// Stand-in for NGUI's tweens: UITweener and TweenPosition, TweenScale, TweenAlpha. A tween runs from
// its own Update while enabled (on unscaled time unless ignoreTimeScale is false), after `delay`
// seconds, over `duration` seconds, in its style (Once, Loop, PingPong, PingPongOnce), and runs its
// onFinished EventDelegates when a Once or PingPongOnce pass ends, then disables itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong, PingPongOnce }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mWait;
    float mFactor;
    float mDirection = 1f;

    public float tweenFactor { get { return mFactor; } }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
            return;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            return;
        }
        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if ((style == Style.PingPong || style == Style.PingPongOnce) && mFactor > 1f)
        {
            mFactor = 2f - mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.PingPong && mFactor < 0f)
        {
            mFactor = -mFactor;
            mDirection = -mDirection;
        }

        if ((style == Style.Once || style == Style.PingPongOnce) && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    protected void OnDisable()
    {
        mStarted = false;
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float pi2 = Mathf.PI * 2f;
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
            case Method.EaseInOut: val = val - Mathf.Sin(val * pi2) / pi2; break;
        }
        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// The tween is only enabled here and first moves at its next Update. NGUI's Play also runs
    /// Update at once.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Only a UIRect on this same object is faded. NGUI's TweenAlpha can also fade a
        // SpriteRenderer or a renderer's material, or find a UIRect in a child.
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}

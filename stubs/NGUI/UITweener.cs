// Stand-in for NGUI's UITweener: the base of tweens; moves a value from `from` to `to` over `duration` seconds of unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    // Once: stops (disables itself) at the end; Loop: starts over; PingPong: turns back at each end.
    public enum Style { Once, Loop, PingPong }

    // Each frame advances the tween by this much, whatever Time.timeScale is (UI tweens play
    // while the game is paused).
    public const float FrameTime = 0.02f;

    public Style style = Style.Once;
    public float duration = 1f;
    // Seconds to wait after the start or a Play before moving.
    public float delay = 0f;

    float mFactor;          // 0 = at from, 1 = at to
    float mDirection = 1f;  // +1 toward to, -1 toward from
    float mDelayLeft;

    // An enabled tween plays forward from its start (from) as soon as it is in the scene; a
    // disabled one waits for Play. A tween with both ends unset (added by AddComponent) takes the
    // current value for both ends, so it changes nothing until given ends.
    protected virtual void Awake()
    {
        if (EndsUnset()) TakeCurrentValue();
        mDelayLeft = delay;
    }

    // Plays from the current point toward `to` (forward) or back toward `from`.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mDelayLeft = delay;
        enabled = true;
    }

    protected virtual void Update()
    {
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= FrameTime;
            return;
        }
        mFactor += mDirection * (duration > 0f ? FrameTime / duration : 1f);
        bool finished = false;
        if (style == Style.Once)
        {
            if (mFactor >= 1f) { mFactor = 1f; finished = true; }
            else if (mFactor <= 0f) { mFactor = 0f; finished = true; }
        }
        else if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= 1f;
            else if (mFactor < 0f) mFactor += 1f;
        }
        else
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        Sample(mFactor);
        if (finished) enabled = false;
    }

    protected abstract bool EndsUnset();
    protected abstract void TakeCurrentValue();
    protected abstract void Sample(float factor);

    protected static bool IsZero(Vector3 v)
    {
        return v.x == 0f && v.y == 0f && v.z == 0f;
    }
}

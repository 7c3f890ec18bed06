// Stand-in for NGUI's TweenRotation: tweens the object's local rotation between two sets of Euler angles (degrees).
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override bool EndsUnset() { return IsZero(from) && IsZero(to); }

    protected override void TakeCurrentValue()
    {
        from = transform.localEulerAngles;
        to = from;
    }

    // The Euler angles themselves are interpolated, so 0 -> 180 on z is a half turn through 90.
    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

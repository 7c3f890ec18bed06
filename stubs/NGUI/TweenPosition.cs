// Stand-in for NGUI's TweenPosition: tweens the object's localPosition from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override bool EndsUnset() { return IsZero(from) && IsZero(to); }

    protected override void TakeCurrentValue()
    {
        from = transform.localPosition;
        to = from;
    }

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

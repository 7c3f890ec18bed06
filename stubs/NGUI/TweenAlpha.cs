// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel (UIRect) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    float mValue = 1f;

    // The alpha of the UIRect on this object (or a kept value when there is none).
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override bool EndsUnset() { return from == 0f && to == 0f; }

    protected override void TakeCurrentValue()
    {
        from = value;
        to = from;
    }

    protected override void Sample(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

// Stand-in for NGUI's UIPanel: a group of widgets with a shared alpha and a clipping window shifted by clipOffset.
using UnityEngine;

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    Vector2 mClipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }
}

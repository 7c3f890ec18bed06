// Stand-in for NGUI's UIBasicSprite: the base of sprites and textures; fillAmount is the shown share (0..1) of a filled sprite.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}

// Stand-in for NGUI's UIWidget: a drawn UI element with a tint colour, an alpha and a pixel size.
using UnityEngine;

public class UIWidget : UIRect
{
    Color mColor = Color.white;
    int mWidth = 100;
    int mHeight = 100;

    // Drawing order: a widget of higher depth is drawn over, and takes touches from, the ones
    // below it (see UICamera).
    public int depth;

    // alpha is color.a, so setting the colour sets the alpha too.
    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp(value, 0f, 1f); }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

// Stand-in for NGUI's UITexture: a widget that draws any Texture (mainTexture).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

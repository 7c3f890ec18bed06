// Stand-in for NGUI's UISprite: a widget that draws the atlas sprite named spriteName.
public class UISprite : UIBasicSprite
{
    string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }
}

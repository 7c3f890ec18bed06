/*
 * Scales this object's GUITexture inset to the screen height once at Start. When m_ChangeAlpha is
 * set, it also pulses the texture's alpha up and down every frame.
 */
using UnityEngine;

public class CheckScreen : MonoBehaviour {
    public bool m_ChangeAlpha = false;
    private float m_alpha = 0;
    private bool m_add = true;
    public bool m_Rotate = false;
	// Use this for initialization
	void Start () {
        CheckScreenthis();
	}

    void CheckScreenthis()
    {
        GUITexture mGUITexture = gameObject.GetComponent<GUITexture>();
        // Measured against 420 pixels, so an 840-pixel-high screen doubles the position and size
        // of the inset.
        float m_rate = Screen.height / 420.0f;
        mGUITexture.pixelInset = new Rect(mGUITexture.pixelInset.x * m_rate, mGUITexture.pixelInset.y * m_rate, mGUITexture.pixelInset.width * m_rate, mGUITexture.pixelInset.height * m_rate);
    }

	// Update is called once per frame
	void Update () {
        ChangeAlpha();
        RotateThis();
	}

    //改变透明度
    void ChangeAlpha()
    {
        if (!m_ChangeAlpha)
        {
            return;
        }
        GUITexture mGUITexture = gameObject.GetComponent<GUITexture>();
        // Direction flips at the ends, and alpha moves 0.05 per frame, so a full fade in or out
        // takes about 20 frames.
        if (m_alpha >= 1)
        {
            m_add = false;
        }
        else if (m_alpha <= 0)
        {
            m_add = true;
        }
        if (m_add)
        {
            m_alpha += 0.05f;
        }
        else
        {
            m_alpha -= 0.05f;
        }
        mGUITexture.color = new Color(mGUITexture.color.r, mGUITexture.color.g, mGUITexture.color.b, m_alpha);
    }

    //空中旋转
    void RotateThis()
    { 
        
    }
}

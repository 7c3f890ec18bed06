/*
 * Makes a material blink by flipping its _TintColor alpha between 0.4 and 1 every 0.05 s, starting
 * 0.2 s after Start.
 */
using UnityEngine;

public class TwinkleMaterial : MonoBehaviour {

    public Material mMaterial;
    Color mOldColor;
    float mtime = 0.05f;
    bool bchange;
    Shader mShader;
    Color mColor;
    float mTime;
	// Use this for initialization
	void Start () {
        bchange = false;
        InvokeRepeating("UpdateColor", 0.2f, mtime);
        mShader = mMaterial.shader;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}



    void UpdateColor()
    {
        // The first call sets alpha 1, since bchange starts false. The change is made on the
        // referenced Material, so every renderer sharing it blinks.
        if (bchange)
        {
            mOldColor = mMaterial.GetColor("_TintColor");
            mOldColor.a = 0.4f;
            mMaterial.SetColor("_TintColor",mOldColor);
        }
        else
        {
            mOldColor = mMaterial.GetColor("_TintColor");
            mOldColor.a = 1;
            mMaterial.SetColor("_TintColor", mOldColor);
        }
        bchange = !bchange;
    }
}

// Stand-in for NGUI's UIProgressBar: a bar showing a value from 0 to 1; a change of value calls eventReceiver.functionName.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    // Change handler: when value changes, eventReceiver.SendMessage(functionName, value) runs (the
    // method may take no parameter or a float). Only once the bar is in the scene (after Awake).
    public GameObject eventReceiver;
    public string functionName;

    float mValue = 1f;
    float mAlpha = 1f;
    bool mAwake;

    protected virtual void Awake()
    {
        mAwake = true;
    }

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp(value, 0f, 1f);
            if (v == mValue) return;
            mValue = v;
            if (mAwake && eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, mValue);
        }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }
}

/*
 * Steps through a sequence of guide objects. All of them are hidden at start, and then the next
 * one is shown and the one before it hidden on a repeating timer. Ten seconds after the last one
 * appears, the menu scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuide : MonoBehaviour {

    public GameObject[] mGuideObj;

    int mTotal;

    int mIndex;

    List<UIPanel> mPanelList = new List<UIPanel>();

    bool isStart = false;

    float mCurrentTime = 0.5f;

    bool isUP = true;

    float mSpeed = 1f;

 

    // Use this for initialization
    void Start ()
    {
        Find();
        // The first guide appears after 3 seconds and each later one 10 seconds after the one
        // before it.
        InvokeRepeating("SetActive", 3, 10);

    }

    void Find()
    {
        mTotal = mGuideObj.Length;
        // Each guide's UIPanel is cached in the same order as mGuideObj, so the two share indexes.
        for (int i = 0; i < mTotal; i++)
        {
            mPanelList.Add(mGuideObj[i].GetComponent<UIPanel>());
            mGuideObj[i].SetActive(false);
        }

    }

    /// <summary>
    /// Bounces mCurrentTime between about 0.5 and 1, stepping by Time.fixedTime times mSpeed, and
    /// applies it as the alpha of the current guide's panel while mIndex is in range.
    /// </summary>
    private void Check()
    {
        if (mCurrentTime < 0.5f)
        {
            isUP = true;
        }
        else if (mCurrentTime > 1)
        {
            isUP = false;
        }

        if (isUP)
        {
            mCurrentTime += Time.fixedTime * mSpeed;
        }
        else
        {
            mCurrentTime -= Time.fixedTime * mSpeed;
        }

        if (mIndex < mTotal)
        {
            mPanelList[mIndex].alpha = mCurrentTime;
        }
    }


    void FixedUpdate()
    {
        
    }

    void SetActive()
    {
       
        // mIndex is the next guide to show, and each call hides the guide shown by the call before
        // it.
        mGuideObj[mIndex].SetActive(true);

        if (mIndex > 0)
        {
            mGuideObj[mIndex-1].SetActive(false);
        }
        mIndex++;

        // After the last guide the repeat is cancelled, so SetActive is not called again with
        // mIndex equal to mTotal.
        if (mIndex == mTotal)
        {
            CancelInvoke("SetActive");
            Invoke("CompleteGuide", 10);
        }

    }

    void CompleteGuide()
    {
        Application.LoadLevel("Sence_Menu");
    }
}

/*
 * Positions a screen-space lock marker over a target and labels it with the distance. UpdatePos
 * moves the marker on each call and can raise it by DeltalFar. When given a distance, UpdatePos
 * also picks the sprite, scale and label layout through UpdateImage, which only acts when the
 * state changes. ShowChildInScreen drives a child ring: the ring is hidden, then after mDelay it
 * turns opaque while Show shrinks and turns it over ConstantData.mBig2SmallTime. Init scales the
 * sizes to the screen width on each call.
 */
using UnityEngine.UI;
using UnityEngine;

public class AttackLockEffect : MonoBehaviour {

	//位置
    private RectTransform mtran;
    private bool bStart = true;
    public RectTransform mTranChild;
    public Image mChildImage;

    /// <summary>
    /// Screen width divided by 454, set in Init; a 908-pixel-wide screen gives 2.
    /// </summary>
    private float m_rate;
    //渐隐
    private float mcurrentTime = 0;
    /// <summary>
    /// Seconds before the child ring appears and starts shrinking; changed through SetDelay.
    /// </summary>
    private float mDelay = 1;

    public Sprite mFarSprite;
    public Sprite mNearSprite;
    public Sprite mCloseSprite;
    //图像
    private Image mImage;
    /// <summary>
    /// Set only by FarImage and read only by the one-argument UpdatePos.
    /// </summary>
    private bool bFar = false;

    /// <summary>
    /// Upward offset of 50 for far markers; assigned in Start before the first UpdatePos, and
    /// subtracted from the label position in UpdateImage's Far layout.
    /// </summary>
    Vector3 DeltalFar;
    //文字
    public Text mText;
    public RectTransform mTextRect;
    /// <summary>
    /// Last state applied by UpdateImage; passing the same state again returns early there.
    /// </summary>
    private DistanceState mCurrentDistanceState;

    private DistanceState mTmpState;

    void Awake()
    {
        if (!mImage)
        {
            mImage = GetComponent<Image>();
        }
        if (!mtran)
        {
            mtran = GetComponent<RectTransform>();
        }
    }

    void Start()
    {
        HideColor();
        Init();
        DeltalFar = new Vector3(0, 50, 0);
        UpdatePos(Vector3.zero, 0);
    }


    /// <summary>
    /// Multiplies both sizeDelta values by m_rate, and each call compounds, so with a rate of 2 a
    /// second run doubles the already doubled sizes.
    /// </summary>
    void Init()
    {
        bStart = false;
        m_rate = Screen.width / 454.0f;
        if (!mtran)
        {
            mtran = GetComponent<RectTransform>();
        }
        mtran.sizeDelta = new Vector2(mtran.sizeDelta.x * m_rate, mtran.sizeDelta.y * m_rate);
        mTranChild.sizeDelta = new Vector2(mTranChild.sizeDelta.x * m_rate, mTranChild.sizeDelta.y * m_rate);
    }

    //锁定延迟
    public void SetDelay(float _delay)
    {
        mDelay = _delay;
    }

    //更新位置
    public void UpdatePos(Vector3 _pos)
    {
        if (gameObject == null)
        {
            return;
        }
        // Drops the depth of the given point so only x and y place the marker.
        _pos.z = 0;
        if (bFar)
        {
            mtran.position = _pos + DeltalFar;
        }
        else
        {
            mtran.position = _pos;
        }
    }

    //更新位置包含距离 
    public void UpdatePos(Vector3 _pos, float _distance)
    {
        if (gameObject == null)
        {
            return;
        }

        // The label shows the distance cut toward zero, so 3999.9 displays as 3999.
        _pos.z = 0;

        //更新距离
        mText.text = ((int)_distance).ToString();

        //更新图像
        if (_distance > 4000)
        {
            // Over 4000 counts as far, and anything else, zero included, as close; for example
            // 4500 gives Far and lifts the marker by DeltalFar, while 3000 gives Close.
            mTmpState = DistanceState.Far;
        }
        else
        {
            mTmpState = DistanceState.Close;
        }
        UpdateImage(mTmpState);

        //更新位置
        if (mTmpState == DistanceState.Far)
        {
            mtran.position = _pos + DeltalFar;
        }
        else
        {
            mtran.position = _pos;
        }
    }

    //显示子物体
    public void ShowChildInScreen(bool _bShow)
    {
        if (gameObject == null)
        {
            return;
        }
        if (_bShow)
        {
            // Resets the animation clock and hides the child, so the ring appears only after
            // mDelay; Show then runs every fixed step until hidden. A ring already shown starts
            // over rather than getting a second Show.
            CancelInvoke("ShowColor");
            CancelInvoke("Show");
            mcurrentTime = 0;
            HideColor();
            Invoke("ShowColor", mDelay);

            InvokeRepeating("Show", mDelay, Time.fixedDeltaTime);
            mTranChild.gameObject.SetActive(true);
        }
        else
        {
            CancelInvoke("ShowColor");
            CancelInvoke("Show");
            HideColor();
            mTranChild.gameObject.SetActive(false);
        }
    }

    //更新图像
    void UpdateImage(DistanceState _tmp)
    {
        if (mCurrentDistanceState == _tmp)
        {
            return;
        }
        mCurrentDistanceState = _tmp;
        // Each state sets the sprite, marker scale, label scale and label position together; Near
        // and Close share one layout and differ only in sprite.
        switch (mCurrentDistanceState)
        {
            case DistanceState.Far:
                mImage.sprite = mFarSprite;
                mtran.localScale = new Vector3(0.4f, 0.5f, 1);
                mTextRect.localScale = new Vector3(2.5f, 2f, 1);
                mTextRect.localPosition = new Vector3(80, -15, 0) - DeltalFar;
                break;
            case DistanceState.Near:
                mImage.sprite = mNearSprite;
                mtran.localScale = new Vector3(0.5f, 0.5f, 1);
                mTextRect.localScale = new Vector3(2f, 2f, 2f);
                mTextRect.localPosition = new Vector3(90, -20, 0);
                break;
            case DistanceState.Close:
                mImage.sprite = mCloseSprite;
                mtran.localScale = new Vector3(0.5f, 0.5f, 1);
                mTextRect.localScale = new Vector3(2f, 2f, 2f);
                mTextRect.localPosition = new Vector3(90, -20, 0);
                break;
        }
    }

    //更换图像
    public void FarImage(bool _bFar)
    {
        if (!mImage)
        {
            mImage = GetComponent<Image>();
        }
        if (!mtran)
        {
            mtran = GetComponent<RectTransform>();
        }
        // Repeating the current flag changes nothing; the non-far branch resets both scales to 1
        // and moves the label to (35, -10).
        if (bFar == _bFar)
        {
            return;
        }
        // bFar only affects later one-argument UpdatePos calls; the marker's current position is
        // not moved here.
        bFar = _bFar;
        if (bFar)
        {
            mImage.sprite = mFarSprite;
            mtran.localScale = new Vector3(0.4f, 0.5f, 1);
            mTextRect.localScale = new Vector3(2.5f, 2f, 1);
            mTextRect.localPosition = new Vector3(80, -15, 0);
        }
        else
        {
            mImage.sprite = mNearSprite;
            mtran.localScale = new Vector3(1, 1, 1);
            mTextRect.localScale = new Vector3(1, 1, 1);
            mTextRect.localPosition = new Vector3(35, -10, 0);
        }
        
    }
    //显示物体
    public void ShowInScreen(bool _bShow)
    {
        if (gameObject == null)
        {
            return;
        }
        if (_bShow)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Init runs again only when mtran is missing at enable time.
        if (mtran == null)
        {
            Init();
        }
    }

    void ShowColor()
    {
        // Keeps the colour channels and only sets alpha, 1 here and 0 in HideColor.
        mChildImage.color = new Color(mChildImage.color.r, mChildImage.color.g, mChildImage.color.b, 1);
    }
    void HideColor()
    {
        mChildImage.color = new Color(mChildImage.color.r, mChildImage.color.g, mChildImage.color.b, 0);
    }


    void Show()
    {
        // With a 0.02 fixed step each call adds 0.04, so over 25 calls (half a second) the ring
        // spins from 0 to 60 degrees and shrinks from 10 to 1. Mathf.Lerp clamps past 1, so later
        // calls hold the end pose until CancelInvoke.
        mcurrentTime += Time.fixedDeltaTime / ConstantData.mBig2SmallTime;
        mTranChild.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(0, 60, mcurrentTime));
        mTranChild.localScale = new Vector3(Mathf.Lerp(10, 1, mcurrentTime), Mathf.Lerp(10, 1, mcurrentTime), 0);
    }

    void OnDisable()
    {
    }
    public void Play()
    { }

}

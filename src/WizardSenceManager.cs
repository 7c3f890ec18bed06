/*
 * Runs a step-by-step tutorial for plane 999: each step sets Time.timeScale to 0, shows a hint
 * label and tints a button sprite, and the matching handler resumes time and moves on.
 * mcurrentindex drives the speed-up and slow-down steps, with timed Invoke calls linking them.
 * Once it passes 11, FixedUpdate polls for combat events. Each combat event has its own counter
 * that goes from 0 to 1 when its hint shows and from 1 to 2 when the hint is answered. The danger
 * hint ends the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
public class WizardSenceManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets 1, but Init moves it to 4. Each speed handler acts only when the index equals its
    /// own step number, so presses out of order are ignored.
    /// </summary>
    int mcurrentindex = 1;
    public Text mLabel;
    public UISprite mFindSprite;
    public UISprite mSpeedUpSprite;
    public UISprite mSlowDownSprite;
    public UISprite mThermalSprite;
    public UISprite mMissileSprite;
    public UISprite mGunSprite;

    void Awake()
    {
        mcurrentindex = 1;
        ILockEvent = 0;
        IThermalEvent = 0;
        IShowText = 0;
        IDangerEvent = 0;
        IShowThermalEvent = 0;
    }

	void Start ()
    {
        CloseLabel();
        int id = 999;
        DB_Plane plane = UIShopData.GetPlaneById(id);
        // Used later to find the player object under MoveParent/WW2.
        mPlaneName = plane.PlaneName;

        mContineButton.SetActive(false);
        // Tint for the button a hint points at; handlers set the sprite back to white once it is
        // pressed.
        mColorEnvent = new Color(0.011764706f, 1, 1, 1);
        Init();
	}

    string mPlaneName = " ";
    int ILockEvent;
    int IThermalEvent;
    int IDangerEvent;
    int IShowThermalEvent;
    EnemyAi mEnemyAi;
    Transform mEnemyTran;
    GameObject mPlayer;
    int IShowText;
    public GameObject mContineButton;
    ButtomControl mThermalcontrol;

    Color mColorEnvent;
    public RectTransform mTextImage;
    Image mImage;
    float mLastEventTime;
	void Update ()
    {
        // The danger hint has no button. Once it shows, the first frame where IsPlaneEffect
        // returns true finishes the tutorial; mPlayerMove is set by then, because IDangerEvent can
        // reach 1 only after FixedUpdate has found the enemy.
        if (IDangerEvent == 1 && mPlayerMove.IsPlaneEffect())
        {
            Danger();
        }
	}

    void FixedUpdate()
    {
        // Until an enemy is found, each fixed step looks for the first child of "enemy". Once one
        // exists, it caches that child's EnemyAi, the player object, the Move component and the
        // thermal button control.
        if (!mEnemyAi)
        {
            if (GameObject.Find("enemy").transform.childCount > 0)
            {
                mEnemyTran = GameObject.Find("enemy").transform.GetChild(0);
                if(mEnemyTran)
                {
                    mEnemyAi = mEnemyTran.GetComponent<EnemyAi>();
                    mEnemyAi.SetEnemy(99999f, 1, 30, 5, 100);
                }
                if (mPlayer == null)
                {
                    mPlayer = GameObject.Find("MoveParent/WW2/" + mPlaneName);
                }
                mPlayerMove = GameObject.Find("MoveParent").GetComponent<Move>();
                if(!mThermalcontrol)
                {
                    mThermalcontrol = GameObject.Find("UI Root/Camera/UI/UIPlayWindow/fire/Thermalmissile").GetComponent<ButtomControl>();
                }
                
            }

        }
        else
        {
            // Combat hints start only after step 12. Each check also waits for two seconds of
            // scaled time since mLastEventTime, and every hint resets that time, so two hints
            // never appear in the same fixed step.
            if (mcurrentindex > 11)
            {
                if (Time.time - mLastEventTime > 2) CheckLockEnemy();

                if (Time.time - mLastEventTime > 2) CheckThermalMissile();
                
              
                    // Shows the thermal hint once, when any non-null missile listed for this enemy
                    // reports m_OnVisible on its CheckVisible component.
                    if (Time.time - mLastEventTime > 2 && IShowText == 0 && EnemyAi.mEnemyThermissile.ContainsKey(mEnemyTran.gameObject) && EnemyAi.mEnemyThermissile[mEnemyTran.gameObject].Count > 0)
                    {
                        foreach (GameObject obj in EnemyAi.mEnemyThermissile[mEnemyTran.gameObject])
                        {
                            if (obj != null && obj.GetComponent<CheckVisible>().m_OnVisible == true)
                            {
                                ShowTextThermal();
                                break;
                            }
                        }

                    }
                

                // The danger check opens only after the thermal hint has been answered, which sets
                // IThermalEvent to 2.
                if (IThermalEvent >= 2)
                {
                    CheckDanger();
                }
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Skips steps 1 to 3 and schedules the first speed-up hint five seconds later.
        mcurrentindex = 4;
        Invoke("CheckAddSpeed", 5f);
    }

    public void EnemyAppear()
    {
    }

    /// <summary>
    /// 选中敌人 //官方新手教程暂时取消
    /// </summary>
    public void FindEnemy()
    {
        if (mcurrentindex == 2)
        {
            mFindSprite.color = Color.white;
            mcurrentindex++;
            Time.timeScale = 1;
            CloseLabel();
        }
    }

    public void FindRelease()
    {
        if (mcurrentindex == 3)
        {
            mcurrentindex++;
            Invoke("CheckAddSpeed", 3f);
        }
    }


    public void CheckAddSpeed()
    {
        if(mcurrentindex == 4)
        {
            mcurrentindex++;
            Time.timeScale = 0;
            ShowLabel("Click the blue button, speed up the aircraft");
            // The Image is looked up once. mTextImage is resized and moved for each hint: 70 high
            // for short hints and taller for longer ones.
            if(!mImage) mImage = mTextImage.GetComponent<Image>();
            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);

            mSpeedUpSprite.color = mColorEnvent;
        }
        
        
    }

    /// <summary>
    /// 加速
    /// </summary>
    public void AddSpeed()
    {
        // Step 5 to 6 resumes play and, two seconds later, prompts the player to cancel the
        // speed-up.
        if (mcurrentindex == 5)
        {
            mcurrentindex++;
            Time.timeScale = 1;
            Invoke("CancelAddSpeedEvent", 2f);
            CloseLabel();

            mSpeedUpSprite.color = Color.white;
        }
    }

    public void CancelAddSpeedEvent()
    {
        
        // Step 6 to 7 pauses play until CancelAddSpeed is called.
        if( mcurrentindex == 6)
        {
            Time.timeScale = 0;
            mcurrentindex++;
            ShowLabel("Click the blue button, cancel the aircraft accelerates");
            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);

            mSpeedUpSprite.color = mColorEnvent;
        }

    }

    public void CancelAddSpeed()
    {
        // Step 7 to 8 resumes play and schedules the slow-down hint.
        if (mcurrentindex == 7)
        {
            Time.timeScale = 1;
            mcurrentindex++;
            CloseLabel();
            Invoke("CheckDelSpeed", 2f);

            mSpeedUpSprite.color = Color.white;
        }
    }

    /// <summary>
    /// 红外弹
    /// </summary>
    void ShowTextThermal()
    {
        ShowLabel("The enemy fired heat to missiles,your missile will be intercepted. Click on any region to continue");
        Time.timeScale = 0;
        mEnemyAi.SetEnemy(99999f, 1, 10, 5, 1);
        IShowText++;
        // Passes 1000 to the thermal button's cooling time; Danger later passes 10.
        SetThermalMissileReload();

        mTextImage.sizeDelta = new Vector2(180, 140);
        mTextImage.localPosition = new Vector3(0, -40, 0);

        // The continue button is the only way out of this pause; it leads to CancelPause.
        mContineButton.SetActive(true);

        mLastEventTime = Time.time;
    }



    public void CancelPause()
    {
        // Acts only while the thermal hint is up, so extra presses do nothing.
        if (IShowText == 1)
        {
            IShowText++;
            Time.timeScale = 1;
           
            CloseLabel();

            mContineButton.SetActive(false); 
            mLastEventTime = Time.time;
        }
    }

    void CloseShowTextThermal()
    {
        CloseLabel();
    }




    /// <summary>
    /// 速度减
    /// </summary>
    public void CheckDelSpeed()
    {
        // Steps 8 to 11 repeat the speed pattern for the slow-down button: pause and hint, resume,
        // then after two seconds pause again.
        if (mcurrentindex == 8)
        {
            Time.timeScale = 0;
            mcurrentindex++;
            ShowLabel("Click the blue button, decelerate aircraft");

            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);
            mSlowDownSprite.color = mColorEnvent;
        }
    }

    public void DelSpeed()
    {
        if (mcurrentindex == 9)
        {
            
            Time.timeScale = 1;
            mcurrentindex++;
            CloseLabel();

            mSlowDownSprite.color = Color.white;
            Invoke("CheckCanceSlowDown", 2f);
        }
    }

    public void CheckCanceSlowDown()
    {
        if (mcurrentindex == 10)
        {
            
            Time.timeScale = 0;
            mcurrentindex++;
            ShowLabel("Click the blue button,Cancel decelerate aircraft");
            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);

            mSlowDownSprite.color = mColorEnvent;
        }
    }

    public void CancelSlowDown()
    {
        if (mcurrentindex == 11)
        {
            Time.timeScale = 1;
            mcurrentindex++;
            CloseLabel();
             
            mSlowDownSprite.color = Color.white;

            // Starts the two-second gap before the first combat hint can appear.
            mLastEventTime = Time.time;
        }
    }
    /// <summary>
    /// 检查是否有敌人锁定自己
    /// </summary>
    void CheckLockEnemy()
    {
        // Fires once, when the shared NewEnemy.mEnemyLock collection holds any entry; MissileShoot
        // answers it.
        if (ILockEvent == 0 && NewEnemy.mEnemyLock.Count > 0)
        {
            Time.timeScale = 0;
            ILockEvent++;
            ShowLabel("Click the blue button，attack the enemy has been locked");
            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);
            mMissileSprite.color = mColorEnvent;

            mLastEventTime = Time.time;
        }
    }

    //检查红外弹
    public void ThermalMissileShoot()
    {
       
        // Answers only the hint raised by CheckThermalMissile; presses at other times are ignored.
        if (IThermalEvent == 1)
        {
            Time.timeScale = 1;
            mThermalSprite.color = Color.white;
            IThermalEvent++;
            CloseLabel();

            mLastEventTime = Time.time;
        }
    }

    void SetThermalMissileReload()
    {
        mThermalcontrol.SetThermalCoolingTime(1000);
    }

    /// <summary>
    /// 检查敌人是否发射红外弹
    /// </summary>
    public void CheckThermalMissile()
    {
        // Raised once, when MoverMissile.mEnemyMissile holds any entry.
        if (IThermalEvent == 0 && MoverMissile.mEnemyMissile.Count > 0)
        {

            IThermalEvent ++;
            Time.timeScale = 0;
            
            ShowLabel("Click the blue button，hot lead down enemy missiles");
            mTextImage.sizeDelta = new Vector2(180, 70);
            mTextImage.localPosition = new Vector3(0, -12, 0);
            mThermalSprite.color = mColorEnvent;
            mLastEventTime = Time.time;
        }
    }
    
    public void MissileShoot()
    {
        if (ILockEvent == 1)
        {
            Time.timeScale = 1;
            ILockEvent++;
            CloseLabel();
            mMissileSprite.color = Color.white;
            mLastEventTime = Time.time;
        }

    }

    void InitEnemy()
    {
        if(mcurrentindex == 11)
        {
            Time.timeScale = 1;
            mcurrentindex++;
            CloseLabel();
        }
    }

    void ShowLabel(string _text)
    {
        mLabel.gameObject.SetActive(true);
        mLabel.text = _text;
    }

    void CloseLabel()
    {
        mLabel.gameObject.SetActive(false);
    }


    /// <summary>
    /// 导弹逼近提示
    /// </summary>
    void CheckDanger()
    {
        if(IDangerEvent == 0 && MoverMissile.mEnemyDangerMissile.Count > 0)
        {

            Time.timeScale = 0;
            // Also moves mcurrentindex further past 11, so the combat checks keep running.
            mcurrentindex++;
            IDangerEvent ++;
            ShowLabel("Touch the plane sliding, dodge bullets and missiles.Click on the plane sliding to continue");
            mTextImage.sizeDelta = new Vector2(180, 140);
            mTextImage.localPosition = new Vector3(0, -40, 0);
            mLastEventTime = Time.time;
        }
    }

    public void Danger()
    {
        if(IDangerEvent == 1)
        {
            
            Time.timeScale = 1;
            IDangerEvent++;
            // Restores the thermal cooling time to 10 and changes the enemy settings before the
            // closing message.
            mThermalcontrol.SetThermalCoolingTime(10);
            mEnemyAi.SetEnemy(1, 1, 30, 5, 1);

            ShowLabel("You have completed all the novice teaching, more exciting in the game!");

            mTextImage.sizeDelta = new Vector2(180, 100);
            mTextImage.localPosition = new Vector3(0, -24, 0);
            // Scaled time is running again here, so the closing label hides after two seconds of
            // play.
            Invoke("CloseLabel", 2f);
            
        }
    }
    Move mPlayerMove;
}

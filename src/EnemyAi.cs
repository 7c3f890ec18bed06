/*
 * Drives one enemy aircraft. Each physics step, a state machine picks how it steers: toward a
 * random sky waypoint, onto a lead point ahead of the player, firing a gun burst, holding its
 * heading, or climbing away from terrain. It then moves forward by m_speed. The same loop runs the
 * player's missile lock on this enemy (screen ellipse test, delayed entry in NewEnemy.mEnemyLock,
 * lock sounds), rocket salvos from pod transforms and fans of thermal rockets when a tracked
 * player missile comes near. Hits arrive through OnTriggerEnter and lower m_health. CheckDeath
 * then starts DeathEx (falling and smoking), and Death, invoked later, removes everything. Start
 * reads planeName and id, so InitMyPlane is expected to set them first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAi : MonoBehaviour {

    /// <summary>
    /// Current waypoint, taken from the children of SkyTarget. m_oldtarget holds the previous pick
    /// so that RandomTarget does not choose the same waypoint twice in a row.
    /// </summary>
    GameObject m_target = null;
    GameObject m_oldtarget = null;
    GameObject m_player;

    GameObject mTextureObj;
    GameObject mTextureObj_boss;
    GameObject mOtherThings;
    GUITexture mTextrue;
    GUITexture mTextrue_boss;
    GUIText mText;
    /// <summary>
    /// Filled once by InitTarget. RandomTarget draws from it.
    /// </summary>
    List<GameObject> m_targetList = new List<GameObject>();
    GameObject mSmoke1;
    GameObject mSmoke2;
    public WeaponLauncher Weapon;

    Vector3 mTexutePos = Vector3.zero;
    int m_maxspeed_allgame = 500;
    /// <summary>
    /// Current hit points. mTotalHeath keeps the starting value, and the ratio of the two drives
    /// the boss bar colour and width and the smoke stages in CheckDeath.
    /// </summary>
    float m_health;
    float mTotalHeath;
    /// <summary>
    /// Distance moved along local forward by each Translate in Move, once per physics step.
    /// InitMyPlane sets it to plane speed / 100.
    /// </summary>
    public float m_speed;
    /// <summary>
    /// Used two ways. In the steering methods it is divided by the remaining angle to form a Lerp
    /// factor. In RightFly, UpFly, DownFly and CheckUDFly it is a number of degrees per step.
    /// </summary>
    float m_rotationspeed = 3.0f;
    float m_damage;
    public float m_reload;
    /// <summary>
    /// Player bullets and rockets already counted. A projectile that enters the trigger again deals
    /// no second hit.
    /// </summary>
    List<GameObject> mBeAttackedObj = new List<GameObject>();
    float m_maxspeed;
    float m_initspeed;
    int m_maxheight;
    float m_maxspeedtime;
    int m_maxbullet;

    /// <summary>
    /// 自动飞行
    /// </summary>
    #region 
    FlightOnHit mPlayerOnHit;
    public enum PlaneState
    {
        IdleFly,
        Escape,
        TracePlayer,
        Elude,//转身飞行
        Correct,//飞正
        Attacking,
        FreezeDirection//丢失目标
    }

    /// <summary>
    /// Escape direction relative to the player's axes: 1 is the player's right, 2 left, 3 down and
    /// 4 up. Random.Range(1, 5) on ints yields 1 to 4.
    /// </summary>
    int LockDirectionEscape = 1;
    /// <summary>
    /// Dodge axis for EludeFly: 0 means not yet chosen, 1 means sideways, 2 means vertical.
    /// </summary>
    int LockDirectionBarrier;
    /// <summary>
    /// Time the current terrain dodge started or was last renewed. The Elude states measure their
    /// phases from it.
    /// </summary>
    float EludeTime;
    float mLockDirectionTime;
    float mTracePlayerTotalTime = 30;
    /// <summary>
    /// Straight-line distance to the player. It is refreshed by UpdateTexturePos on its 0.02 s
    /// repeat, not by FixedUpdate, so it can lag one step behind.
    /// </summary>
    float mDistancePlayer;
    float mAttackTime;
    float mLastAttackTime;
    /// <summary>
    /// Target heading for evasive turns. It is rebuilt from the player's current axes whenever an
    /// escape direction is applied.
    /// </summary>
    Vector3 mOldDirection = Vector3.zero;
    float mLockDirectionTimeInterval = 8;

    Texture mFar;
    Texture mNear;
    GameObject mArrowObj;
    GameObject ArrowParent;

    float mMaxHeight = 800;
    float mMinHeight = 100;
    /// <summary>
    /// Range limits shared with the rest of the game. Firing, collision dodging and the collider
    /// radius are all scaled from the shoot distance.
    /// </summary>
    float mShootDistance = ConstantData.mBulletShootDistance;
    float mTraceDistance = ConstantData.mTraceDistance;
    float mEspaceDirectionInterval = 3;//闪避的时候，闪避转向的时间间隔

    Move mPlayerMove;
    float mTracePlayerTime;
    /// <summary>
    /// Read by Move every physics step to choose the steering routine. Many methods write it, and
    /// the last write in a step wins.
    /// </summary>
    public PlaneState mCurrentPlaneState = PlaneState.IdleFly;
    bool IsDeath = false;
    float mEspaceCurrentDirectionTime;
    /// <summary>
    /// Set while a near head-on or tail chase is being dodged in AvoidCollision, and cleared as
    /// soon as the geometry no longer calls for it.
    /// </summary>
    bool bEspaceDircetionStart = false;

    /// <summary>
    /// Debounce for ramming the player. It stays true for 1 s after a contact so that one overlap
    /// counts once.
    /// </summary>
    bool bStartCollision = false;//开始和主角碰撞

    CapsuleCollider mCapsuleCollider;
    #endregion

    //UIArrow
    #region
    float ma_multiple = 0.9f;
    float mb_multiple = 0.9f;
    float ma;
    float mb;
    float mk;
    UITexture UItexture;
    #endregion
    /// <summary>
    /// Shots fired in the current burst. FireOne wraps it back to 0 at mShootTotal.
    /// </summary>
    int mCurrentShoot;//是否射击
    GameObject mFlag;
    /// <summary>
    /// 武器管理
    /// </summary>
    #region 
    bool bEnbleAttack;
    float mWeaponsStartCoolingTime;
    float mShootRate = 0.1f;//发射频率时间
    int mShootTotal = 1;//总的发射数目
    /// <summary>
    /// True for mAttactDuration seconds after Fire. While it is set, the cooling check is skipped
    /// and no new burst can start.
    /// </summary>
    bool bStartAttack;//开始发射
    float mStartAttackTime;
    float WeaponsCoolingTotalTime = 5;
    float mAttactDuration = 2;
    float mStartTrackTime;
    float mCurrentFireTime;
    #endregion

    /// <summary>
    /// 规避障碍
    /// </summary>
    #region 
    GameObject CheckForwardObj;
    /// <summary>
    /// Length of the forward raycast in CheckBarrier. A hit tagged Scene within it starts a climb.
    /// </summary>
    float mCheckForwardDistance = 800;
    bool bNeedAviod;
    /// <summary>
    /// How long an avoid turn requested through NeedAvoid lasts before CheckAvoidTime clears it.
    /// </summary>
    float mNeedAviodTotalTime = 5;
    float mNeedAvoidCurrentTime;
    #endregion

    /// <summary>
    /// 冻结方向
    /// </summary>
    #region 
    bool bFreezeDirection;
    /// <summary>
    /// After a burst, the plane keeps its heading for this many seconds before it returns to
    /// IdleFly.
    /// </summary>
    float mFreezeDirectionTotalTime = 8;
    float mFreezeDirectionCurrentTime;
    #endregion

    /// <summary>
    /// 周期性锁定方向
    /// </summary>
    #region 
    float mTrackLockDirectionInterval = 10;
    float mTrackLockDirectionTotalTime = 0.5f;
    float mTrackStartLockDirectionTime;
    float mTrackStartTime;
    bool bTrackLockDirection;
    #endregion
    GameObject mCheckAttackObj;
    bool bDeathEffect1 = false;
    bool bDeathEffect2 =false;
    int id;
    float mSimpleUpFlyTotalTime = 1.0f;

    /// <summary>
    /// Setup order matters. InitEnemy and LoadTexture need planeName and id, InitCheckForwardObj
    /// and the boss widgets need mOtherThings, and the lock delay must be read before LoadTexture
    /// passes it to the marker.
    /// </summary>
    void Start()
    {
        // Starting one reload in the past makes the first thermal check pass. At Time.time 0 with
        // a reload of 4, 0 - (-4) = 4, which is not less than 4.
        mLastThermalReload = -mThermalReload;
        // Registers this enemy's thermal rocket list in the static table shared by all enemies.
        if (!mEnemyThermissile.ContainsKey(this.gameObject))
        {
            mEnemyThermissile.Add(this.gameObject, mThermalMissileList);
        }

        InitAB();
        bPlayerDeath = false;
        mCurrentPaoIndex = 0;
        mCurrentPaoShootNum = 0;
        mPaoBaseCount = 0;
        bInEye = false;
        bPrepareLock = false;
        // Scale factor for GUITexture pixel sizes against a 384-pixel-high layout. A 768-pixel
        // screen gives 2, so the boss bar becomes 64 × 12 pixels.
        UIRate = Screen.height/384.0f;
        bDeathEffect1 = false;
        bDeathEffect2 = false;
        InitTarget();
        mFlag = transform.FindChild("KGFMapIcon_enemy").gameObject;
        InitUIArrow();
        int currentPlane = 0;
        // The Wizard level always uses plane 999. Other levels use the player's chosen plane,
        // whose LockTime becomes the extra lock delay.
        if (Application.loadedLevelName == "Wizard")
        {
            currentPlane = 999;
            bWizard = true;
        }
        else
        {
            currentPlane = PlayerPrefs.GetInt("BattleShip");
            bWizard = false;
        }
        DB_Plane plane=UIShopData.GetPlaneById(currentPlane);
        mDelayLockTime = plane.LockTime;
        mLastReloadMissileTime = Time.time;
        m_player = GameObject.Find("MoveParent/WW2");
        mplayerTarge = GameObject.Find("MoveParent/WW2/"+plane.PlaneName);
        // Without the player object the enemy marks itself dead and destroys itself before any
        // further setup.
        if (m_player == null)
        {
            IsDeath = true;
            Destroy(this.gameObject);
            return;
        }
        if (m_player != null)
        {
            mPlayerMove = m_player.transform.parent.GetComponent<Move>();
        }
        if (!mPlayerOnHit)
        {
            mPlayerOnHit = mPlayerMove.m_FlightOnHit;
        }
        // Player speed on the same per-step scale as m_speed, used to place the lead point when
        // aiming.
        mPlayerSpeed = mPlayerMove.m_speed/100.0f;
        mOtherThings = GameObject.Find("Other");
        RandomTarget();
        LoadTexture();
        // Starts the 0.02 s refresh of mDistancePlayer and the screen positions. Lock checks,
        // attack ranges and UI placement all read these values.
        InvokeRepeating("UpdateTexturePos", 0.01f, 0.02f);
        mCurrentPlaneState = PlaneState.IdleFly;
        LockDirectionEscape = 1;
        // The escape direction starts random, from 1 to 4.
        LockDirectionEscape = Random.Range(1, 5);
        InitCheckForwardObj();
        InitCheckAttackObj();
        InitEnemy();
        mPlayWindow = GameObject.Find("UI Root/Camera/UI/UIPlayWindow").GetComponent<UIPlayWindow>();
        // Each enemy starts in the invisible list. OnBecameVisible moves it across when a camera
        // first renders it.
        NewEnemy.mEnemyListInvisible.Add(this.gameObject);
        // Delays the first rocket salvo. FixedUpdate fires when Time.time - LastRocketAttackTime
        // exceeds mMissileReload, so spawning at 0 with an offset of 10 and a reload of 8 allows
        // the first salvo after 18 s.
        LastRocketAttackTime = Time.time + Random.Range(5f, 15f);
        if (bWizard)
        {
            GameObject.Find("Wizard").GetComponent<WizardSenceManager>().EnemyAppear();
        }
    }
    /// <summary>
    /// Builds the lock ellipse centred on the screen. On a 1000-pixel-wide screen A = 375 and B =
    /// 325, the focal distance C = √(140625 - 105625) ≈ 187, and the foci sit near x = 313 and x =
    /// 687.
    /// </summary>
    void InitAB()
    {
        mAttackA=Screen.width*0.75f*0.5f;
        mAttackB=Screen.width*0.65f*0.5f;
        
        mAttackC = Mathf.Sqrt(mAttackA*mAttackA - mAttackB * mAttackB);
        mAttackF1 = Screen.width/2.0f - mAttackC;
        mAttackF2 = Screen.width/2.0f + mAttackC;
        mVector2F1 = new Vector2(mAttackF1, Screen.height/2.0f);
        mVector2F2 = new Vector2(mAttackF2, Screen.height/2.0f);
    }
    #region BossBlood
    GameObject mBossBlood;
    GUITexture mBossBloodTexture;
    Texture mRedBlood;
    Texture mYellowBlood;
    Texture mGreenBlood;
    float mBossBloodTotalWidth;
    /// <summary>
    /// Creates the boss health bar as a GUITexture. With a zero scale, pixelInset alone sets its
    /// size. It starts green and hidden, and UpdateTexturePos shows it while the boss is on screen.
    /// </summary>
    void InitBossBlood()
    {
        mBossBlood = new GameObject();
        mBossBlood.name = "BossBlood";
        mBossBlood.transform.parent = mOtherThings.transform;
        mBossBloodTexture = mBossBlood.AddComponent<GUITexture>();
        mBossBlood.transform.localScale = new Vector3(0, 0, 1);
        mRedBlood = AssetManager.InstantiateObject("Textures/hp_r") as Texture;
        mGreenBlood = AssetManager.InstantiateObject("Textures/hp_g") as Texture;
        mYellowBlood = AssetManager.InstantiateObject("Textures/hp_y") as Texture;
        mBossBloodTexture.texture = mGreenBlood;
        mBossBloodTexture.pixelInset = new Rect(-16 * UIRate, -3 * UIRate, 32 * UIRate, 6 * UIRate);
        mBossBloodTotalWidth = mBossBloodTexture.pixelInset.width;
        mBossBlood.SetActive(false);
    }
    /// <summary>
    /// Switches to yellow below 60% health and to red below 30%. The bar width shrinks with the
    /// ratio, so at 50% with UIRate 2 the bar is 32 of 64 pixels wide.
    /// </summary>
    void UpdateBossBlood()
    {
        float per = m_health/mTotalHeath;
        if (per < 0.6f && per >= 0.3f)
        {
            mBossBloodTexture.texture = mYellowBlood;
        }
        else if (per < 0.3f)
        {
            mBossBloodTexture.texture = mRedBlood;
        }
        mBossBloodTexture.pixelInset = new Rect(-16 * UIRate, -3 * UIRate, 32 * UIRate*per, 6 * UIRate);
    }
    /// <summary>
    /// Builds a trigger capsule that reaches from the plane to 800 units ahead along local z
    /// (direction 2), with radius 17. The gravity-free Rigidbody lets it raise trigger events, and
    /// CheckForwardAttack is handed this enemy. The capsule sits under Other, so
    /// UpdateCheckForwardAttackObj copies the plane's pose onto it each step.
    /// </summary>
    void InitCheckAttackObj()
    {
        mCheckAttackObj = new GameObject();
        mCheckAttackObj.name = "CheckAttack";
        mCheckAttackObj.transform.parent = mOtherThings.transform;
        mCheckAttackObj.transform.localScale = Vector3.one;
        mCheckAttackObj.transform.localEulerAngles = Vector3.zero;
        mCheckAttackObj.transform.localPosition = Vector3.zero;
        Rigidbody rig = mCheckAttackObj.AddComponent<Rigidbody>();
        rig.useGravity = false;
        CheckForwardAttack checkforward = mCheckAttackObj.AddComponent<CheckForwardAttack>();
        checkforward.mEnemyAi = this;
        CapsuleCollider mCapsu = mCheckAttackObj.AddComponent<CapsuleCollider>();
        mCapsu.isTrigger = true;
        mCapsu.center = new Vector3(0, 0, 400);
        mCapsu.radius = 17;
        mCapsu.height = 800;
        mCapsu.direction =2;

    }
    #endregion
    #region Init
    /// <summary>
    /// Builds a second, shorter probe: a trigger reaching 400 units ahead with radius 32. The
    /// CheckForward component on it gets this enemy, and UpdateCheckForwardObj keeps it aligned
    /// each step.
    /// </summary>
    void InitCheckForwardObj()
    {
        CheckForwardObj = new GameObject();
        CheckForwardObj.name = "checkforward";
        Rigidbody rig = CheckForwardObj.AddComponent<Rigidbody>();
        rig.useGravity = false;
        CheckForward checkforward = CheckForwardObj.AddComponent<CheckForward>();
        checkforward._enemy_ai = this;
        CapsuleCollider mCapsu = CheckForwardObj.AddComponent<CapsuleCollider>();
        mCapsu.isTrigger = true;
        mCapsu.center = new Vector3(0, 0, 200);
        mCapsu.radius = 32;
        mCapsu.height = 400;
        mCapsu.direction =2;

        CheckForwardObj.transform.parent = mOtherThings.transform;
        CheckForwardObj.transform.position = transform.position;
    }
    void UpdateCheckForwardAttackObj()
    {
        if(mCheckAttackObj!=null)
        {
            mCheckAttackObj.transform.position = this.transform.position;
            mCheckAttackObj.transform.rotation = this.transform.rotation;
        }
    }
    void UpdateCheckForwardObj()
    {
        if (CheckForwardObj != null)
        {
            CheckForwardObj.transform.position = transform.position;
            CheckForwardObj.transform.rotation = transform.rotation;
        }
    }
    /// <summary>
    /// Collects gun points named planeName/Z1, Z2 and so on, then rocket pods P1, P2 and so on.
    /// Each scan stops at the first missing index, so if Z1, Z2 and Z4 exist, only Z1 and Z2 are
    /// used. SingleMissileShoot also calls this to rebuild both lists after clearing them.
    /// </summary>
    void InitEnemy()
    {
        int index = 1;
        while (true)
        {
            Transform child = transform.FindChild(planeName +"/Z"+index);
            if (child == null)
            {
                break;
            }
            mZiDanPos.Add(child.gameObject);
            index++;
        }
        index = 1;
        while (true)
        {
            Transform child = transform.FindChild(planeName + "/P" + index);
            if (child == null)
            {
                break;
            }
            mPao.Add(child);
            index ++;
        }
        mPaoBaseCount = mPao.Count;
    }
    #endregion
    /// <summary>
    /// A salvo starts only between 300 and 4000 units from the player, and outside the Wizard level
    /// only when the player is ahead of the nose (positive local z). Resetting LastRocketAttackTime
    /// restarts the reload. When the range test fails, FixedUpdate calls again on the next step.
    /// </summary>
    void MissileShoot()
    {
        if (Application.loadedLevelName == "Wizard")
        {
            if (mDistancePlayer < 4000 && mDistancePlayer > 300)
            {
                LastRocketAttackTime = Time.time;
                mCurrentPaoShootNum = 0;
                InvokeRepeating("SingleMissileShoot", Time.fixedDeltaTime, Time.fixedDeltaTime);
            }
        }
        else
        {
            if (mDistancePlayer < 4000 && mDistancePlayer > 300)
            {
                if (transform.InverseTransformPoint(m_player.transform.position).z > 0 )
                {
                    LastRocketAttackTime = Time.time;
                    mCurrentPaoShootNum = 0;
                    InvokeRepeating("SingleMissileShoot", Time.fixedDeltaTime, Time.fixedDeltaTime);
                }
            }
        }
        
        
    }
    /// <summary>
    /// Fires one rocket per physics step, cycling through the pods. Counting from 0 and stopping
    /// only when the count exceeds mMissileNum gives mMissileNum + 1 rockets: with 3, rockets go
    /// out at counts 0, 1, 2 and 3.
    /// </summary>
    void SingleMissileShoot()
    {
        if (m_player == null)
        {
            CancelInvoke("SingleMissileShoot");
            return;
        }
        // Ends the salvo once the count passes mMissileNum. The player null check above also stops
        // the repeat if the player is gone.
        if (mCurrentPaoShootNum > mMissileNum)
        {
            CancelInvoke("SingleMissileShoot");
            return;
        }
        if (mCurrentPaoIndex >= mPaoBaseCount)
        {
            mCurrentPaoIndex = 0;
        }
        
        // If a pod transform was destroyed, or there is none, both point lists are rebuilt from
        // the model before use. The rebuilt list can be shorter, so the salvo goes on from the
        // first pod, and it ends if no pod is left.
        if (mPaoBaseCount == 0 || mPao[mCurrentPaoIndex] == null)
        {
            mPao.Clear();
            mZiDanPos.Clear();
            InitEnemy();
            mCurrentPaoIndex = 0;
            if (mPaoBaseCount == 0)
            {
                CancelInvoke("SingleMissileShoot");
                return;
            }
        }
        // Each rocket starts 2 units ahead of its pod along the pod's forward axis and deals five
        // times the gun damage.
        GameObject go = AssetManager.Instantiate("Prefab/Player/BulletRocket");
        go.transform.position = mPao[mCurrentPaoIndex].position + mPao[mCurrentPaoIndex].forward*2.0f;
        go.transform.rotation = mPao[mCurrentPaoIndex].transform.rotation;
        go.GetComponent<Damage>().Damage = m_damage*5.0f;
        mCurrentPaoIndex++;
        mCurrentPaoShootNum++;
        go.name = "EnemyRocket";
        // The rocket homes on the player's model unless the player's IsPlaneEffect reports true,
        // in which case it is launched with no target.
        if (mplayerTarge != null)
        {
            if(mPlayerOnHit.mPlayerMove.IsPlaneEffect())
                go.GetComponent<MoverMissile>().Attack(null,false);
            else
                go.GetComponent<MoverMissile>().Attack(mplayerTarge, false);
        }
    }
    /// <summary>
    /// Fires one bullet from gun point currentOuter, then moves round-robin to the next one. The
    /// bullet flies along the plane's forward plus a vertical jitter of up to ±0.05.
    /// </summary>
    void EnemyShoot()
    {
        float range = 5;
        Vector3 mOffset = new Vector3(Random.Range(-range, range), Random.Range(-range, range),
        Random.Range(-range, range)) / 100;//方向偏移量
        mOffset = new Vector3(0, Random.Range(-range, range), 0) / 100;
        Vector3 forward = transform.forward + mOffset;
        if (mZiDanPos.Count == 0) return;
        // An index that has run past the list resets to 0, and no bullet is fired on this call.
        if (currentOuter >= mZiDanPos.Count)
        {
            currentOuter = 0;
            return;
        }
        if(mZiDanPos[currentOuter]==null)
        {
            return;
        }
        GameObject go = AssetManager.Instantiate("AirStrike/Prefabs/Weapons/bullet_normal_enemy");
        go.transform.rotation = mZiDanPos[currentOuter].transform.rotation;
        go.transform.position = mZiDanPos[currentOuter].transform.position;
        forward = transform.forward + mOffset;
        go.transform.forward = forward;

        go.name = "bullet_normal_enemy";
        go.GetComponent<Damage>().Damage = m_damage;
        // Muzzle effects are created once per gun index and cached in mZidan1 and mZidan2. Later
        // shots only reactivate the cached flash.
        if (!mZidan1.ContainsKey(currentOuter))
        {
            GameObject muzzle = AssetManager.Instantiate("AirStrike/Prefabs/Effects/GunMuzzle");
            muzzle.transform.parent = mZiDanPos[currentOuter].transform;
            muzzle.transform.localPosition = Vector3.zero;
            mZidan1.Add(currentOuter, muzzle);
            muzzle.SetActive(true);
        }
        else
        {
            mZidan1[currentOuter].SetActive(true);
        }
        if (!mZidan2.ContainsKey(currentOuter))
        {
            GameObject zidan2 = AssetManager.Instantiate("Prefab/Player/WFXM_FIRE");
            zidan2.transform.parent = mZiDanPos[currentOuter].transform;
            zidan2.transform.localPosition = new Vector3(0.48f, 0, 1.177f);
            zidan2.transform.localEulerAngles = new Vector3(0, -90, 0);
            mZidan2.Add(currentOuter, zidan2);
            zidan2.SetActive(true);
        }


        currentOuter++;
        if (currentOuter >= mZiDanPos.Count)
        {
            currentOuter = 0;
        }
        AudioManager.Instance.PlayEffects(this.gameObject, "enemyzidan",0.2f);
    }
    /// <summary>
    /// Every child of SkyTarget becomes a waypoint. The object is looked up by name, so it must
    /// exist in the scene.
    /// </summary>
    void InitTarget()
    {
        GameObject targetone=GameObject.Find("SkyTarget");
        int cout = targetone.transform.childCount;
        for (int i = 0; i < cout; i++ )
        {
            Transform child=targetone.transform.GetChild(i);
            m_targetList.Add(child.gameObject);
        }
    }
    void InitUIArrow()
    {
        ma = UICamera.mainCamera.pixelWidth * ma_multiple;
        mb = UICamera.mainCamera.pixelHeight * mb_multiple;
        ArrowParent = GameObject.Find("UI Root/Camera/UI/UIPlayWindow/Arrow");
    }
    float mPlayerSpeed = 1f;
    List<GameObject> mZiDanPos = new List<GameObject>();
    Dictionary<int, GameObject> mZidan1 = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> mZidan2 = new Dictionary<int, GameObject>();
    List<Transform> mPao = new List<Transform>();
    /// <summary>
    /// Sets stats from the plane record and the AI parameters. Health and damage are multiplied by
    /// the level bonus: armor 1000 with a 1.2 health bonus and a level factor of 1.5 gives 1800 hit
    /// points. A speed of 300 becomes 3 units per step, and a RotationSpeed of 600 becomes 1.
    /// </summary>
    public void InitMyPlane(DB_Plane _plane, float HealthAddition, float AttackAddition,int _BulletNum,float _BulletRate,PlaneAIParameter planeAI)
    {
        float addition = UILevelData.GetLevelAddition(EnemyData.Level);
        planeName = _plane.PlaneName;
        id = _plane.PlaneId;
        m_health = _plane.Armor * HealthAddition*addition;
        mTotalHeath = m_health;
        m_speed = _plane.Speed / 100.0f;
        m_initspeed = _plane.Speed;
        m_damage = _plane.Damage * AttackAddition*addition;
        m_reload = _plane.Reload;
        m_maxspeed = _plane.MaxSpeed;
        m_maxheight = _plane.MaxHeight;
        m_maxspeedtime = _plane.MaxSpeedTime;
        m_maxbullet = _plane.MaxBullet;
        m_rotationspeed = _plane.RotationSpeed / 600.0f;
        mShootTotal = _BulletNum;
        mShootRate = _BulletRate;
        WeaponsCoolingTotalTime = planeAI.WeaponsCoolingTotalTime;
        mAttactDuration = planeAI.mAttactDuration;
        mFreezeDirectionTotalTime = planeAI.mFreezeDirectionTotalTime;
        mTrackLockDirectionInterval = planeAI.mTrackLockDirectionInterval;
        mTrackLockDirectionTotalTime = planeAI.mTrackLockDirectionTotalTime;
        mMissileReload = planeAI.MissileReload;
        mMissileNum = planeAI.MissileNum;
        mThermalMissileNum = planeAI.ThermalMissileNum;
        mThermalEmissionProbalility = planeAI.ThermalEmissionProbability;
        mThermalReload = planeAI.ThermalReload;
    }

    /// <summary>
    /// A dead plane only spirals down. A live one steers and moves first; CheckWeaponsCooling,
    /// AvoidCollision and CheckBarrier then run, after the state routine has already set the
    /// rotation for this step. The probe objects are aligned to the final pose afterward.
    /// </summary>
    void FixedUpdate()
    {
        if (IsDeath)
        {
            DeathMove();
            return;
        }
        Move();
        CheckWeaponsCooling();
        AvoidCollision();
        CheckBarrier();
        ShowDirection();
        UpdateCheckForwardObj();
        CheckAvoidTime();
        UpdateCheckForwardAttackObj();
        // If the player's hit handler has not been found yet, this step only looks it up again,
        // and lock and rocket logic wait for the next step.
        if (!mPlayerOnHit)
        {
            mPlayerOnHit =GameObject.Find("MoveParent").GetComponent<Move>().m_FlightOnHit;
        }
        else
        {
            // When the player dies, the lock is cancelled once, and from then on lock checks and
            // rockets stop.
            if (mPlayerOnHit.m_dead&&!bplayerdeath)
            {
                bplayerdeath = true;
                CanclePrepareLock();
            }
            if(!bplayerdeath)
            {
                CheckLock();
                if (Time.time - LastRocketAttackTime > mMissileReload && LastRocketAttackTime > 0)
                {
                    MissileShoot();
                }
            }
        }
        // Runs even after the player dies, so thermal rockets still answer tracked player
        // missiles.
        CheckThermalMissileShoot();
    }

    /// <summary>
    /// Moves the lock marker every rendered frame while the enemy is visible. Its position comes
    /// from the latest UpdateTexturePos.
    /// </summary>
    void Update()
    {
        if (IsDeath)
        {
            return;
        }
        if (bInEye)
        {
            mlockeffect.UpdatePos(mShowScreenPos, mDistancePlayer);
        }
    }

    /// <summary>
    /// Keeps the heading from the end of a burst and turns only for avoid requests. After
    /// mFreezeDirectionTotalTime (8 s is 400 steps at 0.02 s) the plane returns to IdleFly.
    /// </summary>
    void FreezeDirectionFly()
    {
        if (bNeedAviod)
        {
            AvoidFly();
        }
        mFreezeDirectionCurrentTime += Time.fixedDeltaTime;
        if (mFreezeDirectionCurrentTime >= mFreezeDirectionTotalTime)
        {
            mFreezeDirectionCurrentTime = 0;
            mCurrentPlaneState = PlaneState.IdleFly;
        }
    }

    /// <summary>
    /// Starts a timed avoid turn toward one of the player's four axes. bNeedAviod makes IdleFly,
    /// TracePlayer, Attacking and FreezeDirectionFly call AvoidFly until CheckAvoidTime clears it
    /// after mNeedAviodTotalTime.
    /// </summary>
    public void NeedAvoid()
    {
        if (m_player == null)
        {
            return;
        }
        bNeedAviod = true;
        mNeedAvoidCurrentTime = 0;
        LockDirectionEscape = Random.Range(1, 5);
        switch (LockDirectionEscape)
        {
            case 1:
                mOldDirection = m_player.transform.right;
                break;
            case 2:
                mOldDirection = -m_player.transform.right;
                break;
            case 3:
                mOldDirection = -m_player.transform.up;
                break;
            case 4:
                mOldDirection = m_player.transform.up;
                break;
        }
    }

    void CheckAvoidTime()
    {
        if (bNeedAviod)
        {
            mNeedAvoidCurrentTime += Time.fixedDeltaTime;
            if (mNeedAvoidCurrentTime >= mNeedAviodTotalTime)
            {
                mNeedAvoidCurrentTime = 0;
                bNeedAviod = false;
            }
        }
    }

    /// <summary>
    /// Within shoot range, a trigger collider is created on first use and enabled, with a radius of
    /// a sixteenth of the shoot distance (1600 gives 100). Out of range it is disabled.
    /// </summary>
    private void CheckCapsuleCollider()
    {
        if (mDistancePlayer < mShootDistance)
        {
            if (mCapsuleCollider == null)
            {
                mCapsuleCollider = gameObject.AddComponent<CapsuleCollider>();
                mCapsuleCollider.isTrigger = true;
            }
            mCapsuleCollider.enabled = true;
            mCapsuleCollider.radius = (mShootDistance / 8.0f) * 0.5f;
        }
        else
        {
            if (mCapsuleCollider != null)
            {
                mCapsuleCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// When the enemy is within shoot range and near the middle of the main camera's view (both
    /// viewport axes between 0.4 and 0.6), the escape timer resets and a new escape direction is
    /// drawn. The state is not changed here.
    /// </summary>
    void CheckEscape()
    {
        if (m_player == null)
        {
            return;
        }
        if (mDistancePlayer < mShootDistance)
        {
            Vector3 mViewPos = Camera.main.WorldToViewportPoint(transform.position);
            if (mViewPos.x > 0.4f && mViewPos.x < 0.6f && mViewPos.y > 0.4 && mViewPos.y < 0.6f)
            {
                mLockDirectionTime = 0;
                LockDirectionEscape = Random.Range(1, 5);
            }
        }
    }

    //武器准备
    void CheckWeaponsCooling()
    {
        if (bStartAttack)
        {
            if (Time.time - mStartAttackTime >= mAttactDuration)
            {
                bStartAttack = false;
            }
        }
        else
        {
            if (Time.time - mLastAttackTime >= WeaponsCoolingTotalTime)
            {
                bEnbleAttack = true;
            }
            else
            {
                bEnbleAttack = false;
            }
        }
    }

    /// <summary>
    /// Turns toward mOldDirection at roughly m_rotationspeed degrees per step. The Lerp factor is
    /// the rate divided by the remaining angle, so at 40° with a rate of 1 the factor is 0.025.
    /// Under 1° it snaps. Escape directions 1 and 2 also roll the plane.
    /// </summary>
    void AvoidFly()
    {
        float mAngle = Vector3.Angle(transform.forward, mOldDirection);
        Quaternion mAvoidquaternion = Quaternion.LookRotation(mOldDirection);
        if (mAngle < 1)
        {
            transform.rotation = mAvoidquaternion;
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
        }
        if (LockDirectionEscape == 1)
        {
            RightFly();
        }
        else if (LockDirectionEscape == 2)
        {
            LeftFly();
        }
    }

    //闪避
    void Escape()
    {
        if (m_player == null)
        {
            return;
        }
        mLockDirectionTime += Time.deltaTime;
        Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
        if (viewPos.z > 0)
        {
            if (mLockDirectionTime >= mLockDirectionTimeInterval)
            {
                mLockDirectionTime = 0;
                int mCurrentDirection = LockDirectionEscape;
                // Far from the player, a new direction different from the current one is drawn.
                // Close in (under a third of shoot distance), direction 1 is replaced with a
                // vertical one, 3 or 4.
                do
                {
                    if (mDistancePlayer < mShootDistance / 3.0f)
                    {
                        if (mCurrentDirection == 1)
                        {
                            LockDirectionEscape = Random.Range(3, 5);
                            break;
                        }
                        else if (mCurrentDirection == 2)
                        {
                            LockDirectionEscape = Random.Range(3, 5);
                        }

                    }
                    else
                    {
                        LockDirectionEscape = Random.Range(1, 5);
                        if (mCurrentDirection != LockDirectionEscape)
                        {
                            break;
                        }
                    }
                } while (true);


            }
            switch (LockDirectionEscape)
            {
                case 1:
                    mOldDirection = m_player.transform.right;
                    break;
                case 2:
                    mOldDirection = -m_player.transform.right;
                    break;
                case 3:
                    mOldDirection = -m_player.transform.up;
                    break;
                case 4:
                    mOldDirection = m_player.transform.up;
                    break;
            }
            float mAngle = Vector3.Angle(transform.forward, mOldDirection);
            Quaternion mAvoidquaternion = Quaternion.LookRotation(mOldDirection);
            if (mAngle < 1)
            {
                transform.rotation = mAvoidquaternion;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
            }
            if (LockDirectionEscape == 1)
            {
                RightFly();
            }
            else if (LockDirectionEscape == 2)
            {
                LeftFly();
            }
        }
        else
        {
            mCurrentPlaneState = PlaneState.IdleFly;
        }
    }

    /// <summary>
    /// Re-reads the escape direction from the player's current axes each time
    /// mEspaceDirectionInterval elapses. The overload below does the same with a caller-given
    /// interval.
    /// </summary>
    void UpdateEsacpeDirection()
    {
        mEspaceCurrentDirectionTime += Time.fixedDeltaTime;
        if (mEspaceCurrentDirectionTime >= mEspaceDirectionInterval)
        {
            mEspaceCurrentDirectionTime = 0;
            switch (LockDirectionEscape)
            {
                case 1:
                    mOldDirection = m_player.transform.right;
                    break;
                case 2:
                    mOldDirection = -m_player.transform.right;
                    break;
                case 3:
                    mOldDirection = -m_player.transform.up;
                    break;
                case 4:
                    mOldDirection = m_player.transform.up;
                    break;
            }
        }
    }

    void UpdateEsacpeDirection(float _time)
    {
        mEspaceCurrentDirectionTime += Time.fixedDeltaTime;
        if (mEspaceCurrentDirectionTime >= _time)
        {
            mEspaceCurrentDirectionTime = 0;
            switch (LockDirectionEscape)
            {
                case 1:
                    mOldDirection = m_player.transform.right;
                    break;
                case 2:
                    mOldDirection = -m_player.transform.right;
                    break;
                case 3:
                    mOldDirection = -m_player.transform.up;
                    break;
                case 4:
                    mOldDirection = m_player.transform.up;
                    break;
            }
        }
    }

    //躲避碰撞
    void AvoidCollision()
    {
        if (m_player == null)
        {
            return;
        }
        Vector3 mViewPos = Camera.main.WorldToViewportPoint(transform.position);

        if (mDistancePlayer < mShootDistance / 3.0f * 2)
        {
            if (mViewPos.z > 0)
            {
                float mHeadOnAngle = Vector3.Angle(-transform.forward, m_player.transform.forward);
                float mSameHeadingAngle = Vector3.Angle(transform.forward, m_player.transform.forward);
                if (mHeadOnAngle < 20 || mSameHeadingAngle < 20)
                {
                    if (!bEspaceDircetionStart)
                    {
                        switch (LockDirectionEscape)
                        {
                            case 1:
                                mOldDirection = m_player.transform.right;
                                break;
                            case 2:
                                mOldDirection = -m_player.transform.right;
                                break;
                            case 3:
                                mOldDirection = -m_player.transform.up;
                                break;
                            case 4:
                                mOldDirection = m_player.transform.up;
                                break;
                        }
                    }

                    bEspaceDircetionStart = true;
                }
            }
            else
            {
                bEspaceDircetionStart = false;
            }
        }
        else
        {
            bEspaceDircetionStart = false;
        }

        // While dodging, the direction is rebuilt each step from the player's axes, so the turn
        // follows the player's current orientation.
        if (bEspaceDircetionStart)
        {
            switch (LockDirectionEscape)
            {
                case 1:
                    mOldDirection = m_player.transform.right;
                    break;
                case 2:
                    mOldDirection = -m_player.transform.right;
                    break;
                case 3:
                    mOldDirection = -m_player.transform.up;
                    break;
                case 4:
                    mOldDirection = m_player.transform.up;
                    break;
            }
            float mAngle = Vector3.Angle(transform.forward, mOldDirection);
            Quaternion mAvoidquaternion = Quaternion.LookRotation(mOldDirection);
            if (mAngle < 1)
            {
                transform.rotation = mAvoidquaternion;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
            }
        }

    }

    //跟踪
    void TracePlayer()
    {
        if (m_player == null)
        {
            mCurrentPlaneState = PlaneState.IdleFly;
            return;
        }
        if (bNeedAviod)
        {
            AvoidFly();
            return;
        }
        if (bTrackLockDirection)
        {
            IdleFly();
            return;
        }

        //瞄准提前位置
        Vector3 mAimDirection = ((m_player.transform.position + m_player.transform.forward * mDistancePlayer / ConstantData.mBulletSpeed * mPlayerSpeed) - transform.position).normalized;
        float mAngle = Vector3.Angle(transform.forward, mAimDirection);
        Vector3 mViewPos = Camera.main.WorldToViewportPoint(transform.position);
        Quaternion mAvoidquaternion = Quaternion.LookRotation(mAimDirection);
        if (mAngle < 2)
        {
            transform.rotation = mAvoidquaternion;
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
        }
    }
    /// <summary>
    /// Fires at once when the lead point is within 5° and the enemy is behind the camera, or within
    /// 2° (snapping onto it) or 10° when it is in front. All cases require shoot range, and nothing
    /// happens while a burst is active.
    /// </summary>
    void RealTimeAttack()
    {
        if (m_player == null)
        {
            return;
        }
        if (bStartAttack)
        {
            return;
        }
        Vector3 mAimDirection = ((m_player.transform.position + m_player.transform.forward * mDistancePlayer / ConstantData.mBulletSpeed * mPlayerSpeed) - transform.position).normalized;
        float mAngle = Vector3.Angle(transform.forward, mAimDirection);
        Vector3 mViewPos = Camera.main.WorldToViewportPoint(transform.position);
        if (mViewPos.z < 0)
        {
            if (mAngle < 5 && mDistancePlayer < mShootDistance)
            {
                transform.LookAt(m_player.transform.position + m_player.transform.forward * mDistancePlayer / ConstantData.mBulletSpeed * mPlayerSpeed);
                Fire();
            }
        }
        else
        {
            if (mAngle < 2 && mDistancePlayer < this.mShootDistance)
            {
                transform.LookAt(m_player.transform.position + m_player.transform.forward * mDistancePlayer / ConstantData.mBulletSpeed * mPlayerSpeed);
                Fire();
            }
            else if (mAngle < 10 && mDistancePlayer < this.mShootDistance)
            {
                Fire();
            }
        }
    }
    /// <summary>
    /// Entering trace range starts tracking and restarts the track timer used by TrackCheck, unless
    /// a burst is in progress.
    /// </summary>
    void PreAttack()
    {
        if (mDistancePlayer < mTraceDistance && mCurrentPlaneState != PlaneState.Attacking)
        {
            mCurrentPlaneState = PlaneState.TracePlayer;
            mStartTrackTime = Time.time;
        }
    }
    /// <summary>
    /// Tracking ends only beyond 1.2 times trace distance (2000 gives 2400). The gap keeps the
    /// state from flipping at the boundary.
    /// </summary>
    void CheckNoAttack()
    {
        if (mDistancePlayer > mTraceDistance * 1.2f)
        {
            mCurrentPlaneState = PlaneState.IdleFly;
        }
    }
    /// <summary>
    /// Alternates between mTrackLockDirectionInterval seconds of aiming and
    /// mTrackLockDirectionTotalTime seconds of straight flight. Each break restarts the interval
    /// when it ends.
    /// </summary>
    void TrackCheck()
    {
        if (!bTrackLockDirection)
        {
            if (Time.time - mStartTrackTime >= mTrackLockDirectionInterval)
            {
                bTrackLockDirection = true;
                mTrackStartLockDirectionTime = Time.time;
            }
        }
        else
        {
            if (Time.time - mTrackStartLockDirectionTime >= mTrackLockDirectionTotalTime)
            {
                bTrackLockDirection = false;
                mStartTrackTime = Time.time;
            }
        }
    }
    public bool bInEye = false;
    Vector3 mShowScreenPos;
    /// <summary>
    /// Unity calls this when any camera starts rendering the plane. It moves the enemy into the
    /// visible list and shows the lock marker.
    /// </summary>
    void OnBecameVisible()
    {
        bInEye = true;
        NewEnemy.mEnemyListVisible.Add(this.gameObject);
        NewEnemy.mEnemyListInvisible.Remove(this.gameObject);
        if (mTextureObj)
        {
            mlockeffect.ShowInScreen(true);
        }
    }

    /// <summary>
    /// Leaving view stops the beep, cancels any pending lock and hides the marker.
    /// </summary>
    void OnBecameInvisible()
    {
        CancelInvoke("LockEnemy");
        ClosePlayVisibleAudio();
        bInEye = false;
        CanclePrepareLock();
        NewEnemy.mEnemyListInvisible.Add(this.gameObject);
        NewEnemy.mEnemyListVisible.Remove(this.gameObject);
        if (mTextureObj)
        {
            mlockeffect.ShowInScreen(false);
        }
    }

    void PlayVisibleAudio()
    {
        // Repeats the first lock beep every 0.5 s while the target is on screen and not yet
        // locked. A beep already repeating is stopped first, so only one plays.
        ClosePlayVisibleAudio();
        InvokeRepeating("Lock1Audio", Time.fixedDeltaTime, 0.5f);
    }
    void ClosePlayVisibleAudio()
    {
        CancelInvoke("Lock1Audio");
    }

    /// <summary>
    /// When the lock completes, the repeating beep stops and long lock sounds play on the marker
    /// and its first child. CloseLockAudio stops both.
    /// </summary>
    void LockAudio()
    {
        ClosePlayVisibleAudio();
        if (mTextureObj)
        {
            AudioManager.Instance.PlaylongEffectByObject(mTextureObj, "lockit01");
            AudioManager.Instance.PlaylongEffectByObject(mTextureObj.transform.GetChild(0).gameObject, "lockit02");
        }
    }
    void CloseLockAudio()
    {
        if (mTextureObj)
        {
            AudioManager.Instance.StopOneEffect(mTextureObj);
            AudioManager.Instance.StopOneEffect(mTextureObj.transform.GetChild(0).gameObject);
        }
    }

    void Lock1Audio()
    {
        AudioManager.Instance.PlayEffects(this.gameObject, "lockit01");
    }

    /// <summary>
    /// Invoked after the lock delay. The Contains check keeps the enemy in the shared list once and
    /// plays the lock sound only on first entry.
    /// </summary>
    void AddLockEnemy()
    {
        if (!NewEnemy.mEnemyLock.Contains(this.gameObject))
        {
            NewEnemy.mEnemyLock.Add(this.gameObject);
            LockAudio();
        }
    }
    /// <summary>
    /// Lock rules: visible, between the rocket lock minimum and maximum distance, and inside the
    /// screen ellipse. Meeting all three starts the lock; failing any one cancels it, whether the
    /// lock is pending or complete.
    /// </summary>
    void CheckLock()
    {
        if (bInEye)
        {
            if (!bPrepareLock)
            {
                if (mDistancePlayer < ConstantData.mRocketLockMaxDistance && mDistancePlayer > ConstantData.mRocketLockMinDistance)
                {
                    if (CheckWithinEllipse())
                    {
                        StartLockEnemy();
                    }
                    else
                    {
                        CanclePrepareLock();
                    }
                }
                else
                {
                    CanclePrepareLock();
                }
            }
            else
            {
                if (!CheckWithinEllipse() || mDistancePlayer > ConstantData.mRocketLockMaxDistance || mDistancePlayer < ConstantData.mRocketLockMinDistance)
                {
                    CanclePrepareLock();
                }
            }
        }
    }
    /// <summary>
    /// Does nothing unless a lock is pending or done. Otherwise it resets the marker, cancels the
    /// delayed add, stops the lock sounds and takes the enemy out of the locked list. A
    /// still-visible target goes back to the slow beep.
    /// </summary>
    void CanclePrepareLock()
    {
        if (!bPrepareLock)
        {
            return;
        }
        if (bInEye)
        {
            PlayVisibleAudio();
        }
        bPrepareLock = false;
        if (mlockeffect)
        {
            mlockeffect.ShowChildInScreen(false);
        }
        CancelInvoke("LockEnemy");
        CancelInvoke("AddLockEnemy");
        CloseLockAudio();
        if (NewEnemy.mEnemyLock.Contains(this.gameObject))
        {
            NewEnemy.mEnemyLock.Remove(this.gameObject);
        }
    }
    /// <summary>
    /// Uses the screen position from the last UpdateTexturePos, relative to the screen centre, and
    /// tests x²/A² + y²/B² ≤ 1. On a 1000 × 600 screen, the point (700, 300) gives 200²/375² ≈ 0.28
    /// and is inside; (900, 300) gives ≈ 1.14 and is outside.
    /// </summary>
    bool CheckWithinEllipse()
    {
        Vector2 mView = mShowScreenPos;
        mView -= new Vector2(Screen.width/2.0f, Screen.height/2.0f);
        float mcheck = mView.x * mView.x / (mAttackA * mAttackA) + mView.y * mView.y / (mAttackB * mAttackB);
        if (mcheck <= 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The lock completes after 0.5 s plus the plane's LockTime, so 1 s of LockTime gives 1.5 s.
    /// Leaving the lock rules earlier cancels it through CanclePrepareLock.
    /// </summary>
    void StartLockEnemy()
    {
        if (bPrepareLock)
        {
            return;
        }
        bPrepareLock = true;
        PlayVisibleAudio();
        Invoke("AddLockEnemy", 0.5f + mDelayLockTime);
        if (mlockeffect)
        {
            mlockeffect.ShowChildInScreen(true);
        }
    }
    #region LoadTexture

    /// <summary>
    /// Pixel scale from Start. The boss icon and bar sizes are multiplied by it.
    /// </summary>
    float UIRate;
    bool IsBoss = false;
    string planeName;//file name
    int currentOuter = 0;
    AttackLockEffect mlockeffect;
    float mDelayLockTime = 1f;
    /// <summary>
    /// Creates the lock marker under the UI Canvas, and creates the Canvas first if none exists.
    /// The marker starts inactive. Only outside the Wizard level, planes with id above 26 also get
    /// a boss icon and health bar, and IsBoss is set.
    /// </summary>
    void LoadTexture()
    {
        bInEye = false;
        mTextureObj = AssetManager.Instantiate("Prefab/Player/Image");
        GameObject canvasObj = GameObject.Find("Canvas");
        if (canvasObj == null)
        {
            GameObject go = AssetManager.Instantiate("Prefab/Effects/Canvas");
            canvasObj = go;
            go.name = "Canvas";
            mTextureObj.transform.parent = canvasObj.transform;
        }
        else
        {
            mTextureObj.transform.parent = canvasObj.transform;
        }
        
        mlockeffect = mTextureObj.GetComponent<AttackLockEffect>();
        mlockeffect.SetDelay(mDelayLockTime);
        
        mTextureObj.SetActive(false);
        if(Application.loadedLevelName == "Wizard")
        {
            return;
        }
        if (id > 26)
        {
            IsBoss = true;
            mTextureObj_boss = new GameObject();
            mTextureObj_boss.transform.parent = mOtherThings.transform;
            mTextureObj_boss.transform.localScale = new Vector3(0, 0, 1);
            mTextrue_boss = mTextureObj_boss.AddComponent<GUITexture>();
            mTextrue_boss.pixelInset = new Rect(-27.75f * UIRate, -9.75f * UIRate,
                            49.5f * UIRate, 19.5f * UIRate);
            mTextrue_boss.texture = AssetManager.InstantiateObject("Textures/boss") as Texture;
            mTextureObj_boss.SetActive(false);
            InitBossBlood();
        }
    }
    /// <summary>
    /// Refreshes the distance on every call, visible or not. While visible it also stores viewport
    /// and screen positions; the viewport position places the boss icon 0.13 and the bar 0.03 above
    /// the plane. When hidden, the boss widgets are switched off.
    /// </summary>
    void UpdateTexturePos()
    {
        if(!m_player)
        {
            return;
        }
        mDistancePlayer = Vector3.Distance(transform.position, m_player.transform.position);
        if (bInEye)
        {
            mTexutePos = Camera.main.WorldToViewportPoint(transform.position);
            mShowScreenPos = Camera.main.WorldToScreenPoint(transform.position);
            if (IsBoss)
            {
                if (mTextureObj_boss)
                {
                    mTextureObj_boss.SetActive(true);
                    mTextureObj_boss.transform.position = mTexutePos + new Vector3(0.005f, 0.13f, 0);
                }
                if(mBossBlood)
                {
                    mBossBlood.SetActive(true);
                    mBossBlood.transform.position = mTexutePos + new Vector3(0, 0.03f, 0);
                    UpdateBossBlood();
                }
            }

        }
        else
        {
            if (mTextureObj_boss)
            {
                mTextureObj_boss.SetActive(false);
            }
            if (mBossBlood)
            {
                mBossBlood.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Entry point for outside triggers. A burst starts only after cooling and never over one
    /// already running.
    /// </summary>
    public void StartFire()
    {
        if (!bEnbleAttack)
        {
            return;
        }
        if (bStartAttack)
        {
            return;
        }
        Fire();
    }
    /// <summary>
    /// Opens a burst: the first bullet goes out immediately, the state becomes Attacking, and the
    /// start time begins the mAttactDuration countdown.
    /// </summary>
    void Fire()
    {
        bStartAttack = true;
        mStartAttackTime = Time.time;
        mLastAttackTime = Time.time;
        mCurrentShoot = 0;
        mCurrentPlaneState = PlaneState.Attacking;
        FireOne();
        mAttackTime = 0;
    }

    /// <summary>
    /// Closes a burst by switching to FreezeDirection with a fresh freeze timer and a new cooldown
    /// start.
    /// </summary>
    void ChangeStateIdleFly()
    {
        mCurrentPlaneState = PlaneState.FreezeDirection;
        mFreezeDirectionCurrentTime = 0;
        mAttackTime = 0;
        mLastAttackTime = Time.time;
    }

    /// <summary>
    /// Fires whenever the accumulated time reaches mShootRate; 0.1 s at 0.02 s steps is about one
    /// shot every fifth or sixth step. It keeps turning onto the lead point and, after
    /// mAttactDuration from Fire, hands over to the freeze state.
    /// </summary>
    void Attacking()
    {
        mLastAttackTime = Time.time;
        if (IsDeath)
        {
            return;
        }
        if (m_player == null)
        {
            return;
        }
        if (mCurrentPlaneState != PlaneState.Attacking)
        {
            Debug.LogError("State Error");
            mCurrentShoot = 1;
            return;
        }

        if (mCurrentFireTime >= mShootRate)
        {
            mCurrentFireTime = 0;
            FireOne();
        }
        if (bNeedAviod)
        {
            AvoidFly();
        }
        else
        {
            Vector3 mAimDirection = ((m_player.transform.position + m_player.transform.forward * mDistancePlayer / ConstantData.mBulletSpeed * mPlayerSpeed) - transform.position).normalized;
            float mAngle = Vector3.Angle(transform.forward, mAimDirection);
            Quaternion mAvoidquaternion = Quaternion.LookRotation(mAimDirection);
            if (mAngle < 2)
            {
                transform.rotation = mAvoidquaternion;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
            }
        }
        mCurrentFireTime += Time.fixedDeltaTime;
        if (Time.time - mStartAttackTime >= mAttactDuration)
        {
            ChangeStateIdleFly();
        }
    }
    /// <summary>
    /// Fires one bullet unless the player has died, and advances the shot counter, wrapping at
    /// mShootTotal.
    /// </summary>
    void FireOne()
    {
        if (IsDeath)
        {
            return;
        }
        if(m_player==null)
        {
            return;
        }
        mLastAttackTime = Time.time;
        if (mCurrentPlaneState != PlaneState.Attacking)
        {
            Debug.LogError("State Error!");
        }
        if (!bplayerdeath)
        {
            EnemyShoot();
            mCurrentShoot++;
            if (mCurrentShoot >= mShootTotal)
            {
                mCurrentShoot = 0;
            }
        }
        
    }

    /// <summary>
    /// Draws waypoints again by recursion until one differs from the last pick.
    /// </summary>
    void RandomTarget()
    {
        m_target = m_targetList[Random.Range(0, m_targetList.Count)];
        if (m_oldtarget != m_target)
        {
            m_oldtarget = m_target;
        }
        else
        {
            RandomTarget();
        }
    }
    /// <summary>
    /// Each state routine only turns the plane. The shared Translate below moves it mStep forward
    /// in every live state.
    /// </summary>
    void Move()
    {
        switch (mCurrentPlaneState)
        {
            case PlaneState.IdleFly://闲逛飞行
                IdleFly();
                PreAttack();
                CheckEscape();
                break;
            case PlaneState.Escape://躲避锁定
                Escape();
                PreAttack();
                break;
            case PlaneState.TracePlayer://追击
                TrackCheck();
                TracePlayer();
                CheckNoAttack();
                break;
            case PlaneState.Elude://躲避障碍物
                EludeFlySimple();
                break;
            case PlaneState.Attacking://攻击
                Attacking();
                break;
            case PlaneState.FreezeDirection://冻结方向
                FreezeDirectionFly();
                break;
        }
        transform.Translate(Vector3.forward * m_speed);
    }
    /// <summary>
    /// Final removal, reached through Invoke from DeathEx or directly on a terrain hit. The second
    /// explosion plays at most once, and the falling smoke is detached so it can fade after the
    /// plane object is destroyed.
    /// </summary>
    void Death()
    {
        mEnemyThermissile.Remove(this.gameObject);
        mPlayerMissile.Clear();
        if (!bDeathEffect2)
        {
            bDeathEffect2 = true;
            GameObject go = AssetManager.Instantiate("AirStrike/Prefabs/Effects/WW2jp_Dead", transform.position);
            AudioManager.Instance.PlayEffects(go, "bighole");
        }
        if (mSmoke1 == null)
        {
            Debug.Log(mSmoke1);
        }
        else
        {
            mSmoke1.transform.parent = null;
            mSmoke1.AddComponent<SmokeControl>().SetDestoy();
        }
        // NewEnemy is told once, whichever death path arrives first.
        if (!IsDeath)
        {
            IsDeath = true;
            NewEnemy.DestroyEnemy(this.gameObject);
        }
        if (mText != null)
        {
            Destroy(mText);
        }
        if (mTextureObj != null)
        {
            Destroy(mTextureObj);
        }
        if (mArrowObj != null)
        {
            Destroy(mArrowObj);
        }
        if (mFlag != null)
        {
            Destroy(mFlag);
        }
        if (CheckForwardObj != null)
        {
            Destroy(CheckForwardObj);
        }
        if (mCheckAttackObj != null)
        {
            Destroy(mCheckAttackObj);
        }
        if (mTextureObj_boss)
        {
            Destroy(mTextureObj_boss);
        }
        if (mBossBlood != null)
        {
            Destroy(mBossBlood);
        }
        Destroy(m_fadongji);
        Destroy(m_zhuihui);
        Destroy(gameObject);
    }
    GameObject m_fadongji;
    GameObject m_zhuihui;
    /// <summary>
    /// The engine and falling sounds play on fresh empty objects so Death can destroy them
    /// separately.
    /// </summary>
    void PlayFadongji()
    {
        m_fadongji = new GameObject();
        AudioManager.Instance.PlaylongEffects(m_fadongji, "planeeffect",0.3f);
    }
    void PlayZhuihui()
    {
        m_zhuihui = new GameObject();
        AudioManager.Instance.PlayEffects(m_zhuihui,"planeeffect", 0.5f);
    }
    /// <summary>
    /// Starts the fall: the nose pitches down 20 to 40°, the engine sound plays after 1 s and Death
    /// follows after 1 to 10 s. IsDeath makes FixedUpdate run only DeathMove, and stopping
    /// UpdateTexturePos freezes the distance and screen positions.
    /// </summary>
    public void DeathEx()
    {
        mEnemyThermissile.Remove(this.gameObject);
        mPlayerMissile.Clear();
        transform.eulerAngles = new Vector3(Random.Range(20f, 40f), transform.eulerAngles.y, transform.eulerAngles.z);
        Invoke("PlayFadongji", 1f);
        Invoke("Death", Random.Range(1f, 10f));
        if (!bDeathEffect1)
        {
            bDeathEffect1 = true;
            GameObject mBOOM = AssetManager.Instantiate("AirStrike/Prefabs/Effects/WW2jp_Dead", transform.position);
            AudioManager.Instance.PlayEffects(mBOOM, "enemyboom",0.3f);
        }

        // A falling smoke is added only if no smoke from CheckDeath exists yet.
        if (mSmoke1 == null)
        {
            mSmoke1 = AssetManager.Instantiate("Prefab/Player/FallingSmoke", transform.position);
            mSmoke1.transform.parent = transform;
            mSmoke1.transform.localPosition = Vector3.zero;
            mSmoke1.SetActive(true);
        }
        if(!IsDeath)
        {
            IsDeath = true;
            NewEnemy.DestroyEnemy(this.gameObject);
        }
        if(mText!=null)
        {
            Destroy(mText);
        }
        if(mTextureObj!=null)
        {
            Destroy(mTextureObj);
        }
        if(mArrowObj!=null)
        {
            Destroy(mArrowObj);
        }
        if (mFlag != null)
        {
            Destroy(mFlag);
        }
        if (CheckForwardObj != null)
        {
            Destroy(CheckForwardObj);
        }
        if (mCheckAttackObj != null)
        {
            Destroy(mCheckAttackObj);
        }
        if (mBossBlood != null)
        {
            Destroy(mBossBlood);
        }
        if (mTextureObj_boss)
        {
            Destroy(mTextureObj_boss);
        }
        CancelInvoke("UpdateTexturePos");
    }

    float m_speedadd = 0.05f;

    /// <summary>
    /// Falls faster each step and rolls 5° per step. Starting at a speed of 3, the plane moves 5.5
    /// per step after 50 steps.
    /// </summary>
    void DeathMove()
    {
        m_speed += m_speedadd;
        transform.Translate(Vector3.forward * m_speed);
        transform.Rotate(Vector3.forward, 5);
    }

    //正常飞行方法
    void IdleFly()
    {
        if (m_player == null)
        {
            return;
        }

        if (bNeedAviod)
        {
            AvoidFly();
        }
        else
        {
            Vector3 mDirection = m_target.transform.position - transform.position;
            float mAngle = Vector3.Angle(transform.forward, mDirection);
            Quaternion mAvoidquaternion = Quaternion.LookRotation(mDirection);
            if (mAngle < 1)
            {
                transform.rotation = mAvoidquaternion;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, mAvoidquaternion, m_rotationspeed / mAngle);
            }
        }
    }
    #region 碰撞检测
    void CancelStartCollision()
    {
        bStartCollision = false;
    }
    void PlayFlyEffect()
    {
        AudioManager.Instance.PlayEffects(this.gameObject, "huaguo");
    }
    /// <summary>
    /// Any trigger named Mountain01 or tagged Sence or Scene kills the plane at once through Death
    /// and skips the falling phase.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Mountain01")
        {
            if (!IsDeath)
            {
                Debug.Log(id + " " + transform.position);
                Debug.LogError("非正常死亡!!!");
            }
            Death();
        }
        else if (other.gameObject.tag == "Sence" || other.gameObject.tag == "Scene")
        {
            if (!IsDeath)
            {
                Debug.Log(id + " " + transform.position);
                Debug.LogError("非正常死亡!!!");
            }
            Death();
        }
        else if (other.gameObject.name == "WW2")
        {
            if (bStartCollision)
            {
                return;
            }
            bStartCollision = true;
            this.Invoke("CancelStartCollision", 1.0f);
            mPlayerOnHit.CollisionPlane();
            CheckDeath();
        }
        else if (other.gameObject.name == "Cube")
        {
            RandomTarget();
        }
        else if (other.gameObject.name == "huaguo")
        {
            PlayFlyEffect();
        }
        else if (other.gameObject.name == "Playermuzzle")
        {
            if (mBeAttackedObj.Contains(other.gameObject))
            {
                return;
            }
            ShowDirectionArrow.mTargetArrow = this.gameObject;
            mBeAttackedObj.Add(other.gameObject);
            mPlayerMove.SetLastEnemy(this.gameObject);

            Damage mOtherDamage = other.gameObject.GetComponent<Damage>();
            GameObject mHit = AssetManager.Instantiate("Prefab/Player/BeAttack_Plane",transform);
            mHit.transform.position = transform.position;
            mHit.transform.parent = transform;
            mHit.SetActive(true);
            mHit.name = "BOOM";
            AudioManager.Instance.PlayEffects(mHit, "boom",0.3f);
            Destroy(mHit, 1.0f);
            if (mOtherDamage != null)
            {
                m_health -= mOtherDamage.Damage;
            }
            else
            {
                m_health -= 100;
                Debug.Log("Damge Is Null");
            }
            Destroy(other.gameObject);
            CheckDeath();
        }
        else if (other.gameObject.name == "PlayerRocket")
        {
            if (mBeAttackedObj.Contains(other.gameObject))
            {
                return;
            }
            mBeAttackedObj.Add(other.gameObject);
            MoverMissile mOtherDamage = other.gameObject.GetComponent<MoverMissile>();
            mOtherDamage.Boom();
            GameObject mHit = AssetManager.Instantiate("Prefab/Player/BeAttack_Plane",transform);
            mHit.transform.position = transform.position;
            mHit.transform.parent = transform;
            mHit.SetActive(true);
            mHit.name = "BOOM";
            AudioManager.Instance.PlayEffects(mHit, "boom",0.3f);
            Destroy(mHit, 1.0f);
            if (mOtherDamage != null)
            {
                m_health -= mOtherDamage.mDamage;
            }
            else
            {
                m_health -= 100;
                Debug.Log("Damge Is Null");
            }
            CheckDeath();
            Destroy(other.gameObject);
        }
    }
    #endregion
    /// <summary>
    /// Health at or below 30% shows fire, and at or below 60% light smoke; each effect is created
    /// once and reused. At zero or below, and only while alive, DeathEx begins the fall.
    /// </summary>
    void CheckDeath()
    {
        float per = m_health / mTotalHeath;

        if (per <= 0.3f)
        {
            if (mSmoke2 == null)
            {
                mSmoke2 = AssetManager.Instantiate("Prefab/Player/PlaneFire");
                mSmoke2.transform.parent = transform;
                mSmoke2.transform.localPosition = new Vector3(0, -0.218f, -6f);
            }
            mSmoke2.SetActive(true);
        }
        else if (per <= 0.6f)
        {
            if (mSmoke1 == null)
            {
                mSmoke1 = AssetManager.Instantiate("Prefab/Player/LingtSmoke");
                mSmoke1.transform.parent = transform;
                mSmoke1.transform.localPosition = new Vector3(0, -0.218f, -6f);
            }
            mSmoke1.SetActive(true);
        }
        if (m_health <= 0 && !IsDeath)
        {
            DeathEx();
        }
    }
    //飞行控制方法
    #region FlyMethod

    void LeftFly()
    {
        if (CheckAngles(transform.localEulerAngles.z) < 45)
        {

            transform.eulerAngles += new Vector3(0, 0, 0.5f);//方向方式旋转

        }
    }
    /// <summary>
    /// Brings the roll back toward level at 0.5° per step, and snaps to 0 once within 0.1°.
    /// </summary>
    void CheckLRFly()
    {
        if (transform.eulerAngles.z == 0)
        {
            return;
        }
        float mCurrentlocalZ = CheckAngles(transform.localEulerAngles.z);
        if (Mathf.Abs(mCurrentlocalZ) <= 0.1f)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
        }
        else if (mCurrentlocalZ > 0.2f)
        {
            transform.eulerAngles -= new Vector3(0, 0, 0.5f);
        }
        else if (mCurrentlocalZ < -0.2f)
        {
            transform.eulerAngles += new Vector3(0, 0, 0.5f);
        }
        else
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
        }
    }
    /// <summary>
    /// Rolls the other way by m_rotationspeed degrees per call, down to -45°.
    /// </summary>
    void RightFly()
    {
        if (CheckAngles(transform.localEulerAngles.z) > -45)
        {

            transform.eulerAngles -= new Vector3(0, 0, m_rotationspeed);//方向方式旋转
        }
    }
    /// <summary>
    /// Pitches the nose up (negative x) faster when the nose is low: the step is the rate times
    /// √(90 + pitch). Level flight gives √90 ≈ 9.5 times the rate, 80° nose-up gives √10 ≈ 3.2
    /// times, and the climb stops at -85°.
    /// </summary>
    void UpFly()
    {
        float mangle = CheckAngles(transform.localEulerAngles.x);
        float mAdd = 90 + mangle;
        if (mAdd >= 1)
        {
            mAdd = Mathf.Sqrt(mAdd);
        }
        else
        {
            mAdd = 1;
        }
        if (mangle > -85)
        {

            transform.eulerAngles -= new Vector3(m_rotationspeed * mAdd, 0, 0);//方向方式旋转
        }
    }
    /// <summary>
    /// Pitches the nose down by the rate per call while the pitch is below 45°.
    /// </summary>
    void DownFly()
    {
        if (CheckAngles(transform.localEulerAngles.x) < 45)
        {

            transform.eulerAngles += new Vector3(m_rotationspeed, 0, 0);//方向方式旋转
        }
    }
    /// <summary>
    /// Levels the pitch, and snaps to zero once within twice the rate.
    /// </summary>
    void CheckUDFly()
    {
        if (transform.eulerAngles.x == 0)
        {
            return;
        }
        float currentX = CheckAngles(transform.localEulerAngles.x);
        if (Mathf.Abs(currentX) <= m_rotationspeed * 2)
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        }
        else if (currentX > -m_rotationspeed * 2)
        {
            transform.eulerAngles -= new Vector3(m_rotationspeed, 0, 0);
        }
        else if (currentX < m_rotationspeed * 2)
        {
            transform.eulerAngles += new Vector3(m_rotationspeed, 0, 0);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        }
    }
    /// <summary>
    /// Maps Unity's 0–360 Euler angles to -180–180 so the limit checks can use signs: 350 becomes
    /// -10.
    /// </summary>
    float CheckAngles(float angle)
    {
        if (angle > 180)
        {
            return angle - 360;
        }
        else
        {
            return angle;
        }
    }
    #endregion
    /// <summary>
    /// Climbs for 1 s from EludeTime, then returns to IdleFly. CheckBarrier renews EludeTime while
    /// terrain stays ahead, so the climb lasts until the path is clear plus 1 s.
    /// </summary>
    void EludeFlySimple()
    {
        if (Time.time - EludeTime < 1)
        {
            UpFly();
            return;
        }
        else
        {
            mCurrentPlaneState = PlaneState.IdleFly;
        }
    }
    //躲避障碍方法
    void EludeFly()
    {
        if (Time.time - EludeTime < 1)
        {
            GetDirection();
            RaycastHit hit;
            if (LockDirectionBarrier == 1)
            {
                if (Physics.Raycast(transform.position, transform.right, out hit, 300))
                {
                    Debug.DrawRay(transform.position, transform.right * 300, Color.green);
                    EludeTime = Time.time;
                    LeftFly();
                }
                else if (Physics.Raycast(transform.position, -transform.right, out hit, 300))
                {
                    Debug.DrawRay(transform.position, -transform.right * 300, Color.green);
                    EludeTime = Time.time;
                    RightFly();
                }
                else
                {
                    LeftFly();
                }
            }
            else
            {
                if(transform.position.y<200)
                {
                    EludeTime = Time.time;
                    UpFly();
                }
                if (Physics.Raycast(transform.position, -transform.up, out hit, 400))
                {
                    Debug.DrawRay(transform.position, -transform.up * 400, Color.blue);
                    EludeTime = Time.time;
                    UpFly();
                }
                else
                {
                    Debug.DrawRay(transform.position, -transform.up * 400, Color.blue);
                    UpFly();
                }
            }
        }
        else if (Time.time - EludeTime >= 1 && Time.time - EludeTime <= 3)
        {
            if (LockDirectionBarrier == 1)
            {
                CheckLRFly();
            }
            else
            {
                CheckUDFly();
            }
        }
        else if (Time.time - EludeTime >= 3)
        {
            LockDirectionBarrier = 0;
            mCurrentPlaneState = PlaneState.IdleFly;
        }
    }
    //检测前方障碍物
    void CheckBarrier()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, mCheckForwardDistance))
        {
            if (hit.transform.tag == "Scene")
            {
                EludeTime = Time.time;
                mCurrentPlaneState = PlaneState.Elude;
            }
        }

        if (transform.position.y <= 0)
        {
            EludeTime = Time.time;
            mCurrentPlaneState = PlaneState.Elude;
        }
    }
    /// <summary>
    /// Public way to start the same climb that CheckBarrier starts.
    /// </summary>
    public void SeteEludeFly()
    {
        EludeTime = Time.time;
        mCurrentPlaneState = PlaneState.Elude;
    }
    /// <summary>
    /// Keeps the axis for the whole dodge; only a reset to 0 allows a new draw.
    /// </summary>
    void GetDirection()
    {
        if (LockDirectionBarrier != 0)
        {
            return;
        }
        LockDirectionBarrier = Random.Range(1, 3);
    }
    void ShowDirection()
    {
    }
    #region ThermalMissile
    /// <summary>
    /// Shared by all enemies: each enemy maps to the thermal rockets it has launched. DeathEx and
    /// Death remove the entry; ThermalMissileShootEx adds it back when it is missing.
    /// </summary>
    public static Dictionary<GameObject, List<GameObject>> mEnemyThermissile = new Dictionary<GameObject, List<GameObject>>();
    List<GameObject> mThermalMissileList = new List<GameObject>();
    /// <summary>
    /// Player missiles aimed at this enemy. Outside code fills it, and it is consumed here.
    /// </summary>
    public List<GameObject> mPlayerMissile = new List<GameObject>();
    /// <summary>
    /// Handles at most one missile per step. Removing from the list inside foreach would break the
    /// enumeration, so each removal is followed by break. Null entries are dropped one per step,
    /// and a missile within 1600 units triggers the thermal response.
    /// </summary>
    void CheckThermalMissileShoot()
    {
        foreach (GameObject go in mPlayerMissile)
        {
            if (go == null)
            {
                mPlayerMissile.Remove(go);
                break;
            }
            if (Vector3.Distance(go.transform.position, transform.position) < 1600)
            {
                mPlayerMissile.Remove(go);
                ThermalMissileShoot();
                break;
            }
        }
    }

    /// <summary>
    /// The reload is used up before the probability roll, so a failed roll still waits a full
    /// reload. Random.Range(0, 101) on ints gives 0 to 100, so a probability of 30 fires on 31 of
    /// 101 values. Counts outside 3 to 9 fire nothing.
    /// </summary>
    void ThermalMissileShoot()
    {
        if (Time.time - mLastThermalReload < mThermalReload)
        {
            return;
        }
        mLastThermalReload = Time.time;
        int mCurrentpercntage = Random.Range(0, 101);
        if (mCurrentpercntage > mThermalEmissionProbalility)
        {
            return;
        }
        switch (mThermalMissileNum)
        {
            case 3:
                ThreeShoot();
                break;
            case 4:
                FourShoot();
                break;
            case 5:
                FiveShoot();
                break;
            case 6:
                SixShoot();
                break;
            case 7:
                SevenShoot();
                break;
            case 8:
                EightShoot();
                break;
            case 9:
                NineShoot();
                break;

        }
    }
    float AngleToRadian(float _angle)
    {
        return _angle / 180.0f * 3.1415926f;
    }
    /// <summary>
    /// Unit vector in the plane's local x–y plane: 0° is right, 90° is up and 180° is left.
    /// TransformDirection turns it to world space, so the fans spread across the upper half around
    /// the plane, at right angles to its nose.
    /// </summary>
    Vector3 AngleToCoordinates(float _angle)
    {
        return new Vector3(Mathf.Cos(AngleToRadian(_angle)), Mathf.Sin(AngleToRadian(_angle)), 0);
    }
    /// <summary>
    /// Three rockets at 45°, 90° and 135°, each with ±5° of jitter. The other patterns follow the
    /// same scheme with more angles.
    /// </summary>
    void ThreeShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(45.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(90.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(135.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
    }
    /// <summary>
    /// Four rockets at 30°, 60°, 120° and 150°. Five adds 90°, six adds 0° and 180° to the four,
    /// and seven adds both sets.
    /// </summary>
    void FourShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(60.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(120.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
    }
    void FiveShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(60.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(120.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfive = transform.TransformDirection(AngleToCoordinates(90.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
        ThermalMissileShootEx(mDirectionfive.normalized);
    }
    void SixShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(60.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(120.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfive = transform.TransformDirection(AngleToCoordinates(0.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsix = transform.TransformDirection(AngleToCoordinates(180.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
        ThermalMissileShootEx(mDirectionfive.normalized);
        ThermalMissileShootEx(mDirectionsix.normalized);
    }
    void SevenShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(60.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(120.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfive = transform.TransformDirection(AngleToCoordinates(0.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsix = transform.TransformDirection(AngleToCoordinates(180.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionseven = transform.TransformDirection(AngleToCoordinates(90.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
        ThermalMissileShootEx(mDirectionfive.normalized);
        ThermalMissileShootEx(mDirectionsix.normalized);
        ThermalMissileShootEx(mDirectionseven.normalized);
    }
    /// <summary>
    /// Eight rockets from 10° to 170° in 20° steps, leaving out 90°. Nine fills in 90°.
    /// </summary>
    void EightShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(10.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(50.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(70.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfive = transform.TransformDirection(AngleToCoordinates(110.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsix = transform.TransformDirection(AngleToCoordinates(130.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionseven = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectioneight = transform.TransformDirection(AngleToCoordinates(170.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
        ThermalMissileShootEx(mDirectionfive.normalized);
        ThermalMissileShootEx(mDirectionsix.normalized);
        ThermalMissileShootEx(mDirectionseven.normalized);
        ThermalMissileShootEx(mDirectioneight.normalized);
    }
    void NineShoot()
    {
        Vector3 mDirectionFirst = transform.TransformDirection(AngleToCoordinates(10.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsecond = transform.TransformDirection(AngleToCoordinates(30.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionthrid = transform.TransformDirection(AngleToCoordinates(50.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfour = transform.TransformDirection(AngleToCoordinates(70.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionfive = transform.TransformDirection(AngleToCoordinates(110.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionsix = transform.TransformDirection(AngleToCoordinates(130.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionseven = transform.TransformDirection(AngleToCoordinates(150.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectioneight = transform.TransformDirection(AngleToCoordinates(170.0f + Random.Range(-5.0f, 5.0f)));
        Vector3 mDirectionnine = transform.TransformDirection(AngleToCoordinates(90.0f + Random.Range(-5.0f, 5.0f)));
        ThermalMissileShootEx(mDirectionFirst.normalized);
        ThermalMissileShootEx(mDirectionsecond.normalized);
        ThermalMissileShootEx(mDirectionthrid.normalized);
        ThermalMissileShootEx(mDirectionfour.normalized);
        ThermalMissileShootEx(mDirectionfive.normalized);
        ThermalMissileShootEx(mDirectionsix.normalized);
        ThermalMissileShootEx(mDirectionseven.normalized);
        ThermalMissileShootEx(mDirectioneight.normalized);
        ThermalMissileShootEx(mDirectionnine.normalized);
    }
    /// <summary>
    /// Each rocket starts 5 to 30 units out along its direction and up to 12 units behind along the
    /// plane's forward. It receives the plane's forward and speed and is recorded under this enemy
    /// in the shared table. In the Wizard level it also gets visibility components.
    /// </summary>
    void ThermalMissileShootEx(Vector3 _direction)
    {
        GameObject mGo = AssetManager.Instantiate("Prefab/Player/ThermalRocket");
        mGo.name = "ThermalRocketEnemy";
        mGo.transform.position = transform.position + _direction * Random.Range(5.0f, 30.0f) + transform.forward * Random.Range(-8.0f, 0) * 1.5f;
        mGo.transform.forward = _direction;
        mGo.GetComponent<ThermalInducedMissile>().SetEnemy(this.transform.TransformDirection(Vector3.forward), m_speed, this.gameObject);
        if (!mEnemyThermissile.ContainsKey(this.gameObject))
        {
            mEnemyThermissile.Add(this.gameObject, mThermalMissileList);
        }
        mEnemyThermissile[this.gameObject].Add(mGo);
        if (Application.loadedLevelName == "Wizard")
        {
            mGo.AddComponent<CheckVisible>();
            mGo.AddComponent<MeshRenderer>();
        }
    }
    #endregion

    float mMissileReload;
    /// <summary>
    /// Rockets per salvo minus one, compared against an int counter in SingleMissileShoot.
    /// </summary>
    float mMissileNum;
    float mLastReloadMissileTime;
    int mCurrentPaoIndex;
    int mCurrentPaoShootNum;
    int mPaoBaseCount;
    /// <summary>
    /// Overrides both current and maximum health, so the health ratio restarts at 1. It also sets
    /// the rocket and thermal reloads and the thermal probability.
    /// </summary>
    public void SetEnemy(float _health, float _damage, float _missileload, float _thermalload, int _probability)
    {
        m_health = _health;
        mTotalHeath = _health;
        mMissileReload = _missileload;
        mThermalEmissionProbalility = _probability;
        mThermalReload = _thermalload;
    }

    /// <summary>
    /// True from StartLockEnemy until CanclePrepareLock, covering both the pending lock and the
    /// completed lock.
    /// </summary>
    bool bPrepareLock;
    #region lock
    float mAttackA;
    float mAttackB;
    float mAttackC;
    float mAttackF1;
    float mAttackF2;
    Vector2 mVector2F1;
    Vector2 mVector2F2;
    #endregion

    /// <summary>
    /// The player's model child, looked up by plane name. Enemy rockets home on it.
    /// </summary>
    GameObject mplayerTarge;
    bool bPlayerDeath = false;
    /// <summary>
    /// Latched by FixedUpdate when the player's hit handler reports death. While it is set, gun
    /// shots, lock checks and rocket salvos stop.
    /// </summary>
    bool bplayerdeath;
    /// <summary>
    /// Start time of the last salvo. FixedUpdate fires the next one only when it is positive and
    /// mMissileReload has passed.
    /// </summary>
    float LastRocketAttackTime=0;

    UIPlayWindow mPlayWindow;
    public MissilerControl mMissilerControl;

    int mThermalMissileNum;
    int mThermalEmissionProbalility;
    float mThermalReload;
    /// <summary>
    /// Time of the last thermal attempt. Start sets it one reload in the past so the first attempt
    /// is allowed.
    /// </summary>
    float mLastThermalReload;

    bool bWizard = false;
}

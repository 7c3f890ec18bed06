/*
 * Flies the player's plane and runs its camera each physics step. FixedUpdate moves the rig
 * forward at m_speed and steers it, from device tilt or from a drag (touch, or the mouse where the
 * drag code reads it). It also updates the speed, heat, bullet and height gauges and the ground
 * marker. Swipes on the plane and arrow keys start short rolls, loops and dives, timed by Invoke
 * callbacks. Lock-on, torpedo aiming, pause and resume work through shared flags and repeating
 * invokes called by name, so most start methods cancel pending callbacks first. InitMyPlane
 * supplies the stats and effect manager that this per-step code reads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Move : MonoBehaviour
{
    #region Param

    private float m_Accelerationx;//水平方向加速度
    private float m_Accelerationz;//垂直方向加速度
    /// <summary>
    /// Readings from the previous steering step; InitAcceleration refreshes them after each
    /// RotationIt, so a difference against them is the change over one step.
    /// </summary>
    private float m_AccelerationNowx;
    private float m_AccelerationNowz;
    public GameObject m_player;
    public GameObject m_camera;
    public float roll;
    public float roll2;
    /// <summary>
    /// pitch and yaw are per-step angles that AxisControl and TurnControl clamp and ChangeRotation
    /// applies to this transform; RotateInit zeroes them together with roll.
    /// </summary>
    public float pitch;
    public float yaw;
    public GUIText m_test;
    public WeaponController WeaponControl;
    /// <summary>
    /// Threshold for the aim, lock-on and torpedo counters, which grow by 0.01 a step, so a view
    /// switches after about ten steps of holding.
    /// </summary>
    private float m_firetimeinit = 0.1f;
    private Vector3 m_playerforward;
    /// <summary>
    /// Added to the camera's start position while the scope view of MoveToFire is shown.
    /// </summary>
    private Vector3 m_playerfire;
    private Vector3 m_playerfireTorpedo;
    private Vector3 m_playerinit;
    /// <summary>
    /// Start pose of the camera, recorded in Start; MoveToFire returns to the position and
    /// ChangeToInit to the rotation.
    /// </summary>
    private Vector3 m_camerainit;
    private Quaternion m_camerainitr;
    private bool m_moveforward;
    /// <summary>
    /// True while firing; it blocks boost and brake, and ChangeBullet does not drain the gauge
    /// while it is set and the gauge is not full.
    /// </summary>
    private bool m_movefire;
    private bool m_movefiretouch;
    private bool m_movelookat;
    private bool m_moveTorpedo;
    private float m_tempadd;
    public UIPlayWindow m_playwindow;
    private bool m_initplane;
    private bool m_initcamera;
    private bool m_Dead;
    private float m_firetime;
    private float m_firetimeTorpedo;
    private float m_firetimelookat;
    private int m_add;

    /// <summary>
    /// True selects drag steering, false selects tilt; Start reads it from PlayerPrefs and
    /// ChangeTouch flips it.
    /// </summary>
    public bool m_Touch;
    public List<GameObject> m_EnemyList;
    private Transform m_enemytarget;
    /// <summary>
    /// Lock-on in progress; it stops RotationIt and the random roll of PlaneLoopZ so they do not
    /// fight the lock-on turn.
    /// </summary>
    private bool m_playerlook;
    public GameObject m_playertarget;
    /// <summary>
    /// Screen point where a press on the plane began; CheckLRUD compares it with the point 0.2 s
    /// later.
    /// </summary>
    private Vector2 m_mouseinit = Vector2.zero;
    private int m_maxspeed_allgame = 500;
    private Quaternion m_rotation;
    private Quaternion m_rotation2;
    /// <summary>
    /// Rotation and position tweens of the plane model, pointed at new endpoints by the FlyTo
    /// methods before each evasive move.
    /// </summary>
    public TweenRotation m_playerTween;
    public TweenPosition m_playerpptween;
    /// <summary>
    /// Anchor objects: m_p1 is where the model returns and faces the target, m_p2 and m_p3 are the
    /// lock-on and normal camera poses, m_p5 faces the torpedo target and m_p6 is the torpedo
    /// camera pose.
    /// </summary>
    public GameObject m_p1;
    public GameObject m_p2;
    public GameObject m_p3;
    public GameObject m_p4;
    public GameObject m_p5;
    public GameObject m_p6;
    private GameObject m_enemynow;
    public GameObject m_TorpedoTarget;
    public UILabel m_lbspeed;
    public UILabel m_lbheight;
    public UISlider m_sliderspeed;
    public UISlider m_sliderheight;
    public UISlider m_sliderbullet;
    public UISprite m_sliderbullet2;
    public UISlider m_sliderhot;

    private float mbulletResetRate = 0.2f;

    /// <summary>
    /// Camera rotation for the torpedo planning view, 50 degrees of pitch, set in Start.
    /// </summary>
    private Quaternion m_plan;
    private bool m_planb;
    /// <summary>
    /// Boost and brake are exclusive toggles; each start method releases the other first.
    /// </summary>
    private bool m_addspeed;
    private bool m_reducespeed;
    /// <summary>
    /// Ground marker and the object its rays start from, used by UpdateQuan and Checkheight.
    /// </summary>
    public GameObject m_quan;
    public GameObject m_quaninitp;
    /// <summary>
    /// Heat built up while boosting, from 0 up to m_maxspeedtime.
    /// </summary>
    private float m_maxtimenow;
    /// <summary>
    /// Gauge level that AddBullet raises and ChangeBullet lowers, between 0 and m_maxbullet.
    /// </summary>
    private int m_bulletnow;
    public GameObject m_miao1;
    public GameObject m_miao2;
    public UISprite m_pao1color;
    public UISprite m_speedcolor;
    public UISprite m_heightcolor;
    public GameObject m_ppause;
    public GameObject m_PlanFinish;

    /// <summary>
    /// Static, so one health value is held for all instances; InitMyPlane sets both, and only
    /// m_health is scaled by upgrades.
    /// </summary>
    public static float mTotalHeath = 0;
    public static float m_health = 0;
    public float m_speed;
    private float m_damage;
    public float m_reload;
    private float m_maxspeed;
    public float m_initspeed;
    private int m_maxheight;
    private float m_maxspeedtime;
    private int m_maxbullet;
    private float m_rotatespeed;
    public int m_fishnum;
    private bool m_doubletouch;
    /// <summary>
    /// While true, the per-step lock-on and torpedo camera code runs; InvokeOpenrotate keeps it set
    /// until 2 s after the last use.
    /// </summary>
    private bool m_unrotate;
    /// <summary>
    /// Inverts pitch in ChangeRotation; loaded from the "ChangeRotate" preference.
    /// </summary>
    private bool m_DisChange;
    public GameObject m_SpeedTrail;

    private Quaternion m_PauseQuaternion;
    public Vignetting m_CameraEffect;

    /// <summary>
    /// Blocks steering while an evasive move, InitC3 or the resume transition moves the plane.
    /// </summary>
    private bool m_dontControl;
    private bool m_LookAtInit;

    /// <summary>
    /// Set when the gauge reaches its maximum; firing stops until ChangeBullet drains the gauge
    /// below 60 percent.
    /// </summary>
    private bool m_maxopen;
    /// <summary>
    /// True while the torpedo planning view is open; only then is the ground marker shown.
    /// </summary>
    private bool m_plantofish;

    public GameObject m_AutoLabel;
    public GameObject m_HeightLabel;
    public GameObject m_yaogan;
    public GameObject m_yaoganjiasu;
    public GameObject m_zizhuan;
    public GameObject m_jiasu;
    public GameObject m_zhuan;

    public FlightOnHit m_FlightOnHit;
    private PlaneEffectManager m_effectmanager;

    public TweenAlpha m_heightAlpha;
    public TweenAlpha m_poweral;
    public TweenAlpha m_AddSpeedAl;
    public TweenAlpha m_ReduceSpeedAl;

    #endregion
    private float mLastDelBulletTime = 0f;
    /// <summary>
    /// True when InitInput chose the y axis for pitch, which RotationIt reads with the sign
    /// reversed.
    /// </summary>
    private bool m_BeY;
    /// <summary>
    /// True while the current press is on the plane; drag steering is skipped so the swipe does not
    /// also turn the plane.
    /// </summary>
    private bool m_ClickPlane;
    private int m_firstClickState;
    /// <summary>
    /// m_flyeffect covers the first second of an evasive move and m_flyeffectR the first two; the
    /// second one blocks new taps on the plane.
    /// </summary>
    private bool m_flyeffect;
    private bool m_flyeffectR;
    /// <summary>
    /// Each one asks PlayerFlyRotate for an extra per-step rotation while the matching move runs.
    /// </summary>
    private bool m_flyup;
    private bool m_flydown;
    private bool m_flyleft;
    private bool m_flyright;
    // Use this for initialization
    #region Flight
    private void Start()
    {
        // Calibration and flags come first; the start poses below are captured after them, before
        // any movement.
        InitPlayerRotate();
        m_plantofish = false;
        AudioManager.Instance.PlaylongEffects(gameObject, "fly", 0.5f);
        // A missing "Touch" preference reads as 0, so tilt steering is the default.
        m_Touch = PlayerPrefs.GetInt("Touch") == 1 ? true : false;
        m_plan.eulerAngles = new Vector3(50, 0, 0);
        GetCameraEffect();
        // Takes the tilt the device has now as neutral, so later tilts are measured from how the
        // player holds it.
        InitInput();
        InitAcceleration();
        m_EnemyList = NewEnemy.m_EnemyList;
        m_SpeedTrail.SetActive(false);
        m_playerinit = m_player.transform.localPosition;
        m_camerainit = m_camera.transform.localPosition;
        m_camerainitr = m_camera.transform.localRotation;
        m_playerforward = new Vector3(0, -10.0f, 100);
        m_playerfire = new Vector3(0, -2.0f, 0);
        m_playerfireTorpedo = new Vector3(0, 20.0f, -20);
        mLastDelBulletTime = Time.time;
    }
    private void CC()
    {
        // Writes the raw accelerometer axes to m_test; ChangeToLookTarget repeats this every 0.5
        // s.
        m_test.text = Input.acceleration.x.ToString() + "|" + Input.acceleration.y.ToString() + "|" + Input.acceleration.z.ToString();
    }
    #region Function
    public void InitPlayerRotate()
    {
        // A missing or zero preference keeps the normal pitch direction; any other value inverts
        // it.
        if (PlayerPrefs.GetInt("ChangeRotate") == 0)
        {
            m_DisChange = false;
        }
        else
        {
            m_DisChange = true;
        }
    }
    #region PlaneEffect
    //摄像机效果
    private void GetCameraEffect()
    {
        // The component is looked up on the camera only when none was assigned in the inspector.
        if (!m_CameraEffect)
        {
            m_CameraEffect = (Vignetting)m_camera.GetComponent("Vignetting");
        }
    }
    //暂停初始话效果相关
    public void InitPause()
    {
        m_CameraEffect.enabled = true;//允许启用效果
        m_PauseQuaternion = m_camera.transform.localRotation;//摄像机当前角度
    }
    #endregion
    public float GetResultStar()
    {
        // Health left as a fraction of the total, for example 30 of 120 gives 0.25.
        return m_FlightOnHit.m_Health / m_FlightOnHit.mTotalHealth;
    }
    #endregion
    #region Input
    public void InitInput()
    {
        m_Accelerationx = Input.acceleration.x;
        // With the screen facing up or down, z sits near ±1 and barely changes when the device is
        // tipped, so y is used for pitch instead.
        if (Mathf.Abs(Input.acceleration.z) >= 0.8f)
        {
            m_Accelerationz = Input.acceleration.y;
            m_BeY = true;
        }
        else
        {
            m_Accelerationz = Input.acceleration.z;
            m_BeY = false;
        }
        // Seeds the previous-step readings so the first per-step change is near zero.
        m_AccelerationNowx = Input.acceleration.x;
        m_AccelerationNowz = Input.acceleration.z;
    }
    public void InitMyPlane(DB_Plane _plane)
    {
        m_health = _plane.Armor;
        mTotalHeath = _plane.Armor;
        m_speed = _plane.Speed;
        m_initspeed = _plane.Speed;
        m_damage = _plane.Damage;
        m_reload = _plane.Reload;
        // Boost limit is 1.5 times base speed and the brake floor is half of that, for example 200
        // gives 300 and 150.
        m_maxspeed = _plane.Speed * 1.5f;
        m_maxheight = _plane.MaxHeight;
        m_maxspeedtime = _plane.MaxSpeedTime;
        // The gauge holds three times the plane's MaxBullet, for example 10 gives 30.
        m_maxbullet = _plane.MaxBullet * 3;
        m_rotatespeed = _plane.RotationSpeed;
        m_fishnum = _plane.Fish;
        // The effect manager sits on a child of "WW2" named after the plane, which must exist for
        // the steering and move code to run.
        m_effectmanager = transform.FindChild("WW2/" + _plane.PlaneName).GetComponent<PlaneEffectManager>();
        mbulletResetRate = _plane.BulletRestore / 60f;
        // Upgrades run last and scale only the current values; m_initspeed and m_maxspeed keep the
        // base speed.
        GetPlaneLevelUp();
    }
    #region PlaneLevelUp
    private void GetPlaneLevelUp()
    {
        //防御力
        m_health *= UIShopData.GetShipItemValueF(1);
        //速度
        m_speed *= UIShopData.GetShipItemValueF(2);
        //伤害
        m_damage *= UIShopData.GetShipItemValueF(3);
        // Index 4 scales reload the same way as the three stats above.
        m_reload *= UIShopData.GetShipItemValueF(4);
    }
    #endregion
    //防止跳屏的问题
    private void CheckClickPlane()
    {
        // m_firstClickState states: 0 means free, 1 means the press began off the plane and is
        // ignored until every finger lifts, 2 means the press began on the plane. A slowed clock
        // always re-arms the check.
        if (Time.timeScale < 1)
        {
            m_firstClickState = 0;
        }
        if (m_firstClickState == 1)
        {
            return;
        }
        // A held mouse button is checked before touches; with several touches each is cast in turn
        // and the last one decides the state.
        if (Input.GetMouseButton(0))
        {
            RayToPlane(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }
        else if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                RayToPlane(Input.GetTouch(i).position);
            }
        }
        else
        {
            // With nothing pressed every tap flag is cleared, so the next press counts as a first
            // press again.
            m_firstClickState = 0;
            m_ClickPlane = false;
            m_firstmouse = true;
        }
    }
    private void RayToPlane(Vector2 Position)
    {
        // Taps are ignored during the two seconds of an evasive move, so a new one cannot start in
        // the middle.
        if (IsPlaneEffect()) return;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Position); //从摄像机发出到点击坐标的射线 
        if (Physics.Raycast(ray, out hit))
        {
            // Only the collider named "WW2" counts as the plane; a ray that hits nothing leaves
            // the state unchanged.
            if (hit.collider.gameObject.name == "WW2")
            {
                m_ClickPlane = true;
                m_yaogan.SetActive(false);
                if (m_firstmouse)
                {
                    if (Time.timeScale < 1)
                    {
                        // A press on the plane ends any slowed time before the move starts.
                        Time.timeScale = 1;
                    }
                    //记录初始点
                    m_mouseinit = new Vector2(Position.x, Position.y);
                    // The swipe direction is read 0.2 s after the press, from where the finger is
                    // by then.
                    Invoke("CheckTouchLRUD", 0.2f);
                    m_firstmouse = false;
                    m_firstClickState = 2;
                }
                else
                {
                    m_firstClickState = 0;
                }
            }
            else
            {
                if (m_firstmouse)
                {
                    // A first press off the plane sets state 1, so dragging onto the plane later
                    // cannot start a move.
                    m_firstClickState = 1;
                }
                else
                {
                    m_firstClickState = 0;
                }
            }
        }
    }
    private void ShanPower()
    {
        // Cancelling first lets a new call restart the one second of blinking instead of stopping
        // it early.
        CancelInvoke("StopShan");
        m_poweral.enabled = true;
        Invoke("StopShan", 1f);
    }
    private void StopShan()
    {
        m_poweral.enabled = false;
        // Alpha goes back to 1 so the sprite is not left faded mid-blink.
        m_poweral.transform.GetComponent<UISprite>().alpha = 1f;
    }
    private bool CheckPower()
    {
        m_playwindow.ContinueAdd();
        // False means there is not enough power, and CheckLRUD then starts no move.
        return m_playwindow.ChangePower();
    }
    //判断滑动的方向之后再进行战机运动
    private bool m_firstmouse = true;
    private void CheckTouchLRUD()
    {
        // If the finger was lifted before this runs, neither branch is taken and no move starts.
        if (Input.GetMouseButton(0))
        {
            CheckLRUD(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }
        else if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                CheckLRUD(Input.GetTouch(i).position);
            }
        }
    }
    public bool IsPlaneEffect()
    {
        // True for two seconds after each evasive move starts.
        return m_flyeffectR;
    }
    private void CheckLRUD(Vector2 Position)
    {
        // Runs only if the press is still on the plane, and spends power only then.
        if (!m_ClickPlane) return;
        if (!CheckPower()) return;
        AudioManager.Instance.PlayEffects(m_player, "planeeffect");
        ShanPower();
        // The larger displacement picks the axis. Example: start (100,100), now (40,120) gives
        // |−60| > |20|, so a left roll. Equal displacements, including no movement at all, take
        // the vertical branch and end as a dive because the y change is not above 0.
        if (Mathf.Abs(Position.x - m_mouseinit.x) > Mathf.Abs(Position.y - m_mouseinit.y))
        {
            if (Position.x - m_mouseinit.x < 0)
            {
                m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Reduce);
                FlyToLeft();
                PlayFly();
                m_flyleft = true;
                Invoke("StopFlyLeft", 1f);
            }
            else
            {
                m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Reduce);
                FlyToRight();
                PlayFly();
                m_flyright = true;
                Invoke("StopFlyRight", 1f);
            }
        }
        else
        {
            if (Position.y - m_mouseinit.y > 0)
            {
                m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Add);
                m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Reduce);
                FlyToTop();
                PlayFly();
                m_playerTween.Play(true);
                // The loop tween is reversed after one second, and InvokeUp then pitches the rig
                // for another 0.5 s.
                Invoke("FlyReturn", 1f);
                Invoke("InvokeUp", 1f);
            }
            else
            {
                m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Add);
                m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Reduce);
                FlyToBottom();
                PlayFly();
                // The dive tips the model 1.6 degrees every 0.02 s for one second; StopDown1 then
                // sets m_flydown, so PlayerFlyRotateDown runs each step until StopFlyDown at two
                // seconds.
                InvokeRepeating("PlayerDown1", 0.01f, 0.02f);
                Invoke("StopDown1", 1f);
                Invoke("StopFlyDown", 2f);
            }
        }
        // Clears the tap state, so the next press on the plane starts a new move.
        m_firstClickState = 0;
        m_ClickPlane = false;
        m_firstmouse = true;
    }
    private void FlyToPR()
    {
        // Arrow keys start the same moves as swipes but spend no power; the down key only sets the
        // dive flag and its tween endpoints, without PlayFly.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            FlyToLeft();
            PlayFly();
            m_flyleft = true;
            Invoke("StopFlyLeft", 1f);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            FlyToRight();
            PlayFly();
            m_flyright = true;
            Invoke("StopFlyRight", 1f);
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            FlyToTop();
            PlayFly();
            m_playerTween.Play(true);
            Invoke("FlyReturn", 1f);
            Invoke("InvokeUp", 1f);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_flydown = true;
            Invoke("StopFlyDown", 1f);
            FlyToBottom();
        }
    }
    private void PlayFly()
    {
        // Steering stops and new taps are blocked while the model flies its move on the position
        // tween.
        m_dontControl = true;
        m_flyeffect = true;
        m_flyeffectR = true;
        m_playerpptween.Play(true);
        Invoke("FlyInvoke", 1f);
        Invoke("InvkeEffectR", 2f);
    }
    private void FlyInvoke()
    {
        // After one second the tweens are pointed back: Play(false) runs the position tween from
        // where the model ended up back to the fixed rest point.
        m_playerTween.to = m_player.transform.localEulerAngles;
        m_playerTween.from = new Vector3(0, 0, 0);
        m_playerpptween.to = m_player.transform.localPosition;
        m_playerpptween.from = new Vector3(15.10773f, 30.0f, 25f);
        m_playerpptween.Play(false);
        m_dontControl = false;
        m_flyeffect = false;
    }
    private void InvkeEffectR()
    {
        // Ends the two-second tap block started by PlayFly.
        m_flyeffectR = false;
    }
    private void InvokeUp()
    {
        // Pitches the rig up for half a second after a loop, through PlayerFlyRotateTop.
        m_flyup = true;
        Invoke("StopFlyUp", 0.5f);
    }
    private void InvokeDown()
    {
        m_flydown = true;
        Invoke("StopFlyDown", 0.5f);
    }
    private void FlyReturn()
    {
        // Plays the rotation tween in reverse to undo the loop's rotation.
        m_playerTween.Play(false);
    }
    private void FlyReturn180()
    {
        // Gives the reverse play a start angle just off zero.
        m_playerTween.from = new Vector3(0, -0.1f, 0);
        m_playerTween.Play(false);
    }
    private void PlayerFlyRotate()
    {
        // The first flag set wins, so only one extra rotation is applied in a step.
        if (m_flyleft)
        {
            PlayerFlyRotateLeft();
        }
        else if (m_flyright)
        {
            PlayerFlyRotateRight();
        }
        else if (m_flyup)
        {
            PlayerFlyRotateTop();
        }
        else if (m_flydown)
        {
            PlayerFlyRotateDown();
        }
    }
    private void PlayerFlyRotateLeft()
    {
        // Turns the model 15 degrees about z each step while m_flyleft holds, which spins the roll
        // during the move.
        m_player.transform.Rotate(0, 0, 15.0f);
    }
    private void PlayerFlyRotateRight()
    {
        m_player.transform.Rotate(0, 0, -15.0f);
    }
    private void PlayerFlyRotateTop()
    {
        // Turns the whole rig rather than the model, so the loop changes the flight direction.
        transform.Rotate(-2f, 0, 0);
    }
    private void PlayerFlyRotateDown()
    {
        // The rig pitches down 3.6 degrees while the model pitches back 5.6 relative to it, so the
        // model leads out of the dive.
        transform.Rotate(3.6f, 0, 0);
        m_player.transform.transform.Rotate(-5.6f, 0, 0);
    }
    private void PlayerDown1()
    {
        m_player.transform.transform.Rotate(-1.6f, 0, 0);
    }
    private void StopDown1()
    {
        // Ends the tipping of the first second and hands the dive over to PlayerFlyRotateDown.
        CancelInvoke("PlayerDown1");
        m_flydown = true;
    }
    private void StopFlyLeft()
    {
        // Each stop returns both effect states to idle and clears only its own flag.
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        m_flyleft = false;
    }
    private void StopFlyRight()
    {
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        m_flyright = false;
    }
    private void StopFlyUp()
    {
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        m_flyup = false;
    }
    private void StopFlyDown()
    {
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        m_flydown = false;
    }
    private void FlyToLeft()
    {
        // Each FlyTo method starts its tweens from the model's current pose; left and right end in
        // a 180 degree roll at mirrored offsets.
        m_playerTween.from = m_player.transform.localEulerAngles;
        m_playerTween.to = new Vector3(0, 0, 180);
        m_playerpptween.from = m_player.transform.localPosition;
        m_playerpptween.to = new Vector3(-14.6f, 40.0f, 51f);
    }
    private void FlyToRight()
    {
        m_playerTween.from = m_player.transform.localEulerAngles;
        m_playerTween.to = new Vector3(0, 0, -180);
        m_playerpptween.from = m_player.transform.localPosition;
        m_playerpptween.to = new Vector3(47.8f, 40.0f, 51f);
    }
    private void FlyToTop()
    {
        m_playerTween.from = m_player.transform.localEulerAngles;
        // Top and bottom end at the same position and differ only in yaw, -180 for the loop and 0
        // for the dive.
        m_playerTween.to = new Vector3(-80, -180.0f, -180);
        m_playerpptween.from = m_player.transform.localPosition;
        m_playerpptween.to = new Vector3(15.10773f, 44.6f, 25.22461f);
    }
    private void FlyToBottom()
    {
        m_playerTween.from = m_player.transform.localEulerAngles;
        m_playerTween.to = new Vector3(-80, 0, -180);
        m_playerpptween.from = m_player.transform.localPosition;
        m_playerpptween.to = new Vector3(15.10773f, 44.6f, 25.22461f);
    }
    private void RockBack()
    {
        // While torpedo aiming or the planning view owns the camera angle, the reset is skipped.
        if (m_moveTorpedo||m_plantofish)
        {
            return;
        }
        m_camera.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
    private void CameraRock()
    {
        // Adds up to 0.5 degree of random pitch and yaw on each call.
        m_camera.transform.localEulerAngles += new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0);
    }
    public void StartRock()
    {
        // Cancelling first makes a repeated hit restart the one-second shake instead of adding a
        // second one.
        CancelInvoke("CameraRock");
        CancelInvoke("StopRock");
        InvokeRepeating("CameraRock", 0.01f, 0.02f);
        Invoke("StopRock", 1.0f);
    }
    private void StopRock()
    {
        CancelInvoke("CameraRock");
        RockBack();
    }
    private void CameraBigRock()
    {
        // Jitter of up to 1 degree, twice that of CameraRock.
        m_camera.transform.localEulerAngles += new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
    }
    public void StartBigRock()
    {
        // Shakes for one second, then StopBigRock levels the camera.
        InvokeRepeating("CameraBigRock", 0.01f, 0.02f);
        Invoke("StopBigRock", 1.0f);
    }
    private void StopBigRock()
    {
        CancelInvoke("CameraBigRock");
        RockBack();
    }
    /// <summary>
    /// Index of the touch that steers while boosting; set by CheckAddIndex.
    /// </summary>
    private int m_speedindex;
    //减速加速，当多个手指滑动时，只按照后一根手指进行速度操作
    private void CheckAddIndex()
    {
        // One finger gives index 0; two or more give 1, the later finger.
        if (Input.touchCount == 1)
        {
            m_speedindex = 0;
        }
        else
        {
            m_speedindex = 1;//后一根
        }
    }
    public void OnBtAddSpeed()
    {
        // Speed buttons do nothing while firing.
        if (m_movefire) return;
        if (m_reducespeed)
        {
            OnBtReleaseReduceSpeed();
        }
        // A second press on the boost button releases it.
        if (m_addspeed)
        {
            OnBtReleaseSpeed();
        }
        else
        {
            m_AddSpeedAl.enabled = true;
            CheckAddIndex();
            // Starting a boost or a brake resets the heat gauge to zero.
            m_maxtimenow = 0;
            AudioManager.Instance.PlaylongEffects(gameObject, "speedup", 1f);
            m_addspeed = true;
            m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Add);
            m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Add);
            // A shorter trail time is used while boosting; OnBtReleaseSpeed sets it back to 1.
            m_SpeedTrail.transform.GetComponent<TrailManager>().ReSetTime(0.25f);
            m_SpeedTrail.SetActive(true);
        }
    }
    private void OnBtReleaseSpeed()
    {
        m_AddSpeedAl.enabled = false;
        m_AddSpeedAl.GetComponent<UISprite>().alpha = 1f;
        AudioManager.Instance.PlaylongEffects(gameObject, "fly", 0.6f);
        m_addspeed = false;
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        // Clears the touch latch so CheckFirshTouch can set it again.
        m_firsttouch = false;
        m_SpeedTrail.transform.GetComponent<TrailManager>().ReSetTime(1f);
        m_SpeedTrail.SetActive(false);
        RockBack();
    }
    public void OnBtReduceSpeed()
    {
        if (m_movefire) return;
        // Mirrors OnBtAddSpeed: boost is released first, and a second press ends the brake.
        if (m_addspeed)
        {
            OnBtReleaseSpeed();
        }
        if (m_reducespeed)
        {
            OnBtReleaseReduceSpeed();
        }
        else
        {
            m_ReduceSpeedAl.enabled = true;
            CheckAddIndex();
            m_maxtimenow = 0;
            m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Reduce);
            m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Reduce);
            AudioManager.Instance.PlaylongEffects(gameObject, "speedup", 0.5f);
            m_reducespeed = true;
        }
    }
    public void OnBtReleaseReduceSpeed()
    {
        // Stops the blink and sets alpha back to 1 so the sprite is not left faded.
        m_ReduceSpeedAl.enabled = false;
        m_ReduceSpeedAl.GetComponent<UISprite>().alpha = 1f;
        AudioManager.Instance.PlaylongEffects(gameObject, "fly", 0.6f);
        m_effectmanager.ChangeSpeedState(PlaneEffectManager.SpeedState.Idle);
        m_effectmanager.ChangeSpeedStateC(PlaneEffectManager.SpeedStateC.Idle);
        m_reducespeed = false;
        m_firsttouch = false;
        RockBack();
    }
    private void UpdateQuan()
    {
        // height is measured above the y = -2000 floor. fallTime is the time to fall that far under
        // an acceleration of 500, and xlength is the forward travel at the current speed. Example:
        // y = 0 gives height = 2000 and fallTime = sqrt(8) ≈ 2.83, so speed 200 gives about 283.
        float height = m_player.transform.position.y + 2000;
        float fallTime = Mathf.Sqrt(2 * height / 500);
        float xlength = fallTime * m_speed / 2;
        RaycastHit hit;
        // The ray aims down and forward in the marker origin's local space, so the marker lands
        // where a drop would hit the ground.
        bool isCollider = Physics.Raycast(m_quaninitp.transform.position, m_quaninitp.transform.TransformDirection(new Vector3(0, -height, xlength)), out hit, 9999, 13);
        if (isCollider)
        {
            // The marker is shown only on colliders tagged "Scene"; it still moves to any hit
            // point.
            if (hit.collider.gameObject.tag != "Scene")
            {
                m_quan.renderer.enabled = false;
            }
            else
            {
                m_quan.renderer.enabled = true;
            }
            m_quan.transform.position = hit.point;
            // The marker grows with height, for example height = 2000 gives scale 400.
            m_quan.transform.localScale = new Vector3(height / 5, 0.01f, height / 5);
        }
        // Outside the planning view the marker is hidden whatever the ray hit.
        if (!m_plantofish)
        {
            m_quan.renderer.enabled = false;
        }
    }
    //高度
    private void Checkheight()
    {
        RaycastHit hit;
        // Straight down from the marker origin; the warning blinks when "Scene" ground is closer
        // than 500.
        bool isCollider = Physics.Raycast(m_quaninitp.transform.position, m_quaninitp.transform.TransformDirection(new Vector3(0, -1.0f, 0)), out hit, 9999, 13);
        if (isCollider)
        {
            if (hit.collider.gameObject.tag == "Scene" && hit.distance < 500.0f)
            {
                if (m_heightAlpha)
                {
                    m_heightAlpha.enabled = true;
                }
            }
            else
            {
                if (m_heightAlpha)
                {
                    // Alpha is set back to 1 when the warning stops so it does not stay faded;
                    // missing a hit turns it off the same way.
                    m_heightAlpha.enabled = false;
                    m_heightAlpha.transform.GetComponent<UISprite>().alpha = 1f;
                }
            }
        }
        else
        {
            if (m_heightAlpha)
            {
                m_heightAlpha.enabled = false;
                m_heightAlpha.transform.GetComponent<UISprite>().alpha = 1f;
            }
        }
    }
    private Transform _player;
    private float m_checktime;
    private bool IsFire;
    private void CheckMaxHeight()
    {
        // Adds 0.01 per call and checks height once the count reaches 1, about every hundred
        // calls.
        m_checktime += 0.01f;
        if (m_checktime < 1f)
        {
            return;
        }
        if (m_player.transform.position.y > m_maxheight)
        {
            // Above the plane's height limit, auto-fly takes over and turns toward an enemy.
            ChangeToAutoFly();
        }
        m_checktime = 0;
    }
    public void UnRotatePlane()
    {
        // Sets m_unrotate, which lets the lock-on and torpedo per-step code run.
        m_unrotate = true;
    }
    public void IsRotatePlane()
    {
        m_unrotate = false;
    }
    private void InvokeOpenrotate()
    {
        // Keeps m_unrotate set and moves its clearing to two seconds after the latest call;
        // callers repeat it each step.
        m_unrotate = true;
        CancelInvoke("IsRotatePlane");
        Invoke("IsRotatePlane", 2f);
    }
    public void AddBullet()
    {
        // Below capacity the gauge rises by one; at capacity firing stops and m_maxopen waits for
        // the drain.
        if (m_bulletnow < m_maxbullet)
        {
            m_bulletnow += 1;
        }
        else
        {
            m_maxopen = true;
            m_movefire = false;
            m_playwindow.StopFire();
        }
        ChangeBulletProcess();
    }
    private void ChangeBullet()
    {
        // Firing holds the gauge, except once it has reached the top.
        if (m_movefire && !m_maxopen) return;
        if (m_bulletnow > 0)
        {
            m_bulletnow -= 1;
        }
        // Below 60 percent an overheated gauge restarts fire if the button is still held. Example:
        // capacity 30 drains one a step from 30 and releases at 17, since 18/30 is exactly 0.6.
        if ((float)m_bulletnow / (float)m_maxbullet < 0.6f)
        {
            if (m_maxopen && m_btfire)
            {
                m_movefire = true;
                m_maxopen = false;
            }
            m_playwindow.ReFire();
        }
        ChangeBulletProcess();
    }
    //没有弹药就停止开炮
    private void StopShot()
    {
        m_playwindow.StopFire();
    }
    private void ChangeBulletProcess()
    {
        m_sliderbullet.value = (float)m_bulletnow / (float)m_maxbullet;
        m_sliderbullet2.fillAmount = (float)m_bulletnow / (float)m_maxbullet;
        // Red follows the fill and green its remainder, for example 0.25 gives (0.25, 0.75, 0),
        // and a full gauge is pure red.
        float green = Mathf.Abs(m_sliderbullet.value - 1);
        float red = Mathf.Abs(m_sliderbullet.value);
        m_pao1color.color = new Color(red, green, 0);
    }
    public void ShowSpeed()
    {
        // The speed slider treats 800 as full, so 200 shows as 0.25.
        m_sliderspeed.value = m_speed / 800;
        m_sliderhot.value = 0;
    }
    private void ChangeProcessSpeed()
    {
        if (m_movefire) return;
        if (m_addspeed)
        {
            // Boost adds 0.4 a step up to the limit; from 200 to a limit of 300 takes 250 steps.
            if (m_speed < m_maxspeed)
            {
                m_speed += 0.4f;
            }
            // The heat gauge fills by 0.02 a step while boosting, up to m_maxspeedtime.
            if (m_maxtimenow < m_maxspeedtime)
                m_maxtimenow += 0.02f;
            // Each step covers a tenth of the gap to the target field of view: 100 boosting, 50
            // braking, 60 otherwise.
            m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 100f, 0.1f);
            CameraRock();
        }
        else if (m_reducespeed)
        {
            // Brake removes 0.4 a step down to half of m_maxspeed.
            if (m_speed > m_maxspeed / 2)
            {
                m_speed -= 0.4f;
            }
            m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 50f, 0.1f);
        }
        else
        {
            m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 60f, 0.1f);
            // With no button held, speed moves 0.2 a step toward base speed, and heat drains only
            // while the speed is off base.
            if (m_speed > m_initspeed)
            {
                m_speed -= 0.2f;
                if (m_maxtimenow > 0)
                    m_maxtimenow -= 0.02f;
            }
            else if (m_speed < m_initspeed)
            {
                m_speed += 0.2f;
                if (m_maxtimenow > 0)
                    m_maxtimenow -= 0.02f;
            }
        }
        m_sliderspeed.value = m_speed / 800;
        m_sliderhot.value = m_maxtimenow / m_maxspeedtime;
        //设置颜色
        float a = Mathf.Abs(m_sliderhot.value - 1);
        m_speedcolor.color = new Color(1, a, a);
    }
    private void ShowLabel()
    {
        // Heights are shown above the y = -2000 floor that UpdateQuan also uses.
        m_lbspeed.text = ((int)m_speed).ToString();
        m_lbheight.text = ((int)m_player.transform.position.y + 2000).ToString();
        // Fill from the floor to the limit, for example limit 1000 and y = 500 give 2500/3000 ≈
        // 0.83; low gives red and high gives white.
        m_sliderheight.value = (m_player.transform.position.y + 2000) / (m_maxheight + 2000);
        float a = Mathf.Abs(m_sliderheight.value);
        m_heightcolor.color = new Color(1, a, a);
    }
    /// <summary>
    /// Z轴随机翻滚
    /// </summary>
    private void PlaneLoopZ()
    {
        // Adds up to 0.2 degree of random roll each step, except during lock-on or the first
        // second of an evasive move.
        if (m_playerlook || m_flyeffect) return;
        m_player.transform.localEulerAngles += new Vector3(0, 0, UnityEngine.Random.Range(-0.2f, 0.2f));
    }
    /// <summary>
    /// 自动向前飞行
    /// </summary>
    private void MoveForward()
    {
        // Moves m_speed / 100 units along the rig's local forward each step, so speed 200 gives 2
        // units.
        transform.Translate(Vector3.forward * (m_speed / 100));
    }
    private void InitAcceleration()
    {
        // Stores this step's readings so the next step measures only the change.
        m_AccelerationNowx = Input.acceleration.x;
        m_AccelerationNowz = Input.acceleration.z;
    }
    private void KeyControl()
    {
    }
    #region PlayerState
    #endregion
    #region LookAtEnemy
    /// <summary>
    /// Enemy last hit by the player; GetNearEnemy prefers it over the nearest one.
    /// </summary>
    private GameObject m_LastFireEnemy;
    //记录最近一次射击的敌人
    public void SetLastEnemy(GameObject obj)
    {
        // The same enemy again leaves the icons as they are.
        if (m_LastFireEnemy == obj) return;
        m_LastFireEnemy = obj;
        SetLastFireColor();
    }
    private void SetLastFireColor()
    {
        // All enemy map icons are set red, then the last-hit one orange; that enemy must have a
        // "KGFMapIcon_enemy" child.
        foreach (var item in m_EnemyList)
        {
            Transform tr = item.transform.FindChild("KGFMapIcon_enemy");
            if (tr)
            {
                GameObject icon = tr.GetComponent<KGFMapIcon>().GetRepresentation();
                Material mm = icon.renderer.material;
                mm.color = new Color(1, 0, 0, 1f);
            }
        }
        GameObject lastFireIcon = m_LastFireEnemy.transform.FindChild("KGFMapIcon_enemy").GetComponent<KGFMapIcon>().GetRepresentation();
        Material m = lastFireIcon.renderer.material;
        m.color = new Color(1, 0.68f, 0, 1f);
    }
    private bool m_AutoFly;
    private bool m_BeLook;
    private Quaternion m_lastq;
    /// <summary>
    /// 获取最近敌人
    /// </summary>
    /// <returns>最近敌人的坐标</returns>
    public Transform GetNearEnemy()
    {
        // A last-hit enemy is returned even when it is not the nearest.
        if (m_LastFireEnemy) return m_LastFireEnemy.transform;
        if (m_EnemyList.Count == 0)
        {
            // An empty list gives null, and ChangeToLookTarget then checks for a missing target.
            return null;
        }
        // Keeps the smallest distance from the model, so the nearest enemy wins; a tie keeps the
        // earlier one.
        float distance = 999999;
        foreach (var item in m_EnemyList)
        {
            float itemDistance = Vector3.Distance(m_player.transform.position, item.transform.position);
            if (itemDistance < distance)
            {
                distance = itemDistance;
                m_enemytarget = item.transform;
            }
        }
        return m_enemytarget;
    }
    public void CloseFishBt()
    {
        //准备发射后点开关闭鱼雷镜头锁定
        if (m_PlanFinish.activeSelf)
        {
            CancelInvoke("CameraToPlanTorpedo");
            CancelInvoke("InitPlane");
            CancelInvoke("Init");
            CancelInvoke("Init0");
            CancelInvoke("InitCamerap3");
            CancelInvoke("CancleInit0");
            CancelInvoke("CancleInitPlane");
            CancelInvoke("StopPlan");
            m_plantofish = false;
            m_playwindow.CloseFish();
            InitC3();
        }
    }
    public void ChangeToLookTarget()
    {
        AudioManager.Instance.PlaylongEffects(gameObject, "planeeffect", 0.5f);
        CloseFishBt();
        m_enemytarget = GetNearEnemy();
        if (m_enemytarget)
        {
            // Records whether the target is on screen when the lock-on starts.
            m_BeLook = m_enemytarget.GetComponent<CheckVisible>().m_OnVisible;
        }
        m_movelookat = true;
        m_playerlook = true;
        m_unrotate = true;
        // Cancels a pending stop so a new lock-on is not cut short.
        CancelInvoke("OnBtLookTarget");
        CancelInvoke("StopLookat");
        InvokeRepeating("CC", 0.01f, 0.5f);
    }
    public void ChangeToAutoFly()
    {
        //查看敌人自动飞过去，点击停止
        m_AutoFly = true;
        m_AutoLabel.SetActive(true);
        // Planning or torpedo views are closed first so the lock-on can take the camera.
        if (m_plantofish)
        {
            m_PlanFinish.SetActive(false);
            m_plantofish = false;
            InitC3();
        }
        else if (m_moveTorpedo)
        {
            m_moveTorpedo = false;
            InitC3();
        }
        // Lock-on starts after one second, and InvokeStopLookAt then schedules its end five
        // seconds later, six seconds after the call.
        Invoke("ChangeToLookTarget", 1f);
        Invoke("InvokeStopLookAt", 1f);
    }
    public void InvokeStopLookAt()
    {
        Invoke("OnBtStopLookTarget", 5f);
    }
    public void OnBtStopLookTarget()
    {
        m_AutoLabel.SetActive(false);
        m_AutoFly = false;
        m_zizhuan.SetActive(false);
        AudioManager.Instance.PlaylongEffects(gameObject, "fly", 0.5f);
        m_movelookat = false;
        m_firetimelookat = 0;
        m_playerlook = false;
        m_playwindow.ContinueAdd();
        if (m_enemytarget)
        {
            // Records the direction to the target so InitPlan3 can ease the rig toward it after
            // the lock-on.
            m_lastq = Quaternion.LookRotation(m_enemytarget.transform.position - transform.position);
        }
        // m_BeLook stays set for two more seconds before StopLookat clears it.
        Invoke("StopLookat", 2f);
    }
    private void StopLookat()
    {
        m_BeLook = false;
        CancelInvoke("OnBtLookTarget");
    }
    public void OnBtLookTarget()
    {
        // Runs only while m_unrotate is set and neither torpedo view is open.
        if (m_plantofish || m_moveTorpedo || !m_unrotate)
        {
            return;
        }
        if (m_movelookat)
        {
            m_yaogan.SetActive(false);
            // The counter grows only while lock-on is active, and InvokeOpenrotate keeps this code
            // running.
            m_firetimelookat += 0.01f;
            InvokeOpenrotate();
        }
        // Up to 0.1 the camera eases home; above 0.1 only the camera frames the target; above 0.3
        // the rig also turns, so steering starts about thirty steps in.
        if (m_firetimelookat > m_firetimeinit + 0.2f)
        {
            m_LookAtInit = true;
            LookTargetInit();
        }
        else if (m_firetimelookat > m_firetimeinit)
        {
            m_LookAtInit = true;
            LookTarget();
        }
        else
        {
            m_zizhuan.SetActive(false);
            InitCamerap3();
        }
        // The marker follows the single touch, or with two touches the one with the smaller x.
        if (Input.touchCount == 1)
        {
            m_zizhuan.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        }
        else if (Input.touchCount == 2)
        {
            if (Input.GetTouch(0).position.x > Input.GetTouch(1).position.x)
            {
                m_zizhuan.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 0));
            }
            else
            {
                m_zizhuan.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
            }
        }
    }
    private void LookTarget()
    {
        // Lock-on spends power each step and ends when power runs out.
        if (!m_playwindow.ChangePower1())
        {
            OnBtStopLookTarget();
            return;
        }
        if (!m_enemytarget)
        {
            return;
        }
        m_p1.transform.LookAt(m_enemytarget.transform.position);
        // Camera moves a fifth of the gap to the lock-on pose each step.
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p2.transform.position, 0.2f);
        m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, m_p2.transform.rotation, 0.2f);
    }
    private void LookTargetInit()
    {
        if (!m_playwindow.ChangePower1())
        {
            OnBtStopLookTarget();
            return;
        }
        if (m_moveTorpedo || m_plantofish)
        {
            return;
        }
        // The yaw before and after the turn decides which way the model banks.
        float yawBefore = transform.localEulerAngles.y;
        if (!m_enemytarget)
        {
            return;
        }
        m_rotation = Quaternion.LookRotation(m_enemytarget.transform.position - transform.position);
        m_p1.transform.LookAt(m_enemytarget.transform.position);
        // The rig turns 4 percent of the way to the target each step.
        transform.rotation = Quaternion.Lerp(transform.rotation, m_rotation, 0.04f);
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p2.transform.position, 0.1f);
        m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, m_p2.transform.rotation, 0.1f);
        float yawChange = transform.localEulerAngles.y - yawBefore;
        if (m_playerlook)
        {
            // Yaw falling banks the model to +50 and yaw rising to -50, each eased 1 percent a
            // step; no change resets the effect state.
            if (yawChange < 0)
            {
                Quaternion q;
                q = new Quaternion();
                q.eulerAngles = new Vector3(0, 0, 50);
                m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.01f);
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Right);
            }
            else if (yawChange > 0)
            {
                Quaternion q;
                q = new Quaternion();
                q.eulerAngles = new Vector3(0, 0, -50);
                m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.01f);
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Left);
            }
            else
            {
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Init);
            }
        }
    }
    private void InitPlan3()
    {
        // Runs only once a lock-on has reached its steering stage.
        if (!m_LookAtInit) return;
        transform.rotation = Quaternion.Lerp(transform.rotation, m_lastq, 0.01f);
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p3.transform.position, 0.02f);
        m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, m_p3.transform.rotation, 0.02f);
        Quaternion q;
        q = new Quaternion();
        q.eulerAngles = Vector3.zero;
        m_player.transform.position = Vector3.Lerp(m_player.transform.position, m_p1.transform.position, 0.02f);
    }
    private void InitCamerap3()
    {
        // Eases the camera to the normal pose, the model level and to m_p1 by 5 percent a call.
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p3.transform.position, 0.05f);
        m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, m_p3.transform.rotation, 0.05f);
        Quaternion q;
        q = new Quaternion();
        q.eulerAngles = Vector3.zero;
        m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.05f);
        m_player.transform.position = Vector3.Lerp(m_player.transform.position, m_p1.transform.position, 0.05f);
    }
    private void InitCameraView()
    {
        // Eases the field of view back to 60 by 5 percent a call.
        m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 60f, 0.05f);
    }
    private void StopInitCamerap3()
    {
        // Ends the InitC3 transition and gives steering back.
        m_dontControl = false;
        CancelInvoke("InitCamerap3");
    }
    private void StopInitCameraView()
    {
        CancelInvoke("InitCameraView");
    }
    private void ChangePlayerToTarget(bool left)
    {
        // Banks the model 50 degrees toward the chosen side and reverses the tween after ten
        // seconds.
        if (left)
        {
            ChangeLeft();
            Invoke("StopChangeLeft", 10f);
        }
        else
        {
            ChangeRight();
            Invoke("StopChangeRight", 10f);
        }
    }
    private void ChangeLeft()
    {
        // The tween is reversed before its end angle changes, then played forward again.
        m_playerTween.Play(false);
        m_playerTween.to = new Vector3(0, 0, 50);
        m_playerTween.Play(true);
    }
    private void ChangeRight()
    {
        m_playerTween.Play(false);
        m_playerTween.to = new Vector3(0, 0, -50);
        m_playerTween.Play(true);
    }
    private void StopChangeLeft()
    {
        m_playerTween.Play(false);
    }
    private void StopChangeRight()
    {
        m_playerTween.Play(false);
    }
    #endregion
    #region Rotation
    /// <summary>
    /// Screen point where the current drag started; (0, 0) means no drag has started.
    /// </summary>
    private float m_touchpx;
    private float m_touchpy;
    public void ChangeTouch()
    {
        m_Touch = !m_Touch;
    }
    private void RotationIt()
    {
        // Steering is off during lock-on, blocked transitions and auto-fly.
        if (m_playerlook || m_dontControl || m_AutoFly) return;
        if (m_Touch)
        {
            TouchControlPhone();
        }
        else
        {
            // Tilt from the calibrated pose; with the y axis the sign is reversed so the pitch
            // direction matches the z case.
            float AccelerationXY = m_Accelerationx - Input.acceleration.x;
            float AccelerationXZ = 0;
            if (m_BeY)
            {
                AccelerationXZ = -(m_Accelerationz - Input.acceleration.y);
            }
            else
            {
                AccelerationXZ = m_Accelerationz - Input.acceleration.z;
            }
            // Per-step change of x, zeroed below 0.01 so sensor noise does not roll the plane.
            float AccelerationNowX = m_AccelerationNowx - Input.acceleration.x;
            float AccelerationNowZ = m_AccelerationNowz - Input.acceleration.z;
            if (Mathf.Abs(AccelerationNowX) < 0.01f)
            {
                AccelerationNowX = 0;
            }
            // Within 0.1 of neutral on both axes, steering stops and the plane eases level; the
            // flags set below let that easing start once per return.
            if (Mathf.Abs(AccelerationXY) < 0.1f && Mathf.Abs(AccelerationXZ) < 0.1f)
            {
                RotateInit();//初始化旋转
                StartInit();//启动初始化操作，恢复正确角度
                StartInitPlane();//启动初始化操作,恢复战机做左右倾斜
            }
            else
            {
                ChangePlaneLR(-AccelerationXY, -AccelerationXZ);//正常上下左右倾斜
                m_initplane = true;
                m_initcamera = true;
            }
            // Pitch comes from the calibrated tilt times -3; roll comes from the per-step change
            // times 100.
            AxisControl(new Vector2(-AccelerationNowX * 100, -3f * AccelerationXZ));
            // Example: x rising 0.2 above neutral gives 2, clamped by TurnControl to m_rotatespeed
            // / 250, 0.4 for a speed of 100.
            TurnControl(-AccelerationXY * 10);
        }
        ChangeRotation();
        // The readings for the next step are stored only after this step's rotation is applied.
        InitAcceleration();
    }
    private void TouchControl()
    {
        if (m_ClickPlane) return;
        if (Input.GetMouseButton(0))
        {
            // The right quarter of the screen is left for buttons and does not steer.
            if (Input.mousePosition.x > Screen.width * 3 / 4)
            {
                return;
            }
            m_initplane = true;
            m_initcamera = true;
            // The first point of a drag is stored as its origin; later points steer by their
            // offset from it.
            if (m_touchpx == 0 && m_touchpy == 0)
            {
                m_touchpx = Input.mousePosition.x;
                m_touchpy = Input.mousePosition.y;
            }
            else
            {
                float cx = Input.mousePosition.x - m_touchpx;
                float cy = Input.mousePosition.y - m_touchpy;

                // Example: a drag 100 px right and 0 up gives an axis of (1, 0) and a turn of 1,
                // which TurnControl clamps.
                AxisControl(new Vector2(cx * 0.01f, cy * 0.005f));
                TurnControl(cx * 0.01f);
                ChangePlaneLR(cx, cy);
            }
            if (m_addspeed)
            {
                m_yaogan.SetActive(true);
                m_yaoganjiasu.SetActive(true);
                m_yaogan.transform.localPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            }
            else
            {
                m_yaoganjiasu.SetActive(false);
                m_yaogan.SetActive(true);
                m_yaogan.transform.localPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            }
        }
        else
        {
            // With the button up, steering stops and the plane eases level over two seconds.
            m_firstClickState = 0;
            if (m_jiasu.GetComponentInChildren<UISprite>())
            {
                m_jiasu.GetComponentInChildren<UISprite>().enabled = true;
            }
            if (m_zhuan.GetComponentInChildren<UISprite>())
            {
                m_zhuan.GetComponentInChildren<UISprite>().enabled = true;
            }
            m_yaogan.SetActive(false);
            m_yaoganjiasu.SetActive(false);
            RotateInit();//初始化旋转
            Init();//启动初始化操作，恢复正确角度
            InitPlane();//启动初始化操作,恢复战机做左右倾斜
        }
    }
    private void RotateInit()
    {
        // Clears the drag origin so the next touch starts a new drag.
        m_touchpx = 0;
        m_touchpy = 0;
        roll = 0;
        pitch = 0;
        yaw = 0;
    }
    private void CheckDoubleTouch()
    {
        // When the other finger lifts, the drag origin moves to the remaining finger so the plane
        // does not jump.
        if (m_doubletouch)
        {
            m_doubletouch = false;
            m_touchpx = Input.GetTouch(0).position.x;
            m_touchpy = Input.GetTouch(0).position.y;
        }
    }
    private void CheckFirstTouch(int index)
    {
        // After firing, the origin moves to the steering finger the first time a second touch
        // appears.
        if (m_firedouble)
        {
            m_firedouble = false;
            m_touchpx = Input.GetTouch(index).position.x;
            m_touchpy = Input.GetTouch(index).position.y;
        }
    }
    private void TouchControlPhone()
    {
        if (m_ClickPlane) return;
        if (Input.touchCount > 1)
        {
            float rightX = 0;
            // While boosting the finger picked by CheckAddIndex steers; otherwise the left finger
            // steers and rightX holds the other one.
            if (m_addspeed)
            {
                CheckFirstTouch(m_speedindex);
                Touch(m_speedindex);
            }
            else if (Input.GetTouch(0).position.x > Input.GetTouch(1).position.x)
            {
                CheckFirstTouch(1);
                Touch(1);
                rightX = Input.GetTouch(0).position.x;
            }
            else
            {
                rightX = Input.GetTouch(1).position.x;
                Touch(0);
            }
            // A second finger on the left half, not firing or boosting, marks the origin to be
            // moved when one finger lifts.
            if (m_movefiretouch || m_addspeed || rightX > Screen.width / 2)
            {
                m_doubletouch = false;
            }
            else
            {
                m_doubletouch = true;
            }
        }
        else if (Input.touchCount == 1)
        {
            // The single touch is the fire button, so steering resets and the origin is moved when
            // a steering finger arrives.
            if (m_movefiretouch)
            {
                RotateInit();//初始化旋转
                StartInit();//启动初始化操作，恢复正确角度
                StartInitPlane();//启动初始化操作,恢复战机做左右倾斜
                m_firedouble = true;
                m_yaogan.SetActive(false);
                m_zizhuan.SetActive(false);
                m_jiasu.GetComponentInChildren<UISprite>().enabled = true;
                m_zhuan.GetComponentInChildren<UISprite>().enabled = true;
            }
            else
            {
                m_yaogan.SetActive(false);
                m_zizhuan.SetActive(false);
                CheckDoubleTouch();
                Touch(0);
            }
        }
        else
        {
            // With no touches the drag and tap state clears and the plane eases level.
            m_firstClickState = 0;
            m_firsttouch = false;
            RotateInit();//初始化旋转
            Init();//启动初始化操作，恢复正确角度
            InitPlane();//启动初始化操作,恢复战机做左右倾斜
            m_yaogan.SetActive(false);
            m_zizhuan.SetActive(false);
        }
    }
    private void Touch(int index)
    {
        // A lone finger on the right half is a button press and does not steer.
        if (Input.GetTouch(index).position.x > Screen.width * 1 / 2 && Input.touchCount == 1)
        {
            return;
        }
        m_initplane = true;
        m_initcamera = true;
        // Same origin rule as TouchControl, with the drag offset read from the chosen touch.
        if (m_touchpx == 0 && m_touchpy == 0)
        {
            m_touchpx = Input.GetTouch(index).position.x;
            m_touchpy = Input.GetTouch(index).position.y;
        }
        else
        {
            float cx = Input.GetTouch(index).position.x - m_touchpx;
            float cy = Input.GetTouch(index).position.y - m_touchpy;
            ChangePlaneLR(cx, cy);
            AxisControl(new Vector2(cx * 0.01f, cy * 0.005f));
            TurnControl(cx * 0.01f);
        }
        // The stick marker follows the steering finger, with the boost marker added while
        // boosting.
        if (m_addspeed)
        {
            m_yaogan.SetActive(true);
            m_yaoganjiasu.SetActive(true);
            m_yaogan.transform.localPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(index).position.x, Input.GetTouch(index).position.y, 0));
        }
        else
        {
            m_yaoganjiasu.SetActive(false);
            m_yaogan.SetActive(true);
            m_yaogan.transform.localPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(index).position.x, Input.GetTouch(index).position.y, 0));
        }
    }
    public void ChangeDis()
    {
        m_DisChange = !m_DisChange;
    }
    private void ChangePlaneLR(float left, float up)
    {
        Quaternion q;
        q = new Quaternion();
        float z = 0;
        float x = 0;
        // The larger offset picks the axis: sideways banks 50 degrees, vertical pitches 10. Zero
        // offsets ease the model level.
        if (Mathf.Abs(left) > Mathf.Abs(up))
        {
            if (left > 0)
            {
                z = -50;
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Left);
            }
            else if (left < 0)
            {
                z = 50;
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Right);
            }
        }
        else
        {
            if (up > 0)
            {
                x = -10;
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Up);
            }
            else if (up < 0)
            {
                x = 10;
                m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Down);
            }
        }
        q.eulerAngles = new Vector3(x, 0, z);
        // Eases the model 5 percent of the way to the bank each call.
        m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.05f);
    }
    private void ChangeRotation()
    {
        // The preference flips only pitch; yaw is the same in both cases.
        if (m_DisChange)
        {
            transform.Rotate(new Vector3(pitch, yaw, 0));
        }
        else
        {
            transform.Rotate(new Vector3(-pitch, yaw, 0));
        }
    }
    public void AxisControl(Vector2 axis)
    {
        // Pitch is clamped to m_rotatespeed / 90 per step, for example 90 gives ±1 degree.
        float maxSpeed = m_rotatespeed / 90;
        roll = Mathf.Lerp(roll, axis.x, 0.2f);
        pitch = Mathf.Clamp(axis.y, -maxSpeed, maxSpeed);
    }
    public void TurnControl(float turn)
    {
        float maxSpeed = m_rotatespeed / 250;
        // Turns under 0.05 are dropped, so a nearly still finger does not drift the plane.
        if (Mathf.Abs(turn) < 0.05f)
        {
            turn = 0;
        }
        yaw = Mathf.Clamp((turn) * 1f, -maxSpeed, maxSpeed);
    }
    public void MoveToFire()
    {
        // The counter grows only while firing; OnBtStopMoveToFire resets it.
        if (m_movefire)
        {
            m_firetime += 0.01f;
        }
        // After the threshold the camera moves to the scope offset with a 20 degree view; before
        // it the normal pose and 60 degree view return.
        if (m_firetime > m_firetimeinit)
        {
            m_miao1.SetActive(false);
            m_miao2.SetActive(true);
            m_camera.transform.localPosition = Vector3.Lerp(m_camera.transform.localPosition, m_camerainit + m_playerfire, 0.1f);
            m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 20f, 0.1f);
        }
        else
        {
            m_miao1.SetActive(true);
            m_miao2.SetActive(false);
            m_camera.transform.localPosition = Vector3.Lerp(m_camera.transform.localPosition, m_camerainit, 0.1f);
            m_camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_camera.GetComponent<Camera>().fieldOfView, 60f, 0.1f);
        }
    }
    private void CheckFirshTouch()
    {
        // Latches once set; a single touch sets it and the speed release methods clear it.
        if (m_firsttouch)
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            m_firsttouch = true;
        }
        else
        {
            m_firsttouch = false;
        }
    }
    public void StartMoveToFire()
    {
        CloseFishBt();
        // Firing cannot start during a boost.
        if (m_addspeed)
        {
            return;
        }
        CheckFirshTouch();
        // The planning panel is hidden when aiming starts.
        m_PlanFinish.SetActive(false);
        m_btfire = true;
        m_movefiretouch = true;
        m_movefire = true;
    }
	private bool m_firedouble;
	private bool m_firsttouch;
	private bool m_btfire;
    public void OnBtStopMoveToFire()
    {
        // Ends firing and resets the scope counter so the next aim starts from the normal view.
        m_btfire = false;
        m_movefiretouch = false;
        m_movefire = false;
        m_firetime = 0;
    }
    private void StopInvokeFire()
    {
        // Stops any repeating MoveToFire callback.
        CancelInvoke("MoveToFire");
    }
    public void StartToPause()
    {
        m_unrotate = false;
        // Cancels every pending Invoke on this component, including the stop callbacks of shakes,
        // rolls, boosts and lock-on; StopCancelled runs the ones that leave a state set.
        CancelInvoke();
        StopCancelled();
        // Stores the camera angle and enables the vignette before the camera eases to the pause
        // pose for one second.
        InitPause();
        InvokeRepeating("ChangeToPause", 0.01f, 0.02f);
        Invoke("StopToPause", 1f);
    }
    public void StartToinit()
    {
        // Blocks steering while the camera and model ease back for one second after a pause.
        m_dontControl = true;
        CancelInvoke();
        StopCancelled();
        m_CameraEffect.enabled = false;
        InvokeRepeating("ChangeToInit", 0.01f, 0.02f);
        Invoke("StopToInit", 1f);
    }
    private void StopToPause()
    {
        CancelInvoke("ChangeToPause");
    }
    private void StopToInit()
    {
        // Steering returns once the resume transition ends.
        m_dontControl = false;
        CancelInvoke("ChangeToInit");
    }
    /// <summary>
    /// Runs the stops that a full CancelInvoke drops: the power blink, an evasive move's roll and
    /// tap block, and auto-fly, so none of them stays on.
    /// </summary>
    private void StopCancelled()
    {
        // The blink stop runs every time, since it only resets the sprite.
        StopShan();
        // m_flydown is checked too because the keyboard dive sets it without m_flyeffectR.
        if (m_flyeffectR || m_flydown)
        {
            StopFlyLeft();
            StopFlyRight();
            StopFlyUp();
            StopFlyDown();
            m_flyeffect = false;
            InvkeEffectR();
        }
        if (m_AutoFly)
        {
            OnBtStopLookTarget();
        }
    }

    private void ChangeToPause()
    {
        // Camera eases a tenth of the way to the pause pose per call.
        m_camera.transform.localPosition = Vector3.Lerp(m_camera.transform.localPosition, m_ppause.transform.localPosition, 0.1f);
        m_camera.transform.localRotation = Quaternion.Lerp(m_camera.transform.localRotation, m_ppause.transform.localRotation, 0.1f);
    }
    private void ChangeToInit()
    {
        // Camera returns to the normal anchor and start angle while the model levels and returns
        // to m_p1.
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p3.transform.position, 0.1f);
        m_camera.transform.localRotation = Quaternion.Lerp(m_camera.transform.localRotation, m_camerainitr, 0.1f);
        Quaternion q;
        q = new Quaternion();
        q.eulerAngles = Vector3.zero;
        m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.1f);
        m_player.transform.position = Vector3.Lerp(m_player.transform.position, m_p1.transform.position, 0.1f);
    }

    public void InitC3()
    {
        // Eases back for one second with steering blocked; the cancels restart it if it is already
        // running.
        m_dontControl = true;
        CancelInvoke("InitCamerap3");
        CancelInvoke("StopInitCamerap3");
        InvokeRepeating("InitCamerap3", 0.01f, 0.02f);
        Invoke("StopInitCamerap3", 1f);
    }
    public void StartToPlan()
    {
        // The planning view cannot open during lock-on.
        if (m_movelookat)
        {
            return;
        }
        m_plantofish = true;
        m_unrotate = false;
        CancelInvoke("CameraToPlanTorpedo");
        CancelInvoke("InitPlane");
        CancelInvoke("Init");
        CancelInvoke("Init0");
        CancelInvoke("InitCamerap3");
        CancelInvoke("CancleInit0");
        CancelInvoke("CancleInitPlane");
        CancelInvoke("StopPlan");
        // A second press, with the panel already open, closes the view instead.
        if (m_PlanFinish.activeSelf)
        {
            m_plantofish = false;
            InitC3();
        }
        else
        {
            // For two seconds the camera tilts to the planning angle while the rig drops pitch and
            // roll and the model levels.
            InvokeRepeating("CameraToPlanTorpedo", 0.01f, 0.02f);
            InvokeRepeating("Init0", 0.02f, 0.02f);
            InvokeRepeating("InitPlane", 0.02f, 0.02f);
            Invoke("CancleInit0", 2f);
            Invoke("CancleInitPlane", 2f);
            Invoke("StopPlan", 2f);
        }
    }
    public void StopPlan()
    {
        // Ends the camera tilt of the planning view.
        CancelInvoke("CameraToPlanTorpedo");
    }
    public void CameraToPlanTorpedo()
    {
        // Eases the camera a tenth of the way to the planning angle per call.
        m_camera.transform.localRotation = Quaternion.Lerp(m_camera.transform.localRotation, m_plan, 0.1f);
    }
    public void MovePlaneTorpedo()
    {
        // Like OnBtLookTarget, it runs only while m_unrotate is set and not during lock-on.
        if (m_movelookat || !m_unrotate)
        {
            return;
        }
        if (m_moveTorpedo)
        {
            m_firetimeTorpedo += 0.01f;
            InvokeOpenrotate();
        }
        // After the threshold, and only with a torpedo target, the camera eases to the torpedo
        // pose facing it; before that it eases home.
        if (m_firetimeTorpedo > m_firetimeinit)
        {
            if (!m_TorpedoTarget)
            {
                return;
            }
            m_p5.transform.LookAt(m_TorpedoTarget.transform.position);
            m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_p6.transform.position, 0.05f);
            m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, m_p6.transform.rotation, 0.05f);
        }
        else
        {
            InitCamerap3();
        }
    }
    //鱼雷发射功能
    public void StartMoveToFireTorpedo()
    {
        // The planning view's easing is cancelled and steering zeroed before torpedo aiming takes
        // the camera.
        CancelInvoke("CameraToPlanTorpedo");
        CancelInvoke("InitPlane");
        CancelInvoke("Init");
        CancelInvoke("CancleInitPlane");
        CancelInvoke("StopPlan");
        UnRotatePlane();
        RotateInit();
        m_playwindow.Torpedo();
        m_playwindow.m_fishBt.SetActive(false);
        m_firetimeTorpedo = 0;
        m_moveTorpedo = true;
        m_unrotate = true;
    }
    public void OnBtStopMoveToFireTorpedo()
    {
        // Leaves both torpedo views and lets MovePlaneTorpedo ease the camera home; steering
        // returns after one second.
        m_plantofish = false;
        m_playwindow.m_fishBt.SetActive(true);
        m_playwindow.m_PlanFinish.SetActive(false);
        RotateInit();
        m_firetimeTorpedo = 0;
        m_moveTorpedo = false;
        Invoke("StopInitCamerap3", 1f);
        Invoke("StopFireTorpedo", 3f);
    }
    private void StopFireTorpedo()
    {
        // Cancels any repeating MovePlaneTorpedo three seconds after the torpedo view closes.
        CancelInvoke("MovePlaneTorpedo");
    }
    public void StartMoveForward()
    {
        // Sets the forward flag; OnBtStopMoveForward clears it.
        m_moveforward = true;
    }
    public void OnBtStopMoveForward()
    {
        m_moveforward = false;
    }
    public void StopMoveForward()
    {
        // Starts the torpedo action and clears the forward flag one second later.
        m_playwindow.Torpedo();
        Invoke("OnBtStopMoveForward", 1f);
    }
    #endregion

    private void FixedUpdate()
    {
        if (m_Dead)
        {
            return;
        }
        // Order matters: steering sets this step's rotation before the forward move, and the
        // evasive rotations run last, on top of it.
        ShowLabel();
        PlaneLoopZ();
        RotationIt();
        KeyControl();
        MoveForward();
        ChangeProcessSpeed();
        UpdateQuan();
        Checkheight();
        ChangeBullet();
        OnBtLookTarget();
        MovePlaneTorpedo();
        FlyToPR();
        // In the "Wizard" scene taps are checked per frame in Update instead.
        if (Application.loadedLevelName != "Wizard")
        {
            CheckClickPlane();
        }
        PlayerFlyRotate();
    }
    void Update()
    {
        // Same tap check, once per rendered frame in that scene.
        if (Application.loadedLevelName == "Wizard")
        {
            CheckClickPlane();
        }
    }
    #region SecondFunction
    #region SecondFunction孩子函数
    private void StartInit()
    {
        // The flag keeps repeated calls from stacking; it is set again whenever the plane is
        // steered.
        if (!m_initcamera)
        {
            return;
        }
        InvokeRepeating("Init", 0.02f, 0.02f);
        Invoke("CancleInit", 2f);
        m_initcamera = false;
    }
    private void CancleInit()
    {
        // Ends the two-second easing started by StartInit.
        CancelInvoke("Init");
    }
    private void CancleInit0()
    {
        // Ends the pitch-and-roll easing of the planning view.
        CancelInvoke("Init0");
    }
    private void StartInitPlane()
    {
        // Same guard as StartInit, for the model's bank.
        if (!m_initplane)
        {
            return;
        }
        InvokeRepeating("InitPlane", 0.02f, 0.02f);
        Invoke("CancleInitPlane", 2f);
        m_initplane = false;
    }
    private void CancleInitPlane()
    {
        // Ends the two-second bank easing.
        CancelInvoke("InitPlane");
    }
    private void Init()
    {
        //战机旋转初始化
        Quaternion q = Quaternion.identity;
        // Keeps pitch and yaw and clears the rig's roll by 2.5 percent a call.
        q.eulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, q, 0.025f);
    }
    private void Init0()
    {
        //战机旋转初始化
        Quaternion q = Quaternion.identity;
        // Also clears pitch, 5 percent a call, leaving only yaw for the planning view.
        q.eulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, q, 0.05f);
    }
    private void InitPlane()
    {
        //战机左右方向初始化
        Quaternion q = Quaternion.identity;
        q.eulerAngles = Vector3.zero;
        // Eases the model level by 2.5 percent a call and resets the effect state.
        m_player.transform.localRotation = Quaternion.Lerp(m_player.transform.localRotation, q, 0.025f);
        m_effectmanager.ChangeState(PlaneEffectManager.PlaneState.Init);
    }
    #endregion
    #endregion
    #endregion
    #endregion
}

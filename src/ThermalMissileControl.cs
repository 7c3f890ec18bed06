/*
 * Fires the player's thermal missiles as a fan of rockets around the player plane, and swings a
 * camera to look back over the plane. ThermalMissileShoot reads the current plane's data when it
 * has no plane yet, then picks a fixed fan pattern from the plane's missile count. Each pattern
 * turns angles into directions in the plane's local XY plane and spawns rockets through
 * ThermalMissileShootEx. Camera motion runs as InvokeRepeating callbacks stepped by
 * Time.fixedDeltaTime: a press fires and, after half a second, swings the camera out with a 180°
 * yaw, and a release eases it back from wherever it stopped. ShowPlayerBack plays a separate out,
 * hold and back sequence that shares mcurrenttime with the press swing.
 */
using UnityEngine;

public class ThermalMissileControl : MonoBehaviour {

    public Transform mCameraTran;
    /// <summary>
    /// mStartPos and mEndPos differ only in z, so the camera slides along its parent's local z axis
    /// between them.
    /// </summary>
    private Vector3 mStartPos = new Vector3(15.10785f, 38.414f, -8.257233f);
    private Vector3 mEndPos = new Vector3(15.10785f, 38.414f, 27.14f);
    /// <summary>
    /// Look-back yaw, lerped per component from zero, so at t = 0.5 the local Euler angles are (0,
    /// 90, 0).
    /// </summary>
    private Vector3 mRotation = new Vector3(0, 180f, 0f);
    /// <summary>
    /// Elapsed time for ShowPlayerBack and the press swing; press, ShowPlayerBack and
    /// ThermalMissileShoot all reset it to zero.
    /// </summary>
    private float mcurrenttime;
    /// <summary>
    /// Kept apart from mcurrenttime, so the return swing keeps its own clock.
    /// </summary>
    private float mReleasetime;
    GameObject mPlayer;
    float mPlayerSpeed;
    public ButtomControl mbuttom;
    Move mPlayerMove;
    /// <summary>
    /// Set by a press and cleared by the next release, so a release with no earlier press starts no
    /// return swing.
    /// </summary>
    bool bdoRotation;
    float test_y;
    /// <summary>
    /// Read from the plane data together with mPlayer and kept for later shots.
    /// </summary>
    int mThermalInducedMissileCount;
	// Use this for initialization
	void Start () {
        mPlayerMove = GameObject.Find("MoveParent").GetComponent<Move>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ShowPlayerBack()
    {
        mcurrenttime = 0;
        // Each call adds fixedDeltaTime, and the repeat interval is the same value, so
        // mcurrenttime follows scaled seconds.
        InvokeRepeating("PlayerBack", Time.fixedDeltaTime, Time.fixedDeltaTime);
    }

    void PlayerBack()
    {
        mcurrenttime += Time.fixedDeltaTime;
        // Timeline: 0 to 1 moves out and turns, 1 to 2 holds because no branch matches, 2 to 3
        // moves back with t = mcurrenttime - 2, and past 3 the repetition stops.
        if(mcurrenttime <= 1)
        {
            mCameraTran.localPosition = Vector3.Lerp(mStartPos, mEndPos, mcurrenttime);
            mCameraTran.localEulerAngles = Vector3.Lerp(Vector3.zero, mRotation, mcurrenttime);
        }
        else if(mcurrenttime >= 2 && mcurrenttime <= 3)
        {
            mCameraTran.localPosition = Vector3.Lerp(mEndPos, mStartPos,mcurrenttime - 2);
            mCameraTran.localEulerAngles = Vector3.Lerp(mRotation, Vector3.zero, mcurrenttime - 2);
        }
        else if( mcurrenttime > 3)
       {
            CancelInvoke("PlayerBack");
        }
    }

    void OnPlayerBack()
    {
        mcurrenttime += Time.fixedDeltaTime;
        if (mcurrenttime <= 1)
        {
            // The lerp starts from the current position with a growing t, so each step covers a
            // larger share of the remaining distance and the camera reaches mEndPos when t reaches
            // 1. The rotation is lerped between fixed ends, so it turns evenly.
            mCameraTran.localPosition = Vector3.Lerp(mCameraTran.localPosition, mEndPos, mcurrenttime);
            mCameraTran.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(mRotation), mcurrenttime);
        }
        else
        {
            // Stopping here leaves the camera at the end pose until a release.
            mcurrenttime = 0;
            CancelInvoke("OnPlayerBack");
        }
    }

    public void OnPressPlayerBack()
    {
        mcurrenttime = 0;
        // Stops a return swing still in progress, as release stops the outward one.
        CancelInvoke("OnReleaseBack");
        ThermalMissileShoot();
        // The missiles leave at once; only the camera swing waits 0.5 s.
        InvokeRepeating("OnPlayerBack", 0.5f, Time.fixedDeltaTime);
        bdoRotation = true;
    }

    public void OnReleasePlayerBack()
    {
        mcurrenttime = 0;
        // Cuts the outward swing short if it is still running.
        CancelInvoke("OnPlayerBack");
        mReleasetime = 0;
        if (bdoRotation)
        {
            bdoRotation = false;
            InvokeRepeating("OnReleaseBack", Time.fixedDeltaTime, Time.fixedDeltaTime);
        }
       

    }

    void OnReleaseBack()
    {
        mReleasetime += Time.fixedDeltaTime;
        if (mReleasetime <= 1)
        {
            // Position and rotation both lerp from their current values, so the return begins
            // wherever the press swing left the camera.
            mCameraTran.localPosition = Vector3.Lerp(mCameraTran.localPosition, mStartPos, mReleasetime);
            mCameraTran.localRotation = Quaternion.Lerp(mCameraTran.localRotation, Quaternion.Euler(Vector3.zero), mReleasetime);
        }
        else
        {
            mReleasetime = 0;
            CancelInvoke("OnReleaseBack");
        }
    }

    public void ResetCamera()
    {
    }

    public void ThermalMissileShoot()
    {
        // When the button is not enabled, nothing fires and ButtonClick is not called, but the
        // camera swing scheduled by OnPressPlayerBack still runs.
        if (!mbuttom.IsEnable)
        {
            return;
        }
        mbuttom.ButtonClick();
        mcurrenttime = 0;
        // Plane data is read only while mPlayer is null; after that, shots reuse the cached
        // object, speed and count even if the saved selection changes.
        if (mPlayer == null)
        {
            int id = 0;
            // The Wizard level always uses plane 999, the id WizardSenceManager also loads; other
            // levels use the saved BattleShip preference.
            if (Application.loadedLevelName == "Wizard")
            {
                id = 999;
            }
            else
            {

                id = PlayerPrefs.GetInt("BattleShip");
            }
            DB_Plane plane = UIShopData.GetPlaneById(id);
            mPlayer = GameObject.Find("MoveParent/WW2/" + plane.PlaneName);
            // Plane speed divided by 100, handed to every rocket.
            mPlayerSpeed = plane.Speed / 100;
            mThermalInducedMissileCount = plane.ThermalMissileNum;

            
        }
        // Counts 3 to 9 pick a pattern; any other count fires no rockets, though ButtonClick has
        // already run.
        switch (mThermalInducedMissileCount)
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
        // Degrees to radians, e.g. 90 gives π/2.
        return  _angle / 180 * Mathf.PI;
    }

    /// <summary>
    /// 角度根据余弦定理算出 x，y
    /// </summary>
    Vector3 AngleToCoordinates(float _angle)
    {
        // Gives a unit vector in the XY plane: 0° is +x, 90° is +y and 180° is -x, e.g. 45° gives
        // about (0.707, 0.707, 0).
        float x = Mathf.Cos(AngleToRadian(_angle));
        float y = Mathf.Sin(AngleToRadian(_angle));
        return new Vector3(x, y, 0);
    }


    void ThreeShoot()
    {
        // Each angle gets its own ±5° jitter. TransformDirection then turns the local vector into
        // world space, so the fan lies square to the plane's forward axis.
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(45f + Random.Range(-5f,5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(90f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(135f + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
    }

    void FourShoot()
    {
        // Two pairs set evenly about straight up: 30°/150° and 60°/120°.
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(60 + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(120 + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
    }

    void FiveShoot()
    {
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(60 + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(120 + Random.Range(-5f, 5f)));
        // Five adds a centre shot at 90° to the four-shot pattern.
        Vector3 five = mPlayer.transform.TransformDirection(AngleToCoordinates(90 + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
        ThermalMissileShootEx(five.normalized);
    }

    void SixShoot()
    {
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(60f + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(120 + Random.Range(-5f, 5f)));
        // Six drops the centre shot and adds the sideways shots at 0° and 180°.
        Vector3 five = mPlayer.transform.TransformDirection(AngleToCoordinates(0f + Random.Range(-5f, 5f)));
        Vector3 six = mPlayer.transform.TransformDirection(AngleToCoordinates(180f + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
        ThermalMissileShootEx(five.normalized);
        ThermalMissileShootEx(six.normalized);
    }

    void SevenShoot()
    {
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(60f + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(120 + Random.Range(-5f, 5f)));
        Vector3 five = mPlayer.transform.TransformDirection(AngleToCoordinates(0f + Random.Range(-5f, 5f)));
        Vector3 six = mPlayer.transform.TransformDirection(AngleToCoordinates(180f + Random.Range(-5f, 5f)));
        // Seven adds the centre shot back.
        Vector3 seven = mPlayer.transform.TransformDirection(AngleToCoordinates(90f + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
        ThermalMissileShootEx(five.normalized);
        ThermalMissileShootEx(six.normalized);
        ThermalMissileShootEx(seven.normalized);
    }

    void EightShoot()
    {
        // Spread from 10° to 170° in 20° steps, leaving a gap at 90° that NineShoot fills.
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(10f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(50f + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(70 + Random.Range(-5f, 5f)));
        Vector3 five = mPlayer.transform.TransformDirection(AngleToCoordinates(110f + Random.Range(-5f, 5f)));
        Vector3 six = mPlayer.transform.TransformDirection(AngleToCoordinates(130f + Random.Range(-5f, 5f)));
        Vector3 seven = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 eight = mPlayer.transform.TransformDirection(AngleToCoordinates(170f + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
        ThermalMissileShootEx(five.normalized);
        ThermalMissileShootEx(six.normalized);
        ThermalMissileShootEx(seven.normalized);
        ThermalMissileShootEx(eight.normalized);
    }

    void NineShoot()
    {
        Vector3 one = mPlayer.transform.TransformDirection(AngleToCoordinates(10f + Random.Range(-5f, 5f)));
        Vector3 two = mPlayer.transform.TransformDirection(AngleToCoordinates(30f + Random.Range(-5f, 5f)));
        Vector3 three = mPlayer.transform.TransformDirection(AngleToCoordinates(50f + Random.Range(-5f, 5f)));
        Vector3 four = mPlayer.transform.TransformDirection(AngleToCoordinates(70 + Random.Range(-5f, 5f)));
        Vector3 five = mPlayer.transform.TransformDirection(AngleToCoordinates(110f + Random.Range(-5f, 5f)));
        Vector3 six = mPlayer.transform.TransformDirection(AngleToCoordinates(130f + Random.Range(-5f, 5f)));
        Vector3 seven = mPlayer.transform.TransformDirection(AngleToCoordinates(150f + Random.Range(-5f, 5f)));
        Vector3 eight = mPlayer.transform.TransformDirection(AngleToCoordinates(170f + Random.Range(-5f, 5f)));
        Vector3 nine = mPlayer.transform.TransformDirection(AngleToCoordinates(90f + Random.Range(-5f, 5f)));
        ThermalMissileShootEx(one.normalized);
        ThermalMissileShootEx(two.normalized);
        ThermalMissileShootEx(three.normalized);
        ThermalMissileShootEx(four.normalized);
        ThermalMissileShootEx(five.normalized);
        ThermalMissileShootEx(six.normalized);
        ThermalMissileShootEx(seven.normalized);
        ThermalMissileShootEx(eight.normalized);
        ThermalMissileShootEx(nine.normalized);
    }


    void ThermalMissileShootEx(Vector3 _direction)
    {
        GameObject missile = AssetManager.Instantiate("Prefab/Player/ThermalRocket");
        missile.name = "ThermalRocket";
        // Spawns 8 units out along the launch direction and 8 units behind the plane, e.g. a
        // straight-up shot starts 8 above and 8 back relative to the plane.
        missile.transform.position = mPlayer.transform.position + _direction * 8 + mPlayer.transform.forward * -8;
        missile.transform.forward = _direction;
        // The rocket gets its own direction plus the plane's world forward and the cached speed.
        missile.GetComponent<ThermalInducedMissile>().SetSpeedPlayer(_direction.normalized, mPlayer.transform.TransformDirection(Vector3.forward), mPlayerSpeed);
    }

    /// <summary>
    /// Same spawn, but the plane heading and speed come from the caller instead of mPlayer's
    /// forward and mPlayerSpeed.
    /// </summary>
    void ThermalMissileShootEx(Vector3 _direction,Vector3 _playerdirection,float _playerspeed)
    {
        GameObject missile = AssetManager.Instantiate("Prefab/Player/ThermalRocket");
        missile.name = "ThermalRocket";
        missile.transform.position = mPlayer.transform.position + _direction * 8 + mPlayer.transform.forward * -8;
        missile.transform.forward = _direction;
        missile.GetComponent<ThermalInducedMissile>().SetSpeedPlayer(_direction.normalized,_playerdirection, _playerspeed);
    }
}

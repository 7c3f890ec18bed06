/*
 * Points an on-screen arrow at an enemy that is off screen. Each FixedUpdate runs uGuiShow. It
 * keeps one shared static target, and when that target is empty or has come into view it picks the
 * nearest enemy from the invisible list and hides the arrow for that tick. Otherwise it takes the
 * target's screen point relative to the screen center and projects it along that line onto an
 * ellipse sized to 90% of the half-screen. The UGUI arrow is placed there and turned outward.
 * InitNGUI, Find and Show form a parallel NGUI path with their own placement math.
 */
using UnityEngine;

public class ShowDirectionArrow : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance of this component shares one target; setting it to null forces a
    /// new search on the next tick.
    /// </summary>
    public static GameObject mTargetArrow;

    private GameObject mArrowObj;
    private UITexture UItexture;
    public Camera MyUICamera;
    private float ma_multiple = 0.9f;//图片最大可移动到屏幕长宽的乘积倍数
    private float mb_multiple = 0.9f;//图片最大可移动到屏幕长宽的乘积倍数
    private float ma = 0;//图片最大可移动到屏幕长宽
    private float mb = 0;//图片最大可移动到屏幕长宽
    /// <summary>
    /// Slope dy/dx, in screen pixels, of the line from the screen center to the target.
    /// </summary>
    private float mk;
    /// <summary>
    /// Sign factor: uGuiShow sets -1 when the target is right of center, and Show sets -1 when the
    /// target is in front of the camera.
    /// </summary>
    private float _n = 1;

    public GameObject ArrowParent;//箭头是camera下的空物体的子物体
    private Vector3 _dir = new Vector3();
    private Vector3 _pos = new Vector3();
    private float _direction = 0;
    private Vector3 _proPos = new Vector3();
    private Vector3 _screenPos = new Vector3();
    private GameObject mPlayer;
    private Vector3 _tmp = new Vector3();

    void Start()
    {
        InitUGUI();      
        // Semi-axes of the ellipse the arrow rides on, fixed once at Start; a 1920x1080 screen
        // gives ma = 864 and mb = 486.
        ma = (float)Screen.width / 2 * ma_multiple;
        mb = (float)Screen.height / 2 * mb_multiple;
        // The distance searches measure from this object, so it must exist by the time a search
        // runs.
        mPlayer = GameObject.Find("MoveParent/WW2");
    }

    #region NGUI
    private void InitNGUI()
    {
        // This is the inverse of the UGUI rate: it turns screen pixels into units for a 381-pixel
        // reference height.
        UIRate = 381f / Screen.height;
        mArrowObj = new GameObject();
        mArrowObj.SetActive(false);
        // Layer 5 is Unity's built-in UI layer.
        mArrowObj.layer = 5;
        UItexture = mArrowObj.AddComponent<UITexture>();
        UItexture.mainTexture = AssetManager.InstantiateObject("Textures/sign_arrow") as Texture;
        UItexture.SetDimensions(40, 50);
        mArrowObj.transform.parent = ArrowParent.transform;
        mArrowObj.transform.localScale = Vector3.one;
        mArrowObj.name = "Arrow";
    }
    #endregion

    #region UGUI
    private RectTransform uGuiObjRect;
    private float UIRate = 1;
    public GameObject uGuiObj;
    private void InitUGUI()
    {
        // Scales the arrow so it keeps the same share of screen height as on a 381-pixel screen;
        // at 762 pixels it is drawn twice as large.
        UIRate = Screen.height / 381f;
        uGuiObjRect = uGuiObj.GetComponent<RectTransform>();
        uGuiObjRect.localScale *= UIRate;
        // Hidden until uGuiShow has an off-screen target.
        uGuiObj.SetActive(false);
    }
    #endregion

    void FixedUpdate()
    {
        uGuiShow();
    }
    private void SHowTest()
    {
        //主摄像机的屏幕坐标
        //UI摄像机的屏幕坐标
        //UI摄像机在视图中的位置
        //鼠标的位置
        Debug.Log("主摄像机屏幕坐标" + Camera.main.WorldToScreenPoint(Input.mousePosition) +
        "UI屏幕坐标" + MyUICamera.WorldToScreenPoint(Input.mousePosition) +
        "UI视图坐标" + MyUICamera.ScreenToViewportPoint(Input.mousePosition) +
        "鼠标坐标" + Input.mousePosition);
    }
    private void Find()
    {
        if (mTargetArrow == null && NewEnemy.m_EnemyList.Count > 0)
        {
            //目前最大距离怪物
            float maxDistance = 0;
            float _tmpDistance = 0;
            foreach (GameObject o in NewEnemy.m_EnemyList)
            {
                _tmpDistance = Vector3.Distance(o.transform.position, mPlayer.transform.position);
                // Keeps the enemy farthest from the player; maxDistance starts at 0, so an enemy
                // at distance exactly 0 is never chosen.
                if (_tmpDistance > maxDistance)
                {
                    mTargetArrow = o;
                    maxDistance = _tmpDistance;
                }
            }
        }        
    }
    
    private void uGuiFind()
    {
        // The guard checks the full enemy list, but the loop walks only the invisible list, so the
        // search can end with no target.
        if (mTargetArrow == null && NewEnemy.m_EnemyList.Count > 0)
        {
            float closeDistance = 0;
            float _tmpDistance = 0;
            // tmpBool marks the first non-null entry, which seeds closeDistance so that later
            // entries compare against a real distance.
            bool tmpBool = true;
            foreach (GameObject o in NewEnemy.mEnemyListInvisible)
            {
                if (o == null)//因为我删除不可见列表时直接把可见列表加取反运算，这里要注意
                {
                    continue;
                }
                _tmpDistance = Vector3.Distance(o.transform.position, mPlayer.transform.position);
                if (tmpBool)
                {
                    closeDistance = _tmpDistance;
                    mTargetArrow = o;
                    tmpBool = false;
                    continue;
                }
                // Strict less-than keeps the earlier of two equally close enemies.
                if (_tmpDistance < closeDistance)
                {
                    mTargetArrow = o;
                    closeDistance = _tmpDistance;
                }
            }
        }
    }
    private void uGuiShow()
    {
        // A search here does not show the arrow in the same tick; it appears on the next
        // FixedUpdate at the earliest.
        if (mTargetArrow == null)
        {
            uGuiFind();            
            uGuiObj.SetActive(false);
            return;
        }
        // A target that has come into view is dropped and replaced by the nearest invisible enemy.
        if (NewEnemy.mEnemyListVisible.Contains(mTargetArrow))
        {
            mTargetArrow = null;
            uGuiFind();
            uGuiObj.SetActive(false);
            return;
        }
        //箭头方向
        _tmp = Camera.main.WorldToScreenPoint(mTargetArrow.transform.position);
        uGuiObj.SetActive(true);
        // Offset of the target from the screen center in pixels; the z value carries camera depth
        // and is zeroed before the offset is used as a position.
        _dir = _tmp - new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        if (_dir.x > 0)
        {
            _n = -1;
        }
        else
        {
            _n = 1;
        }
        _pos = Vector3.zero;
        _direction = 0;
        //直线上的点的位置
        if (_dir.x == 0)
        {
            _pos.x = 0;
            if (_dir.y >= 0)
            {
                _pos.y = mb;
                _direction = 0;
            }
            else if (_dir.y < 0)
            {
                _pos.y = -mb;
                _direction = 180;
            }
        }
        else
        {
            // Along y = mk·x the point on x²/ma² + y²/mb² = 1 has |x| = 1/sqrt(1/ma² + mk²/mb²);
            // on 1920x1080, a target offset of (100,100) gives mk = 1 and _pos ≈ (424, 424).
            mk = _dir.y / _dir.x;
            _direction = Mathf.Atan(mk);
            _direction = _direction / Mathf.PI * 180 + 90;
            if (_dir.x > 0)
            {
                // -_n is +1 in this branch, so x is positive, on the target's side.
                _pos.x = -_n * Mathf.Sqrt(1 / (1 / ma / ma + mk * mk / mb / mb));
                _pos.y = mk * _pos.x;
                _direction = _direction / Mathf.PI * 180 + _n * 90;
            }
            else
            {
                // _n is 1 in this branch, so x is negative, matching a target left of center.
                _pos.x = -_n * Mathf.Sqrt(1 / (1 / ma / ma + mk * mk / mb / mb));
                _pos.y = mk * _pos.x;
                _direction = _direction / Mathf.PI * 180 - _n * 90;
            }
        }
        _pos.z = 0;
        // Offset from the parent's origin, in the parent's local units.
        uGuiObjRect.localPosition = _pos;
        //箭头位置
        if (_pos.x == 0)
        {
            if (_pos.y > 0)
            {
                _direction = 0;

            }
            else
            {
                _direction = 180;
            }
        }
        else
        {
            // atan gives -90..90 degrees, and ±90 is added by side; a point at (864, 0) gives 90,
            // and (424, 424) gives 45 + 90 = 135.
            _direction = Mathf.Atan(_pos.y / _pos.x);
            if (_pos.x > 0)
            {
                _direction = _direction / Mathf.PI * 180 + 90;
            }
            else
            {
                _direction = _direction / Mathf.PI * 180 - 90;
            }
        }
        uGuiObjRect.localEulerAngles = new Vector3(0, 0, _direction);
    }
    private void Show()
    {
        //箭头方向        
        if (mTargetArrow == null || !NewEnemy.m_EnemyList.Contains(mTargetArrow))
        {
            Find();
            mArrowObj.SetActive(false);
            return;
        }
        _tmp = Camera.main.WorldToScreenPoint(mTargetArrow.transform.position);
        // Positive z means the target is in front of the camera; the arrow is then shown only when
        // the projected point lies outside the screen rectangle.
        if (_tmp.z > 0)//箭头朝向
        {
            _n = -1;
            if (_tmp.x > Screen.width || _tmp.y > Screen.height || _tmp.x < 0 || _tmp.y < 0)
            {

                mArrowObj.SetActive(true);
            }
            else//目标在屏幕内时箭头要隐藏
            {
                mArrowObj.SetActive(false);
                return;
            }
        }
        else
        {
            // At z <= 0 the target is behind the camera, and _n = 1 flips the edge point to the
            // opposite side of the projected offset.
            _n = 1;
        }
        mArrowObj.SetActive(true);
        _dir = _tmp - new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        _pos = Vector3.zero;
        _direction = 0;
        //直线上的点的位置
        if (_dir.x == 0)
        {
            _pos.x = 0;
            if (_dir.y >= 0)
            {
                _pos.y = mb;
                _direction = 0;
            }
            else if (_dir.y < 0)
            {
                _pos.y = -mb;
                _direction = 180;
            }
        }
        else
        {
            mk = _dir.y / _dir.x;
            _direction = Mathf.Atan(mk);
            _direction = _direction / Mathf.PI * 180 + 90;
            if (_dir.x > 0)
            {
                _pos.x = -_n * Mathf.Sqrt(1 / (1 / ma / ma + mk * mk / mb / mb));
                _pos.y = mk * _pos.x;
                _direction = _direction / Mathf.PI * 180 + _n * 90;
            }
            else
            {
                _pos.x = _n * Mathf.Sqrt(1 / (1 / ma / ma + mk * mk / mb / mb));
                _pos.y = mk * _pos.x;
                _direction = _direction / Mathf.PI * 180 - _n * 90;
            }
        }
        _pos.z = 0;
        // Turns the center-relative point back into main-camera pixels, then maps it through
        // viewport space to the UI camera and recenters it, so the arrow lands on the same screen
        // spot even when the two cameras differ in pixel size.
        _pos += new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        _proPos = Camera.main.ScreenToViewportPoint(_pos);
        _screenPos = MyUICamera.ViewportToScreenPoint(_proPos);
        _screenPos -= new Vector3(MyUICamera.pixelWidth / 2f, MyUICamera.pixelHeight / 2f, 0);
        mArrowObj.transform.localPosition = _screenPos * UIRate;
        //箭头位置
        if (_screenPos.x == 0)
        {
            if (_screenPos.y > 0)
            {
                _direction = 0;

            }
            else
            {
                _direction = 180;
            }
        }
        else
        {
            // Same angle rule as uGuiShow with the ±90 terms swapped, so for the same point the
            // result here differs by 180 degrees.
            _direction = Mathf.Atan(_screenPos.y / _screenPos.x);
            if (_screenPos.x > 0)
            {
                _direction = _direction / Mathf.PI * 180 - 90;
            }
            else
            {
                _direction = _direction / Mathf.PI * 180 + 90;
            }
        }
        mArrowObj.transform.localEulerAngles = new Vector3(0, 0, _direction);
    }
}

/*
 * Manages missiles mounted on an object. Each template in mMissilerList is hidden and replaced by
 * a live clone in the same local spot, and a MissilerState per slot records whether it is loaded
 * and when it last changed. Init fills every slot at once, FixedUpdate refills empty slots after
 * the reload time, and Shoot launches one loaded clone. That clone flies at the player when
 * IsPlayer is false, or at a random locked enemy when it is true. PaoCoolingRate reports reload
 * progress while no slot is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 远程导弹
/// </summary>
public class MissilerState
{
    /// <summary>
    /// The template from mMissilerList. Clones are made from it, and it is also the key into
    /// mMissilerShoot.
    /// </summary>
    public GameObject obj { get; set; }
    public bool bHave { get; set; }
    /// <summary>
    /// Time of the last refill or launch; ReloadMissiler measures the reload wait from it.
    /// </summary>
    public float lasttime { get; set; }
    public Vector3 localposition { get; set; }
    public Vector3 localscale { get; set; }
}
public class MissilerControl : MonoBehaviour 
{
    /// <summary>
    /// 导弹模型列表
    /// </summary>
    public List<GameObject> mMissilerList = new List<GameObject>();

    /// <summary>
    /// 导弹装载列表
    /// </summary>
    List<MissilerState> mMissilerListHave = new List<MissilerState>();


    /// <summary>
    /// Maps each template to its mounted clone. Shoot reads the clone and sets the entry to null,
    /// and the next refill overwrites it.
    /// </summary>
    Dictionary<GameObject,GameObject> mMissilerShoot = new Dictionary<GameObject, GameObject>();

    [HideInInspector]
    public bool IsPlayer = false;

    List<GameObject> mInEyeObj = new List<GameObject>();

    GameObject mPlayer;

    float mMissileReloadTime;

    float mSpeed;

    /// <summary>
    /// Count of loaded slots, raised by the refill methods and lowered by Shoot.
    /// </summary>
    [HideInInspector]
    public int mCurrentMissilerCount = 0;

    float mDamage = 0;

   

	// Use this for initialization
	void Start () {
        // mPlayer is found by this scene path and is the target for missiles when IsPlayer is
        // false.
        mPlayer = GameObject.Find("MoveParent/WW2");
        Init();
	}

    void Init()
    {
        // Stats are keyed on this GameObject's name. For example, Speed 250 becomes 2.5 and Damage
        // 12 becomes 60 per missile.
        DB_Plane temppal = UIShopData.GetPlaneByName(transform.name);
        mMissileReloadTime = temppal.MissileReloadTime;
        mSpeed = temppal.Speed/100;
        mDamage = temppal.Damage * 5;
        foreach (var obj in mMissilerList)
        {
            MissilerState temp = new MissilerState();
            temp.bHave = false;
            temp.lasttime = Time.time;
            temp.localposition = obj.transform.localPosition;
            temp.localscale = obj.transform.localScale;
            temp.obj = obj;
            mMissilerListHave.Add(temp);
            obj.SetActive(false);
        }
        // Reset before the full reload, which adds one per slot, so the count ends equal to the
        // number of templates.
        mCurrentMissilerCount = 0;

        // enemy first ReloadMissiler
        ReloadAllMissiler();
    }

    public void SetMissileReload(float _missile_reload)
    {
        // Also affects slots already waiting, because ReloadMissiler compares against the current
        // value on each step.
        mMissileReloadTime = _missile_reload;
    }

    void ReloadMissiler()
    {
        foreach (MissilerState temp in mMissilerListHave)
        {
            if(temp.bHave == false)
            {
                // Example: with a reload time of 3 and a launch at 10 s, the slot refills on the
                // first fixed step where Time.time is 13 or more.
                if(Time.time - temp.lasttime >= mMissileReloadTime )
                {
                    
                    temp.bHave = true;
                    GameObject obj = AssetManager.Instantiate(temp.obj);
                    obj.transform.parent = transform;
                    obj.transform.localScale = temp.localscale;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localPosition = temp.localposition;
                    temp.lasttime = Time.time;
                    mCurrentMissilerCount++;
                    obj.SetActive(true);
                    if(mMissilerShoot.ContainsKey(temp.obj))
                    {
                        mMissilerShoot[temp.obj] = obj;
                    }
                    else
                    {
                        mMissilerShoot.Add(temp.obj, obj);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills every empty slot at once without checking the reload timer.
    /// </summary>
    void ReloadAllMissiler()
    {
        foreach (MissilerState temp in mMissilerListHave)
        {
            if (temp.bHave == false)
            {
                temp.bHave = true;
                GameObject obj = AssetManager.Instantiate(temp.obj);
                obj.transform.parent = transform;
                obj.transform.localScale = temp.localscale;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localPosition = temp.localposition;
                temp.lasttime = Time.time;
                mCurrentMissilerCount++;
                obj.SetActive(true);
                if (mMissilerShoot.ContainsKey(temp.obj))
                {
                    mMissilerShoot[temp.obj] = obj;
                }
                else
                {
                    mMissilerShoot.Add(temp.obj, obj);
                }
            }
        }
    }

    public void Shoot()
    {
        // The break means only the first loaded slot in list order fires per call; with none
        // loaded, nothing happens.
        foreach (MissilerState temp in mMissilerListHave)
        {
            if(temp.bHave == true)
            {
                GameObject obj = mMissilerShoot[temp.obj];
                GameObject rocket = AssetManager.Instantiate("Prefab/Player/BulletRocketEffect");
                rocket.transform.parent = obj.transform;
                rocket.transform.localPosition = Vector3.zero;
                rocket.transform.localEulerAngles = Vector3.zero;
                rocket.transform.localScale = Vector3.one;
                // Unparenting stops the clone from moving with its holder before it gets a trigger
                // collider and a MoverMissile carrying mDamage.
                obj.transform.parent = null;

                obj.AddComponent<BoxCollider>().isTrigger = true;
                MoverMissile mm = obj.AddComponent<MoverMissile>();
                mm.SetDamage(mDamage);
                if (IsPlayer)
                {
                    obj.name = "PlayerRocket";
                    if(NewEnemy.mEnemyLock.Count == 0)
                    {
                        mm.Attack(null, true);
                    }
                    else
                    {
                        // Random.Range with ints excludes the maximum, so the index is 0 to
                        // Count-1. The missile is also added to that enemy's mPlayerMissile list.
                        int target = Random.Range(0, NewEnemy.mEnemyLock.Count);
                        NewEnemy.mEnemyLock[target].GetComponent<EnemyAi>().mPlayerMissile.Add(obj);
                        mm.Attack(NewEnemy.mEnemyLock[target], true);
                    }
                    
                }
                else
                {
                    mm.Attack(mPlayer, false,mSpeed);
                }

                // Clearing the entry lets ReloadMissiler mount a fresh clone once the reload time
                // has passed.
                mMissilerShoot[temp.obj] = null;
                // Reload timing counts from this launch.
                temp.lasttime = Time.time;
                temp.bHave = false;
                mCurrentMissilerCount--;
                break;
            }
        }
    }


    public float PaoCoolingRate()
    {
        // Any loaded missile counts as fully charged.
        if(mCurrentMissilerCount > 0)
        {
            return 1;
        }
        // Finds the earliest lasttime among empty slots. For example, with a reload time of 4, the
        // oldest launch at 10 and now at 12, the result is 2/4 = 0.5.
        float fastTime = Time.time;
        MissilerState tempMissiler ;
        foreach (MissilerState temp in mMissilerListHave)
        {
            if (temp.bHave == false)
            {
                if (temp.lasttime < fastTime)
                {
                    fastTime = temp.lasttime;
                    tempMissiler = temp;
                }
            }
        }
        float returnvalue = Time.time - fastTime;
        returnvalue = returnvalue/mMissileReloadTime;
        return returnvalue;
    }


    void Update()
    {
        
    }

   

    void FixedUpdate()
    {
        // The refill check runs on every fixed physics step rather than every frame.
        ReloadMissiler();
    }

}

/*
 * Spawns a level's enemy waves and tracks kills and remaining ships to decide victory. Start
 * resets the static counters, then StartRefresh turns the day's refresh rows into numbered waves
 * and polls RefreshIndexEnemy every 0.01 s. Each wave whose delay has passed is spread over random
 * spawn points at least 200 units from the player. m_nowcount caps active enemies at five: extra
 * ones are created inactive and queued, and each DestroyEnemy releases one. Victory shows once
 * kills reach the level total and no ship remains, and because the counters and lists are static
 * they are shared by every caller and persist across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewEnemy : MonoBehaviour {

    private int mIndex = 0;
    /// <summary>
    /// Level kill target, summed from every wave's RefreshCount by InitDayEnemy and compared with
    /// m_Count for victory.
    /// </summary>
    public static int m_daycount = 0;
	
	public static List<GameObject> m_EnemyList = new List<GameObject>();
	public static List<GameObject> m_EnemyPlaneList = new List<GameObject>();
    public static int m_Count = 0;							//击毁飞机数目
	/// <summary>
	/// Above 4, newly spawned enemies are parked in m_WaitRefresh instead of being activated.
	/// </summary>
	private static int m_nowcount = 0;						//当前游戏对象数量
    /// <summary>
    /// Snapshot taken by CheckEnemyShip; KillShip shrinks m_shipList but leaves this number
    /// unchanged.
    /// </summary>
    private static int m_shipcount = 0;

    private static List<GameObject> m_WaitRefresh = new List<GameObject>();		 //等待刷新的敌人
    public static List<GameObject> m_shipList = new List<GameObject>();			 //剩余敌人
    /// <summary>
    /// These three lists are emptied by each StartRefresh and pruned of an enemy by DestroyEnemy.
    /// </summary>
    public static List<GameObject> mEnemyListVisible = new List<GameObject>();
    public static List<GameObject> mEnemyListInvisible = new List<GameObject>();
    public static List<GameObject> mEnemyLock = new List<GameObject>();
	
	//--------------------------
	//刷新用
	private float m_time;
	private float m_time2;
	/// <summary>
	/// Delay compared with m_time before the next wave: the first wave's RefreshTime, then each
	/// following wave's, so every value counts from the previous wave.
	/// </summary>
	private float m_refreshtime;
	private float m_roletime ;
	/// <summary>
	/// While true, RefreshIndexEnemy spawns the next wave without waiting for m_refreshtime.
	/// </summary>
	private bool m_RefreshNow;
	/// <summary>
	/// Key of the last wave spawned; waves are keyed 1, 2, 3 in table order, so incrementing finds
	/// the next one.
	/// </summary>
	private int m_index  = 0;
    private int m_index2 = 0;
	/// <summary>
	/// Waves not yet spawned; each is removed once RefreshIndexEnemy has spawned it.
	/// </summary>
	private Dictionary<int,EnemyGroupList> m_RefreshGroup = new Dictionary<int, EnemyGroupList>();
	//
	public GameObject m_enemy;								//敌人预设引用
	private GameObject m_player;							//player预设
	
	/// <summary>
	/// Working copy of mTran; points used in a wave are removed so no two enemies of one wave share
	/// a point.
	/// </summary>
	private List<Transform> m_PList = new List<Transform>();	//敌人刷新坐标
	public List<Transform> mTran = new List<Transform>();		//刷新点
	
	/// <summary>
	/// Set only through ShowLabel and findplay; KillShip and DestroyEnemy call it directly, so it
	/// must be found before the first kill.
	/// </summary>
	public static UIPlayWindow m_playwindow;					//实战窗口引用

	// Use this for initialization
	void Start () 
	{
        // Static values survive scene loads, so they are zeroed here; InitDayEnemy adds to
        // m_daycount and needs it to start at zero.
        m_daycount  = 0;
        m_Count     = 0;
        m_nowcount  = 0;
        m_shipcount = 0;

		UIShopData.Init();
		// Spawning first runs after 0.01 s, so m_player, needed by CheckDistance, is still found
		// before the first wave.
		StartRefresh();
		m_player = GameObject.Find("MoveParent/WW2");
	}

	// Update is called once per frame
	void Update () 
	{

    }
	
	/// <summary>
	/// Rebuilds m_shipList from the active children of Scene/ship; if that object is missing the
	/// list ends up empty while m_shipcount keeps its old value.
	/// </summary>
	public static void CheckEnemyShip()
	{
		m_shipList.Clear();
		GameObject obj = GameObject.Find("Scene/ship");
		if(obj)
		{
			foreach(Transform n in obj.transform)
			{
				if (n.gameObject.activeSelf )
				{
					m_shipList.Add(n.gameObject);
				}
			}
			m_shipcount = m_shipList.Count;
		}
	}
	
	
	/// <summary>
	/// Looks the window up only while none is cached, and caches it when found.
	/// </summary>
	private static void findplay()
	{
		GameObject obj = null;
		
		if(!m_playwindow )
		{
			obj = GameObject.Find("UI Root/Camera/UI/UIPlayWindow");
		}
		if(obj)
		{
			m_playwindow = obj.GetComponent<UIPlayWindow>();
		}
	}
	
	public static int GetEnemyshipCount()
	{
		return m_shipcount;
	}
	
	/// <summary>
	/// Victory needs both conditions, mirroring DestroyEnemy, so the last kill of either kind can
	/// end the level.
	/// </summary>
	public static void KillShip(GameObject obj)
	{
		m_shipList.Remove(obj);
		
		if(m_shipList.Count == 0 && m_Count>=m_daycount )
		{
			UIWin.Instance.Show();
		}
		
		m_playwindow.ShowEnemyLabel();
	}
	
	public static void ShowLabel()
	{
		findplay();
			
		
		m_playwindow.ShowEnemyLabel();
	}
	
	/// <summary>
	/// Empties enemy lists shared with other classes so a new level starts without stale entries.
	/// </summary>
	private void ClearList()
	{
        mEnemyListVisible.Clear();
        mEnemyListInvisible.Clear();
        mEnemyLock.Clear();
        EnemyAi.mEnemyThermissile.Clear();
        ThermalInducedMissile.mThermalMissileListPlayer.Clear();
        MoverMissile.Clear();
	}
	
	
	//游戏开始刷新
	public void StartRefresh()
	{
		
		// m_EnemyList and m_WaitRefresh get new list objects, while m_EnemyPlaneList is cleared in
		// place.
		m_EnemyList     = new List<GameObject>();
        m_WaitRefresh   = new List<GameObject>();
		m_EnemyPlaneList.Clear();
		//计算关卡对应的敌人数及刷新信息
		InitDayEnemy();
		// m_time adds 0.01 on each of these calls.
		InvokeRepeating("RefreshIndexEnemy",0.01f,0.01f);
		ClearList();
	}
	
	/// <summary>
	/// Draws distinct random indices into m_EnemyList, half the non-waiting count rounded down; for
	/// 10 enemies with 4 waiting that is 3. The count never exceeds the list size, so the retry
	/// loop can finish.
	/// </summary>
	private void InvokeLookAtPlayer()
	{
		int count = (int)((m_EnemyList.Count - m_WaitRefresh.Count) * 0.5f);
		List<int> indexlist = new List<int>();
		int i = 0;
		while(i < count)
		{
			int index = Random.Range(0,m_EnemyList.Count);
			if(!indexlist.Contains(index))
			{
				indexlist.Add(index);
				i++;
			}
		}
	}
	
	/// <summary>
	/// Fraction of the level's kills done, for example 3 of 12 gives 0.25; with a total of zero the
	/// float division gives NaN or infinity.
	/// </summary>
	public static float GetTotalKill()
	{
		return (float)m_Count/(float)m_daycount;
	}
	
	/// <summary>
	/// Activates the head of the queue when fewer than five are counted active; if that entry has
	/// been destroyed, nothing is activated and it stays at the head.
	/// </summary>
	private static void CheckWaitRefresh()
	{
		//打一个且等待列表有游戏对象刷新一个
		if(m_WaitRefresh.Count==0 || m_nowcount > 4)
		{
			return;
		}
		GameObject obj = m_WaitRefresh[0];
		if(obj)
		{
			m_nowcount++;
			obj.SetActive(true);
			m_WaitRefresh.Remove(obj);
		}
	}
	
	public static void DestroyEnemy(GameObject obj)
	{
        mEnemyListInvisible.Remove(obj);
        mEnemyListVisible.Remove(obj);
        mEnemyLock.Remove(obj);
		// The counter drops before CheckWaitRefresh so the freed slot can go straight to the next
		// queued enemy.
		m_nowcount--;
		m_Count++;
		CheckWaitRefresh();

		m_EnemyList.Remove(obj);
		
		//判断是否胜利
		if(m_Count>=m_daycount && m_shipList.Count == 0)
		{
			UIWin.Instance.Show();
		}
		
		m_playwindow.ShowEnemyLabel();
	}
	
	/// <summary>
	/// Keeps drawing until a point is 200 or more units from the player, so a wave needs such a
	/// point left for each enemy; an empty list makes the indexing throw.
	/// </summary>
	private int RandomPosition()
	{
		int index = Random.Range(0,m_PList.Count);
		while(!CheckDistance(index))
		{
			index = Random.Range(0,m_PList.Count);
		}
		return index;
	}
	
	private bool CheckDistance(int index)
	{
		Transform _tr = m_PList[index];
		float distance = Vector3.Distance(_tr.position, m_player.transform.position);
		if(distance<200)
		{
			return false;
		}
		return true;
	}
	
	private void InitPositionList()
	{
		m_PList.Clear();
		
		foreach(Transform child in mTran)
		{
			m_PList.Add(child);
		}
	}
	
	private Transform RandomRolePosition()
	{
		int r = Random.Range(0,mTran.Count);
		return mTran[r];
	}
	
	/// <summary>
	/// Builds one wave per row, keyed 1..n in table order, sums their counts into m_daycount and
	/// publishes the total to EnemyData.EnemyCount.
	/// </summary>
	private void InitDayEnemy()
	{
		//[ 飞机最大数量与敌人设定]
		EnemyData.InitDayRefrensh();
		List<DB_DayRefresh> DayRefresh = EnemyData.GetDayRefresh();
		int i = 0;
		
		foreach(DB_DayRefresh v in DayRefresh)
		{
			i++;
			if(i == 1)
			{
				m_refreshtime = v.RefreshTime;
			}
			int count = v.RefreshCount;
			Dictionary<int,EnemyGroup> _group = FormatEnemyGroup(v.RefreshRule);
			
			EnemyGroupList list = new EnemyGroupList ();
			list.EnemyCount  = count;
			list.EnemyGroup = _group;
			list.RefreshTime = v.RefreshTime;
			list.HealthAddition = v.HealthAddition;
			list.AttackAddition = v.AttackAddition;
			list.PaoNum = v.PaoNum;
			list.PaoSpeed = v.PaoSpeed;
			list.Reload = v.Reload;
			list.PlaneNum = v.PlaneNum;
			list.BulletRate = v.BulletRate;
			list.BulletNum = v.BulletNum;
			list.PlaneAI = new PlaneAIParameter();
			list.PlaneAI.WeaponsCoolingTotalTime = v.WeaponsCoolingTotalTime;
			list.PlaneAI.mAttactDuration = v.mAttactDuration;
			list.PlaneAI.mFreezeDirectionTotalTime = v.mFreezeDirectionTotalTime;
			list.PlaneAI.mTrackLockDirectionInterval = v.mTrackLockDirectionInterval;
			list.PlaneAI.mTrackLockDirectionTotalTime = v.mTrackLockDirectionTotalTime;
			list.PlaneAI.MissileReload = v.MissileReload;
			list.PlaneAI.MissileNum = v.MissileNum;
			list.PlaneAI.ThermalMissileNum = v.ThermalMissileNum;
			list.PlaneAI.ThermalEmissionProbability = v.ThermalEmissionProbability;
			list.PlaneAI.ThermalReload = v.ThermalReload;
			
			
			m_daycount = m_daycount + count;
			m_RefreshGroup.Add(i,list);
			
		}
		EnemyData.EnemyCount = m_daycount;
	}
	
	/// <summary>
	/// For waves at 3 s and 10 s: after 300 calls wave 1 spawns, m_refreshtime becomes 10 and
	/// m_time resets, so wave 2 comes 10 s later. Once no waves remain, each poll returns at once.
	/// </summary>
	public void RefreshIndexEnemy()
	{
		
		m_time += 0.01f;
		if(m_time< m_refreshtime && !m_RefreshNow)
		{
			return;
		}
		if(m_RefreshGroup.Count == 0)
		{
			return;
		}
		m_index++;
		EnemyGroupList list = m_RefreshGroup[m_index];
		RefreshEnemy(list.EnemyCount,list.EnemyGroup,list.HealthAddition,list.AttackAddition, 
			list.PaoNum,list.PaoSpeed,list.Reload,list.PlaneNum,list.BulletNum,list.BulletRate,list.PlaneAI);
		// The count still includes the wave just spawned, so more than one means key m_index + 1
		// exists.
		if(m_RefreshGroup.Count > 1)
		{
			m_refreshtime = m_RefreshGroup[m_index + 1].RefreshTime;
		}
		
		m_RefreshGroup.Remove(m_index);
		m_time = 0f;
	}
	
	private void RefreshEnemy(int count,Dictionary<int,EnemyGroup> _group,float HealthAddition,float AttackAddition,int _paoNum,float _paoSpeed,float _reload,int _planeNum,int BulletNum,float BulletRate,PlaneAIParameter planeAI)
	{
		// Spawn points are refilled for each wave, so points used by earlier waves are available
		// again.
		InitPositionList();
		int _spawned = 0;
		foreach(int key in _group.Keys)
		{
			EnemyGroup enemy = _group[key];
			// EnemyOdd is a percentage of the wave total; for example 10 enemies at 35 gives 3.5,
			// and the loop spawns 4 because i runs while below the fraction. The wave stops at its
			// count, the number the kill target sums, so shares rounded up add no enemy.
			float _count = (float)count * enemy.EnemyOdd * 0.01f;
			for(int i=0; i<_count && _spawned < count ;i++)
			{
				_spawned++;
//				当敌人出生位置与玩家过近是，重新随机出生点
				int index = RandomPosition();
				Transform _tran = m_PList[index];
				m_PList.Remove(_tran);
				RefreshEnemy(_tran,enemy.EnemyId,HealthAddition,AttackAddition,index,
					_paoNum,_paoSpeed,_reload,_planeNum,BulletNum,BulletRate,planeAI);
			}
		}
	}

	//传入刷新位置，敌人id 进行刷新
	private void RefreshEnemy(Transform tran,int shipid,float HealthAddition,float AttackAddition,
		int index,int _paoNum,float _paoSpeed,float _reload,int _planeNum,int BulletNum,float BulletRate,PlaneAIParameter planeAI)
	{
		DB_Plane planeData = UIShopData.GetPlaneById(shipid);
		string assetpath = planeData.GameAssetPath;
		GameObject planeModel = AssetManager.Instantiate(assetpath);
		GameObject enemy = AssetManager.Instantiate(m_enemy);
		
		
		// Scale and local position are saved before reparenting and restored after, because
		// setting parent keeps the world pose and would otherwise change the model's local values
		// inside the shell.
		Vector3 scale = planeModel.transform.localScale;
		Vector3 pos = planeModel.transform.localPosition;
		
		planeModel.transform.parent = enemy.transform;
		enemy.name = shipid.ToString();
		planeModel.transform.localPosition = pos;
		planeModel.transform.localEulerAngles = Vector3.zero;
		planeModel.transform.localScale = scale;
		planeModel.name = planeData.PlaneName;
		
		m_EnemyList.Add(enemy);
		
		EnemyAi script  = enemy.GetComponent<EnemyAi>();
		script.InitMyPlane(planeData,HealthAddition,AttackAddition,BulletNum,BulletRate,planeAI);

		// Enemies appear 20 units along world z from their spawn point.
		enemy.transform.position 		= tran.transform.position + new Vector3(0,0,20);
		enemy.transform.localEulerAngles = new Vector3(0,0,0);
		enemy.transform.parent = GameObject.Find("enemy").transform;
		// Same five-enemy cap as CheckWaitRefresh.
		if(m_nowcount > 4)
		{
			enemy.SetActive(false);
			m_WaitRefresh.Add(enemy);
		}
		else
		{
			m_nowcount++;
			enemy.SetActive(true);
		}
		
	
	}
	
	/// <summary>
	/// Parses "id,odd" pairs; "3,40,5,60" gives {1:(3,40), 2:(5,60)}. Parsing stops when fewer than
	/// 4 characters remain, so a short tail such as "1,5" is dropped.
	/// </summary>
	private Dictionary<int, EnemyGroup> FormatEnemyGroup(string group)
	{
		int index = 0;
		Dictionary<int, EnemyGroup> dict = new Dictionary<int, EnemyGroup>();
		while (group.Length >= 4)
		{
			++index;
			int comma_index = group.IndexOf(",");
			int second_comma_index = group.IndexOf(",", comma_index + 1);
			int odd_length = second_comma_index - comma_index - 1;
			// The last pair has no closing comma, so its share runs to the end of the string.
			if (second_comma_index == -1)
			{
				odd_length = group.Length - comma_index - 1;
			}
			int enemy_id = int.Parse(group.Substring(0, comma_index));
			int enemy_odd = int.Parse(group.Substring(comma_index + 1, odd_length));
			EnemyGroup enemy = new EnemyGroup();
			enemy.EnemyId = enemy_id;
			enemy.EnemyOdd = enemy_odd;
			dict.Add(index, enemy);
			if (second_comma_index == -1)
			{
				group = string.Empty;
			}
			else
			{
				group = group.Substring(second_comma_index + 1, group.Length - second_comma_index - 1);
			}
		}
		return dict;
	}
}

/// <summary>
/// One enemy type in a wave and its percentage share.
/// </summary>
public class EnemyGroup
{
	//航舰Id
	public int EnemyId {get;set;}
	//航舰比例
	public int EnemyOdd {get;set;}
}

/// <summary>
/// Settings for one wave, built from one refresh row by InitDayEnemy.
/// </summary>
public class EnemyGroupList
{
	//当前波刷新总数
	public int EnemyCount{get;set;}
	//刷新飞机数
	public int PlaneNum{get;set;}
	
	public float RefreshTime {get;set;}
	//炮塔转速
	public float PaoSpeed {get;set;}
	//炮台数量
	public int PaoNum {get;set;}
	//射速
	public float Reload{get;set;}
	//敌人加血
	public float HealthAddition {get;set;}
	//敌人加攻击
	public float AttackAddition{get;set;}
	
	public int BulletNum{get;set;}
	//敌人子弹射速
	public float BulletRate{get;set;}
	
	public Dictionary<int,EnemyGroup> EnemyGroup{get;set;}
	
	public PlaneAIParameter PlaneAI { get; set; }
}

public class CheckPoint
{
	public int Id{get;set;}
	
	public int Day{get;set;}
	
	public int PlaneNum{get;set;}
	
	public float Reload{get;set;}
	
	public float PaoSpeed{get;set;}
	
	public int PaoNum{get;set;}
	
	//秒
	public float RefreshTime{get;set;}
	
	//敌人数量
	public float RefreshNum{get;set;}
	
	public float RefreshCount{get;set;}
	
	//敌人比例
	public float RefreshRule{get;set;}

	//敌人加血
	public float HealthAddition{get;set;}

	//敌人加攻击
	public float AttackAddition{get;set;}

	public int BulletNum{get;set;}

	//敌人子弹射速
	public float BulletRate{get;set;}
}

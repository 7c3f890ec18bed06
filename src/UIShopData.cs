/*
 * Keeps static caches of plane and ship rows from DatabaseManager, keyed by id, along with their
 * upgrade-level tables, and answers price, value and unlock queries from them. Coins and upgrade
 * levels live in PlayerPrefs rather than in the caches: Money reads and writes MyMoney, and each
 * item index from 1 to 4 (armor, speed, damage, reload) maps to one level key. Ship and plane
 * methods read and write the same four keys, so they share one set of levels. Lookups by id fill
 * an empty cache on first use, while the level tables are filled only by Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopData {
    
	#region 航母数据
	private static Dictionary<int,DB_Ship> m_ShipList = new Dictionary<int, DB_Ship>();

	//可被升级的航母属性
	private static List<DB_ShipItemLevel> m_ShipItemLevelList = new List<DB_ShipItemLevel>();
	#endregion
	
	#region 飞机数据
	private static Dictionary<int,DB_Plane> m_PlaneList = new Dictionary<int, DB_Plane>();

	//可被升级的飞机属性
	private static List<DB_PlaneItemLevel> m_PlaneItemLevelList = new List<DB_PlaneItemLevel>();
	#endregion
	
	#region 初始化数据
	
	public static void Init()
	{
		InitShipList();
		InitShipItemLevelList();
		InitPlaneList();
		InitPlaneItemLevelList();
	}
	
	
	
	#endregion
	
	#region 飞机方法
	
	//初始化飞机数据
	private static void InitPlaneList()
	{
		// Clearing first lets this reload from scratch; when rows share a PlaneId, the first one
		// wins.
		m_PlaneList.Clear();
		List<DB_Plane> t = DatabaseManager.Instance.GetAllPlane();
		foreach(DB_Plane item in t)
		{
			if(!m_PlaneList.ContainsKey(item.PlaneId))
			{
				m_PlaneList.Add(item.PlaneId,item);
			}
		}
	}
	
	public static DB_Plane GetPlaneByName(string name)
	{
		// Scans linearly and returns the first plane whose name matches, or null. It does not fill
		// the cache, so it returns null before any load.
		foreach(DB_Plane item in m_PlaneList.Values)
		{
			if(item.PlaneName==name)
			{
				return item;
			}
		}
		
		return null;
	}
	
	public static List<int> GetLevelUnLockPlane()
	{
		// Returns the distinct Level values, unsorted.
		List<int> t = new List<int>();
		foreach(DB_Plane item in m_PlaneList.Values)
		{
			if(!t.Contains(item.Level))
			{
				t.Add(item.Level);
			}	
		}
		return t;
	}
	
	public static List<int> GetLevelUpLevel()
	{
		List<int> t = new List<int>();
		foreach(DB_PlaneItemLevel item in m_PlaneItemLevelList)
		{
			if(!t.Contains(item.OpenLevel))
			{
				t.Add(item.OpenLevel);
			}
		}
		return t;
	}
	
	
	public static DB_Plane GetPlaneById(int id)
	{
		if(m_PlaneList.Count==0)
		{
			InitPlaneList();
		}
		
		// The dictionary indexer throws KeyNotFoundException for an id with no row.
		return m_PlaneList[id];
		
	}
	
	private static void InitPlaneItemLevelList()
	{
		m_PlaneItemLevelList = DatabaseManager.Instance.GetPlaneItemLevel();
	}
	
	public static int GetPlaneItemPrice (int index)
	{
		// Prices come from the next level's row. With ArmorLevel 2, index 1 returns ArmorPrice
		// from the row with ItemLevel 3. No matching row, or an index outside 1 to 4, yields 0.
		int t = GetPlaneItemLevel(index)+1;
		foreach(DB_PlaneItemLevel item in m_PlaneItemLevelList)
		{
			if(item.ItemLevel == t)
			{
				switch(index)
				{
				case 1:
					return item.ArmorPrice;
				case 2:
					return item.SpeedPrice;
				case 3:
					return item.DamagePrice;
				case 4:
					return item.ReloadPrice;
				}
			}
		}
		return 0;
	}
	
	public static float GetPlaneItemValueF(int index)
	{
		// Values come from the current level's row. With no matching row, or an index outside 1 to
		// 4, the result is 1.
		int t = GetPlaneItemLevel(index);
		foreach(DB_PlaneItemLevel item in m_PlaneItemLevelList)
		{
			if(item.ItemLevel == t)
			{
				switch(index)
				{
				case 1:
					return item.Armor;
				case 2:
					return item.Speed;
				case 3:
					return item.Damage;
				case 4:
					return item.Reload;
				}
			}
		}
		return 1f;
	}
	
	public static DB_PlaneItemLevel GetPlaneItemLevelDB(int level)
	{
		foreach(DB_PlaneItemLevel item in m_PlaneItemLevelList)
		{
			if(item.ItemLevel ==level)
			{
				return item;
			}
		}
		return null;
	}
	
	public static bool PlaneItemLevelUp(int planeid,int index)
	{
		DB_Plane t = m_PlaneList[planeid];
		int r = GetPlaneItemPrice(index);
		// Coins are deducted before the level is raised. A refused purchase changes neither; a
		// price of 0 means there is no next level.
		if(r == 0 || r > Money)
		{
			return false;	
		}
		Money = Money-r;
		PlaneItemLevelUp(index);
		return true;
	}
	
	public static int GetPlaneItemLevel(int index)
	{
		int t=0;
		switch(index)
		{
		case 1:
			t = PlayerPrefs.GetInt("ArmorLevel");
			break;
		case 2:
			t = PlayerPrefs.GetInt("SpeedLevel");
			break;
		case 3:
			t = PlayerPrefs.GetInt("DamageLevel");
			break;
		case 4:
			t = PlayerPrefs.GetInt("ReloadLevel");
			break;
		}	
		return t;
	}
	
	public static int GetPlaneItemLevelOpen(int index)
	{
		int t=0;
		switch(index)
		{
		case 1:
			t = PlayerPrefs.GetInt("ArmorLevel");
			break;
		case 2:
			t = PlayerPrefs.GetInt("SpeedLevel");
			break;
		case 3:
			t = PlayerPrefs.GetInt("DamageLevel");
			break;
		case 4:
			t = PlayerPrefs.GetInt("ReloadLevel");
			break;
		}
		// At level 20 or more, no row is looked up and 100 is returned. Otherwise the result is
		// the OpenLevel of the row one level up; level 3, for example, gives row 4's OpenLevel.
		if(t>=20)
		{
			return 100;	
		}
		return GetPlaneItemLevelDB(t+1).OpenLevel;
	}
	
	public static void PlaneItemLevelUp(int index)
	{
		// Raises the saved level by one; an index outside 1 to 4 writes nothing.
		int t = GetPlaneItemLevel(index);
		switch(index)
		{
		case 1:
			PlayerPrefs.SetInt("ArmorLevel",t+1);
			break;
		case 2:
			PlayerPrefs.SetInt("SpeedLevel",t+1);
			break;
		case 3:
			PlayerPrefs.SetInt("DamageLevel",t+1);
			break;
		case 4:
			PlayerPrefs.SetInt("ReloadLevel",t+1);
			break;
		}
	}
	
	public static Dictionary<int,DB_Plane> GetAllPlane()
	{
		if(m_PlaneList.Count==0)
		{
			InitPlaneList();
		}
		return m_PlaneList;
	}
	
	
	public static List<DB_PlaneItemLevel> GetPlaneItemLevel()
	{
		return m_PlaneItemLevelList;
	}
	#endregion
	
	#region 航母方法
	//初始化航母
	private static void InitShipList()
	{
		m_ShipList.Clear();
		List<DB_Ship> t = DatabaseManager.Instance.GetAllShip();
		foreach(DB_Ship item in t)
		{
			if(!m_ShipList.ContainsKey(item.ShipId))
			{
				m_ShipList.Add(item.ShipId,item);
			}
		}
	}
	
	public static DB_Ship GetShipByName(string name)
	{
		if(m_ShipList.Count==0)
		{
			Init();
		}
		foreach(DB_Ship item in m_ShipList.Values)
		{
			if(item.ShipName==name)
			{
				return item;
			}
		}
		
		return null;
	}
	
	public static DB_Ship GetShipById(int id)
	{
		if(m_ShipList.Count==0)
		{
			Init();
		}
		
		return m_ShipList[id];
	}
	
	private static void InitShipItemLevelList()
	{
		m_ShipItemLevelList = DatabaseManager.Instance.GetShipItemLevel();
	}
	
	public static int GetShipItemPrice (int index)
	{
		// Unlike the plane price, the ship price is read from the current level's row, so
		// ArmorLevel 2 uses row 2.
		int t = GetShipItemLevel(index);
		foreach(DB_ShipItemLevel item in m_ShipItemLevelList)
		{
			if(item.ItemLevel == t)
			{
				switch(index)
				{
				case 1:
					return item.ArmorPrice;
				case 2:
					return item.SpeedPrice;
				case 3:
					return item.DamagePrice;
				case 4:
					return item.ReloadPrice;
				}
			}
		}
		return 0;
	}
	
	public static float GetShipItemValueF(int index)
	{
		int t = GetShipItemLevel(index);
		foreach(DB_ShipItemLevel item in m_ShipItemLevelList)
		{
			if(item.ItemLevel == t)
			{
				switch(index)
				{
				case 1:
					return item.Armor;
				case 2:
					return item.Speed;
				case 3:
					return item.Damage;
				case 4:
					return item.Reload;
				}
			}
		}
		return 1f;
	}
	
	public static bool ShipItemLevelUp(int shipid,int index)
	{
		DB_Ship t = m_ShipList[shipid];
		int r = GetShipItemPrice(index);
		// Only affordability is checked here, so a price of 0 deducts nothing and still raises the
		// level.
		if(r > Money)
		{
			return false;	
		}
		Money = Money-r;
		ShipItemLevelUp(index);
		return true;
	}
	
	public static int GetShipItemLevel(int index)
	{
		int t=0;
		switch(index)
		{
		case 1:
			// Uses the same keys as GetPlaneItemLevel, so ship and plane upgrades move the same
			// level.
			t = PlayerPrefs.GetInt("ArmorLevel");
			break;
		case 2:
			t = PlayerPrefs.GetInt("SpeedLevel");
			break;
		case 3:
			t = PlayerPrefs.GetInt("DamageLevel");
			break;
		case 4:
			t = PlayerPrefs.GetInt("ReloadLevel");
			break;
		}	
		return t;
	}
	
	public static void ShipItemLevelUp(int index)
	{
		int t = GetShipItemLevel(index);
		switch(index)
		{
		case 1:
			PlayerPrefs.SetInt("ArmorLevel",t+1);
			break;
		case 2:
			PlayerPrefs.SetInt("SpeedLevel",t+1);
			break;
		case 3:
			PlayerPrefs.SetInt("DamageLevel",t+1);
			break;
		case 4:
			PlayerPrefs.SetInt("ReloadLevel",t+1);
			break;
		}
	}
	
	public static Dictionary<int,DB_Ship> GetAllShip()
	{
		return m_ShipList;
	}
	
	public static List<DB_ShipItemLevel> GetShipItemLevel()
	{
		return m_ShipItemLevelList;
	}
	#endregion	
	
	#region 当前用户数据
	
	//存储全局金钱
	public static int Money
	{
		// An unset MyMoney reads as 0, the PlayerPrefs default.
		get{return PlayerPrefs.GetInt("MyMoney");}
		set{PlayerPrefs.SetInt("MyMoney",value);}
	}
	
	//当前最大完成关卡
	public static int GetMaxLevelFinish()
	{
		return DatabaseManager.Instance.GetMaxFinishLevel();
	}
	
	//购买飞机
	public static bool BuyShip(int id)
	{
		// The price comes from the plane table, and a bought id is marked by setting a PlayerPrefs
		// key named by that id to 1.
		int price = m_PlaneList[id].Price;
		if(price>Money)
		{
			return false;	
		}
		Money=Money-price;
		PlayerPrefs.SetInt(id.ToString(),1);
		return true;
	}
	
	public static void InitAllShipBuyFlag()
	{
		// Writes 0 under each ship id's key, the same key form that BuyShip sets to 1.
		foreach(int t in m_ShipList.Keys)
		{
			PlayerPrefs.SetInt(t.ToString(),0);
		}
	}
	
	
	
	#endregion
}

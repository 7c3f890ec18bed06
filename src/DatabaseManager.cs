using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// Lazily created singleton over the game database. On first use it builds game.db in
/// Application.persistentDataPath from the script Resources/Data/game.sql when the file is
/// absent, then opens it. Each table holds the rows of one DB_* class.
/// </summary>
public class DatabaseManager
{
	private const string DB_FILE_NAME = "game.db";
	private const string SCRIPT_PATH = "Data/game";

	private static DatabaseManager m_DatabaseManager = null;

	private SimpleSQLManager m_sql = new SimpleSQLManager();
	// Folder the open file lives in.
	private string m_dataPath = null;

	/// <summary>
	/// Re-opens the database when Application.persistentDataPath no longer is the folder it was
	/// opened from, so a changed GAME_DATA_DIR gets its own file.
	/// </summary>
	public static DatabaseManager Instance
	{
		get
		{
			if (m_DatabaseManager == null)
			{
				m_DatabaseManager = new DatabaseManager();
			}
			m_DatabaseManager.CheckOpen();
			return m_DatabaseManager;
		}
	}

	private void CheckOpen()
	{
		string path = Application.persistentDataPath;
		if (m_sql.IsOpen && path == m_dataPath)
		{
			return;
		}
		m_sql.Close();
		string file = Path.Combine(path, DB_FILE_NAME);
		if (!File.Exists(file))
		{
			CreateDatabase(file);
		}
		m_sql.Open(file);
		m_dataPath = path;
	}

	/// <summary>
	/// Runs the script into a side file first and renames it when done, so a failed build
	/// leaves no half-filled database behind.
	/// </summary>
	private void CreateDatabase(string file)
	{
		TextAsset script = Resources.Load(SCRIPT_PATH) as TextAsset;
		if (script == null)
		{
			throw new FileNotFoundException("Database script Resources/" + SCRIPT_PATH + ".sql not found");
		}
		string temp = file + ".new";
		if (File.Exists(temp))
		{
			File.Delete(temp);
		}
		using (SimpleSQLManager builder = new SimpleSQLManager(temp))
		{
			builder.ExecuteScript(script.text);
		}
		File.Move(temp, file);
		Debug.Log("Database created: " + file);
	}

	public List<DB_Audio> GetAudio()
	{
		return m_sql.Query<DB_Audio>("SELECT * FROM Audio ORDER BY ID");
	}

	public List<DB_DayRefresh> GetDayRefresh()
	{
		// Waves of one day run in Id order.
		return m_sql.Query<DB_DayRefresh>("SELECT * FROM DayRefresh ORDER BY Id");
	}

	/// <summary>
	/// Ascending Id: UILevelData.GetMaxFinish scans the levels in this order.
	/// </summary>
	public List<DB_Level> GetLevel()
	{
		return m_sql.Query<DB_Level>("SELECT * FROM Level ORDER BY Id");
	}

	public List<DB_Plane> GetAllPlane()
	{
		return m_sql.Query<DB_Plane>("SELECT * FROM Plane ORDER BY PlaneId");
	}

	public List<DB_PlaneItemLevel> GetPlaneItemLevel()
	{
		return m_sql.Query<DB_PlaneItemLevel>("SELECT * FROM PlaneItemLevel ORDER BY PlaneId, ItemLevel");
	}

	public List<DB_ShipItemLevel> GetShipItemLevel()
	{
		return m_sql.Query<DB_ShipItemLevel>("SELECT * FROM ShipItemLevel ORDER BY ShipId, ItemLevel");
	}

	public List<DB_Ship> GetAllShip()
	{
		return m_sql.Query<DB_Ship>("SELECT * FROM Ship ORDER BY ShipId");
	}

	/// <summary>
	/// Highest level Id marked Finish = 1, or 0 when none is.
	/// </summary>
	public int GetMaxFinishLevel()
	{
		List<DB_Level> t = m_sql.Query<DB_Level>("SELECT * FROM Level WHERE Finish = ? ORDER BY Id DESC LIMIT 1", 1);
		if (t.Count == 0)
		{
			return 0;
		}
		return t[0].Id;
	}

	/// <summary>
	/// Runs one statement as given (MainLogic's data patches).
	/// </summary>
	public void UpdateSql(string sql)
	{
		m_sql.Execute(sql);
	}
}

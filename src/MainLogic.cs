/*
 * Startup controller for the main scene. The first Start of an app run initialises the ad and
 * analytics SDKs. Every later Start shows an interstitial, and once per run it also shows a
 * Chartboost ad when the saved ad date is not today. It then seeds default PlayerPrefs on a fresh
 * install and opens the menu on the first Start or the shop after that. Static flags keep this
 * state across scene reloads. A separate path splits a UILabel's text into SQL statements and runs
 * them once for each label name.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

public class MainLogic : MonoBehaviour 
{
    /// <summary>
    /// This is static, so it lasts for the whole app run and stays true only until the first Start
    /// opens the menu.
    /// </summary>
    public static bool  m_first = true;
    public static bool m_firstopen = true;
    /// <summary>
    /// The first Start sets this after InitInterface, and every later Start takes the ad branch
    /// instead.
    /// </summary>
    static bool m_start = false;
    /// <summary>
    /// Limits the same-day ad check to one time per app run: the first Start after the one that set
    /// up the SDKs.
    /// </summary>
    static bool m_start1 = false;

    public UILabel m_sqllabel;  //获取更新数据文本

    private int mYear;  //上次显示广告年
    private int mMonth; //上次显示广告月
    private int mDay;   //上次显示广告天

    public GUIText m_debug;

    float d_y;
    float new_y;
    float old_y;

    /// <summary>
    /// FormatSqlString fills this and UpdateSql reads it. Nothing here clears it, so statements
    /// pile up across calls.
    /// </summary>
    List<string> m_sqllist = new List<string>();  //拆分sql更新文本

    void Awake()
    {
        AwakeAD();
    }


	void Start () 
	{	
        if (!m_start)
        {
            InitInterface();  //初始化所有sdk
            m_start = true;
        }
        else
        {
            ADManger.ShowInterstitial();  //显示插屏广告
            if (!m_start1)
            {
                m_start1 = true;
                // CheckSameDay also saves today's date, so a later run on the same calendar day
                // skips this ad.
                if (!CheckSameDay())
                {
                    // Invoke finds ShowAd by its string name, so renaming that method breaks this
                    // call without a compile error.
                    Invoke("ShowAd", 0.2f);
                }
            }
        }
       
        // This runs before either UI opens, so on a fresh install the InitFirst defaults are
        // already saved when the menu shows.
        CheckFirst();

        if (m_first)
        {
            UIMenu.Instance.Show();
            m_first = false;
        }
        else
        {
            UIShop.Instance.Show();
        }
        AudioManager.Instance.PlaylongEffects(gameObject, "fly", 0.25f);
	}

    #region /////////////test
    void Test()
    {
        UILevelData.OpenAllLevel();
        UIShopData.Money = 999999;
    }

    void AwakeAD()
    {
    }

    void CheckUpdate()
    {
        if (!m_sqllabel)
        {
            return;
        }
        string key = m_sqllabel.name;
        // GetInt returns 0 for a missing key, so each label name runs its statements once and is
        // then marked with 1.
        if (PlayerPrefs.GetInt(key) == 0)
        {
            Debug.Log("UpdateSql:" + key);
            FormatSqlString();  //传回一个更新数据列表
            UpdateSql();  //遍历列表,执行每一个更新数据直行
            PlayerPrefs.SetInt(key, 1);
        }
    }

    void UpdateSql()
    {
        foreach (var sql in m_sqllist)
        {
            // This skips empty entries, such as the empty string FormatSqlString adds when the
            // text ends with ';'; for example, A;\nB; gives A, B and "".
            if (sql.Length > 0)
            {
                DatabaseManager.Instance.UpdateSql(sql);
            }
        }

    }

    void FormatSqlString()
    {
        // The loop needs a ';' after index 0, so text with no ';' adds nothing. For example,
        // A;\nB;\nC gives A, then B, and the leftover C is added once no ';' is left.
        while (m_sqllabel.text.IndexOf(";") > 0)
        {
            int semicolon = m_sqllabel.text.IndexOf(";");
            string str = m_sqllabel.text.Substring(0, semicolon);
            m_sqllist.Add(str);
            // Skips the ';' and one more character after it, so statements are assumed to be split
            // by a semicolon and a single separator such as a newline; a ';' that ends the text
            // leaves nothing.
            int next = Mathf.Min(semicolon + 2, m_sqllabel.text.Length);
            // This rewrites the label's own text, so the label is used up as the statements are
            // taken out of it.
            m_sqllabel.text = m_sqllabel.text.Substring(next, m_sqllabel.text.Length - next);

            if (m_sqllabel.text.IndexOf(";") <= 0)
            {
                m_sqllist.Add(m_sqllabel.text);
            }
        }
    }

    #endregion

    #region  ///指示广告
    void ShowAd()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        Debug.Log("Same");
    }
    void SetTime()
    {
        PlayerPrefs.SetInt("AdYear", System.DateTime.Now.Year);
        PlayerPrefs.SetInt("AdMonth", System.DateTime.Now.Month);
        PlayerPrefs.SetInt("AdDay", System.DateTime.Now.Day);
    }

    void GetTime()
    {
        mYear = PlayerPrefs.GetInt("AdYear", 0);
        mMonth = PlayerPrefs.GetInt("AdMonth", 0);
        mDay = PlayerPrefs.GetInt("AdDay", 0);
    }

    bool CheckSameDay()
    {
        // GetTime has to read the stored date before SetTime overwrites it with today; in the
        // other order the check would always be true. On a first run nothing is stored, so year 0
        // never matches.
        GetTime();
        SetTime();
        if (mYear == System.DateTime.Now.Year)
        {
            if (mMonth == System.DateTime.Now.Month)
            {
                if (mDay == System.DateTime.Now.Day)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region ///update
    void Update()
    {

        // Debug keys, each firing once per press: Home reruns the fresh-install setup, F1 to F11
        // store BattleShip ids 1 to 11, and F12 opens every level.
        if (Input.GetKeyDown(KeyCode.Home))
        {
            InitFirst();
            Debug.Log("初始化成功！");
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            PlayerPrefs.SetInt("BattleShip", 1);
            Debug.Log("使用ID1舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            PlayerPrefs.SetInt("BattleShip", 2);
            Debug.Log("使用ID2舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            PlayerPrefs.SetInt("BattleShip", 3);
            Debug.Log("使用ID3舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            PlayerPrefs.SetInt("BattleShip", 4);
            Debug.Log("使用ID4舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            PlayerPrefs.SetInt("BattleShip", 5);
            Debug.Log("使用ID5舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            PlayerPrefs.SetInt("BattleShip", 6);
            Debug.Log("使用ID6舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            PlayerPrefs.SetInt("BattleShip", 7);
            Debug.Log("使用ID7舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F8))
        {
            PlayerPrefs.SetInt("BattleShip", 8);
            Debug.Log("使用ID8舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F9))
        {
            PlayerPrefs.SetInt("BattleShip", 9);
            Debug.Log("使用ID9舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F10))
        {
            PlayerPrefs.SetInt("BattleShip", 10);
            Debug.Log("使用ID10舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            PlayerPrefs.SetInt("BattleShip", 11);
            Debug.Log("使用ID11舰艇");
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            UILevelData.OpenAllLevel();
            Debug.Log("所有关卡开启！");
        }
    }
    #endregion

    void Yao()
    {
    }

    //初始化界面准备工作.
    void InitInterface()
    {
        ADManger.inter.Init();  //初始化广告
        UMengManger.inter.Init();  //初始化数据统计
    }

    #region 首次开启
    void CheckFirst()
    {
        // A missing key reads as 0, so this runs on a fresh install or after FirstOpen is deleted,
        // and InitFirst then sets it to 1.
        if (UnityEngine.PlayerPrefs.GetInt("FirstOpen") == 0)
        {
            //初始化
            InitFirst();
        }
    }

    /// <summary>
    /// Resets saved progress to defaults, including setting Money to 0. It is reached from
    /// CheckFirst and also from the Home key in Update.
    /// </summary>
    void InitFirst()
    {
        //初始化舰艇和关卡
        InitShip();

        UILevelData.InitAllLevel();

        //初始化声音
        UnityEngine.PlayerPrefs.SetInt("Sound", 1);
        UnityEngine.PlayerPrefs.SetInt("Music", 1);
        
        //初始化画质
        UnityEngine.PlayerPrefs.SetInt("QualityLevel", 5);

        UnityEngine.PlayerPrefs.SetFloat("Sensitivity", 0.4f);


        //初始化首次
        UnityEngine.PlayerPrefs.SetInt("FirstOpen", 1);
        UnityEngine.PlayerPrefs.SetInt("1", 1);
        //初始化使用第一条舰艇
        UnityEngine.PlayerPrefs.SetInt("BattleShip", 1);

        //初始化触摸类型
        UnityEngine.PlayerPrefs.SetInt("Touch", 0);

        //初始化金币
        UIShopData.Money = 0;
    }

    void InitShip()
    {
        //初始化所有舰艇到临时数据库
        UIShopData.Init();
        //初始化到拥有列表
        UIShopData.InitAllShipBuyFlag();
    }

    #endregion
}

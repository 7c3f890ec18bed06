/*
 * Runs the plane shop screen. It builds a scrollable list of items and a pool of 3D models for
 * plane ids up to 10, shows the selected plane's stats, upgrade prices and lock state, and handles
 * buying, upgrading and picking the battle plane. Init must run first: it loads level and shop
 * data, builds both lists and shows the plane saved under the BattleShip PlayerPrefs key. Picking
 * another item sends the shown model away, shakes the camera and, 0.8 s later, tweens the pooled
 * model for the new id in before ChangeInfo refreshes the stat panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 *
 * ShopUI
 * 
 */

public class UIShopWindow : MonoBehaviour
{
    public GameObject m_itemprefab;
    public GameObject m_itemparent;
    /// <summary>
    /// Pool of 3D models keyed by plane id. InitShipPosition and InitDic fill it, and
    /// InvokeInstanObj reads from it when the selection changes.
    /// </summary>
    public Dictionary<int, GameObject> m_Dicship = new Dictionary<int, GameObject>();
    public GameObject m_shipparent;
    public GameObject m_MainCamera;/*相机*/

    public TweenPosition m_tpleft;
    public TweenPosition m_tpright;
    public TweenPosition m_tptop;
    public TweenPosition m_tptop2;
    public TweenPosition m_tpbottom;
    public TweenPosition m_tpbottoml;
    public TweenPosition m_tpbottomr;

    public UILabel m_armor;
    public UILabel m_armorlevel;
    public UILabel m_armorprice;
    public UILabel m_speed;
    public UILabel m_speedlevel;
    public UILabel m_speedprice;
    public UILabel m_damage;
    public UILabel m_damagelevel;
    public UILabel m_damageprice;
    public UILabel m_reload;
    public UILabel m_reloadlevel;
    public UILabel m_reloadprice;
    public UILabel m_bullet;
    public UILabel m_plane;
    public UILabel m_fish;
    public UILabel m_missile;
    public UILabel m_god;
    public UILabel m_shipname;
    public UISlider m_sliderarmor;
    public UISlider m_silderspeed;
    public UISlider m_silderdamage;
    public UISlider m_silderreload;
    /// <summary>
    /// Overlays for the four upgrade rows: 1 armor, 2 speed, 3 damage, 4 reload. InitInfo shows one
    /// as "b_max" when the row is maxed, or as a grey "update" sprite when the row or the plane is
    /// locked.
    /// </summary>
    public GameObject m_bg1;
    public GameObject m_bg2;
    public GameObject m_bg3;
    public GameObject m_bg4;

    /// <summary>
    /// Selected plane id. It decides which model is shown and is the key that ChangeInfo looks up.
    /// </summary>
    int m_shipnamet = 0;/*当前显示飞机*/
    /// <summary>
    /// Id taken by ChangeInfo from the looked-up plane. Buying, upgrading, purchase checks and the
    /// battle choice all use this id.
    /// </summary>
    int m_shipidnow = 0;
    GameObject m_shipitem;/*当前飞机Item*/

    public GameObject m_btbattleship; 
    public GameObject m_btbuyship;
    public UILabel m_money;

    public GameObject m_a1;/*升级飞机按钮提示*/
    bool m_caninstan = true;/*能否创建飞机*/
    private GameObject m_nowshipObj;/*当前显示飞机*/
    private GameObject m_nextshipObj;/*下个显示飞机*/
    private float m_targetX; //目标地点
    private MainCameraMove m_cameramove;//主摄像机移动
    /// <summary>
    /// Model now on display. It is sent off with MoveForward when the selection changes or the
    /// screen closes.
    /// </summary>
    private GameObject m_tempg;
    /// <summary>
    /// Item whose name gives the plane id for the pending delayed swap in InvokeInstanObj.
    /// </summary>
    private GameObject m_btobj;

    public void Init()
    {
        // Level data is loaded before the lists are built because InitItem and InitInfo read
        // GetMaxFinish for the lock state.
        UILevelData.Init();
        m_shipparent = GameObject.Find("PlaneList");
        m_cameramove = GameObject.Find("MoveParent").GetComponent<MainCameraMove>();
        Camera.main.GetComponent<CameraRotatePlane>().m_Target = m_shipparent.transform;
        AudioManager.Instance.PlayMusic("select");

        m_MainCamera = GameObject.Find("MoveParent/FlightCamera");
        UIShopData.Init();
        InitShipList();
        InitSelfInfo();
        ChangeInfo();
		// Fixed camera pose. RockBack returns to the same 49 degree pitch after shaking.
		Camera.main.transform.localPosition = new Vector3(-34.6f,137f,60.6f);
		Camera.main.transform.localEulerAngles = new Vector3(49f,0f,0f);
    }


	private void CameraBigRock(){
		// Called every 0.02 s during a switch. Each call adds up to 0.5 degrees at random to the x
		// and z angles, so the shake builds up until StopRock resets it.
		Camera.main.transform.localEulerAngles += new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0,UnityEngine.Random.Range(-0.5f, 0.5f));
	}

	//停止摇晃
	private void StopRock(){
		CancelInvoke("CameraBigRock");
		RockBack();
	}
	
	//回到原位置
	private void RockBack(){
		// Keeps the current yaw and puts pitch back to 49 and roll back to 0.
		Camera.main.transform.localEulerAngles = new Vector3(49f,Camera.main.transform.localEulerAngles.y,0f);
	}

    void Update()
    {
        // Each Space press adds 10000 to the money and redraws the money label.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UIShopData.Money += 10000;
            InitSelfInfo();
            Debug.Log("金币增加10000");
        }
    }


    public void StopHide()
    {
        CancelInvoke("DesSelf");
    }

    /// <summary>
    /// 显示舰船
    /// </summary>
    public void ShowMyShip()
    {
        // Rebuilds the lists without the rest of Init, then destroys this window after 1.5 s
        // unless StopHide cancels that first.
        CancelInvoke("DesSelf");
        m_shipparent = GameObject.Find("PlaneList");
        m_MainCamera = GameObject.Find("MoveParent/FlightCamera");
        UIShopData.Init();
        InitShipList();
        Invoke("DesSelf", 1.5f);
    }


    /// <summary>
    /// 舰船向左滑动
    /// </summary>
    public void MoveLeft()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // The scroll view is the parent of the item grid. Positive and negative amounts scroll in
        // opposite directions.
        m_itemparent.transform.parent.GetComponent<UIScrollView>().Scroll(6.8f);
    }
    /// <summary>
    /// 舰船向右滑动
    /// </summary>
    public void MoveRight()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        m_itemparent.transform.parent.GetComponent<UIScrollView>().Scroll(-6.8f);
    }

    /// <summary>
    /// 清除舰船
    /// </summary>
    void ClearShipList()
    {
        foreach (Transform ch in m_shipparent.transform)
        {
            // Only active children are destroyed, so an inactive child under the parent is kept.
            if (ch.gameObject.activeSelf)
            {
                Destroy(ch.gameObject);
            }
        }
    }
    /// <summary>
    /// 清除Item
    /// </summary>
    void ClearPlaneList()
    {
        foreach (Transform ch in m_itemparent.transform)
        {
            if (ch.gameObject.activeSelf)
            {
                Destroy(ch.gameObject);
            }
        }
    }

    /// <summary>
    /// 初始化舰船
    /// </summary>
    void InitShipList()
    {
        // Items are rebuilt on every call, but the 3D models are created only when PlaneList has
        // no children yet. A later call reuses the existing models.
        ClearPlaneList();
        Dictionary<int, DB_Plane> dic = UIShopData.GetAllPlane();
        foreach (DB_Plane ship in dic.Values)
        {
            // Only plane ids up to 10 get an item or a model. A larger id therefore has no entry
            // in m_Dicship.
            if (ship.PlaneId > 10) continue;
            {
                InitItem(ship);
            }
        }
        if (m_shipparent.transform.childCount <= 0)
        {
            ClearShipList();

            foreach (DB_Plane ship in dic.Values)
            {
                if (ship.PlaneId > 10) continue;
                {
                    InitShipPosition(ship.PlaneId, ship.AssetPath, ship.PlaneName);
                }
            }
        }

        // Adds every model under PlaneList to the pool, including models that were there before
        // this object existed.
        InitDic();

        // Destroy takes effect only at the end of the frame. Repositioning a moment later keeps
        // the old items, destroyed above, out of the grid layout, and the scroll is set after
        // that.
        Invoke("RepisionPlaneList", 0.01f);
        ChangeItem(GetBattleShipId());
        Invoke("InitPanlePosition",0.1f);
    }

    private void RepisionPlaneList()
    {
        m_itemparent.GetComponent<UIGrid>().Reposition();
    }

    void InitShipPosition(int index, string path, string name)
    {
        GameObject obj;
        obj = AssetManager.Instantiate(path);
        obj.name = index.ToString();
        obj.transform.parent = m_shipparent.transform;
        // Parks each new model far above the view until it is selected.
        obj.transform.localPosition = new Vector3(0f, 10000f, 0f);

        // If an id appears twice, the first model is kept in the pool.
        if (!m_Dicship.ContainsKey(index))
        {
            m_Dicship.Add(index, obj);
        }
    }

    /// <summary>
    /// 初始化飞机的详细信息
    /// </summary>
    /// <param name="ship"></param>
    void InitItem(DB_Plane ship)
    {
        GameObject item = AssetManager.Instantiate(m_itemprefab, m_itemparent.transform);
        // Zero-padded id, for example 7 becomes "007". The item click path reads it back with
        // int.Parse, which yields 7.
        item.name = string.Format("{0:000}", ship.PlaneId);
        item.SetActive(true);
        item.transform.localPosition = Vector3.zero;
        item.GetComponentInChildren<UILabel>().text = ship.PlaneName;

        Texture tex = AssetManager.InstantiateObject("Textures/" + ship.PlaneName) as Texture;

        UITexture tt = item.transform.FindChild("Texture").GetComponent<UITexture>();
        UISprite lockt = item.transform.FindChild("lock").GetComponent<UISprite>();
        UILabel price = item.transform.FindChild("money").GetComponent<UILabel>();
        UILabel unlock = item.transform.FindChild("unlock").GetComponent<UILabel>();

        // Each stage has 20 levels. Level 45 gives stage (44/20)+1 = 3 and mission 45%20 = 5.
        // Level 40 gives stage 2, and its remainder 0 becomes mission 20.
        string stage = ((ship.Level - 1) / 20 + 1).ToString();
        int mission = ship.Level % 20;
        if (mission == 0) mission = 20;

        price.text = ship.Price.ToString();
        tt.mainTexture = tex;

        int finish = UILevelData.GetMaxFinish();
        // The plane stays locked until the highest finished level reaches the plane's Level.
        // Locked items show the lock sprite and the stage and mission text.
        if (finish < ship.Level)
        {
            unlock.text = "Stage:" + stage + "-Mission:" + mission.ToString();
            lockt.alpha = 1;
        }
        else
        {
            unlock.text = string.Empty;
            lockt.alpha = 0;
        }
        // Pre-selects the toggle of the saved battle plane and remembers its item.
        if (ship.PlaneId == GetBattleShipId())
        {

            item.GetComponent<UIToggle>().value = true;
            m_shipitem =item;
        }


    }
    
    void InitPanlePosition()
    {
        // Scrolls the list toward the selected plane. For example, id 4 scrolls 2*4 = 8 and id 8
        // scrolls 3*8 = 24.
        float scrollStep = 3; 
        if(m_shipidnow < 6)
            scrollStep = 2;

        m_itemparent.transform.parent.GetComponent<UIScrollView>().Scroll(scrollStep * m_shipidnow);
    }

    /// <summary>
    /// 显示自身的金币状况
    /// </summary>
    void InitSelfInfo()
    {
		m_money.text = UIShopData.Money.ToString();
    }

    /// <summary>
    /// 初始化飞机的信息
    /// </summary>
    /// <param name="ship">Ship.</param>
    void InitInfo(DB_Plane ship)
    {
        m_shipname.text = ship.PlaneName;

        // The upgrade factor multiplies the base value. With a factor of 1.2 and armor 500, the
        // bonus is 100 and the label shows "500 + 100". A factor of 1 or less shows only the base
        // value.
        float armorBonus = ship.Armor * (UIShopData.GetPlaneItemValueF(1) - 1);

        if (armorBonus > 0)
        {
            m_armor.text = ship.Armor.ToString() + " + " + ((int)armorBonus).ToString();
        }
        else
        {
            m_armor.text = ship.Armor.ToString();
        }

        m_armorlevel.text = "LV" + UIShopData.GetPlaneItemLevel(1);

        int armorprice = UIShopData.GetPlaneItemPrice(1);
        // A price of 0 marks a maxed upgrade. The row shows "MAX" and the white b_max overlay, and
        // its button collider is turned off.
        if (armorprice == 0)
        {
            m_armorprice.text = "MAX";
            m_bg1.SetActive(true);
            m_bg1.GetComponent<UISprite>().spriteName = "b_max";
            m_bg1.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            m_armorprice.transform.parent.FindChild("bt").collider.enabled = false;
        }
        else
        {
            m_bg1.SetActive(false);
            m_armorprice.transform.parent.FindChild("bt").collider.enabled = true;
            m_armorprice.text = armorprice.ToString();
        }

        float speedBonus = ship.Speed * (UIShopData.GetPlaneItemValueF(2) - 1);
        if (speedBonus > 0)
        {
            m_speed.text = ship.Speed.ToString() + " + " + ((int)speedBonus).ToString();
        }
        else
        {
            m_speed.text = ship.Speed.ToString();
        }
        m_speedlevel.text = "LV" + UIShopData.GetPlaneItemLevel(2);

        int speedprice = UIShopData.GetPlaneItemPrice(2);
        if (speedprice == 0)
        {
            m_bg2.SetActive(true);
            m_speedprice.text = "MAX";
            m_bg2.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            m_bg2.GetComponent<UISprite>().spriteName = "b_max";
            m_speedprice.transform.parent.FindChild("bt").collider.enabled = false;
        }
        else
        {
            m_bg2.SetActive(false);
            m_speedprice.transform.parent.FindChild("bt").collider.enabled = true;
            m_speedprice.text = speedprice.ToString();
        }

        float damageBonus = ship.Damage * (UIShopData.GetPlaneItemValueF(3) - 1);
        if (damageBonus > 0)
        {
            // Unlike armor and speed, which are cut to whole numbers, the damage bonus keeps one
            // decimal.
            m_damage.text = ship.Damage.ToString() + " + " + damageBonus.ToString("0.0");
        }
        else
        {
            m_damage.text = ship.Damage.ToString();
        }
        m_damagelevel.text = "LV" + UIShopData.GetPlaneItemLevel(3);

        int damageprice = UIShopData.GetPlaneItemPrice(3);
        if (damageprice == 0)
        {
            m_bg3.SetActive(true);
            m_damageprice.text = "MAX";
            m_bg3.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            m_bg3.GetComponent<UISprite>().spriteName = "b_max";
            m_damageprice.transform.parent.FindChild("bt").collider.enabled = false;
        }
        else
        {
            m_bg3.SetActive(false);
            m_damageprice.transform.parent.FindChild("bt").collider.enabled = true;
            m_damageprice.text = damageprice.ToString();
        }

        float reloadTime = ship.Reload;
        // Reload factor shortens the time, so the bonus is reloadTime times (1 - factor), e.g. 2.0 s at
        // factor 0.9 shows "2.0s - 0.2s".
        float reloadCut = reloadTime * (1 - UIShopData.GetPlaneItemValueF(4));
        if (reloadCut > 0)
        {
            m_reload.text = reloadTime.ToString("0.0") + "s - " + reloadCut.ToString("0.0") + "s";
        }
        else
        {
            m_reload.text = reloadTime.ToString("0.0") + "s";
        }

        m_reloadlevel.text = "LV" + UIShopData.GetPlaneItemLevel(4);

        int reloadprice = UIShopData.GetPlaneItemPrice(4);
        if (reloadprice == 0)
        {
            m_bg4.SetActive(true);
            m_bg4.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            m_bg4.GetComponent<UISprite>().spriteName = "b_max";
            m_reloadprice.text = "MAX";
            m_reloadprice.transform.parent.FindChild("bt").collider.enabled = false;
        }
        else
        {
            m_bg4.SetActive(false);
            m_reloadprice.transform.parent.FindChild("bt").collider.enabled = true;
            m_reloadprice.text = reloadprice.ToString();
        }


        int finish = UILevelData.GetMaxFinish();
        int buyFlag = PlayerPrefs.GetInt(ship.PlaneId.ToString());

        int armorOpenLevel = UIShopData.GetPlaneItemLevelOpen(1);
        int speedOpenLevel = UIShopData.GetPlaneItemLevelOpen(2);
        int damageOpenLevel = UIShopData.GetPlaneItemLevelOpen(3);
        int reloadOpenLevel = UIShopData.GetPlaneItemLevelOpen(4);

        // Runs after the price rows, so a row whose open level has not been reached gets the grey
        // "update" overlay even if it was set to MAX above.
        if (finish < armorOpenLevel)
        {
            UISprite sp = m_bg1.GetComponent<UISprite>();
            sp.spriteName = "update";
            sp.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            m_bg1.SetActive(true);
        }

        if (finish < speedOpenLevel)
        {
            UISprite sp = m_bg2.GetComponent<UISprite>();
            sp.spriteName = "update";
            sp.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            m_bg2.SetActive(true);
        }

        if (finish < damageOpenLevel)
        {
            UISprite sp = m_bg3.GetComponent<UISprite>();
            sp.spriteName = "update";
            sp.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            m_bg3.SetActive(true);
        }

        if (finish < reloadOpenLevel)
        {
            UISprite sp = m_bg4.GetComponent<UISprite>();
            sp.spriteName = "update";
            sp.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            m_bg4.SetActive(true);
        }



        // A locked plane, or one with no purchase flag set, greys out all four rows. This
        // overrides the per-row results above.
        if (finish < ship.Level || buyFlag == 0)
        {
            UISprite sp1 = m_bg1.GetComponent<UISprite>();
            UISprite sp2 = m_bg2.GetComponent<UISprite>();
            UISprite sp3 = m_bg3.GetComponent<UISprite>();
            UISprite sp4 = m_bg4.GetComponent<UISprite>();

            sp1.spriteName = "update";
            sp2.spriteName = "update";
            sp3.spriteName = "update";
            sp4.spriteName = "update";

            sp1.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            sp2.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            sp3.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);
            sp4.color = new Color(101f / 255f, 101f / 255f, 101f / 255f);

            m_bg1.SetActive(true);
            m_bg2.SetActive(true);
            m_bg3.SetActive(true);
            m_bg4.SetActive(true);
        }

        // The bullet count is shown at three times MaxBullet.
        m_bullet.text = "×" + (ship.MaxBullet * 3).ToString();
        m_fish.text = "×" + ship.Fish.ToString();
        m_missile.text = "×" + ship.Missile.ToString();

		// Each bar divides the boosted stat by a fixed scale. For example, armor 5000 with no
		// bonus gives 5000/10000 = 0.5.
		m_sliderarmor.value = (ship.Armor + armorBonus) / 10000f; 
		m_silderspeed.value = (ship.Speed + speedBonus) / 1600f;
		m_silderdamage.value = (ship.Damage + damageBonus) / 90f;
		// Reload is inverted, so a shorter time fills more of the bar. For example, 2.0 s minus
		// 0.2 s gives 3/1.8, about 1.67.
		m_silderreload.value = 3f / (ship.Reload - reloadCut);

    }

    /// <summary>
    /// 舰船升级
    /// </summary>
    /// <param name="obj">Obj.</param>
    public void ShipItemLevelUp(GameObject obj)
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // The button's parent name is the upgrade index 1 to 4, and it must parse as an int.
        int option = int.Parse(obj.transform.parent.name);
        
        // Nothing is refreshed when UIShopData refuses the upgrade.
        if (!UIShopData.PlaneItemLevelUp(m_shipidnow, option)) return;

        UIShopData.Init();
        ChangeInfo();
        InitSelfInfo();

        // Spawns a copy of the upgrade hint under the row that was clicked, at a fixed local
        // offset.
        GameObject ts = AssetManager.Instantiate(m_a1);
        ts.SetActive(true);
        ts.transform.parent = obj.transform.parent;
        ts.transform.localScale = new Vector3(1f, 1f, 1f);
        ts.transform.localPosition = new Vector3(-408.2133f, 700f, 0f);
    }

    void ChangeInfo()
    {
        // Uses the selected id, then copies the plane's own id into m_shipidnow before the buy
        // buttons and stats are updated.
        DB_Plane ship = UIShopData.GetPlaneById(m_shipnamet);
        m_shipidnow = ship.PlaneId;
        CheckBuy(ship);
        InitInfo(ship);
    }

    void InitDic()
    {
        foreach (Transform ch in m_shipparent.transform)
        {
            int key = 0;
            // A child whose name is not a number is stored under key 0.
            int.TryParse(ch.gameObject.name,out key);
            if (!m_Dicship.ContainsKey(key))
            {
                m_Dicship.Add(key, ch.gameObject);
            }
        }
    }

    /// <summary>
    /// 按钮创建飞机
    /// </summary>
    /// <param name="obj"></param>
    public void ChangeItem(GameObject obj)
    {
        // Ignores a click on the plane already shown, and any click during the 1 s lock that
        // follows a switch.
        if (m_shipnamet == int.Parse(obj.name) || !m_caninstan)
        {
            return;
        }

        // Clears any swap still pending from an earlier click.
        CancelInvoke("InvokeInstanObj");
        // Stays false until CanInstance runs 1 s later, whether or not a plane was shown before.
        m_caninstan = false;
        m_shipnamet = int.Parse(obj.name);
        AudioManager.Instance.PlayEffects(obj, "huaguo");

        // Kept so that InvokeInstanObj can read the id from the clicked item's name.
        m_btobj = obj;
        if (!UIMenu.Instance.ui)
            AudioManager.Instance.PlayEffects(gameObject, "turn",0.25f);

        //隐藏当前飞机
        if (m_tempg)/*把当前飞机移走*/
        {
            // Reuses the model's MoveForward if it has one, and adds one otherwise.
            MoveForward temp = m_tempg.GetComponent<MoveForward>();
            if (temp)
            {
                temp.StartMove();
            }
            else
            {
                m_tempg.AddComponent<MoveForward>().StartMove();
            }
        }
        Invoke("CanInstance",1f);

        //摄像机震动
        InvokeRepeating("CameraBigRock", 0.01f, 0.02f);
        // The shake runs from 0.01 s to 0.8 s. The new model arrives at 0.8 s, and clicks are
        // accepted again at 1 s.
        Invoke("StopRock", 0.8f);

        Invoke("InvokeInstanObj",0.8f);
    }

    void ChangePP()
    {
        // Parks the current model off-view at the same height that InitShipPosition uses.
        m_tempg.transform.localPosition = new Vector3(0f, 10000f, 0f);
    }

    void CanInstance()
    {
        m_caninstan = true;
    }

    void InvokeInstanObj()
    {
        m_shipnamet = int.Parse(m_btobj.name);
        DB_Plane ship = UIShopData.GetPlaneById(m_shipnamet);
        // The id must already have a pooled model, or the dictionary indexer throws
        // KeyNotFoundException. Ids above 10 never get one.
        GameObject obj = m_Dicship[m_shipnamet];
        MoveForward temp = obj.GetComponent<MoveForward>();
        if (temp)
        {
            temp.StopMove();
        }
        m_tempg = obj;
        obj.name = m_shipnamet.ToString();
        obj.transform.parent = m_shipparent.transform;
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        TweenPosition TP = obj.GetComponent<TweenPosition>();
        // The old tween is fetched before the new one is added, so only the old one is destroyed.
        TweenPosition TPP = obj.AddComponent<TweenPosition>();

        if(TP)
        {
            Destroy(TP);
        }

        // Over 0.6 s the model slides in from the offset to the origin while pitching from 320
        // degrees back to 0.
        TPP.from = new Vector3(100f, 15f, 0f);
        TPP.to = new Vector3(0f, 0f, 0f);
        TPP.duration = 0.6f;
        TPP.Play(true);
        TweenRotation TR = obj.GetComponent<TweenRotation>();
        TweenRotation TRR = obj.AddComponent<TweenRotation>();
        if (TR)
        {
            Destroy(TR);
        }

        TRR.from = new Vector3(320f, 0f, 0f);
        TRR.to = new Vector3(0f, 0f, 0f);
        TRR.duration = 0.6f;
        TRR.Play(true);
        ChangeInfo();
    }

    public void ChangeItem(int id)
    {
        if (m_shipnamet == id)
        {
            return;
        }

        if (!UIMenu.Instance.ui)
            AudioManager.Instance.PlayEffects(gameObject, "bt");
        m_shipnamet = id;
        DB_Plane ship = UIShopData.GetPlaneById(m_shipnamet);
        GameObject obj;
        // Unlike the click path, this creates a fresh model from AssetPath instead of using the
        // pool, and it skips the lock and the camera shake. InitShipList uses it for the saved
        // battle plane.
        obj = AssetManager.Instantiate(ship.AssetPath);
        m_tempg = obj;
        obj.name = m_shipnamet.ToString();
        obj.transform.parent = m_shipparent.transform;
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        TweenPosition TP = obj.AddComponent<TweenPosition>();
        TP.from = new Vector3(100f, 15f, 0f);
        TP.to = new Vector3(0f, 0f, 0f);
        TP.duration = 0.6f;
        TP.Play(true);
        TweenRotation TR = obj.AddComponent<TweenRotation>();
        TR.from = new Vector3(320f, 0f, 0f);
        TR.to = new Vector3(0f, 0f, 0f);
        TR.duration = 0.6f;
        TR.Play(true);

        ChangeInfo();
    }

    /// <summary>
    /// 飞机旋转
    /// </summary>
    void PlaneRotate()
    {
        if (m_shipnamet <= 0)
        {
            return;
        }
        string name = UIShopData.GetPlaneById(m_shipnamet).PlaneName;

        // Expects the model hierarchy PlaneList/<id>/target/<PlaneName> with a TweenRotation on
        // the last node.
        m_nowshipObj = GameObject.Find("PlaneList/" + m_shipnamet.ToString() + "/target/" + name);
        m_nowshipObj.GetComponent<TweenRotation>().Play(true);
    }
    /// <summary>
    /// 停止旋转，归位
    /// </summary>
    void ReturnInit()
    {
        // Plays the rotation tween backward to return the plane to its start angle.
        if(m_nowshipObj)
        m_nowshipObj.GetComponent<TweenRotation>().Play(false);
    }


    /// <summary>
    /// 出战舰船
    /// </summary>
    public void ChangeBattleShip()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // This key is read back by GetBattleShipId the next time the shop opens.
        PlayerPrefs.SetInt("BattleShip", m_shipidnow);
        m_btbattleship.SetActive(false);
        ShowLevel();
    }

    /// <summary>
    /// 购入舰船
    /// </summary>
    public void BuyShip()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // The button stays visible and the money label is not redrawn when UIShopData refuses the
        // purchase.
        if (!UIShopData.BuyShip(m_shipidnow)) return;
        m_btbuyship.SetActive(false);
        InitSelfInfo();
    }

    /// <summary>
    /// 获取战斗飞机id
    /// </summary>
    /// <returns></returns>
    int GetBattleShipId()
    {
        // PlayerPrefs returns 0 when the key was never set.
        return PlayerPrefs.GetInt("BattleShip");
    }

    /// <summary>
    /// 获取购入状态 
    /// </summary>
    /// <returns></returns>
    int GetBuyShipFlag()
    {
        // The purchase flag is stored under the plane id as a string. 0, which is also the value
        // when the key is unset, means not bought.
        return PlayerPrefs.GetInt(m_shipidnow.ToString());
    }

    /// <summary>
    /// 检查购入
    /// </summary>
    /// <param name="ship"></param>
    void CheckBuy(DB_Plane ship)
    {
        int finish = UILevelData.GetMaxFinish();

        // A locked plane hides both buttons. An unlocked plane shows the battle button, and shows
        // the buy button only when the plane is not bought.
        if (finish < ship.Level)
        {
            m_btbattleship.SetActive(false);
            m_btbuyship.SetActive(false);
        }
        else
        {

            m_btbattleship.SetActive(true);
            if (GetBuyShipFlag() == 0)
                m_btbuyship.SetActive(true);
            else
                m_btbuyship.SetActive(false);
        }
    }


    void ChangePtGo()
    {
        // Plays only the side and top panels backward, then forward again 1 s later through
        // ChangePtBack. The bottom panels are not moved.
        m_tpleft.Play(false);
        m_tpright.Play(false);
        m_tptop.Play(false);
        m_tptop2.Play(false);
        Invoke("ChangePtBack", 1f);
    }

    public void PtGo()
    {
        m_tpleft.Play(true);
        m_tpright.Play(true);
        m_tptop.Play(true);
        m_tptop2.Play(true);

        m_tpbottom.Play(true);
        m_tpbottoml.Play(true);
        m_tpbottomr.Play(true);
    }

    public void PtBack()
    {
        m_tpleft.Play(false);
        m_tpright.Play(false);
        m_tptop.Play(false);
        m_tptop2.Play(false);

        m_tpbottom.Play(false);
        m_tpbottoml.Play(false);
        m_tpbottomr.Play(false);
    }

    void ChangePtBack()
    {
        m_tpleft.Play(true);
        m_tpright.Play(true);
        m_tptop.Play(true);
        m_tptop2.Play(true);
    }

    void MoveToTarget()
    {
        // Called repeatedly. Each call moves PlaneList 10% of the way toward m_targetX along x, so
        // a gap of 10 becomes 9, and the calls stop once the gap is under 0.1.
        if (Vector3.Distance(m_shipparent.transform.position, new Vector3(m_targetX, m_shipparent.transform.position.y, m_shipparent.transform.position.z)) < 0.1f)
        {
            StopMove();
        }
        else
        {
            m_shipparent.transform.position =Vector3.Lerp(m_shipparent.transform.position, new Vector3(m_targetX, m_shipparent.transform.position.y, m_shipparent.transform.position.z), 0.1f);
        }
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    void StopMove()
    {
        CancelInvoke("MoveToTarget");
    }

    void Des()
    {
        // The pooled models are destroyed here, so the next shop builds its models from scratch.
        ClearShipList();
        UIMenu.Instance.Show();
        Destroy(gameObject);
    }

    void ShowLevel()
    {
        // Sends the shown model away, starts camera move 2 and slides the panels out. The level
        // screen opens after 1.2 s, once the animations have played.
        if (m_tempg)/*把当前飞机移走*/
        {
            m_tempg.AddComponent<MoveForward>().StartMove();
        }
        m_cameramove.StartToMoveP(2);
        PtBack();
        Invoke("OpenLevel", 1.2f);

    }

    void OpenLevel()
    {
        UILevel.Instance.Show();
        Destroy(gameObject);
    }

    public void Closed()
    {
        // Same exit animation as ShowLevel, but it returns to the menu through Des after 1.2 s.
        if (m_tempg)/*把当前飞机移走*/
        {
            m_tempg.AddComponent<MoveForward>().StartMove();
        }
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        PtBack();
        Invoke("Des", 1.2f);
    }

    void DesSelf()
    {
        // Destroys only this window. The models under PlaneList are left in place.
        Destroy(gameObject);
    }


}

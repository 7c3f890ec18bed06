/*
 * Runs the in-battle HUD for the player's plane. On start it spawns the plane saved under
 * BattleShip (always plane 999 in the Wizard level) under the player parent, loads a random scene
 * and starts repeating timers for gun fire and torpedo refills. HUD buttons and the A, S and D
 * keys set flags or call the weapon, missile and torpedo launchers, while the timers do the firing
 * and the cooldown ticking. FixedUpdate refills power and refreshes the missile count, danger text
 * and lock blink; Update refreshes the health bar each frame. Power, torpedo count and cooldown
 * fills are shared between the button handlers and these timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayWindow : MonoBehaviour
{
	public WeaponController WeaponControl;
	
	/// <summary>
	/// Set while the fire button is held, through FireOn and FireOff. The repeating Fire timer
	/// reads it, so holding the button fires at the timer's rate rather than once per press.
	/// </summary>
	bool m_fire;
	
	public Move _logic;
	
	
	public GameObject[] mWeaponEffect;
	
	public GameObject m_PlayerParent;
	
	/// <summary>
	/// Blocks gun fire while true, whatever m_fire says; StopFire and ReFire toggle it.
	/// </summary>
	private bool m_stopshot;
	
	public List<GameObject> m_SceneList = new List<GameObject>();
	
	/// <summary>
	/// Fraction of a cooldown fill removed per 0.02 s tick. GetReload sets it so that a full fill
	/// empties in about _logic.m_reload seconds.
	/// </summary>
	private float mReload = 1f;
	
	/// <summary>
	/// Seconds between Fire calls; Start replaces it with a value from the plane's ShootSpeed.
	/// </summary>
	private float mShootRate = 0.1f;
	
	private float mtimeFollow;
	
	public GameObject m_PlanFinish;
	
	public GameObject m_holeprefab;
	
	public GameObject m_redscreen;
	
	public GameObject m_bigredscreen;
	
	public GameObject m_broken;
	
	public UISprite m_spfireTorpedo;
	
	public UISprite m_spaddspeed;
	
	/// <summary>
	/// Torpedoes ready now; AddTorpedo never raises it past _logic.m_fishnum.
	/// </summary>
	private int m_TorpedonumNow;
	
	public UILabel m_fishlable;
	
	public UISlider m_followSlider;
	
	public UISprite m_followSlider2;
	
	public UISprite m_followsprite;
	
	public GameObject m_followBt;
	
	public GameObject m_fishBt;
	
	public UISlider m_Health;
	
	public UISlider m_Power;
	
	public FlightOnHit m_hit;
	
	private WeaponLauncher mFirePoint;
	
	private GameObject mRedObj;
	
	private RedBloodEffect mRedEffect;
	
	public UISlider m_speedslider;
	
	public BoxCollider m_speedbox;
	
	public GameObject m_speedobj;
	
	public UILabel m_lbenemy;
	
	private bool m_firstjb;
	
	public ShowText mShowText;
	
	public UILabel mMissileLable;
	
	private int mMissileNum;
	
	/// <summary>
	/// Stays false until MissileStart runs 0.5 s after Start, so FixedUpdate skips ShowMissileNum
	/// until then.
	/// </summary>
	private bool bMissileStart;
	
	private MissilerControl mMissilerControl;
	
	/// <summary>
	/// Remembers whether the lock blink is on, so FixedUpdate switches the tween only when the lock
	/// state changes.
	/// </summary>
	private bool bMissileLock;
	public TweenAlpha mMissileAlpha;
	
	// Use this for initialization
	void Start ()
	{	
		bMissileStart = false;
		bMissileLock = false;
		mMissileAlpha.value = 1f;
		mMissileAlpha.enabled =false;
		if(Application.loadedLevelName=="Wizard")
		{
			InitWizardPlayerShip();
		}
		else
		{
			InitPlayerShip();
		}
		_logic.ShowSpeed();
		
		ShowPause();
		
		UIPause.Instance.ui.Init();
		
		Invoke("MissileStart",0.5f);
		
		
		AssetManager.ReleaseAllAsset();
		
		RandomScene();
		
		Invoke("RandomPlayAudio",3f);
		
		// GetReload must run before any cooldown tick, since every tick subtracts mReload.
		GetReload();
		
		NewEnemy.CheckEnemyShip();
		
		// The counter starts full at the plane's maximum; AddTorpedo then adds one every
		// _logic.m_reload seconds.
		m_TorpedonumNow = _logic.m_fishnum;
		
		m_fishlable.text = m_TorpedonumNow.ToString();
		
		InvokeRepeating("AddTorpedo",_logic.m_reload,_logic.m_reload);
		
		mFirePoint =  GameObject.Find("MoveParent/WW2/weapon_minigun").GetComponent<WeaponLauncher>();
		
		int id = 0;
		if(Application.loadedLevelName=="Wizard")
		{
			id = 999;
		}
		else
		{
			id = PlayerPrefs.GetInt("BattleShip");
		}
		DB_Plane plane = UIShopData.GetPlaneById(id);
		// Converts ShootSpeed to seconds per shot: ShootSpeed 60 gives one Fire call per second,
		// and 30 gives one every 2 seconds.
		mShootRate = 60/plane.ShootSpeed;
		
		mMissileLable.text = plane.Missile.ToString();
		mMissilerControl = GameObject.Find("MoveParent/WW2/" + plane.PlaneName).GetComponent<MissilerControl>();
		
		// Fire runs on this timer for the whole battle and launches only when m_fire is set and
		// m_stopshot is clear.
		InvokeRepeating("Fire",0.01f,mShootRate);
		
	}
	
	void MissileStart()
	{
		bMissileStart = true;
	}
	
	/// <summary>
	/// Plays the "jb" effect only on the first call for this window; later calls do nothing.
	/// </summary>
	public void PlayJingBao()
	{
		if(!m_firstjb)
		{
			AudioManager.Instance.PlayEffects(new GameObject(),"jb");
			m_firstjb = true;
		}
	}
	
	/// <summary>
	/// Spends a fixed quarter of the power bar, but only when more than a quarter is left. At
	/// exactly 0.25 it refuses and returns false.
	/// </summary>
	public bool ChangePower()
	{
		if(m_Power.value>0.25f)
		{
			m_Power.value-=0.25f;
			return true;
		}
		return false;
	}
	
	public void ContinueAdd()
	{
		m_add = true;
	}
	
	/// <summary>
	/// Drains 0.001 per call while power lasts. Running empty sets m_stop and turns refilling on,
	/// and m_stop refuses further drains until AddPower has refilled past 0.25.
	/// </summary>
	public bool ChangePower1()
	{
		if(m_stop)
		{
			return false;
		}
		
		if(m_Power.value>0f)
		{
			m_Power.value-=0.001f;
			m_add = false;
			return true;
		}
		else
		{
			m_stop = true;
			m_add = true;
			return false;
		}
	}
	
	bool m_stop;
	
	bool m_add;
	
	/// <summary>
	/// Called every fixed step. It adds 0.0005 per step only while m_add is set, and each drain
	/// clears m_add. From empty, about 500 steps bring the bar to 0.25, and the first step past
	/// that clears m_stop.
	/// </summary>
	void AddPower()
	{
		if(!m_add)
		{
			return;
		}
		
		if(m_Power.value < 1f)
		{
			m_Power.value+=0.0005f;
		}
		if(m_Power.value >0.25f)
		{
			m_stop = false;	
		}
	}
	
	public void UpdateHealth()
	{
		// Red below 40%, yellow below 70%, green otherwise. For example, 50 of 100 health gives
		// 0.5 and the yellow sprite.
		float healthRatio = m_hit.m_Health/m_hit.mTotalHealth;
		m_Health.value =healthRatio;
		if(healthRatio<0.4f)
		{
			m_Health.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "hp_r";	
		}
		else if(healthRatio<0.7f)
		{
			m_Health.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "hp_y";	
		}
		else
		{
			m_Health.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "hp_g";	
		}
	}
	
	public void ShowEnemyLabel()
	{
		m_lbenemy.text = NewEnemy.m_Count.ToString() + "/" + NewEnemy.m_daycount.ToString(); 	
	}
	
	private void RandomPlayAudio()
	{
		// Integer Random.Range excludes its upper bound, so this picks scene1 to scene4.
		int r = Random.Range(1,5);
		AudioManager.Instance.PlayMusic("scene"+r.ToString());
	}
	
	public void RandomHole()
	{
		RandomRedScreen();
		GameObject obj = AssetManager.Instantiate(m_holeprefab);
		obj.SetActive(true);
		UITexture ui = obj.GetComponent<UITexture>();
		
		// Each range excludes its upper bound: size is 80 to 199, x is -230 to 229 and y is -200
		// to 119, in the window's local units.
		int size = Random.Range(80,200);
		int x = Random.Range(-230,230);
		int y = Random.Range(-200,120);
		
		ui.SetDimensions(size,size);
		
		ui.transform.parent = this.transform;
		ui.transform.localEulerAngles = new Vector3(0,0,Random.Range(0f,360f));
		ui.transform.localPosition = new Vector3(x,y,0);
		ui.transform.localScale = new Vector3(1,1,1);
		RandomHoleAudio(obj);
		
		// Each hole removes itself after 10 seconds.
		Destroy(obj, 10f);	
	}
	
	public void RandomRedScreen()
	{
		GameObject obj = AssetManager.Instantiate(m_redscreen);
		obj.SetActive(true);
		
		UISprite sp = obj.GetComponent<UISprite>();
		float width = Screen.width;
		float height = Screen.height;
		
		sp.transform.parent = this.transform;
		sp.transform.localPosition = new Vector3(0,0,0);
		sp.transform.localScale = new Vector3(1,1,1);
		
		Destroy(obj, 10f);	
	}
	
	/// <summary>
	/// Maps the slider to a speed between full and half. With t = (1 - value) * 0.5, a value of 0.4
	/// gives t 0.3 and a speed of 0.7 × m_initspeed. Cancelling the pending hide first keeps the
	/// speed indicator visible until 1 s after the last change.
	/// </summary>
	public void ChangeSpeedValue()
	{
		CancelInvoke("ChangeSpeedAlpha");
		m_speedobj.gameObject.SetActive(true);
		float t = (1-m_speedslider.value)* 0.5f;
		_logic.m_speed = _logic.m_initspeed*(1f-t);
		Invoke("ChangeSpeedAlpha",1f);
	}
	private void ChangeSpeedAlpha()
	{
		m_speedobj.gameObject.SetActive(false);	
	}
	
	public void RandomBroken()
	{
		// Nine red overlays come in four waves of 1, 2, 3 and 3, spaced 0.1 s apart. One m_broken
		// overlay is added at the centre with a random rotation.
		Invoke("RandomRedScreen",.01f);
		Invoke("RandomRedScreen",.11f);
		Invoke("RandomRedScreen",.11f);
		Invoke("RandomRedScreen",.21f);
		Invoke("RandomRedScreen",.21f);
		Invoke("RandomRedScreen",.21f);
		Invoke("RandomRedScreen",.31f);
		Invoke("RandomRedScreen",.31f);
		Invoke("RandomRedScreen",.31f);
		
		GameObject obj = AssetManager.Instantiate(m_broken);
		AudioManager.Instance.PlayEffects(m_broken,"bighole");
		obj.SetActive(true);
		obj.transform.parent = this.transform;
		obj.transform.localEulerAngles = new Vector3(0,0,Random.Range(0f,360f));
		obj.transform.localPosition = new Vector3(0,0,0);
		obj.transform.localScale = new Vector3(1,1,1);
		
		Destroy(obj, 10f);	
	}
	
	private void RandomHoleAudio(GameObject obj)
	{
		int r = Random.Range(1,5);
		AudioManager.Instance.PlayEffects(obj,"hole"+r.ToString());
	}
	
	private bool m_btbool;
	
	/// <summary>
	/// Plays the torpedo button tween forward and backward in turn; m_btbool records which way it
	/// played last.
	/// </summary>
	private void ChangeBtBool()
	{
		TweenPosition tw = m_fishBt.GetComponent<TweenPosition>();
		if(m_btbool){
			tw.Play(false);
		}else{
			tw.Play(true);	
		}
		m_btbool = !m_btbool;
	}
	
	/// <summary>
	/// Plays the tween backward and resets m_btbool to false, so the next ChangeBtBool plays
	/// forward again.
	/// </summary>
	public void CloseFish()
	{
		TweenPosition tw = m_fishBt.GetComponent<TweenPosition>();
		tw.Play(false);
		m_PlanFinish.SetActive(false);
		m_btbool = false;	
	}
	
	public void ShowFinish(GameObject obj)
	{
		ChangeBtBool();
		if(m_PlanFinish.activeSelf)
		{
			m_PlanFinish.SetActive(false);	
		}
		else
		{	
			m_PlanFinish.SetActive(true);
		}
	}
	
	void ShowPause()
	{
		m_PlanFinish.SetActive(false);
		UIPause.Instance.Show(this.gameObject);
	}
	
	/// <summary>
	/// The pause panel appears 1 s after the move logic starts pausing.
	/// </summary>
	public void Pause()
	{
		_logic.StartToPause();
		Invoke("ShowPause",1f);
	}
	
	//判断泡数量
	void CheckExsitPao()
	{
		int id = PlayerPrefs.GetInt("BattleShip");
		if(Application.loadedLevelName=="Wizard")
		{
			id = 999;
		}
		DB_Plane plane = UIShopData.GetPlaneById(id);
		GameObject pao = GameObject.Find("MoveParent/WW2/" + plane.PlaneName + "/P1");
		// Planes without a P1 child lose the follow-fire button, and planes with no Fish lose the
		// torpedo button.
		if(pao==null)
		{
			m_followBt.SetActive(false);	
		}
		
		if(plane.Fish<=0)
		{
			m_fishBt.SetActive(false);	
		}
	}
	
	//加载场景
	private void LoadSence()
	{
		string path = UIPlayData.GetLevelScenePath();
		AssetManager.Instantiate(path);
	}
	
	private void RandomScene()
	{
		// Picks an index from 1 to Count - 1 of the scene list.
		int t = Random.Range(1,m_SceneList.Count);
		GameObject obj = m_SceneList[t];
		GameObject sc = AssetManager.Instantiate(obj);
		sc.name = "Scene";
	}
	
	private void RandomMusic()
	{
		int t = Random.Range(0,3);
		if(t==0)
		{
			AudioManager.Instance.PlayMusic("play");
		}
		else if(t==1)
		{
			AudioManager.Instance.PlayMusic("bg1");
		}
		else if(t==2)
		{
			AudioManager.Instance.PlayMusic("bg2");
		}
	}
	
	//加载初始飞机
	void InitPlayerShip()
	{
		int id = PlayerPrefs.GetInt("BattleShip");
		DB_Plane plane = UIShopData.GetPlaneById(id);
		GameObject obj = AssetManager.Instantiate(plane.GameAssetPath);
		MissilerControl msc = obj.GetComponent<MissilerControl>();
		msc.IsPlayer = true;
		obj.name = plane.PlaneName;
		Vector3 scale = obj.transform.localScale;
		Vector3 pos = obj.transform.localPosition;
		// Assigning transform.parent keeps the world transform. The prefab's own local scale and
		// position are therefore saved above and written back relative to the new parent.
		obj.transform.parent = m_PlayerParent.transform;
		obj.transform.localScale = scale;
		obj.transform.localPosition = pos;
		_logic.InitMyPlane(plane);
		CheckExsitPao();
	}
	
	void InitWizardPlayerShip()
	{
		int id = 999;
		DB_Plane plane = UIShopData.GetPlaneById(id);
		GameObject obj = AssetManager.Instantiate(plane.GameAssetPath);
		MissilerControl msc = obj.GetComponent<MissilerControl>();
		msc.IsPlayer = true;
		obj.name = plane.PlaneName;
		Vector3 scale = obj.transform.localScale;
		Vector3 pos = obj.transform.localPosition;
		obj.transform.parent = m_PlayerParent.transform;
		obj.transform.localScale = scale;
		obj.transform.localPosition = pos;
		
		_logic.InitMyPlane(plane);
		
		CheckExsitPao();
	}
	
	void FixedUpdate()
	{
		AddPower();		
		// Missile counts are read only after MissileStart has run.
		if(bMissileStart)
		{
			ShowMissileNum();
		}
		
		
		// Danger takes priority over a plain warning; with no tracked enemy missiles the text is
		// closed.
		if(MoverMissile.mEnemyDangerMissile.Count>0)
		{
			mShowText.ShowDanger();
		}
		else if(MoverMissile.mEnemyMissile.Count>0)
		{
			mShowText.ShowWarnning();	
		}
		else
		{
			mShowText.Close();
		}
		
		// The blink tween is switched only when the lock state changes. When the lock is lost, the
		// alpha is reset to fully opaque before the tween stops, so the icon is not left faded.
		if(NewEnemy.mEnemyLock.Count>0)
		{
			if(!bMissileLock)
			{
				bMissileLock = true;
				mMissileAlpha.enabled = true;
			}
		}
		else
		{
			if(bMissileLock)
			{
				bMissileLock = false;
				mMissileAlpha.value =1f;
				mMissileAlpha.enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		TestShoot();
		UpdateHealth();
	}
	
	public void StopFire()
	{
		m_stopshot = true;	
	}
	
	public void ReFire()
	{
		m_stopshot = false;	
	}
	
	public void ChangeTouch()
	{
		_logic.ChangeTouch();	
	}
	public void FireOn()
	{
		m_fire = true;		
	}
	
	public void FireOff()
	{
		m_fire = false;
	}
	
	void CloseEffect()
	{
	}
	
	public void Fire()
	{
		if(m_fire && !m_stopshot)
		{
			WeaponControl.LaunchWeapon();
		}
	}
	
	public void FireFollow()
	{
		// Uses the plane's own MissilerControl when the plane object has one; otherwise it uses
		// the weapon controller's second launcher.
		if(mMissilerControl!=null)
		{
			mMissilerControl.Shoot();
		}
		else
		{
			WeaponControl.LaunchWeapon2();
		}
	}
	
	private void TestShoot()
	{
		//fire
		if(Input.GetKey(KeyCode.A))
		{
			FireOn();	
		}
		if(Input.GetKeyUp(KeyCode.A))
		{
			FireOff();	
		}
		
		//thermal 
		if(Input.GetKeyDown(KeyCode.S))
		{
			GameObject.Find("Thermalmissile").GetComponent<ThermalMissileControl>().ThermalMissileShoot();
		}
		
		//paoka
		if(Input.GetKeyDown(KeyCode.D))
		{
			FireFollow();
		}
	}
	
	public void ShowMissileNum()
	{
		if(mMissilerControl!=null)
		{
			mMissileNum = mMissilerControl.mCurrentMissilerCount;	
		}
		else
		{
			mMissileNum = WeaponControl.GetCurrentPaoNum();
		}
		// With missiles left, the count is shown and the cooldown sprite hidden. At zero, the
		// sprite shows cooling progress as fill = 1 - cooling rate.
		if(mMissileNum>0)
		{
			mMissileLable.text = mMissileNum.ToString();
			m_followSlider2.gameObject.SetActive(false);
		}
		else
		{
			mMissileLable.text = "0";
			m_followSlider2.gameObject.SetActive(true);
			
			if(mMissilerControl!=null)
			{
				m_followSlider2.fillAmount = 1 - mMissilerControl.PaoCoolingRate();
			}
			else
			{
				m_followSlider2.fillAmount = 1 - WeaponControl.PaoCoolingRate();
			}
		}
	}
	
	void RepairFollow()
	{
		m_followSlider.value-=mReload;
		m_followSlider2.fillAmount -= mReload;
		// t is how far the slider is from full: a value of 1 tints the sprite pure red (1,0,0),
		// and a value of 0 leaves it white.
		float t = Mathf.Abs(m_followSlider.value - 1);
		m_followsprite.color = new Color(1,t,t);
	}
	
	//ShowTorpedo
	public void Torpedo()
	{
		// Firing the last torpedo stops the refill timer and starts a cooldown on the fire sprite.
		// Pressing with none left restarts that cooldown from a full fill.
		if(m_TorpedonumNow>1)
		{
			m_TorpedonumNow--;
			WeaponControl.LaunchWeapon3();
			ChangeBtBool();
		}
		else if(m_TorpedonumNow==1)
		{
			CancelInvoke("AddTorpedo");
			m_TorpedonumNow--;
			WeaponControl.LaunchWeapon3();
			ChangeBtBool();
			m_spfireTorpedo.fillAmount = 1f;
			m_spfireTorpedo.collider.enabled = true;
			CancelInvoke("StartCollFireTorpedo");
			InvokeRepeating("StartCollFireTorpedo",0.01f,0.02f);
		}
		else
		{
			m_spfireTorpedo.fillAmount = 1f;
			m_spfireTorpedo.collider.enabled = true;
			CancelInvoke("StartCollFireTorpedo");
			InvokeRepeating("StartCollFireTorpedo",0.01f,0.02f);
		}
		m_fishlable.text = m_TorpedonumNow.ToString();
	}
	
	private void AddTorpedo()
	{
		if(m_TorpedonumNow < _logic.m_fishnum)
		{
			m_TorpedonumNow++;
		}
		
		m_fishlable.text = m_TorpedonumNow.ToString();
	}
	
	void GetReload()
	{
		// Cooldown ticks run every 0.02 s, so a fill of 1 empties in m_reload seconds. For
		// example, m_reload 5 gives 0.004 per tick and 250 ticks.
		mReload = 0.02f/(_logic.m_reload);
	}
	
	void StartCollFireTorpedo()
	{
		// When the fill reaches zero, one torpedo is granted at once, the periodic refill resumes
		// and this tick cancels itself.
		if(m_spfireTorpedo.fillAmount>0f)
		{
			m_spfireTorpedo.fillAmount -= mReload;
		}
		else
		{ 
			m_spfireTorpedo.collider.enabled = false;
			AddTorpedo();
			InvokeRepeating("AddTorpedo",_logic.m_reload,_logic.m_reload);
			CancelInvoke("StartCollFireTorpedo");
		}
	}
	
	public void SetReLoad()
	{
		m_speedbox.collider.enabled = false;	
	}
	
	public void SetReAdd()
	{
		m_speedbox.collider.enabled = true;
	}
	
	public void StartReLoadAddSpeed()
	{
		m_spaddspeed.fillAmount = 1f;
		m_spaddspeed.collider.enabled = true;
		CancelInvoke("ReLoadAddSpeed");
		InvokeRepeating("ReLoadAddSpeed",0.01f,0.02f);
	}
	
	private void ReLoadAddSpeed()
	{
		if(m_spaddspeed.fillAmount>0f)
		{
			// Drains at half the torpedo rate, so the speed-boost cooldown takes twice
			// _logic.m_reload.
			m_spaddspeed.fillAmount -= (mReload/2f);
		}
		else
		{
			m_spaddspeed.collider.enabled = false;
		}
	}
	
	public void Closed()
	{
		Destroy(this.gameObject);	
	}
}

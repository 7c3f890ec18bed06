/*
 * Runs one enemy warship: it shells the player aircraft, takes damage from the player's
 * projectiles, shows a screen marker with the distance (plus an icon and health bar for a boss)
 * and sinks once health drops below 1. Start finds the player, the barrels and the colliders, sets
 * damage and armour, and starts a repeating marker update every 0.02 s. Each physics step,
 * CheckFire decides from range whether to shoot, and ShipFire's timers then call FireEx. FireEx
 * cycles through the barrels and switches muzzle flashes on; CloseFireEffect switches them off
 * through the shared index queue. OnTriggerEnter lowers health and calls CheckHealth, which adds
 * smoke and fire effects and on death starts the sinking and removal sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemy : MonoBehaviour {
	/// <summary>
	/// Smoke effect parented to the ship, created once when health is between 30% and 60% or at
	/// death. Destroy() detaches it so it is not removed with the hull.
	/// </summary>
	private GameObject m_preSomke;

	//敌人船帆
	public List<GameObject> m_targetList = new List<GameObject>();

	//敌人船当前要飞行的方向
	private Vector3 m_rotate;

	//船炮管，可以射击
	private List<GameObject> mPaoKou = new List<GameObject>();

	//已经发射的子弹
	private List<GameObject> mPaoHuo = new List<GameObject>();

	/// <summary>
	/// Set by InitShip to the ship's Speed times 0.003.
	/// </summary>
	private float mSpeed = 0.1f;

	//当前目标，需要面向的目标
	private GameObject m_target;

	/// <summary>
	/// Projectiles already counted. A projectile whose trigger fires more than once deals its
	/// damage only the first time.
	/// </summary>
	private List<GameObject> mListObj = new List<GameObject>();
	//敌人血量
	private float m_health;

	private float mReload = 1f;

	//敌人玩家飞机
	private GameObject m_player;

	/// <summary>
	/// Ship x and y at the previous CheckTarget call, used to detect that the ship has stopped
	/// moving.
	/// </summary>
	private float m_targetx;

	private float m_targety;

	private float mPaoSpeed = 6f;

	private bool m_islookat = true;

	private bool m_befirst = true;

	/// <summary>
	/// Ship record passed to InitShip.
	/// </summary>
	private DB_Ship m_ship;

	private float m_downspeed = 0.01f;

	/// <summary>
	/// FIFO of barrel indices whose muzzle flash is still on. FireEx appends one index per shot,
	/// and CloseFireEffect takes them from the front. A -1 entry also cancels the pending close
	/// calls.
	/// </summary>
	private List<int> mListPaoHuoClose = new List<int>();

	//第一艘发射的船
	private GameObject mPreShipFire;

	private bool mDeath;

	/// <summary>
	/// Barrel that fires next. It wraps to 0 when it reaches mTotalPao.
	/// </summary>
	private int mCurrentPaoIndex;

	private int mTotalPao;

	private GameObject mPlaneBirth;

	/// <summary>
	/// Starting health. It is the base for the 30% and 60% effect thresholds and for the boss bar
	/// fraction.
	/// </summary>
	private float mTotalHeath;

	/// <summary>
	/// Damage written into every shell this ship fires.
	/// </summary>
	private float mDamge;

	/// <summary>
	/// Planes that ShowPlane still has to schedule. It counts down to 0.
	/// </summary>
	private int mPlaneNum;

	private BoxCollider[] mBoxs;

	/// <summary>
	/// Index in m_targetList of the current target. ChangeTarget never picks it again immediately.
	/// </summary>
	private int m_oldindex;

	private GameObject m_oldtar;

	private GameObject mOtherThings;

	public GameObject m_flag1;

	/// <summary>
	/// Viewport position of the ship: x and y run 0 to 1 across the screen, and z is the distance
	/// in front of the camera, so z &lt;= 0 means the ship is behind it.
	/// </summary>
	private Vector3 mTexutePos = Vector3.zero;

	private int mPaoCount;

	private int mAvailablePaoCount;

	// 理论上面向的位置
	private Vector3 m_targetlau;

	//目标界面的控件
	private GUITexture mTextrue;

	private GUIText mText;

	private GameObject mTextureObj;

	private Texture mFar;

	private Texture mNear;

	/// <summary>
	/// Distance to the player above which the small far arrow is shown instead of the larger near
	/// marker.
	/// </summary>
	private float mShootDistance = 800f;

	private float mDistancePlayer;

	private GameObject mPlayerMove;

	// 是否持续射击
	private bool bfire;

	// 两次射击时间
	public float mFireRate = 0.1f;
	// 当前射击时间
	private float mCurrentfireTime;

	// 是否冷却
	private bool bIsCooling;

	// 冷却时间
	public float mCoolingTime = 3f;

	// 射击持续时间
	public float mFireContinueTotalTime = 5f;
	// 当前射击持续时间
	private float mCurrentFireContinueTime;

	// Boss船
	public bool IsBoss;
	/// <summary>
	/// When nonzero, CustomDamage and CustomArmor replace the shop ship's Damage and Armor in
	/// Start.
	/// </summary>
	public float CustomDamage;
	public float CustomArmor;

	private GameObject mTextureObj_boss;
	private GUITexture mTextrue_boss;

	/// <summary>
	/// Full boss bar width in pixels at the far size. UpdateBossBlood rebuilds the width from the
	/// health fraction.
	/// </summary>
	private float mBossBloodTotalWidth;
	private GameObject mBossBlood;
	private GUITexture mBossBloodTexture;

	private Texture mRedBlood;
	private Texture mYellowBlood;
	private Texture mGreenBlood;

	private FlightOnHit mPlayerHeath;

	private bool playerDeath;
	/// <summary>
	/// Screen.height / 384, applied to every pixel size. For example, on a 768-pixel-high screen it
	/// is 2, so a 32-pixel marker is drawn 64 pixels wide.
	/// </summary>
	private float UIRate;
	private UIPlayWindow m_playwindow;

	void Start () {		
		mOtherThings =  GameObject.Find("Other");
		// The planes this ship launches (RefreshPlayerPlane) take off from the ship itself.
		mPlaneBirth = this.gameObject;
		// Integer Random.Range excludes its maximum, so this is a coin flip between 0 and 1. The
		// chosen direction sets which way StartRotate rolls the hull while sinking.
		if(Random.Range(0,2)==0)
			m_rotate = Vector3.left;
		else
			m_rotate = Vector3.right;

		UIRate = Screen.height/384f;
		m_player = GameObject.Find("MoveParent/WW2");

		mPlayerMove = GameObject.Find("MoveParent");

		mPlayerHeath = m_player.GetComponent<FlightOnHit>();
		FindAllPao();
		FindAllBox();

		// Level multiplier applied to both damage and armour.
		float Add = UILevelData.GetLevelAddition(EnemyData.Level);

		DB_Ship Ship = UIShopData.GetShipByName(this.gameObject.name);

		// Example: with CustomDamage 0, a ship Damage of 40 and Add 1.5, each shell does 40 / 10 *
		// 1.5 = 6.
		if(CustomDamage != 0)
		{
			mDamge = CustomDamage * Add;
		}
		else
		{
			mDamge = Ship.Damage/10f * Add;
		}

		if(CustomArmor != 0)
		{
			m_health = CustomArmor * Add;
		}
		else
		{
			m_health = Ship.Armor * Add;
		}

		// InitShip can later overwrite health, total health and damage. Whichever of the two runs
		// last decides them.
		mTotalHeath = m_health;
		LoadTexture();
		// Moves the markers every 0.02 s after 0.1 s. CheckHealth cancels this on death before it
		// destroys the marker.
		InvokeRepeating("UpdateTexturePos", 0.1f, 0.02f);
	}

	/// <summary>
	/// Runs every physics step, hence fixedDeltaTime. One timer, mCurrentFireContinueTime, measures
	/// both the firing burst and the cooldown and is reset at each switch. With the defaults, the
	/// ship fires every 0.1 s for 5 s (about 50 shells), then rests 3 s. When bfire is false, both
	/// timers pause.
	/// </summary>
	private void ShipFire()
	{
		if(bfire)
		{
			// 记录持续射击时间
			mCurrentFireContinueTime += Time.fixedDeltaTime;

			if(!bIsCooling)
			{
				// 记录射击时间
				mCurrentfireTime += Time.fixedDeltaTime;
				if(mCurrentfireTime >= mFireRate)
				{
					// Once the player is dead, playerDeath stops FixedUpdate from calling ShipFire
					// again for the rest of this ship's life.
					if(mPlayerHeath.m_dead)
					{
						playerDeath = true;
						return;
					}

					FireEx();
					mCurrentfireTime = 0;
				}

				if(mCurrentFireContinueTime >= mFireContinueTotalTime)
				{
					bIsCooling = true;
					mCurrentFireContinueTime = 0;
				}
			}
			else
			{
				if(mCurrentFireContinueTime >= mCoolingTime)
				{
					bIsCooling = false;
					mCurrentFireContinueTime = 0;
				}
			}
		}
	}

	/// <summary>
	/// Only acts while the player is the target: within 60 units, the ship switches to a waypoint
	/// from m_targetList.
	/// </summary>
	void CheckDistance()
	{
		if (m_target != m_player) 
			return;

		float distance = Vector3.Distance(transform.position, m_player.transform.position);
		if (distance < 60) {
			ChangeTarget ();
		}
	}


	void FindAllBox()
	{
		// Caches every BoxCollider on the ship and its children for CloseAllBox.
		this.mBoxs = this.transform.GetComponentsInChildren<BoxCollider>();
	}

	/// <summary>
	/// Turning the colliders into triggers lets the sinking hull pass through other bodies while
	/// trigger events still fire.
	/// </summary>
	void CloseAllBox()
	{
		for(int i = 0; i < mBoxs.Length ; i++)
		{
			mBoxs[i].isTrigger = true;
		}
	}

	void Hideflag()
	{
		Destroy(this.m_flag1);
	}

	/// <summary>
	/// Schedules one RefreshPlayerPlane per remaining plane, one second apart from 10 s. For
	/// example, mPlaneNum 3 gives launches at 10, 11 and 12 s. It consumes the count, so a second
	/// call schedules nothing.
	/// </summary>
	void ShowPlane()
	{
		int _count = 10;
		while(mPlaneNum > 0)
		{
			Invoke("RefreshPlayerPlane" , _count  );
			_count ++;
			mPlaneNum -- ;
		}
	}

	public void RefreshPlayerPlane()
	{
		GameObject Plane = AssetManager.Instantiate("Prefab/EnemyShip/plane_enemy",this.mOtherThings);
		Plane.name = "enemyplayerPlane";
		Plane.SetActive(true);
		Plane.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		Plane.transform.position = this.mPlaneBirth.transform.position + new Vector3(0,0,0);
	}

	/// <summary>
	/// bfire is true only while the player exists and is within ConstantData.mShipShootDistance.
	/// </summary>
	void CheckFire()
	{
		if(m_player == null)
		{
			bfire = false;
			return;
		}

		if(Vector3.Distance(this.transform.position, m_player.transform.position) > ConstantData.mShipShootDistance)
		{
			bfire = false;
			return; 
		}

		bfire = true; 
	}

	void LoadTexture()
	{
		// Zero scale makes the GUITexture size come from pixelInset alone. The negative half-size
		// origin centres the marker on its viewport position.
		mTextureObj = new GameObject();
		mTextureObj.transform.parent = mOtherThings.transform;
		mTextureObj.transform.localScale = new Vector3(0f, 0f, 1f);

		mTextrue = mTextureObj.AddComponent<GUITexture>();
		mTextrue.pixelInset = new Rect(-16f * UIRate,-16f * UIRate,32f * UIRate,32f * UIRate);
		mText = mTextureObj.AddComponent<GUIText>();
		// Shifts the distance number 12 pixels right of the marker centre.
		mText.pixelOffset = new Vector2(12f, 0);

		mFar = AssetManager.InstantiateObject("Textures/air_arrow") as Texture;
		mNear = AssetManager.InstantiateObject("Textures/sign_red") as Texture;

		mTextrue.texture = mFar;

		mTextureObj.SetActive(false);

		if(IsBoss)
		{
			mTextureObj_boss = new GameObject();
			mTextureObj_boss.transform.parent = mOtherThings.transform;
			mTextureObj_boss.transform.localScale = new Vector3(0f, 0f, 1f);

			mTextrue_boss = mTextureObj_boss.AddComponent<GUITexture>();
			mTextrue_boss.pixelInset = new Rect(-27.75f * UIRate,-9.75f * UIRate,49.5f * UIRate,19.5f * UIRate);
			mTextrue_boss.texture = AssetManager.InstantiateObject("Textures/boss") as Texture;

			mTextureObj_boss.SetActive(false);

			// 初始化BOSS船的血条
			InitBossBlood();
		}
	}

	private void InitBossBlood()
	{
		// The bar starts green and hidden. UpdateTexturePos shows it and positions it.
		mBossBlood = new GameObject();
		mBossBlood.name = "BossBlood";
		mBossBlood.transform.parent = mOtherThings.transform;
		mBossBloodTexture = mBossBlood.AddComponent<GUITexture>();
		mBossBlood.transform.localScale = new Vector3(0f, 0f, 1f);

		mRedBlood = AssetManager.InstantiateObject("Textures/hp_r") as Texture;
		mGreenBlood = AssetManager.InstantiateObject("Textures/hp_g") as Texture;
		mYellowBlood = AssetManager.InstantiateObject("Textures/hp_y") as Texture;

		mBossBloodTexture.texture = mGreenBlood;
		mBossBloodTexture.pixelInset = new Rect(-16f * UIRate,-3f * UIRate,32f * UIRate,6f * UIRate);
		mBossBloodTotalWidth = mBossBloodTexture.pixelInset.width;

		mBossBlood.SetActive(false);
	}

	/// <summary>
	/// persent is the health fraction. At 0.6 and above the texture is left as it is. From 0.3 up
	/// to 0.6 it is yellow, and below 0.3 it is red. The left edge stays fixed while the width
	/// shrinks. Example: UIRate 2 and 45 of 100 health give yellow, with a far width of 32 * 2 *
	/// 0.45 = 28.8 pixels.
	/// </summary>
	private void UpdateBossBlood(bool isFar)
	{
		float persent = m_health / mTotalHeath;
		if(persent < 0.6f && persent >= 0.3f)
		{
			mBossBloodTexture.texture = mYellowBlood;
		}
		else if(persent < 0.3f)
		{
			mBossBloodTexture.texture = mRedBlood;
		}

		if(isFar)
		{
			mBossBloodTexture.pixelInset = new Rect(-16f * UIRate,-3f * UIRate, 32f * UIRate * persent, 6f * UIRate);
		}
		else
		{
			mBossBloodTexture.pixelInset = new Rect(-32f * UIRate,-3f * UIRate, 64f * UIRate * persent, 6f * UIRate);
		}
	}

	void FireEx()
	{
		if(m_player == null)
		{
			CancelInvoke("FireEx");
			return;
		}

		// Wraps before use as well as after the shot, so an index left at or beyond mTotalPao
		// never reaches the barrel lists.
		if (mCurrentPaoIndex >= mTotalPao) {
			mCurrentPaoIndex = 0;		
		}
		GameObject Paodan = AssetManager.Instantiate("Prefab/Player/ShipShellBullet");
		Paodan.name = "enemypaodan";
		MoverBullet pbullet = Paodan.GetComponent<MoverBullet>();
		pbullet.SetShootDistance(ConstantData.mShipShootDistance);

		pbullet.SetSpeed(ConstantData.mShipBulletSpeed);
		Paodan.GetComponent<Damage>().Damage = this.mDamge;

		Paodan.transform.parent = mOtherThings.transform;
		Paodan.SetActive(true);
		Paodan.transform.position = mPaoKou[mCurrentPaoIndex].transform.position ;

		// Leads the target along the player's facing by shoot distance divided by bullet speed.
		// For example, a distance of 800 and a speed of 40 aim 20 units ahead.
		Vector3 aimPoint = m_player.transform.position + m_player.transform.forward * ConstantData.mShipShootDistance/ConstantData.mShipBulletSpeed;

		mPaoKou[mCurrentPaoIndex].transform.LookAt(m_player.transform);
		Paodan.transform.LookAt(aimPoint);

		//这里有一个随机的偏差，来计算敌人命中
		Vector3 randomDir    = new Vector3( Random.Range(-bulletSpread, bulletSpread), Random.Range(-bulletSpread, bulletSpread), Random.Range(-bulletSpread, bulletSpread) ) / 100.0f;
		Paodan.transform.forward += randomDir;

		// The play window is looked up once and cached for later shots.
		if(!m_playwindow)
		{
			m_playwindow =  GameObject.Find ("UI Root/Camera/UI/UIPlayWindow").GetComponent<UIPlayWindow>();
		}

		
		m_playwindow.PlayJingBao();
		AudioManager.Instance.PlayEffects(Paodan, "shipfire",0.3f);
		// The muzzle flash of this barrel is switched on here. CloseFireEffect turns the oldest
		// flash in the close list off again one fire interval later.
		mPaoHuo[mCurrentPaoIndex].SetActive(true);
		// Every flash gets its own close call with the same delay, so the calls fire in queue
		// order and each removes the oldest index.
		mListPaoHuoClose.Add(mCurrentPaoIndex);
		Invoke("CloseFireEffect", mFireRate);
		mCurrentPaoIndex ++;
		if (mCurrentPaoIndex >= mTotalPao) {
			mCurrentPaoIndex = 0;		
		}
	}

	// 当前发射子弹的分散度
	public float bulletSpread = 5;

	/// <summary>
	/// After death nothing runs here, so the ship neither checks range nor fires.
	/// </summary>
	void FixedUpdate () {
		if(!mDeath)
		{
			CheckFire();
			if(!playerDeath)
			{
				ShipFire();
			}
		}
	}

	public void StartMove()
	{
	}

	/// <summary>
	/// Picks the far style (a 32-pixel arrow raised 0.05 viewport units, with boss icon and bar at
	/// far offsets) beyond mShootDistance, and the near style (a 64-pixel red marker) within it.
	/// Everything is hidden while the ship is behind the camera. If the player is gone, the markers
	/// keep their last state.
	/// </summary>
	private void UpdateTexturePos()
	{
		mTexutePos = Camera.main.WorldToViewportPoint(transform.position);

		if (m_player != null) 
		{
			mDistancePlayer = Vector3.Distance(transform.position, m_player.transform.position);
			if(mDistancePlayer > mShootDistance)
			{
				if (mTexutePos.z> 0)
				{
					mTextureObj.SetActive(true);
					mTextrue.pixelInset = new Rect(-16f * UIRate,-16f * UIRate,32f * UIRate,32f * UIRate);
					mTextureObj.transform.position = mTexutePos + new Vector3(0,0.05f,0);
					// The distance is truncated to whole units for display.
					mText.text = ((int)mDistancePlayer).ToString();
					if(mTextureObj.guiTexture.texture != mFar)
					{
						mTextureObj.guiTexture.texture = mFar;
					}

					if(mTextureObj_boss)
					{
						mTextureObj_boss.transform.position = mTexutePos + new Vector3(0.005f, 0.11f, 0);
						mTextureObj_boss.SetActive(true);
					}

					if(mBossBlood)
					{
						mBossBlood.SetActive(true);
						mBossBlood.transform.position = mTexutePos;
						UpdateBossBlood(true);
					}
				}
				else
				{
					mTextureObj.SetActive(false);
					if(mTextureObj_boss)
					{
						mTextureObj_boss.SetActive(false);
					}

					if(mBossBlood)
					{
						mBossBlood.SetActive(false);
					}
				}
			}
			else
			{
				if (mTexutePos.z > 0) {
					mTextrue.pixelInset = new Rect(-32f * UIRate,-32f * UIRate,64f * UIRate,64f * UIRate);
					mTextureObj.SetActive (true);
					mTextureObj.transform.position = mTexutePos;
					mText.text = ((int)mDistancePlayer).ToString();
					if(mTextureObj.guiTexture.texture != mNear)
					{
						mTextureObj.guiTexture.texture = mNear;
					}

					if(mTextureObj_boss)
					{
						mTextureObj_boss.transform.position = mTexutePos + new Vector3(0.005f, 0.13f, 0);
						mTextureObj_boss.SetActive(true);
					}
					
					if(mBossBlood)
					{
						mBossBlood.SetActive(true);
						mBossBlood.transform.position = mTexutePos + new Vector3(0f, 0.1f, 0);
						UpdateBossBlood(false);
					}
				}
				else
				{
					mTextureObj.SetActive(false);
					if(mTextureObj_boss)
					{
						mTextureObj_boss.SetActive(false);
					}
					
					if(mBossBlood)
					{
						mBossBlood.SetActive(false);
					}
				}
			}
		}
	}

	//敌人船变量初始化
	public void InitShip(DB_Ship ship ,float HealthAddition , float AttackAddition , int index, int _paoNum,float _paoSpeed,float _reload,int _planeNum)
	{
		// Unlike Start, damage here is not divided by 10. Example: Armor 200 with HealthAddition
		// 1.2 gives 240 health, which also becomes the total.
		this.m_ship = ship;

		m_health = this.m_ship.Armor * HealthAddition;

		mTotalHeath = m_health;

		mDamge = this.m_ship.Damage * AttackAddition;

		mSpeed = this.m_ship.Speed * 0.003f;

		// Seeds the previous index so that the ChangeTarget call below avoids it.
		this.m_oldindex = index;

		this.ChangeTarget();

		mPlaneNum = _planeNum;
		mReload = _reload;
		mPaoSpeed = _paoSpeed;
		mPaoCount = _paoNum;
	}

	//改变追踪目标
	private void ChangeTarget()
	{
		// Random.Range excludes Count. On a repeat of the previous index, the method calls itself
		// to roll again, so the same waypoint never comes twice in a row.
		int index = UnityEngine.Random.Range(0, m_targetList.Count);
		if(m_oldindex == index)
		{
			this.ChangeTarget();
			return;
		}

		m_oldindex = index;
		
		m_target = m_targetList[index];

		if(m_befirst)
		{
			this.m_befirst = false;
		}
	}

	public	void ChangeToLookAtPlayer()
	{
		this.m_target = m_player;

	}

	public bool GetDeath()
	{
		return mDeath;
	}

	private void CheckHealth()
	{
		// Example with a total of 100: health from 30 up to 60 adds smoke, from 1 up to 30 adds
		// fire, and below 1 starts death. A hit that jumps past a band skips that band's effect,
		// but the death branch adds any effect still missing.
		if(m_health >= mTotalHeath * 0.3f && m_health < mTotalHeath * 0.6f)
		{
			if(m_preSomke == null)
			{
				m_preSomke = AssetManager.Instantiate("Prefab/Player/PreShipSmoke");
				
				m_preSomke.transform.parent = transform;
				m_preSomke.transform.localPosition = new Vector3(0,20f,0);
				m_preSomke.transform.localEulerAngles = Vector3.zero;
				m_preSomke.transform.localScale = Vector3.one;
				
				m_preSomke.SetActive(true);
			}
		}
		else if(m_health >= 1 && m_health < mTotalHeath * 0.3f)
		{
			if(mPreShipFire == null)
			{
				mPreShipFire = AssetManager.Instantiate("Prefab/Player/PreShipFire");
				
				mPreShipFire.transform.parent = transform;
				mPreShipFire.transform.localPosition = new Vector3(0,10f,0);
				mPreShipFire.transform.localEulerAngles = Vector3.zero;
				mPreShipFire.transform.localScale = Vector3.one;
				
				mPreShipFire.SetActive(true);
			}
		}
		else if(m_health < 1)
		{
			// mDeath makes the death sequence run once, however many hits follow.
			if(mDeath)
				return ;
			mDeath = true;
		
			// Move now runs every 0.02 s and, with mDeath set, sinks and rolls the hull.
			this.InvokeRepeating ("Move", 0.1f, 0.02f);
			
			AudioManager.Instance.PlayEffects(this.gameObject,"enemydeath");
			SendDestroyMessage();
			
			this.CancelInvoke("CheckDistance");
			this.CancelInvoke("Fire");
			this.CancelInvoke("StartLerp");
			this.CancelInvoke("UpdateTexturePos");
			
			Destroy(mTextureObj);
			
			if(mPreShipFire == null)
			{
				mPreShipFire = AssetManager.Instantiate("Prefab/Player/PreShipFire");
				Debug.Log(mPreShipFire);

				mPreShipFire.transform.parent = transform;
				mPreShipFire.transform.localPosition = new Vector3(0,20f,0);
				mPreShipFire.transform.localEulerAngles = Vector3.zero;
				mPreShipFire.transform.localScale = Vector3.one;

				mPreShipFire.SetActive(true);
			}
			
			if(m_preSomke == null)
			{
				m_preSomke = AssetManager.Instantiate("Prefab/Player/PreShipSmoke");
				Debug.Log(m_preSomke);

				m_preSomke.transform.parent = transform;
				m_preSomke.transform.localPosition = new Vector3(0,10f,0);
				m_preSomke.transform.localEulerAngles = Vector3.zero;
				m_preSomke.transform.localScale = Vector3.one;

				m_preSomke.SetActive(true);
			}
			
			
			GameObject ShipBoom = AssetManager.Instantiate("Prefab/Player/ShipBoom" , transform);
			ShipBoom.transform.position = transform.position;
			ShipBoom.SetActive(true);

			// The body stops being kinematic without gravity. The sinking itself comes from Move's
			// translation.
			rigidbody.isKinematic = false;
			rigidbody.useGravity = false;


			this.CloseAllBox();
			NewEnemy.KillShip (gameObject);
			Hideflag();

			// The private Destroy runs after 15 s. Destroy(gameObject, 20f) removes the ship after
			// 20 s if it still exists.
			Invoke("Destroy" ,15f);
			Destroy(gameObject, 20f);
			
			if(mTextureObj_boss)
			{
				Destroy(mTextureObj_boss);
			}
			
			if(mBossBlood)
			{
				Destroy(mBossBlood);
			}
		}
	}

	/// <summary>
	/// Projectiles are recognised by object name. Player shells do their paodan damage; muzzle and
	/// rocket hits do the zhadan damage, or failing that the Damage component's; plane shells
	/// always do 5. Each counted projectile is removed, and health is checked. Touching anything
	/// tagged Finish or enemy makes the ship pick another waypoint.
	/// </summary>
	private void OnTriggerEnter(Collider hit)
	{
		//玩家飞机
		if(hit.gameObject.name == "playerpaodan" )
		{
			if(this.mListObj.Contains(hit.gameObject))
			{
				return;
			}
			this.mListObj.Add(hit.gameObject);
			paodan pd = hit.gameObject.GetComponent<paodan>();
			
			if(pd != null)
			{
				m_health -= pd.GetDamge();
			}
			GameObject Boom =	AssetManager.Instantiate("Prefab/Player/ByPlaneAttackBig");
			
			AudioManager.Instance.PlayEffects(Boom , "boom",0.3f);		
			
			Boom.transform.position = hit.gameObject.transform.position;
			Boom.SetActive(true);
			Destroy(hit.gameObject);
			
			this.CheckHealth();
			
		}
		else if(hit.gameObject.name == "Playermuzzle" || hit.gameObject.name == "bullet_rocket")
		{
			if(this.mListObj.Contains(hit.gameObject))
			{
				return;
			}
			this.mListObj.Add(hit.gameObject);
			zhadan zd = hit.gameObject.GetComponent<zhadan>();
			if(zd == null)
			{
				Damage dm = hit.gameObject.GetComponent<Damage>();
				if(dm != null)
				{
					m_health -= dm.Damage;
				}
			}
			else
			{
				m_health -= zd.mDamge;
			}
			
			GameObject Boom =	AssetManager.Instantiate("Prefab/Player/ByPlaneAttackBig");
			
			AudioManager.Instance.PlayEffects(Boom  , "boom" ,0.3f);
			Boom.transform.position = hit.gameObject.transform.position;
			Boom.SetActive(true);
			Destroy(hit.gameObject);
			
			this.CheckHealth();
		}
		else if(hit.gameObject.name == "playerplanepaodan" )
		{
			if(this.mListObj.Contains(hit.gameObject))
			{
				return;
			}
			this.mListObj.Add(hit.gameObject);
			m_health -= 5;
			
			GameObject Boom =	AssetManager.Instantiate("Prefab/Player/ByPlaneAttack");
			
			AudioManager.Instance.PlayEffects(Boom , "boom",0.3f);	
			Boom.transform.position = hit.gameObject.transform.position;
			Boom.SetActive(true);
			Destroy(hit.gameObject);
			
			this.CheckHealth();
			
			
		}
		else if( hit.gameObject.tag == "Finish")
		{
			this.ChangeTarget();
		}
		else if(hit.gameObject.tag == "enemy")
		{
			this.ChangeTarget();
		}
	}

	// 用来关闭发热Fire火的几个轮询时间


	void CloseFireEffect()
	{
		if(mListPaoHuoClose.Count > 0)
		{
			if(mListPaoHuoClose[0]==-1)
			{
				mListPaoHuoClose.RemoveAt(0);
				this.CancelInvoke("CloseFireEffect");
			}
			else
			{
				mPaoHuo[mListPaoHuoClose[0]].SetActive(false);
				mListPaoHuoClose.RemoveAt(0);
			}	
		}
	}
	
	//查找所有的炮管
	public void FindAllPao()
	{
		int insex = 1;
		while(true)
		{
			Transform t = this.transform.FindChild(this.gameObject.name + "/L" + insex );
			if (t == null) 
			{
				break;
			}
            GameObject Fire = t.FindChild( "Fire" ).gameObject;

			mPaoKou.Add(t.gameObject);
			mPaoHuo.Add(Fire);
            insex++;
		}
		
		insex = 1;
		while(true)
		{
			Transform t = this.transform.FindChild(this.gameObject.name + "/R" +insex );
			if (t == null) 
			{
				break;
			}

            GameObject Fire = t.FindChild( "Fire" ).gameObject;

			mPaoKou.Add(t.gameObject);
			mPaoHuo.Add(Fire);
			insex++;
		}

		mTotalPao = mPaoKou.Count;
	}

	//检测当前目标位置
	private void CheckTarget()
	{
		// If the ship moved less than 1 unit in both x and y since the last call, it is treated as
		// stuck and given a new target.
		if(Mathf.Abs(m_targetx - transform.position.x) < 1f &&
		   Mathf.Abs(m_targety - transform.position.y) < 1f)
		{
			//上一坐标和当前坐标差距过小，说明敌人船已经不动了，
			//则更换目标
			this.ChangeTarget();	
		}
		
		m_targetx = transform.position.x;
		m_targety = transform.position.y;

	}
	
	//当前船靠近目标船时，当前船看向下一个点
	private void LookAtNext()
	{
		m_islookat = false;
		this.transform.localEulerAngles = new Vector3(0,transform.localEulerAngles.y,0);
		
		Vector3 eurl = this.transform.localEulerAngles;
		
		if(m_target)
		{
			this.transform.LookAt(m_target.transform);
		}
		
		m_targetlau = new Vector3(0 , transform.localEulerAngles.y , 0);
		
		this.transform.localEulerAngles = eurl;

		this.InvokeRepeating("StartLerp",0.01f,0.02f);
	}
	
	//取消追击
	private void CancleLerp()
	{
		m_islookat = true;
		CancelInvoke("StartLerp");
	}

	private void StartLerp()
	{
		if(m_target)
		{
			 var tarRotation = Quaternion.LookRotation(m_target.transform.position- transform.position);
			// Covers 0.5% of the remaining angle per 0.02 s call, so the turn slows as it closes
			// in.
			transform.rotation = Quaternion.Lerp(transform.rotation, tarRotation, 0.005f);
		}
	}
	
	//速度
	private void Move()
	{
		if(mDeath == false)
		{
			transform.Translate(Vector3.forward * mSpeed );
		}
		else
		{
			// The drop grows by 0.01 units per call: 0.11 units on the first call after death,
			// then 0.12, 0.13 and so on, along world down.
			this.m_downspeed += 0.001f;
			transform.Translate(Vector3.down * this.m_downspeed * 10 , Space.World);
			
			StartRotate();
		}
	}

	//不允许下坠
	void CheckPy()
	{
		// Any height above 2 snaps back to 1.5.
		if(transform.position.y > 2)
		{
			transform.position = new Vector3(transform.position.x , 1.5f , transform.position.z);
		}
	}
	private void SendDestroyMessage()
	{
	}
	
	//最后要删除船，避免内存占用
	private void Destroy()
	{
		m_preSomke.transform.parent = null;
		DestroyImmediate(this.gameObject);
	}

	private void StartRotate()
	{
		// Turns 0.1 degrees per Move call about the local x axis, in the direction rolled in
		// Start.
		transform.Rotate(m_rotate * 0.1f);
	}

}

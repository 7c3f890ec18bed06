/*
 * Places an on-screen crosshair where the player's guns aim and colours it by what lies under it.
 * Start scales the GUITexture to the screen height and looks up the player model, retrying every
 * 0.02 s until found. Once found, each physics step creates a "bullet" object at the player aimed
 * 800 units ahead and 9.5 up. The crosshair is then eased toward the viewport point of
 * ConstantData.mBulletPoint, and a ray through that point colours it red over an Enemy-tagged
 * collider.
 */
using UnityEngine;

public class RealAttackPoint : MonoBehaviour
{

	private GameObject mPlayer;
	private Vector3 mCrosshairPoint;
	private bool bStart;
	public GUITexture mtex;
	private float m_scale;
	
	public UISprite mCrosshair;
	Ray ray;
	RaycastHit hitInfo;
	private Vector2 mCenterPos;
	
	void Start ()
	{
		mCenterPos = new Vector2(0.5f,0.5f);
		InitPlayer();
		if(mPlayer == null)
		{
			InvokeRepeating("InitPlayer",0.05f,0.02f);
		}
		
		//根据屏幕大小适配准星大小
		m_scale = (float)Screen.height/422f;
		// Sizes are relative to a 422 px tall screen: at 844 px the factor is 2 and the inset
		// doubles.
		mtex.pixelInset = new Rect(mtex.pixelInset.x * m_scale,mtex.pixelInset.y * m_scale,mtex.pixelInset.width * m_scale,mtex.pixelInset.height * m_scale);
		transform.localPosition = new Vector3(0.5f,0.5f,0);
	}
	
	//初始化飞机模型
	private void InitPlayer()
	{
		int selectShipId = 0;
		// The Wizard scene always uses plane 999; other scenes read the saved BattleShip id, which
		// is 0 when unset.
		if(Application.loadedLevelName == "Wizard")
		{
			selectShipId = 999;
		}
		else
		{
			selectShipId = PlayerPrefs.GetInt("BattleShip");
		}
		DB_Plane plane = UIShopData.GetPlaneById(selectShipId);
		string  modelname = plane.PlaneName;
		
		
		// The model is found by its plane name under MoveParent/WW2, so retries continue until
		// that child exists.
		mPlayer = GameObject.Find("MoveParent/WW2/" + modelname);
		
		if(mPlayer != null)
		{
			bStart = true;
			CancelInvoke("InitPlayer");
		}
	}
	
	void FixedUpdate ()
	{
		if(bStart)
		{
			CreateBulletPoint();
			UpdateCrosshair();
		}
	}
	
	//更新准星位置
	private void UpdateCrosshair ()
	{

		if(mPlayer == null)
		{
			transform.localPosition = new Vector3(0.5f,0.5f,0);
			gameObject.SetActive(false);
		}
		else
		{
			mCrosshairPoint = Camera.main.WorldToViewportPoint(ConstantData.mBulletPoint);
			//we don't need to move along the z-axis
			mCrosshairPoint.z = 0;
			
	
			// With a 0.02 s fixed step the factor is 0.4, so 40% of the remaining distance is
			// covered each step.
			transform.localPosition = Vector3.Lerp(transform.localPosition,mCrosshairPoint,Time.fixedDeltaTime * 20f);
		}
		ray = Camera.main.ViewportPointToRay (mCrosshairPoint);
		// When the ray hits nothing, both colours stay as they were.
		if (Physics.Raycast(ray, out hitInfo)) {
			if(hitInfo.collider.tag == "Enemy")
			{
				mtex.color = Color.red;
				mCrosshair.color = Color.red;
			}
			else
			{
				mtex.color = Color.white;
				mCrosshair.color = Color.green;
			}
		}
	}
	
	private void CreateBulletPoint()
	{
		// A destroyed player makes no aim point; UpdateCrosshair then hides the crosshair.
		if(mPlayer == null)
		{
			return;
		}
		// One new object is made each physics step, placed at the player and turned to face the
		// aim point.
		GameObject obj = new GameObject();
		obj.name = "bullet";
		obj.transform.position = mPlayer.transform.position;
		obj.AddComponent<BulletPont>();
		obj.transform.LookAt(mPlayer.transform.position + mPlayer.transform.forward * 800 + mPlayer.transform.up * 9.5f);
	}
}

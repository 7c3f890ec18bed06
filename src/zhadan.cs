/*
 * A bomb that falls from the player aircraft in an accelerating arc while a green screen marker
 * follows it. On touching a collider tagged Scene, it spawns the effect, makes the mover shake,
 * may record a ship part as the torpedo target, and removes itself after 3 s.
 */
using UnityEngine;

public class zhadan : MonoBehaviour {
	private GameObject mTextureObj;
	private GUITexture mTextrue;

	private Vector3 mTexutePos = Vector3.zero;

	private float m_speednow = 0.001f;
	private float m_speed = 1f;

	public GameObject Effect;

	private float m_count = 0;
	
	private bool m_boom = false;
	private float m_time = 0;
	private float m_ag = 0.2f;
	private Vector3 m_startPos;


	public float mDamge = 1;

	private GameObject mOtherThings;

	void Start () {
		m_startPos = transform.position;	
		mOtherThings = GameObject.Find("Other");
		// The forward step is the mover's speed divided by 100, taken once at launch.
		m_speed = GameObject.Find("MoveParent").GetComponent<Move>().m_speed / 100;
		GameObject Yulun = GameObject.Find("MoveParent/WW2");
		
		GameObject Bar = GameObject.Find("MoveParent/WW2/napalmP");
		
		LoadTexture();

		// The bomb starts with the aircraft's orientation, so local forward is the aircraft's
		// heading.
		transform.eulerAngles = Yulun.transform.eulerAngles;
		InvokeRepeating("Move",0.01f,0.02f);
	}
	
	void Move()
	{
		m_time+=0.02f;
		
		// The fall speed grows by m_ag each 0.02 s call, giving drops of 0.201, 0.401, 0.601 and
		// so on, while forward travel stays constant.
		m_speednow+=m_ag ;	
		transform.Translate(new Vector3(0,-m_speednow,m_speed));
		UpdateTexturePos();
	}

	void LoadTexture()
	{
		mTextureObj = new GameObject();
		mTextureObj.transform.parent = mOtherThings.transform;
		// Scaling y by the aspect ratio makes the marker look square on any screen.
		mTextureObj.transform.localScale = new Vector3(0.03f, 0.03f * Screen.width / Screen.height, 1f);
		
		mTextrue = mTextureObj.AddComponent<GUITexture>();
		mTextrue.texture = AssetManager.InstantiateObject("Textures/sign_green") as Texture;
	}

	private void UpdateTexturePos()
	{
		mTexutePos = Camera.main.WorldToViewportPoint(transform.position);

		if(mTexutePos.z> 0 && mTextureObj)
		{
			mTextureObj.transform.position = mTexutePos;
		}
	}



	void OnTriggerEnter(Collider other)
	{
		// m_boom ensures only the first scene contact explodes during the 3 s before removal.
		if(m_boom)
		{
			return;
		}
		
		if(other.tag == "Scene")
		{
			GameObject explosion = (GameObject)Instantiate(Effect , transform.position , transform.rotation);  
			Move mMove = GameObject.Find("MoveParent").GetComponent<Move>();
			mMove.StartBigRock();
			// A hit under an object named "ship" becomes the mover's torpedo target; a collider
			// with no parent is no ship's.
			if(other.gameObject.transform.parent && other.gameObject.transform.parent.parent)
			{
				if(other.gameObject.transform.parent.parent.name == "ship")
				{
					mMove.m_TorpedoTarget = other.gameObject;
				}
			}
			m_boom = true;
			Destroy(explosion,3);

			Destroy(mTextureObj);
			
			Destroy(gameObject,3);
		}
	}
}

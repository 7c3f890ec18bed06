using System;
using System.Collections.Generic;
using UnityEngine;

public class FlightOnHit : MonoBehaviour
{
	public AudioClip[] SoundOnHit;
	public Move m_logic;
	public GameObject m_plane;
	public string[] Tag = new string[]{"Scene"};
	public int Damage = 100;

	public bool m_dead;
	public float m_Health = 100;

	public GameObject mSmoke1;
	public GameObject mSmoke2;

	public UIPlayWindow m_playwindow;

	/// <summary>
	/// Holds every projectile that has already dealt damage, so a second trigger contact from the
	/// same object is ignored.
	/// </summary>
	private List<GameObject> m_bulletList = new List<GameObject>();
	private bool bStartCollision;

	public float mTotalHealth = 100.0f;

	public Move mPlayerMove;
	private bool bInvincible = false;

	/// <summary>
	/// Health comes from the selected plane's Armor: the "Wizard" level uses plane id 999, and
	/// other levels use the saved "BattleShip" id. mTotalHealth starts equal to it, so the health
	/// ratio begins at 1.
	/// </summary>
	void Start ()
	{
		int planeId;
		if(Application.loadedLevelName == "Wizard")
		{
			planeId = 999;
		}else
			planeId = PlayerPrefs.GetInt ("BattleShip");

		DB_Plane plane = UIShopData.GetPlaneById (planeId);
		m_Health = plane.Armor;
		mTotalHealth = m_Health;

		bInvincible = false;
	}


	/// <summary>
	/// Debounced: once a call gets through, later calls return early until CancelStartCollision
	/// runs one second later. Each accepted call shakes the plane and costs 2 health through
	/// CheckHeath.
	/// </summary>
	public void CollisionPlane()
	{
		if(bStartCollision){
			return;
		}
		Invoke ("CancelStartCollision", 1f);
		m_logic.StartBigRock ();
		CheckHeath ();
		bStartCollision = true;
	}

	void CancelStartCollision()
	{
		bStartCollision = false;
	}

	/// <summary>
	/// Stops firing, spawns the death effect, disables movement and hides the object. Only a
	/// "Player"-tagged object schedules the failure window, after one second.
	/// </summary>
	public void Dead()
	{
		m_dead = true;
		m_playwindow.StopFire ();
		GameObject go = AssetManager.Instantiate ("AirStrike/Prefabs/Effects/WW2jp_Deadnoplane", transform.position);

		if(m_logic)
		{
			m_logic.enabled = false;
		}


		gameObject.SetActive (false);

		if (gameObject.tag == "Player") {
			Invoke("Restart",1.0f);
		}
	}


	/// <summary>
	/// The ratio is taken before the 2-point loss. With a total of 100, health 55 gives 0.55 and
	/// turns on mSmoke1, then drops to 53. Health 30 gives 0.3 and turns on mSmoke2. The smoke
	/// objects are only switched on here.
	/// </summary>
	void CheckHeath()
	{
		float per = m_Health/ mTotalHealth;
		if (per <= 0.3f) {
			mSmoke2.SetActive (true);
		} else if (per <= 0.6f) {
			mSmoke1.SetActive (true);
		}

		m_Health -= 2;
		if (m_Health <= 0) {
			Dead ();
		}
	}

	/// <summary>
	/// Scenery kills at once and the "bianyuan" boundary switches to auto flight, both before the
	/// invincibility check. Only the projectile branches below are blocked by bInvincible or a
	/// missing mPlayerMove.
	/// </summary>
	void OnTriggerEnter(Collider other )
	{
		if (other.gameObject.tag == "Scene" && !m_dead ) {
			m_Health = 0;
			Dead ();
			return;
		} 

		if (other.gameObject.name == "bianyuan") {
	
			m_logic.ChangeToAutoFly ();
			return;
		}

		if(bInvincible)
			return;

		if (!mPlayerMove)
			return;

		//防止素材展示，玩家无敌
		if (mPlayerMove.IsPlaneEffect ())
			return;

		if (other.gameObject.name == "EnemyRocket") {
			
			

			if (!m_bulletList.Contains (other.gameObject)) {

				m_bulletList.Add (other.gameObject);

				GameObject go = AssetManager.Instantiate ("Prefab/Player/BeAttack_Plane", transform);
				go.transform.parent = transform;

				m_bulletList.Add (other.gameObject);

				Damage dmg = other.gameObject.GetComponent<Damage> ();
				if (dmg != null) {
					// The cast drops the fraction, so 12.7 becomes 12.
					m_Health -= (int)dmg.Damage;
				}

				m_logic.StartRock ();
				CheckHeath ();

				Destroy (other.gameObject);
			}

		} else if(other.gameObject.name == "bullet_normal_enemy") {
			if (!m_bulletList.Contains (other.gameObject)) {
				GameObject go = AssetManager.Instantiate ("Prefab/Player/BeAttack_Plane", other.transform.position + other.transform.forward * 0.1f);
				go.transform.parent = transform;
				m_bulletList.Add (other.gameObject);

				Damage dmg = other.gameObject.GetComponent<Damage> ();
				if (dmg != null) {
					m_Health -= (int)dmg.Damage;
				}

				m_logic.StartRock ();
				m_playwindow.RandomHole ();
				CheckHeath ();
				Destroy (other.gameObject);
			}
		} else if(other.gameObject.name == "enemypaodan") {
			if (!m_bulletList.Contains (other.gameObject)) {
				m_Health -=  other.GetComponent<Damage> ().Damage;
				GameObject go = AssetManager.Instantiate ("Prefab/Player/BeAttack_Plane", other.transform.position + other.transform.forward * 0.1f);
				go.transform.parent = transform;
				m_bulletList.Add (other.gameObject);
				Debug.Log ("BeAttack");
				CheckHeath ();
				Destroy (other.gameObject);
			}
		}
	}



	/// <summary>
	/// From now on, projectile hits are ignored, while scenery and boundary contacts are still
	/// handled.
	/// </summary>
	public void SetInvicible()
	{
		bInvincible = true;
	}

	void Restart()
	{
		UIFail.Instance.Show ();
	}

}

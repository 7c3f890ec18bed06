/*
 * Tracks hit points for a game object: each hit plays a random clip and subtracts damage, and
 * reaching zero triggers the death sequence once, notifying FlightOnDead, spawning an effect, and
 * disabling the player.
 */
using UnityEngine;
using System;

public class DamageManager : MonoBehaviour {

	public AudioClip[] HitSound;

	public GameObject Effect;
	public float HP = 100;
	public GameObject m_player;

	// Use this for initialization
	void Start () {
	}

	public void  ApplyDamage (float damage,GameObject killer) 
	{
		// Dead objects ignore further hits, so the death sequence runs only once.
		if ( HP <= 0 ) return;

		if(HitSound.Length > 0) AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], transform.position);

		HP-=damage;
		
		if ( HP <= 0 ) 
		{
			if( gameObject.GetComponent<FlightOnDead>()) 
			{
				gameObject.GetComponent<FlightOnDead>().OnDead(killer);
			}
			Dead();
		}
	}
	
	private void Dead ()
	{
		if(Effect)
		{
			GameObject e = (GameObject) Instantiate(Effect, transform.position, transform.rotation);

			if (transform.rigidbody && e.rigidbody )
			{
				// The effect inherits the dying object's velocity, so it keeps moving along its
				// path.
				e.rigidbody.velocity = transform.rigidbody.velocity;
			}
		}


		if(m_player)
		{
			m_player.transform.parent.parent.GetComponent<Move>().enabled = false;
			m_player.renderer.enabled = false;
		}

		if(gameObject.tag == "player")
		{
			// Restart is called by name one second later, so renaming that method breaks the fail
			// screen.
			Invoke("Restart", 1);
		}
	}

	private void Restart(){
		UIFail.Instance.Show();
	}

}

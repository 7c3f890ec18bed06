/*
 * Moves the object along its local left axis for five seconds after StartMove, easing speed toward
 * 3 and, once past 2, sharply toward 20 each frame.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
	private bool m_start;
	private float m_speed;

	// Use this for initialization
	void Start () {
	
	}
	
	public void StartMove()
	{
		m_speed = 0f;
		// Cancelling the pending stop first lets a repeated StartMove restart the full five-second
		// window from zero speed.
		CancelInvoke("StopMove");
		m_start = true;
		Invoke("StopMove",5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_start)
		{
			if(m_speed < 2f)
			{
				m_speed = Mathf.Lerp(m_speed,3f,0.1f);
			}
			else
			{
				m_speed = Mathf.Lerp(m_speed,20f,0.75f);
			}
			transform.Translate(Vector3.left * m_speed);
		}
	}
	
	public void StopMove()
	{
		m_start = false;
	}
}

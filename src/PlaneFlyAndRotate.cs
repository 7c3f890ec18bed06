/*
 * After StartFly, each physics step moves the object along local -x and -z with MoveForward's
 * speed ramp and turns it by m_Rotate degrees; nothing shown stops it.
 */
using UnityEngine;

public class PlaneFlyAndRotate : MonoBehaviour
{
	public Vector3 m_Rotate;
	public bool m_start;
	private float m_speed;
	
	public void StartFly()
	{
		m_start = true;
	}
	
	public void InitRotate(Vector3 rotate)
	{
		m_Rotate = rotate;
	}
	
	private void FlyRotate()
	{
		if(m_start)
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

				transform.Translate(new Vector3(-m_speed,0,-m_speed));
			}

			// The turn is applied every step, so m_Rotate acts as degrees per physics step.
			transform.Rotate(m_Rotate);
		}
	}
	
	void FixedUpdate()
	{
		FlyRotate();
	}
}

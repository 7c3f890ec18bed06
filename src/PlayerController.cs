/*
 * Steers a FlightSystem each frame from the mouse, device tilt and keys, using two tilt baselines:
 * one fixed at Start for turning, one refreshed every frame for axis changes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	private FlightSystem flight;
	private float m_Accelerationx;
	private float m_Accelerationz;
	private float m_AccelerationNowx;
	private float m_AccelerationNowz;
	public bool Active = true;

	// Use this for initialization
	void Start () {
		flight = GetComponent<FlightSystem>();
		 m_Accelerationx = Input.acceleration.x;
		m_Accelerationz = Input.acceleration.z;
	}
	
	void InitAcceleration(){
		m_AccelerationNowx = Input.acceleration.x;
		m_AccelerationNowz = Input.acceleration.z;
	}
	
	// Update is called once per frame
	void Update () {

		if(!flight || !Active) return;

		Screen.lockCursor = true;

		// _x is tilt since Start, while x and z are tilt since the previous frame; on the first
		// frame that baseline is still zero.
		float _x =  m_Accelerationx-Input.acceleration.x;
		float _z =  m_Accelerationz-Input.acceleration.z;
		
		float x =  m_AccelerationNowx-Input.acceleration.x;
		float z =  m_AccelerationNowz-Input.acceleration.z;
		
		flight.AxisControl(new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y")));

		// For example, if tilt x falls by 0.01 since the last frame, x is 0.01 and the axis input
		// is -0.5.
		flight.AxisControl(new Vector2(-x*50,z*1)); 


		flight.TurnControl(-50*_x); 

		// This must come after x and z are read, or they would always be zero.
		InitAcceleration();
		
		if (Input.GetKey(KeyCode.A))flight.TurnControl(-1f);
		
		if (Input.GetKey(KeyCode.D))flight.TurnControl(1f);
		
		if (Input.GetKey(KeyCode.W))flight.SpeedUp();
	}
}

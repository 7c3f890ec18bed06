using UnityEngine;

public class AdaptDirection : MonoBehaviour {
	
	Vector3 mold;
	Quaternion mquaternion;
	
	// Use this for initialization
	void Start () {
		mold = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void FixedUpdate()
	{
	}
	
	private void UpdateDirection()
	{
		mquaternion = Quaternion.LookRotation(this.transform.position - mold);
		this.transform.rotation = mquaternion;
		// Store this position so the next call faces along the movement made since then.
		mold = this.transform.position;
	}
}

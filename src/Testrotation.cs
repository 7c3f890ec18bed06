/*
 * Orbits this object around mTarget while arrow keys are held, at mSpeed degrees per second; up
 * and down turn about the x axis in opposite directions, and left and right turn about the y axis.
 */
using UnityEngine;

public class Testrotation : MonoBehaviour {

    public GameObject mTarget;
    private float mSpeed=30;//环绕速度
	void Start () {
	
	}
	
	
	/// <summary>
	/// Each key is checked on its own, so two held keys apply both rotations in one frame.
	/// </summary>
	void Update () {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            this.transform.RotateAround(mTarget.transform.position, Vector3.left, Time.deltaTime * mSpeed);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            this.transform.RotateAround(mTarget.transform.position, Vector3.right, Time.deltaTime * mSpeed);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            this.transform.RotateAround(mTarget.transform.position, Vector3.up, Time.deltaTime * mSpeed);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            this.transform.RotateAround(mTarget.transform.position, Vector3.down, Time.deltaTime * mSpeed);
        }
	}
}

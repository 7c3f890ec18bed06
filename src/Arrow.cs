/*
 * Holds seven direction arrow objects, hides all of them on Start, and exposes each through a
 * getter so other code can activate the one it needs.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	
	public GameObject 	TopLeft;
	public GameObject 	CenterLeft;
	public GameObject 	DownLeft;
	public GameObject	DownRight;
	public GameObject 	CenterRight;
	public GameObject	TopRight;
	public GameObject	Top;
	
	// Use this for initialization
	void Start () {
		// Each field must be assigned in the Inspector, or Start fails at the missing object.
		TopLeft.SetActive(false);
		CenterLeft.SetActive(false);
		DownLeft.SetActive(false);
		DownRight.SetActive(false);
		CenterRight.SetActive(false);
		TopRight.SetActive(false);
		Top.SetActive(false);
	}
	
	public GameObject GetTopLeft()
	{
		return TopLeft;
	}
	public GameObject GetCenterLeft(){
		return CenterLeft;
	}
	public GameObject GetDownLeft()
	{
		return DownLeft;
	}
	public GameObject GetDownRight()
	{
		return DownRight;
	}
	public GameObject GetCenterRight()
	{
		return CenterRight;
	}
	public GameObject GetTopRight()
	{
		return TopRight;
	}
	public GameObject GetTop()
	{
		return Top;
	}
}

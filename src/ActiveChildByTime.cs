/*
 * Hides mChild at start and reactivates it after mActiveTime seconds through Invoke.
 */
using UnityEngine;

public class ActiveChildByTime : MonoBehaviour {
	
	public GameObject mChild;
	public float mActiveTime = 3.0f;
	
	void Start () {
		mChild.SetActive(false);
		Invoke("ActiveObj",mActiveTime);
	}
	
	private void ActiveObj()
	{
		mChild.SetActive(true);
	}
	
}

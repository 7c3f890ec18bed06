/*
 * Deactivates the object again mTime seconds after each time it is enabled.
 */
using UnityEngine;

public class GameObjetOnEnable : MonoBehaviour {
    public float mTime = 0.5f;
    void OnEnable()
    {
        Invoke("OnEnableNo", mTime);
    }
	void OnEnableNo () {
        gameObject.SetActive(false);
	}
}

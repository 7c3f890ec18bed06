using UnityEngine;


public class BulletPont : MonoBehaviour {
    //备用，可能用在子弹爆炸动画上，但是现在已经不需要了
    GameObject mPlayer;
    float Speed = 50f;
    float mDistance = 720f;
    Vector3 mOldPos = Vector3.zero;

	// Use this for initialization
	void Start () {
        mOldPos = transform.position;

	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Moves 50 units per fixed step along its own forward. Past 720 units from spawn it stores
        // its position as the shared hit point and destroys itself.
        transform.Translate(Vector3.forward * Speed);
        if (Vector3.Distance(transform.position,mOldPos) > mDistance)
        {
            ConstantData.mBulletPoint = transform.position;
            Destroy(gameObject);
        }
	}
}

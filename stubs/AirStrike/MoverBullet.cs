// Stand-in for the weapon kit's MoverBullet: flies the projectile straight ahead and removes it past its range.
using UnityEngine;

public class MoverBullet : MonoBehaviour
{
    // Units per fixed step (0.02 s), the unit Move.cs moves the planes in.
    public float Speed = 50f;
    // Distance after which the projectile is destroyed.
    public float ShootDistance = 2000f;

    float mTravelled;

    public void SetShootDistance(float distance) { ShootDistance = distance; }

    public void SetSpeed(float speed) { Speed = speed; }

    // Hits are the targets' work: they meet it in OnTriggerEnter (by its name) and destroy it.
    protected virtual void FixedUpdate()
    {
        transform.Translate(Vector3.forward * Speed);
        mTravelled += Speed;
        if (mTravelled >= ShootDistance) Destroy(gameObject);
    }
}

/*
 * A projectile that moves forward by mSpeed units every physics step and destroys itself 6 s after
 * Start. It carries an integer damage that a ship reads when hit.
 */
using UnityEngine;

public class paodan : MonoBehaviour
{
    private int mDamage;
    private bool IsTorpedo;
    private float mSpeed = 3f;

    public void SetTorpedo(bool _isTorpedo)
    {
        IsTorpedo = _isTorpedo;
    }

    public bool GetTorpedo()
    {
        return IsTorpedo;
    }

    public void SetDamge(int _mDamage)
    {
        mDamage = _mDamage;
    }

    public void SetSpeedRatio(float _ratio)
    {
        // Scales the speed multiplicatively: a ratio of 2 on the default 3 gives 6 units per step,
        // and calls compound.
        mSpeed *= _ratio;
    }

    public int GetDamge()
    {
        return mDamage;
    }

    private void Start()
    {
        Invoke("Des", 6);
    }

    private void FixedUpdate()
    {
        this.Move();
    }

    private void Move()
    {
        transform.Translate(Vector3.forward*mSpeed);

        if (!IsTorpedo)
        {
            ChecHeight();
        }
    }

    private void ChecHeight()
    {
    }

    private void CheckPos()
    {
    }

    private void Des()
    {
        Destroy(gameObject);
    }
}

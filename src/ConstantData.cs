using UnityEngine;

/// <summary>
/// Constant data.
/// </summary>
public class ConstantData
{
    //机炮子弹的射击距离
    public const float mBulletShootDistance = 800;
    /// <summary>
    /// mRocketLockMaxDistance below equals the 4000 threshold that switches the lock marker to its
    /// Far layout.
    /// </summary>
    public const float mTraceDistance = 2000;
    public const float mBulletSpeed = 50;
    public const float mRocketSpeed = 5f;
    public const float mRocketMaxDistance = 8000;
    public const float mRocketLockMaxDistance = 4000;
    public const float mRocketLockMinDistance = 300;
    public const float mShipShootDistance = 2000;       //船炮射击距离
    public const float mShipBulletSpeed = 50;
    public const float mMissileDangerDistance = 600;    //船炮导弹危险距离
    public const float mEnemyMissileDangerDistance = 600;
    /// <summary>
    /// The time AttackLockEffect.Show takes to shrink the lock ring.
    /// </summary>
    public const float mBig2SmallTime = 0.5f;           //大变小时间

    /// <summary>
    /// Shared mutable static: the last BulletPont that travels out of range overwrites it.
    /// </summary>
    public static Vector3 mBulletPoint = Vector3.zero; //子弹击打的点
}

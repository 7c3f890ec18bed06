/*
 * Holds weapon timing and ammunition values for computer-controlled planes as settable properties,
 * with no logic and no defaults beyond zero.
 */
using UnityEngine;

/// <summary>
/// 制作AI人机操作导弹时需要用到的参数
/// </summary>
public class PlaneAIParameter
{
    //红外导弹CD
    public int ThermalEmissionProbability { get; set; }
    public float ThermalReload { get; set; }
    public float WeaponsCoolingTotalTime { get; set; }
    //攻击持续时间
    public float mAttactDuration { get; set; }
    //冻结方向总时间
    public float mFreezeDirectionTotalTime { get; set; }
    //锁定方向时间间隔
    public float mTrackLockDirectionInterval { get; set; }
    //锁定方向总时间
    public float mTrackLockDirectionTotalTime { get; set; }
    //追踪导弹装载量
    public float MissileReload { get; set; }
    /// <summary>
    /// The counts are integers, while MissileReload above is a float.
    /// </summary>
    public int MissileNum { get; set; }
    public int ThermalMissileNum { get; set; }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A flare (decoy). It flies out along its own direction while keeping its launcher's motion, and
/// burns out after m_lifetime. The player's flares are listed in mThermalMissileListPlayer so that
/// enemy missiles can turn to them; an enemy's flares are listed in EnemyAi.mEnemyThermissile.
/// Speeds are distances per FixedUpdate step, as the planes' m_speed.
/// </summary>
public class ThermalInducedMissile : MonoBehaviour
{
    public static List<GameObject> mThermalMissileListPlayer = new List<GameObject>();

    public float m_speed = 1.5f;      //弹出速度
    public float m_lifetime = 3.0f;   //燃烧时间

    Vector3 m_direction;
    Vector3 m_carry;        //继承的飞机速度
    GameObject m_owner;

    public void SetSpeedPlayer(Vector3 dir, Vector3 playerForward, float playerSpeed)
    {
        m_direction = dir;
        m_carry = playerForward * playerSpeed;
        mThermalMissileListPlayer.Add(this.gameObject);
        Invoke("BurnOut", m_lifetime);
    }

    public void SetEnemy(Vector3 forward, float speed, GameObject owner)
    {
        m_direction = transform.forward;
        m_carry = forward * speed;
        m_owner = owner;
        Invoke("BurnOut", m_lifetime);
    }

    void FixedUpdate()
    {
        transform.position += m_direction * m_speed + m_carry;
        // The flare slows down as it burns.
        m_speed = Mathf.Lerp(m_speed, 0, 0.05f);
    }

    void BurnOut()
    {
        mThermalMissileListPlayer.Remove(this.gameObject);
        if (m_owner != null && EnemyAi.mEnemyThermissile.ContainsKey(m_owner))
        {
            EnemyAi.mEnemyThermissile[m_owner].Remove(this.gameObject);
        }
        Destroy(this.gameObject);
    }
}

// Stand-in for the weapon kit's MoverMissile (members added by the project): a rocket that flies ahead or homes on a target.
using System.Collections.Generic;
using UnityEngine;

public class MoverMissile : MonoBehaviour
{
    // Enemy missiles homing on the player, and those of them within DangerDistance of it.
    public static List<GameObject> mEnemyMissile = new List<GameObject>();
    public static List<GameObject> mEnemyDangerMissile = new List<GameObject>();

    // Units per fixed step (0.02 s), the unit Move.cs moves the planes in (DB_Plane.Speed / 100).
    public float Speed = 12f;
    // Share of the remaining turn toward the target made each fixed step.
    public float TurnRate = 0.08f;
    // Seconds of flight before the missile blows up by itself.
    public float LifeTime = 10f;
    public float DangerDistance = 150f;
    // Optional effect spawned by Boom.
    public GameObject Explosion;

    // Damage carried by a player missile (read by EnemyAi on a hit).
    public float mDamage;

    GameObject mTarget;
    bool mIsPlayer;
    float mFlown;

    public static void Clear()
    {
        mEnemyMissile.Clear();
        mEnemyDangerMissile.Clear();
    }

    public void SetDamage(float damage) { mDamage = damage; }

    // The missile flies ahead from the start; Attack gives it a target to home on (null: straight
    // ahead) and its side (an enemy missile with a target counts in mEnemyMissile).
    public void Attack(GameObject target, bool isPlayer)
    {
        mTarget = target;
        mIsPlayer = isPlayer;
        mFlown = 0f;
        UpdateLists();
    }

    public void Attack(GameObject target, bool isPlayer, float speed)
    {
        Speed = speed;
        Attack(target, isPlayer);
    }

    // Blows up now: the effect, out of the warning lists, gone at the end of the frame.
    public void Boom()
    {
        if (Explosion != null) Instantiate(Explosion, transform.position, transform.rotation);
        Unlist();
        Destroy(gameObject);
    }

    // Hits are the targets' work: they meet it in OnTriggerEnter (by its name) and destroy it or call Boom.
    // later: battle issue: flares as decoys (an enemy missile turning to a player flare in
    // ThermalInducedMissile.mThermalMissileListPlayer, a player missile to its target's flares in
    // EnemyAi.mEnemyThermissile).
    protected virtual void FixedUpdate()
    {
        if (mTarget != null && Vector3.Distance(mTarget.transform.position, transform.position) > 0.01f)
        {
            Quaternion look = Quaternion.LookRotation(mTarget.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, look, TurnRate);
        }
        transform.Translate(Vector3.forward * Speed);
        UpdateLists();
        mFlown += Time.fixedDeltaTime;
        if (mFlown >= LifeTime) Boom();
    }

    // Also runs when the missile is destroyed (by Boom or by the target that it hit).
    protected virtual void OnDisable()
    {
        Unlist();
    }

    void UpdateLists()
    {
        mEnemyMissile.RemoveAll(g => g == null);
        mEnemyDangerMissile.RemoveAll(g => g == null);
        bool homing = !mIsPlayer && mTarget != null;
        bool danger = homing && Vector3.Distance(transform.position, mTarget.transform.position) <= DangerDistance;
        SetListed(mEnemyMissile, homing);
        SetListed(mEnemyDangerMissile, danger);
    }

    void Unlist()
    {
        mEnemyMissile.Remove(gameObject);
        mEnemyDangerMissile.Remove(gameObject);
    }

    void SetListed(List<GameObject> list, bool on)
    {
        bool has = list.Contains(gameObject);
        if (on && !has) list.Add(gameObject);
        else if (!on && has) list.Remove(gameObject);
    }
}

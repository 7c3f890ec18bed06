// Stand-in for the weapon kit's MoverMissile (members added by the project): a rocket that flies ahead or homes on a target.
using System.Collections.Generic;
using UnityEngine;

public class MoverMissile : MonoBehaviour
{
    // Enemy missiles homing on the player, and those of them within ConstantData's danger distance of it.
    public static List<GameObject> mEnemyMissile = new List<GameObject>();
    public static List<GameObject> mEnemyDangerMissile = new List<GameObject>();

    // Units per fixed step (0.02 s), the unit Move.cs moves the planes in (DB_Plane.Speed / 100).
    public float Speed = 12f;
    // Share of the remaining turn toward the target made each fixed step; near the target (within a
    // few steps) it turns harder, so it closes in instead of circling it.
    public float TurnRate = 0.08f;
    // Optional effect spawned by Boom.
    public GameObject Explosion;

    // Damage carried by a player missile (read by EnemyAi on a hit).
    public float mDamage;

    GameObject mTarget;
    bool mIsPlayer;
    bool mDecoyed;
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
        mDecoyed = false;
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

    // Hits on planes are the targets' work: they meet it in OnTriggerEnter (by its name) and destroy
    // it or call Boom. A flare has no body: the missile that reaches the flare it chases blows up.
    // It flies ConstantData.mRocketMaxDistance at most.
    protected virtual void FixedUpdate()
    {
        TurnToFlare();
        float distance = mTarget != null ? Vector3.Distance(mTarget.transform.position, transform.position) : 0f;
        if (distance > 0.01f)
        {
            Quaternion look = Quaternion.LookRotation(mTarget.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, look, Mathf.Max(TurnRate, Speed / distance));
        }
        transform.Translate(Vector3.forward * Speed);
        mFlown += Speed;
        if (mFlown >= ConstantData.mRocketMaxDistance
            || (mDecoyed && mTarget != null && Vector3.Distance(mTarget.transform.position, transform.position) <= Speed))
        {
            Boom();
            return;
        }
        UpdateLists();
    }

    // Flares draw the missiles aimed at their side: an enemy missile homing on the player turns to
    // the nearest of the player's flares (ThermalInducedMissile.mThermalMissileListPlayer), a player
    // missile to the nearest flare of the enemy it chases (EnemyAi.mEnemyThermissile). Once turned
    // it keeps to that flare; when the flare burns out it flies straight on.
    void TurnToFlare()
    {
        if (mDecoyed || mTarget == null) return;
        List<GameObject> flares = null;
        if (!mIsPlayer) flares = ThermalInducedMissile.mThermalMissileListPlayer;
        else EnemyAi.mEnemyThermissile.TryGetValue(mTarget, out flares);
        if (flares == null) return;
        GameObject nearest = null;
        foreach (GameObject f in flares)
        {
            if (f != null && (nearest == null || Vector3.Distance(f.transform.position, transform.position)
                < Vector3.Distance(nearest.transform.position, transform.position))) nearest = f;
        }
        if (nearest == null) return;
        mTarget = nearest;
        mDecoyed = true;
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
        bool homing = !mIsPlayer && !mDecoyed && mTarget != null;
        bool danger = homing && Vector3.Distance(transform.position, mTarget.transform.position) <= ConstantData.mEnemyMissileDangerDistance;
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

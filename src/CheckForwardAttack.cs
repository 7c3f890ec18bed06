/*
 * Tells mEnemyAi to fire when an object named "WW2" enters this trigger, and again on every
 * physics step while it stays inside.
 */
using UnityEngine;

public class CheckForwardAttack : MonoBehaviour {
    public EnemyAi mEnemyAi;

    void OnTriggerStay(Collider _collider)
    {
        if (_collider.name == "WW2")
        {
            mEnemyAi.StartFire();
        }
    }

    void OnTriggerEnter(Collider _collider)
    {
        if (_collider.name == "WW2")
        {
            mEnemyAi.StartFire();
        }
    }
}

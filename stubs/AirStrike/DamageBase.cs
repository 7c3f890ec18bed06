// Stand-in for the weapon kit's DamageBase: the damage a projectile carries (float, as the project uses it).
using UnityEngine;

public class DamageBase : MonoBehaviour
{
    public float Damage;
}

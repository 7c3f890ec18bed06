// Stand-in for the flight kit's FlightOnDead: the death hook DamageManager runs once when HP reaches 0.
using UnityEngine;

public class FlightOnDead : MonoBehaviour
{
    // Optional effect spawned where the object dies.
    public GameObject Effect;

    public virtual void OnDead(GameObject killer)
    {
        if (Effect != null) Instantiate(Effect, transform.position, transform.rotation);
    }
}

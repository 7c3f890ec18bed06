// Stand-in for the weapon kit's Damage: the damage payload on bullets, shells and rockets.
// The targets (EnemyAi, enemy, FlightOnHit) read it in their own OnTriggerEnter and destroy the projectile.
public class Damage : DamageBase
{
}

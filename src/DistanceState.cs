/// <summary>
/// How far the locked enemy is; AttackLockEffect picks the marker layout from it. Close is not the
/// default value, so the first UpdatePos applies its layout.
/// </summary>
public enum DistanceState
{
    Far,
    Near,
    Close
}

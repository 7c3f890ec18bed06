/// <summary>
/// Plain data record for one row of per-day settings, made only of public auto-properties that
/// start at zero or null until assigned, with no logic or checks of its own.
/// </summary>
public class DB_DayRefresh
{
	#region Constructor
	public DB_DayRefresh() {}
        #endregion
        #region Public properties
        public int Id { get; set; }
        public int Day { get; set; }
        public int PlaneNum { get; set; }
        /// <summary>
        /// Nothing here checks ranges, so zero or negative values pass through exactly as they are
        /// assigned.
        /// </summary>
        public float PaoSpeed { get; set; }
        public int PaoNum { get; set; }
        public float Reload { get; set; }
        public float RefreshTime { get; set; }
        public int RefreshNum { get; set; }
        public int RefreshCount { get; set; }
        /// <summary>
        /// RefreshRule is the only text field, and nothing in this class parses it.
        /// </summary>
        public string RefreshRule { get; set; }
        public float HealthAddition { get; set; }
        public float AttackAddition { get; set; }
        public int BulletNum { get; set; }
        public float BulletRate { get; set; }
        public float WeaponsCoolingTotalTime { get; set; }
        public float mAttactDuration { get; set; }
        public float mFreezeDirectionTotalTime { get; set; }
        public float mTrackLockDirectionInterval { get; set; }
        public float mTrackLockDirectionTotalTime { get; set; }
        public float MissileReload { get; set; }
        public int MissileNum { get; set; }
        public int ThermalMissileNum { get; set; }
        public int ThermalEmissionProbability { get; set; }
        public float ThermalReload { get; set; }
        #endregion
        
}

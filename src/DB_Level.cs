/// <summary>
/// Plain data record for one level row, holding ids, flags, money amounts, a scene path and ten
/// numbered float Plane values, as public auto-properties with zero or null defaults.
/// </summary>
public class DB_Level
{
	#region Constructor
	public DB_Level() {}
        #endregion
        #region Public properties

        public int Id { get; set; }
        public int LevelId { get; set; }
        public int LevelIndex { get; set; }
        public int Finish { get; set; }
        public int BossFlag { get; set; }
        public int RewardMoney { get; set; }
        public int ReplayMoney { get; set; }
        public string ScenePath { get; set; }
        /// <summary>
        /// The ten Plane values are separate properties rather than an array, so code that picks
        /// one by number has to name each property.
        /// </summary>
        public float Plane1 { get; set; }
        public float Plane2 { get; set; }
        public float Plane3 { get; set; }
        public float Plane4 { get; set; }
        public float Plane5 { get; set; }
        public float Plane6 { get; set; }
        public float Plane7 { get; set; }
        public float Plane8 { get; set; }
        public float Plane9 { get; set; }
        public float Plane10 { get; set; }
        #endregion
        
}

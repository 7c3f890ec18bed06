/// <summary>
/// Plain data record for one plane's stats, levels, prices and asset paths. MissilerControl looks
/// it up through UIShopData.GetPlaneByName and takes its missile reload time, speed and damage from
/// it.
/// </summary>
public class DB_Plane
{
	#region Constructor
	public DB_Plane() {}
        #endregion
        #region Public properties
        public int PlaneId { get; set; }
        public string PlaneName { get; set; }
        public int Num { get; set; }
        public float PaoSpeed { get; set; }
        public int PaoKouNum { get; set; }
        public float Armor { get; set; }
        public int ArmorLevel { get; set; }
        /// <summary>
        /// MissilerControl divides this by 100 to get the speed it passes to a missile aimed at the
        /// player.
        /// </summary>
        public float Speed { get; set; }
        public int SpeedLevel { get; set; }
        /// <summary>
        /// MissilerControl multiplies this by 5 to get the damage for each missile it launches.
        /// </summary>
        public float Damage { get; set; }
        public int DamageLevel { get; set; }
        public float Reload { get; set; }
        public int ReloadLevel { get; set; }
        public int Bullet { get; set; }
        public int Plane { get; set; }
        public int Fish { get; set; }
        public int Missile { get; set; }
        public int God { get; set; }
        public int Price { get; set; }
        public int Level { get; set; }
        public string AssetPath { get; set; }
        public string GameAssetPath { get; set; }
        public int MaxSpeed { get; set; }
        public int MaxSpeedTime { get; set; }
        public int MaxHeight { get; set; }
        public int MaxBullet { get; set; }
        public float RotationSpeed { get; set; }
        public float ShootSpeed { get; set; }
        public float LockTime { get; set; }
        /// <summary>
        /// Seconds a MissilerControl slot waits after a launch before it is refilled. The
        /// controller reads it once in Init, and SetMissileReload can replace it later.
        /// </summary>
        public float MissileReloadTime { get; set; }
        public int ThermalMissileNum { get; set; }
        public float ThermalMissileReload { get; set; }
        public float BulletRestore { get; set; }
        #endregion 
}

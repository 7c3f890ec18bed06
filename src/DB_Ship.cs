/// <summary>
/// Plain data record for one ship, with the same stat, level, price and asset-path fields as
/// DB_Plane. Armor, Speed and Damage are whole numbers here, and the plane's flight and missile
/// fields are absent.
/// </summary>
public class DB_Ship
{
	#region Constructor
	public DB_Ship() {}
        #endregion
        #region Public properties
        public int ShipId { get; set; }
        public string ShipName { get; set; }
        public int Num { get; set; }
        public float PaoSpeed { get; set; }
        public int PaoKouNum { get; set; }
        /// <summary>
        /// This is an integer, unlike DB_Plane's float Armor, so fractional values cannot be
        /// stored.
        /// </summary>
        public int Armor { get; set; }
        public int ArmorLevel { get; set; }
        public int Speed { get; set; }
        public int SpeedLevel { get; set; }
        public int Damage { get; set; }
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
        #endregion 
}

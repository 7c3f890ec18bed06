/// <summary>
/// Plain data record for one upgrade level of a ship, pairing four stat values with integer prices
/// like DB_PlaneItemLevel but without its OpenLevel field.
/// </summary>
public class DB_ShipItemLevel
{
	#region Constructor
	public DB_ShipItemLevel() {}
        #endregion
        #region Public properties
        public int ShipId { get; set; }
        public int ItemLevel { get; set; }
        public float Armor { get; set; }
        public int ArmorPrice { get; set; }
        public float Speed { get; set; }
        public int SpeedPrice { get; set; }
        public float Damage { get; set; }
        public int DamagePrice { get; set; }
        public float Reload { get; set; }
        public int ReloadPrice { get; set; }
        #endregion

}

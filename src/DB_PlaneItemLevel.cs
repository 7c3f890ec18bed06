/// <summary>
/// Plain data record for one upgrade level of a plane, pairing each of four stat values with an
/// integer price and adding an OpenLevel number, with no logic of its own.
/// </summary>
public class DB_PlaneItemLevel
{
	#region Constructor
	public DB_PlaneItemLevel() {}
        #endregion
        #region Public properties
        public int PlaneId { get; set; }
        public int ItemLevel { get; set; }
        public float Armor { get; set; }
        public int ArmorPrice { get; set; }
        public float Speed { get; set; }
        public int SpeedPrice { get; set; }
        public float Damage { get; set; }
        public int DamagePrice { get; set; }
        public float Reload { get; set; }
        public int ReloadPrice { get; set; }
        public int OpenLevel { get; set; }
        #endregion

}

/// <summary>
/// Plain data record for one audio entry, holding an ID, a Type code, a name and a path.
/// </summary>
public class DB_Audio
{
	#region Constructor
	public DB_Audio() {}
        #endregion
        #region Public properties
        public int ID { get; set; }
        public int Type { get; set; }
        public string AudioName { get; set; }
        public string Path { get; set; }
        #endregion 
}

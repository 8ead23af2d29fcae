public class DataDefine
{
	/// <summary>
	/// Table names of the master data (DataMap).
	/// </summary>
	public enum Tbl
	{
		LevelUpReward
	}
}

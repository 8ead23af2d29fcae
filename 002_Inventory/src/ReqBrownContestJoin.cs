/// <summary>
/// a. ブラウン大会参加要求電文クラス
/// </summary>
public class ReqBrownContestJoin : ReqBase
{
	/// <summary>
	/// Contest to join, identified by id and mode type.
	/// </summary>
	public long contestId;
	public BrownContestType contestType;
}

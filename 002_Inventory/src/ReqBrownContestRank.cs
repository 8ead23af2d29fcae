/// <summary>
/// ブラウン大会ユーザー順位要求クラス
/// </summary>
public class ReqBrownContestRank : ReqBase
{
	/// <summary>
	/// The contest whose ranking is fetched.
	/// </summary>
	public long contestId;
	public BrownContestType contestType;
}

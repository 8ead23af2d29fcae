/// <summary>
/// ブラウン大会ユーザー順位電文クラス
/// </summary>
public class ResBrownContestRank : ResBase
{
	/// <summary>
	/// Contest identity for this ranking, the same pair the request carries.
	/// </summary>
	public long contestId;
	public BrownContestType contestType;
	public BrownUserProfileInfo goldRankUser; //トップ3位
	/// <summary>
	/// Second and third place, following goldRankUser.
	/// </summary>
	public BrownUserProfileInfo silverRankUser;
	public BrownUserProfileInfo bronzeRankUser;
	public BrownUserProfileInfo myRankStatus; //自分のユーザー情報
}

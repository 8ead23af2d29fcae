/// <summary>
/// ブラウン大会ユーザー順位取得API
/// </summary>
public class DORTERIOBrownContestRank : DORTERIOBase
{
	/// <summary>
	/// Server path for the contest rank lookup, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/brownContest/getContestRank";

	public static void Request(long contestId, BrownContestType contestType, HttpCommand<ResBrownContestRank>.CompleteHandler callback)
	{
		// Same contest id and type fields as ReqBrownContestJoin, plus the ReqBase session fields.
		var req = new ReqBrownContestRank()
		{
			contestId = contestId,
			contestType = contestType
		};

		HttpCommand<ResBrownContestRank>.MakeCommand(req, apiUrl, callback);
	}
}

/// <summary>
/// a. ブラウン大会参加詳細API
/// </summary>
public class DORTERIOBrownContestJoin : DORTERIOBase
{
	/// <summary>
	/// Server path for joining a contest, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/brownContest/joinContest";

	public static void Request(long contestId, BrownContestType contestType, HttpCommand<ResBrownContestJoin>.CompleteHandler callback)
	{
		// Carries the contest id and type on top of the ReqBase session fields.
		var req = new ReqBrownContestJoin()
		{
			contestId = contestId,
			contestType = contestType
		};

		HttpCommand<ResBrownContestJoin>.MakeCommand(req, apiUrl, callback);
	}
}

/// <summary>
/// お題実行API
/// </summary>
public class DORTERIODoQuest : DORTERIOBase
{
	/// <summary>
	/// Server path for performing a quest, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/quest/perform";

	public static void Request(int questId, int point, HttpCommand<ResDoQuest>.CompleteHandler callback)
	{
		// Quest id and point value; the reply carries a UserQuest.
		var req = new ReqDoQuest()
		{
			questId = questId,
			point = point
		};

		HttpCommand<ResDoQuest>.MakeCommand(req, apiUrl, callback);
	}
}

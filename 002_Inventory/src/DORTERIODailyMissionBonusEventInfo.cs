/// <summary>
/// Requests daily mission bonus event info by handing a plain ReqBase, not the
/// ReqDailyMissionBonusEventInfo subclass, to MakeCommand.
/// </summary>
public class DORTERIODailyMissionBonusEventInfo : DORTERIOBase
{
	private const string apiUrl = "/api/event/dailyMissionBonusEventInfo";

	public static void Request( HttpCommand<ResDailyMissionBonusEventInfo>.CompleteHandler callback)
	{
		var req = new ReqBase();

		HttpCommand<ResDailyMissionBonusEventInfo>.MakeCommand(req, apiUrl, callback);
	}
}

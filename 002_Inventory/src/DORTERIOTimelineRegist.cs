/*
 * Builds a timeline registration request that carries a TimelineType and hands it to
 * HttpCommand<ResBase>.MakeCommand with the timeline registration path.
 */
using UnityEngine;

public class ReqTimelineRegist : ReqBase
{
	public TimelineType timelineType;
}

public class DORTERIOTimelineRegist : DORTERIOBase
{
	private const string apiUrl = "/api/social/timeline/regist";
	
	/// <summary>
	/// The reply is read only as the common ResBase, because no extra result fields are defined for
	/// this call.
	/// </summary>
	public static void Request(TimelineType type, HttpCommand<ResBase>.CompleteHandler callback)
	{
		var param = new ReqTimelineRegist { timelineType = type };
		HttpCommand<ResBase>.MakeCommand(param, apiUrl, callback);
	}
}

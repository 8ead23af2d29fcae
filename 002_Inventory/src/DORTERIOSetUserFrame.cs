/*
 * Selects a frame item for the user; the reply returns the frame id in use, a firstFrameInfo flag
 * and the list of frame infos.
 */
using System.Collections.Generic;

public class ReqSetUserFrame : ReqBase
{
	public int frameItemid;
}

public class ResSetUserFrame : ResBase
{
	public int useFrameItemId;

	public bool firstFrameInfo;

	public List<UserLineFrameInfo> frameInfos;
}

public class DORTERIOSetUserFrame : DORTERIOBase
{
	private const string apiUrl = "/api/frame/setUserFrame";

	public static void Request(int frameItemid, HttpCommand<ResSetUserFrame>.CompleteHandler callback)
	{
		ReqSetUserFrame packet = new ReqSetUserFrame
		{
			frameItemid = frameItemid
		};
		HttpCommand<ResSetUserFrame>.MakeCommand(packet, DORTERIOSetUserFrame.apiUrl, callback);
	}
}

/*
 * Loads the user's line frames: the id of the frame in use, plus each frame's point value,
 * acquisition window and state flags. It sends a bare ReqBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResUserFrameList : ResBase
{
	public int useFrameItemId;
	public List<UserLineFrameInfo> frameInfos;
}

/// <summary>
/// haveYn, newFrameFlag and limitFlag share one declaration but are three separate bools.
/// obtStartDate and obtEndDate bound the acquisition period.
/// </summary>
public class UserLineFrameInfo
{
    public int itemId;
    public int point;
    public int frameItemId;
    public bool setYn;
    public System.DateTime obtStartDate;
    public System.DateTime obtEndDate;
	public bool haveYn, newFrameFlag, limitFlag;
}	

public class DORTERIOUserFrameList : DORTERIOBase
{
	private const string apiUrl = "/api/frame/userFrameList";
    
	public static void Request(HttpCommand<ResUserFrameList>.CompleteHandler callback)
    {
        HttpCommand<ResUserFrameList>.MakeCommand(new ReqBase(), apiUrl, callback);
    }
}

/// <summary>
/// Sends a wake-up message of a given type to a friend; the friend's member number travels as
/// requestMemberNo, and the reply returns a FriendDataBase record.
/// </summary>
public class ReqSendWakeUpMsg : ReqBase
{
	public SocialMsgType msgType;

	public long requestMemberNo;
}

public class ResSendWakeUpMsg : ResBase
{
	public FriendDataBase friendInfo;
}

public class DORTERIOSendWakeUpMsg : DORTERIOBase
{
	private const string apiUrl = "/api/social/sendWakeUpMsg";

	public static void Request(SocialMsgType msgType, long friendMemberNo, HttpCommand<ResSendWakeUpMsg>.CompleteHandler callback)
	{
		ReqSendWakeUpMsg packet = new ReqSendWakeUpMsg
		{
			msgType = msgType,
			requestMemberNo = friendMemberNo
		};
		HttpCommand<ResSendWakeUpMsg>.MakeCommand(packet, DORTERIOSendWakeUpMsg.apiUrl, callback);
	}
}

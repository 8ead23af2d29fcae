/// <summary>
/// Builds a request for the /receiveItemAdminMessage endpoint and sends it through HttpCommand,
/// which passes the ResReceiveItemAdminMessage result to the caller's callback.
/// </summary>
public class DORTERIOReceiveItemAdminMessage : DORTERIOBase
{
    private const string apiUrl = "/receiveItemAdminMessage";

    public static void Request(long msgNo, long sender, string msgType, HttpCommand<ResReceiveItemAdminMessage>.CompleteHandler callback)
    {
        ReqReceiveItemAdminMessage reqReceiveItemAdminMessage = new ReqReceiveItemAdminMessage();
        reqReceiveItemAdminMessage.msgNo = msgNo;
        reqReceiveItemAdminMessage.senderId = sender;
        // The receiver is always the signed-in player, taken from GlobalService, not from the
        // caller.
        reqReceiveItemAdminMessage.receiverId = GlobalService.Instance.Player.MemberNo;
        reqReceiveItemAdminMessage.msgType = msgType;
        ReqReceiveItemAdminMessage req = reqReceiveItemAdminMessage;
        HttpCommand<ResReceiveItemAdminMessage>.MakeCommand(req, "/receiveItemAdminMessage", callback);
    }
}

/// <summary>
/// Request body for the /receiveItemAdminMessage call, filled by DORTERIOReceiveItemAdminMessage.
/// </summary>
public class ReqReceiveItemAdminMessage : ReqBase
{
    public long msgNo;

    public long senderId;

    public long receiverId;

    public string msgType;
}

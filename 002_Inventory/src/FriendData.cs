/// <summary>
/// A friend that can be invited: id is the member number, mid the platform id the invite goes to.
/// </summary>
public class FriendData : FriendDataBase
{
	public long id;
	public string mid;
	public bool sendable;
}

/// <summary>
/// Chance card request; guestLogin repeats the guest state that ReqBase already stores in
/// guestUser.
/// </summary>
public class ReqChanceCard : ReqBase
{
	public long key;
	public int gameId;
	public ApiVersion version;
	public bool guestLogin;
}

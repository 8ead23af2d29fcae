/// <summary>
/// Like ReqChanceCard, but with a card type in place of the key.
/// </summary>
public class ReqChanceCardOneMore : ReqBase
{
	public ChanceCardType type;
	public int gameId;
	public ApiVersion version;
	public bool guestLogin;
}

/// <summary>
/// Builds a ReqChanceCardOneMore from a card type and game id and hands it to HttpCommand with the
/// chanceCardOneMore path; its reply type also carries a secondType.
/// </summary>
public class DORTERIOChanceCardOneMore : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/v2/chanceCardOneMore";

	/// <summary>
	/// Same V2 version and guest flag as DORTERIOChanceCard.
	/// </summary>
	public static void Request(ChanceCardType type, int gameId, HttpCommand<ResChanceCardOneMore>.CompleteHandler callback)
	{
		var req = new ReqChanceCardOneMore()
		{
			type = type,
			gameId = gameId,
			version = ApiVersion.V2,
			guestLogin = AppEnvironment.Instance.IsGuestMode(),
		};
		HttpCommand<ResChanceCardOneMore>.MakeCommand(req, apiUrl, callback);
	}
}

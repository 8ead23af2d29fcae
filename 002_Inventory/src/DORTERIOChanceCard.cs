/// <summary>
/// Builds a chance card request from the key and game id, with version V2 and the current
/// guest-mode flag, and hands it to HttpCommand.
/// </summary>
public class DORTERIOChanceCard : DORTERIOBase
{
	protected const string apiUrl = "/api/slotmachine/v2/chanceCard";

	public static void Request(long key, int gameId, HttpCommand<ResChanceCard>.CompleteHandler callback)
	{
		var req = new ReqChanceCard()
		{
			key = key,
			gameId = gameId,
			version = ApiVersion.V2,
			guestLogin = AppEnvironment.Instance.IsGuestMode(),
		};
		HttpCommand<ResChanceCard>.MakeCommand(req, apiUrl, callback);
	}
}

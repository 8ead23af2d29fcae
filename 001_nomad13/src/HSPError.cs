/// <summary>
/// Result codes that HSPResult.GetCode returns for the failures the game tells apart.
/// </summary>
public class HSPError
{
	public const int SERVER_MAINTENANCE = 1;
	public const int INVALID_PARAM_APP_ID = 2;
	public const int INVALID_PARAM_TICKET = 3;
	public const int JSON_PARSING = 4;
	public const int NETWORK_RECIEVE_DATA = 5;
}

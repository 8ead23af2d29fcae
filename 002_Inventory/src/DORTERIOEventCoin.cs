/// <summary>
/// コインプレゼントイベント情報取得API
/// </summary>
public class DORTERIOEventCoin : DORTERIOBase
{
    /// <summary>
    /// Server path for coin promotion info.
    /// </summary>
    private const string apiUrl = "/api/event/coinPromotionInfo";

    public static void Request(HttpCommand<ResEventCoin>.CompleteHandler callback)
    {
		// Nothing beyond ReqBase; the reply holds a list of CoinEventReward entries.
		var req = new ReqEventCoin();

        HttpCommand<ResEventCoin>.MakeCommand(req, apiUrl, callback);
    }
}

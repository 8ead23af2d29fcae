/// <summary>
/// コインセールタブ情報取得API
/// </summary>
public class DORTERIOEventCoinSale : DORTERIOBase
{
    /// <summary>
    /// Server path for coin sale tab info.
    /// </summary>
    private const string apiUrl = "/api/event/coinSaleInfo";

    public static void Request(HttpCommand<ResEventCoinSale>.CompleteHandler callback)
    {
		// Nothing beyond ReqBase; the reply has the same SaleProduct list shape as
		// ResEventChanceOneMore.
		var req = new ReqEventCoinSale();

        HttpCommand<ResEventCoinSale>.MakeCommand(req, apiUrl, callback);
    }
}

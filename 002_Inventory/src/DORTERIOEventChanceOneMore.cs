/// <summary>
/// イベント出現チャンスカード売り切れ商品要求（再一覧）API
/// </summary>
public class DORTERIOEventChanceOneMore : DORTERIOBase
{
    /// <summary>
    /// Server path for the sold-out chance card product relist, passed to MakeCommand.
    /// </summary>
    private const string apiUrl = "/api/event/chaceCardSaleInfo";

    public static void Request( HttpCommand<ResEventChanceOneMore>.CompleteHandler callback)
    {
		// No fields beyond ReqBase; the reply is a SaleProduct list.
		var req = new ReqEventChanceOneMore();
        HttpCommand<ResEventChanceOneMore>.MakeCommand(req, apiUrl, callback);
    }
}

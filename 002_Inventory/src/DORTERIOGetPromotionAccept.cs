/// <summary>
/// Tells the server at "/api/promotion/accept" that a promotion was accepted, sending its
/// promotionId. The response has no fields beyond ResBase.
/// </summary>
public class ReqGetPromotionAccept : ReqBase
{
	public long	promotionId;		// reqPromotionList.json  共通App情報取得API 返却値の requirePopupList -> popupId -> 1
}

public class ResGetPromotionAccept : ResBase
{
}

public class DORTERIOGetPromotionAccept : DORTERIOBase
{
	private const string apiUrl = "/api/promotion/accept";

	public static void Request(long promotionId, HttpCommand<ResGetPromotionAccept>.CompleteHandler callback)
	{
		ReqGetPromotionAccept reqGetPromotionAccept = new ReqGetPromotionAccept();
		reqGetPromotionAccept.promotionId			= promotionId;
		HttpCommand<ResGetPromotionAccept>.MakeCommand( reqGetPromotionAccept, apiUrl, callback );
	}
}

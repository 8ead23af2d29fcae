/*
 * Fetches the promotion list: Request sends an empty ReqGetPromotionList to the promotion list
 * endpoint, and the callback receives the ResGetPromotionList with its promotionList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqGetPromotionList: ReqBase
{
}

public class ResGetPromotionList: ResBase
{
	public List<Promotion> promotionList;
}

public class DORTERIOGetPromotionList: DORTERIOBase
{
	private const string apiUrl = "/api/promotion/list";
	
	public static void Request(HttpCommand<ResGetPromotionList>.CompleteHandler callback) 
	{
		var req = new ReqGetPromotionList();
		HttpCommand<ResGetPromotionList>.MakeCommand(req, apiUrl, callback);
	}
}

/*
 * Increases a cool-time item: Request sends the itemId to the increase endpoint, and the callback
 * reads how much changed from changeAmount.
 */
using UnityEngine;

public class ReqIncreaseCoolTimeItem: ReqBase
{
	public int itemId;
}

public class ResIncreaseCoolTimeItem : ResBase
{
    public int changeAmount;
}

public class DORTERIOIncreaseCoolTimeItem: DORTERIOBase
{
	private const string apiUrl = "/api/item/increaseCooltimeItem";
	
	public static void Request(int itemId, HttpCommand<ResIncreaseCoolTimeItem>.CompleteHandler callback) 
	{
		var req = new ReqIncreaseCoolTimeItem();
		req.itemId = itemId;
		HttpCommand<ResIncreaseCoolTimeItem>.MakeCommand(req, apiUrl, callback);
	}
}

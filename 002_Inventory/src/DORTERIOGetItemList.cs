/*
 * Sends an empty request to the "/getItemList" path and returns the user's ItemData list through
 * the callback.
 */
using System.Collections.Generic;

public class ReqGetItemList : ReqBase
{
}

public class ResGetItemList : ResBase
{
	public List<ItemData>		itemList;
}


public class DORTERIOGetItemList : DORTERIOBase
{
	private const string apiUrl = "/getItemList";

	public static void Request( HttpCommand<ResGetItemList>.CompleteHandler callback )
	{
		ReqGetItemList reqGetItemList = new ReqGetItemList();
		HttpCommand<ResGetItemList>.MakeCommand( reqGetItemList, apiUrl, callback );
	}
}

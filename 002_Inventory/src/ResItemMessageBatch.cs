/*
 * Fetches reserved batch item messages: Request sends a bare ReqBase to the message endpoint, and
 * the callback receives the resulting item list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResItemMessageBatch : ResBase
{
	public List<ItemData>  itemList;
}

public class DORTERIOGetReservedBatchItemMessage: DORTERIOBase
{
	private const string apiUrl = "/api/message/getReservedBatchItemMessage";
	
	public static void Request(HttpCommand<ResItemMessageBatch>.CompleteHandler callback) 
	{
		var req = new ReqBase();
		HttpCommand<ResItemMessageBatch>.MakeCommand(req, apiUrl, callback);
	}
}

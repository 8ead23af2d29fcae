/*
 * Sends an empty request to "/api/gacha/ticketList" and returns the user's gacha tickets through
 * the callback as itemId and amount pairs.
 */
using System.Collections.Generic;

public class ReqGetGotchaStampList : ReqBase
{
}

public class ResGetGotchaStampList : ResBase
{
	public List<GachaTicket> 			ticketList;
}

public class GachaTicket
{
	public int	itemId;
	public int	amount;
}


public class DORTERIOGetGotchaStampList : DORTERIOBase
{
	private const string apiUrl = "/api/gacha/ticketList";
	
	public static void Request(HttpCommand<ResGetGotchaStampList>.CompleteHandler callback)
	{
		ReqGetGotchaStampList requrestParam = new ReqGetGotchaStampList();
		HttpCommand<ResGetGotchaStampList>.MakeCommand(requrestParam, apiUrl, callback);
	}
}

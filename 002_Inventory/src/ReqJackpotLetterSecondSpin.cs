/*
 * Runs the second jackpot letter spin. Request copies the product id, game id, letter id and a
 * reservation type into the request; the type uses ReqGetReservedItemKey's enum. The reply returns
 * the resulting JackpotLetter list.
 */
using System.Collections.Generic;
using UnityEngine;

// $$ 23157
public class ReqJackpotLetterSecondSpin : ReqBase
{
	public string productId;
	public int gameId;
	public int letterId;
	public ReqGetReservedItemKey.ItemReservationType reservationType;
}

public class ResJackpotLetterSecondSpin : ResBase
{
	public List<JackpotLetter> letters;
}

public class DORTERIOJackpotLetterSecondSpin : DORTERIOBase
{
    private const string apiUrl = "/api/slotmachine/jackpotLetterSecondSpin";
	
	public static void Request(string productId, int gameId, int letterId, ReqGetReservedItemKey.ItemReservationType reservationType, HttpCommand<ResJackpotLetterSecondSpin>.CompleteHandler callback) 
	{
		var req = new ReqJackpotLetterSecondSpin();
		req.productId = productId;
		req.gameId    = gameId;
		req.letterId  = letterId;
		req.reservationType = reservationType;
		HttpCommand<ResJackpotLetterSecondSpin>.MakeCommand(req, apiUrl, callback);
	}
}

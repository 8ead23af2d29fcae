/*
 * Loads a user's profile record: level, combo, image, name, jackpot figures, stamps, stage items
 * and medal counts. Request sends the member number to the server, except in guest mode when the
 * target is not the current player. In that case RequestGuestMode builds the record locally from
 * friend-list data and adds fixed stamps and items for a few member numbers. It then invokes the
 * callback directly, with no network call.
 */
using System.Collections.Generic;
using DaldaRo;
using UnityEngine;

public class AccCoinCount
{
	public int gameId;
	public int accumulateCoinCount;
}

public class ReqGetUserRecord: ReqBase
{
	public long requestMemberNo;
}

public class ResGetUserRecord: ResBase
{
	public int level;
	public int exp;
	public int maxCombo; 
	public string imageUrl;
	public string msg;		// 한줄소개
	public string name;
	public int winJackpotCount;
	public int bestRank;
	public List<DORTERIOStamp>  prizeList;
	public List<AccCoinCount> accumulateCoinCountList;
	public int acceptMaxJackpotAmount;
	public int currentWeekJackpotCount;
	public List<ItemData> stageItem;		// 보유 중인 스테이지 아이템.
	public int goldMedalCount;				// 금메달 개수 $$ 19373
	public int silverMedalCount; 			// 은메달 개수 $$ 19373
	public int bronzeMedalCount;			// 동메달 개수 $$ 19373
};

public class DORTERIOGetUserRecord: DORTERIOBase
{
	private const string apiUrl = "/api/user/getUserRecord";
	
	public static void Request(long requestMemberNo, HttpCommand<ResGetUserRecord>.CompleteHandler callback) 
	{
        // Guest mode still asks the server for the player's own record; only other members are
        // built locally.
        if (AppEnvironment.Instance.IsGuestMode() == true &&
            requestMemberNo != GlobalService.Instance.Player.MemberNo)
        {
            DORTERIOGetUserRecord.RequestGuestMode(requestMemberNo, callback);
            return;
        }

        var req = new ReqGetUserRecord();
		req.requestMemberNo = requestMemberNo;
		HttpCommand<ResGetUserRecord>.MakeCommand(req, apiUrl, callback);
	}

    public static void RequestGuestMode(long requestMemberNo, HttpCommand<ResGetUserRecord>.CompleteHandler callback)
    {
        // The command object here only holds req and res and is not sent. msg keeps this empty
        // string because SetGuestUserRecored never sets it.
        AsyncHttpCommand<ReqGetUserRecord, ResGetUserRecord> command = new AsyncHttpCommand<ReqGetUserRecord, ResGetUserRecord>()
        { 
            req = new ReqGetUserRecord() { requestMemberNo = requestMemberNo },
            res = new ResGetUserRecord() { imageUrl = string.Empty, msg = string.Empty, name = string.Empty }
        };

        // res is passed by ref as a field of the command, so the filled values land in command.res
        // before the callback runs.
        DORTERIOGetUserRecord.SetGuestUserRecored(requestMemberNo, ref command.res);
        command.res.dozerResult = new DozerResult("0");
        // The callback runs inside this call, so it must be non-null here; Request passes it
        // through unchanged.
        callback.Invoke(command.res);
    }

    private static void SetGuestUserRecored(long memberNo, ref ResGetUserRecord res)
    {
        // Level, combo, image, name and jackpot wins come from the friend-list entry. Exp, best
        // rank and both jackpot values start at zero.
        FriendDataBase friendData = UserDataManager.GetFriendListData(memberNo);
        res.level = friendData.level;
        res.exp = 0;
        res.maxCombo = friendData.maxCombo;
        res.imageUrl = friendData.imageUrl;
        res.name = friendData.name;
        res.winJackpotCount = friendData.winJackpotCount;
        res.bestRank = 0;
        res.prizeList = new List<DORTERIOStamp>();
        res.accumulateCoinCountList = null; // 사용 안 함.
        res.acceptMaxJackpotAmount = 0;
        res.currentWeekJackpotCount = 0;
        res.stageItem = new List<ItemData>();
        
        // Only member numbers 2, 3 and 8 get prizes, stage items and jackpot values; any other
        // number keeps empty lists and zeros.
        switch(memberNo)
        {
            case 2L:
                res.prizeList.Add(new DORTERIOStamp(201));  
                res.prizeList.Add(new DORTERIOStamp(202));  
                res.prizeList.Add(new DORTERIOStamp(203));  
                res.stageItem.Add(new ItemData(10020, 1));
                res.acceptMaxJackpotAmount = 1000;
                res.currentWeekJackpotCount = 0;
                break;
            case 3L:
                res.prizeList.Add(new DORTERIOStamp(301));
                res.prizeList.Add(new DORTERIOStamp(302));
                res.prizeList.Add(new DORTERIOStamp(303));
                res.prizeList.Add(new DORTERIOStamp(304));
                res.prizeList.Add(new DORTERIOStamp(305));
                res.stageItem.Add(new ItemData(10021, 1));
                res.acceptMaxJackpotAmount = 205;
                res.currentWeekJackpotCount = 1;
                break;
            case 8L:
                res.stageItem.Add(new ItemData(10021, 1));
                res.stageItem.Add(new ItemData(10020, 1));
                res.stageItem.Add(new ItemData(10021, 1));
                res.stageItem.Add(new ItemData(10023, 1));

                // Adds 36 stamps: i from 1 to 4 and j from 1 to 9 give ids i*100+j, so 101 to 109,
                // then 201 to 209, and so on up to 401 to 409.
                for (int i=  1; i <= 4; ++i)
                {
                    for (int j = 1; j <= 9; ++j)
                    {
                        int stampId = i * 100 + j;

                        res.prizeList.Add(new DORTERIOStamp(stampId));
                    }
                }
                res.acceptMaxJackpotAmount = 100;
                res.currentWeekJackpotCount = 2;
                break;
        }
    }
}

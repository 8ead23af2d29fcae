/*
 * Fetches the friends ranking for the current or the past period, and in guest mode builds a fixed
 * four-member ranking locally instead. A shared timestamp limits how often the current ranking is
 * refreshed. GetUserData builds the player's own entry from local game state.
 */
using System;
using System.Collections.Generic;

public class DORTERIOGetFriendsRanking : DORTERIOBase
{
	private const string apiUrl = "/api/ranking/getFriendsRanking";

	/// <summary>
	/// Minimum gap of 180 seconds between current-ranking requests, checked only through
	/// IsSendable.
	/// </summary>
	private const float sendIntervalTime = 180f;

	private static DateTime lastSendTimeForGetFriend;

    /// <summary>
    /// Callers must check this before calling Request. Before any request has been made, the
    /// default DateTime makes it true.
    /// </summary>
    public static bool IsSendable()
    {
        return (DateTime.Now - lastSendTimeForGetFriend).TotalSeconds > sendIntervalTime;
    }

	public static void Request(bool past, HttpCommand<ResGetFriendsRanking>.CompleteHandler callback)
	{
		// Only current-period requests stamp the time, so fetching the past ranking never delays
		// the next current one.
		if(!past)
		{
			lastSendTimeForGetFriend = DateTime.Now;
		}

        // The time is stamped before this check, so guest-mode requests also count toward the
        // interval.
        if (AppEnvironment.Instance.IsGuestMode())
        {
            RequestGuestMode(past, callback);
            return;
        }

		ReqGetFriendsRanking reqGetFriendsRanking = new ReqGetFriendsRanking();
		reqGetFriendsRanking.past = past;
		HttpCommand<ResGetFriendsRanking>.MakeCommand(reqGetFriendsRanking, apiUrl, callback);
	}

	const int FourMemberCount = 4;

    /// <summary>
    /// Every entry first gets the guest defaults. The first entry keeps the player's member number
    /// but no name, and the other three get fixed names, scores and member numbers. The reply
    /// carries a DozerResult made from "0", and the callback runs before this method returns.
    /// </summary>
    private static void RequestGuestMode( bool past, HttpCommand<ResGetFriendsRanking>.CompleteHandler callback )
    {
        ResGetFriendsRanking resGetFriendsRanking = new ResGetFriendsRanking();
        resGetFriendsRanking.friendList = new List<FriendDataBase>();

        FriendDataBase[] friend = new FriendDataBase[FourMemberCount];
        for(int i = 0 ; i < FourMemberCount ; i++)
        {
            friend[i] = new FriendDataBase();
            SetGuestBaseState( ref friend[i] );
        }

        friend[0].memberNo = GlobalService.Instance.Player.MemberNo;

        friend[1].name                  = "CONY";
	    friend[1].imageUrl              = "CONY";
	    friend[1].maxCombo              = 5;
	    friend[1].stampCount            = 5;
	    friend[1].winJackpotCount       = 1;
	    friend[1].dailyMissionCoin      = 30000;
        friend[1].memberNo = 3;

	    friend[2].name                  = "MOON";
	    friend[2].imageUrl              = "MOON";
	    friend[2].maxCombo              = 1;
	    friend[2].stampCount            = 3;
	    friend[2].winJackpotCount       = 3;
	    friend[2].dailyMissionCoin      = 300;
        friend[2].memberNo = 2;

	    friend[3].name                  = "EDWARD";
	    friend[3].imageUrl              = "EDWARD";
	    friend[3].maxCombo              = 40;
	    friend[3].stampCount            = 36;
	    friend[3].winJackpotCount       = 10;
	    friend[3].dailyMissionCoin      = 2004;
        friend[3].memberNo = 8;

        for( int i = 0 ; i < friend.Length ; i++ )
        {
            resGetFriendsRanking.friendList.Add( friend[i] );
        }
        resGetFriendsRanking.dozerResult = new DozerResult("0");

        callback( resGetFriendsRanking );
    }

    /// <summary>
    /// Unlike GetPlayerDummy in DORTERIOGetFriendList, this sets no stageInfo, frame or daily
    /// mission coin.
    /// </summary>
    public static FriendDataBase GetUserData()
    {
        FriendDataBase value = new FriendDataBase();

	    value.rank                  = 1;
	    value.name                  = GlobalService.Instance.Player.userName;
	    value.imageUrl              = GlobalService.Instance.Player.imageUrl;
	    value.maxCombo              = GlobalService.Instance.Player.MaxCombo;
	    value.stampCount            = GlobalService.Instance.Collection.GetUserTotalStampCount();
	    value.winJackpotCount       = JackpotManager.Instance.WinJackpotCount;
        value.memberNo              = GlobalService.Instance.Player.MemberNo;

	    return value;
    }
    /// <summary>
    /// Zeroes the scores, rank, sort value and member number and clears both helper flags. It sets
    /// imageUrl to "GUEST" and leaves name and winJackpotCount as they were.
    /// </summary>
    private static FriendDataBase SetGuestBaseState(ref FriendDataBase rankingFriend )
		    {
			    rankingFriend.imageUrl            = "GUEST";
			    rankingFriend.memberNo            = 0L;
			    rankingFriend.level               = 0;
			    rankingFriend.maxCombo            = 0;
			    rankingFriend.dailyMissionCoin    = 0;
			    rankingFriend.rank                = 0;
			    rankingFriend.requestHelper       = false;
			    rankingFriend.sendHelper          = false;
			    rankingFriend.sortValue           = 0;
			    rankingFriend.stampCount          = 0;

		        return rankingFriend;
		    }
}

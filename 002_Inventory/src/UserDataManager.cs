/*
 * Static store of per-session user data filled in from server responses. Each LoadDataWithCMD
 * overload takes one response or async command type. It copies fields into static members or
 * pushes item lists into the GlobalService managers, and some overloads return early when the
 * input is null. Lookup helpers scan MyFriendList and gameInfoList linearly by member number or
 * game id. GetFocusGameID picks the game that becomes current. It first refreshes the "new game"
 * events through CheckNewGame, then prefers a NEW-marked game, then a random game with any other
 * mark, then the last played game, and finally Brown.
 */
using DaldaRo;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SolreVel;

public static class UserDataManager
{
	public const int JackpotOpenLevel = 5; // 잭팟을 오픈 가능 레벨

	/// <summary>
	/// Upper bound, as an int, for the game id loops in GetFocusGameID, which start from Brown.
	/// </summary>
	private const int GameIdCount = 7;

	public static string reservedItemPath = "reserveItem";

	public static Dictionary<string, Quest> dicInviteQuest;
	public static string sessionToken;

	public static bool isWFirstLogin = false;
	public static DateTime lastFreeItemTime;
	public static DateTime serverTime; //서버의 시간
	/// <summary>
	/// Computed at login as server time minus device local time; if the server says 12:00:05 while
	/// the device says 12:00:00, this is +5 seconds.
	/// </summary>
	public static TimeSpan differentTime; //서버 시간과 디바이스 시간의 차이

	public static string GetFriendName(long memNum)
	{
		if (MyFriendList != null)
		{
			foreach(FriendDataBase item in MyFriendList)
			{
				if (memNum == item.memberNo)
					return item.name;
			}
		}
		// Returned both when the friend list is not loaded and when no entry has that member
		// number.
		return "Unknown";
	}

	public static bool lineMessageReceive = false;
	public static bool jackpotExposureFlag = false;
	public static bool noticePopupViewOnce = false;

	public static int myWeeklyCoin = 0;
	public static List<FriendDataBase> MyFriendList = null;
	public static List<FriendDataBase> lastRankingFriends = null;

	public static string deviceType = null;
	public static string locale = null;
	public static List<GameInfo> gameInfoList = null;

	public static FriendDataBase GetFriendListData(long userMemberNo)
	{
		if(MyFriendList != null)
		{
			foreach(FriendDataBase data in MyFriendList)
			{
				if(data.memberNo == userMemberNo)
				{
					return data;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// 해당 게임의 오픈 여부 정보를 Response에서 가져온다.
	/// </summary>
	public static bool GetCharGameOpenInfo(SolreVel.GameID gameId)
	{
		GameInfo gameInfo = GetGameInfo(gameId);
		if (gameInfo != null)
		{
			// A game with no info entry is treated as not open.
			return gameInfo.openYn;
		}

		return false;
	}

	public static SolreVel.GameInfo GetGameInfo(SolreVel.GameID gameId)
	{
		if (gameInfoList != null)
		{
			foreach (GameInfo info in gameInfoList)
			{
				if (info.gameId == (int)gameId)
				{
					return info;
				}
			}
		}

		return null;
	}
	
	public static int GetMyRank()
	{
		// Returns 1 when IsNull reports the list missing, but -1 when the list is loaded and the
		// player is not in it.
		if( GameUtility.IsNull( MyFriendList ) ) return 1;

		foreach( FriendDataBase friend in MyFriendList ) {
			if( friend.memberNo == GlobalService.Instance.Player.MemberNo ) {
				return friend.rank;
			}
		}

		return -1;
	}

	public static FriendDataBase GetMyRankData()
	{
		if (GameUtility.IsNull(MyFriendList)) return null;

		foreach (FriendDataBase friend in MyFriendList) {
			if (friend.memberNo == GlobalService.Instance.Player.MemberNo)
			{
				return friend;
			}
		}

		return null;
	}


	static public void LoadDataWithCMD( ResGameStart res )
	{
		if ( GameUtility.IsNull(res) ) {
			return;
		}

		// Tutorial history is stored for every game, but the response is forwarded only when the
		// current game is BrownSpecial or SallySpecial.
		tutorialHistory = res.tutorialHistory;

		switch ( GlobalService.Instance.CurrentGameId ) {
		case SolreVel.GameID.BrownSpecial:
			BrownSpecialStageService.Instance.SetResponseGameStart( res );
			break;
		case SolreVel.GameID.SallySpecial:
			SallySpecialStageService.Instance.SetResponseGameStart( res ) ;
			break;
			
		}
	}

	static public void LoadDataWithCMD( ResGetItemList res )
	{
		GlobalService.Instance.Goods.SetItemList( res.itemList );
	}

	static public void LoadDataWithCMD(ResGachaRun res)
	{
		if(GameUtility.IsNull(res) || GameUtility.IsNull(res.itemList))
		{
			return;
		}
		GlobalService.Instance.Goods.SetItemList(res.itemList);
	}

	static public void LoadDataWithCMD(ResPurchaseByRuby res)
	{
		if(res == null)
		{
			OcDebug.LogWarning("ResPurchaseByRuby is Null");
			return;
		}
		GlobalService.Instance.Goods.SetItemList(res.itemList);
	}
    
    public static List<Quest> questList;
    static private DateTime GetLastFreeItemTime(List<ResLogin.CoolTimeItem> userCooltimeItemList)
    {
        // Stays DateTime.MinValue when the list is null or no entry has the item id below;
        // otherwise the first match's provide date is used.
        DateTime date = DateTime.MinValue;
        if (userCooltimeItemList == null)
        {
            UnityEngine.Debug.LogWarning("GetLastFreeItemTime Error because userCooltimeItemList Null");
        }
        else
        {
            foreach (ResLogin.CoolTimeItem item in userCooltimeItemList)
            {
                if (item.itemId == 10003)
                {
                    date = item.provideDate;
                    break;
                }
            }
        }

        return date;
    }
	static public void LoadDataWithCMD( ResLogin res )
	{
		OcDebug.LogDebug( "******** SessionToken received ********" );
		// A non-empty registration date marks the player as a newly joined member.
		GlobalService.Instance.Player.JoinNewMember = !string.IsNullOrEmpty(res.regDate);
		sessionToken = res.sessionToken;
        lastFreeItemTime = GetLastFreeItemTime(res.userCooltimeItemList);
		isWFirstLogin = res.weekFirstLogin;
		lineMessageReceive = res.lineMessageReceive;
		jackpotExposureFlag = res.jackpotExposureFlag;
		serverTime = res.serverTime;
		GlobalService.Instance.Player.DormancyStatus = res.dormancyStatus;

		//서버 시간과 디바이스 시간의 차이..
		differentTime = serverTime - DateTime.Now;

		GlobalService.Instance.Player.NewInviteComeBackReward = res.newInviteComeBackReward;
		// The member number is saved and persisted with the other player preferences.
		AppEnvironment.Instance.PlayerPref.savedMemberNumber = GlobalService.Instance.Player.MemberNo;
		AppEnvironment.Instance.SavePlayerPerference();
	}

	static public void LoadDataWithCMD( ResGetFriendList res )
	{
		// The list is replaced as a whole; a null friendList makes the loop below throw.
		MyFriendList = res.friendList;

		foreach( FriendDataBase friends in MyFriendList ) {
			if( friends.memberNo == GlobalService.Instance.Player.MemberNo ) {
				// Only the player's own entry updates the weekly coin value and triggers the line
				// mission reset.
				myWeeklyCoin = friends.dailyMissionCoin; //주간 보너스 탭 에서 표시된값
				LineMissionManager.Instance.ResetGetCoinAfterLogin(); //복귀 보상 미션 가져가기
			}
		}
	}

	static public void LoadDataWithCMD( ResGetUserStampList res )
	{
		//update stamp and Reward cool time
		GlobalService.Instance.Collection.LoadData(res.stampList);
		GlobalService.Instance.Collection.SetRewardCoolTimeList (res.collectionSetList);
	}

	static public void LoadDataWithCMD( ResPurchaseByGameMoney res )
	{
		if( res == null ) {
			OcDebug.LogWarning( "ResPurchaseByGameMoney is Null" );
			return;
		}

		GlobalService.Instance.Goods.SetItemList( res.itemList );
	}

	static public void LoadDataWithCMD(DaldaRo.AsyncHttpCommand<ReqReceiveSocialItem, ResReceiveSocialItem> cmd)
	{
		if (GameUtility.IsNull(cmd) || GameUtility.IsNull(cmd.res)) return;
		GlobalService.Instance.Goods.SetItemList(cmd.res.itemList);
	}

	static public void LoadDataWithCMD(DaldaRo.AsyncHttpCommand<ReqReceiveRequestAcceptedSocialItem, ResReceiveRequestAcceptedSocialItem> cmd)
	{
		if (GameUtility.IsNull(cmd) || GameUtility.IsNull(cmd.res)) return;
		GlobalService.Instance.Goods.SetItemList(cmd.res.itemList);
	}

	static public void LoadDataWithCMD(DaldaRo.AsyncHttpCommand<ReqReceiveItemMessage, ResReceiveItemMessage> cmd)
	{
		if (GameUtility.IsNull(cmd) || GameUtility.IsNull(cmd.res)) return;
		GlobalService.Instance.Goods.SetItemList(cmd.res.itemList);
	}

	static public void LoadDataWithCMD( DaldaRo.AsyncHttpCommand<ReqGetQuestReward, ResGetQuestReward> cmd )
	{
		if( GameUtility.IsNull( cmd ) || GameUtility.IsNull( cmd.res ) || GameUtility.IsNull(cmd.res.questReward) ) return;

		// The quest reward is added to the held amount rather than replacing the item list.
		ItemData item = new ItemData( cmd.res.questReward.itemId, cmd.res.questReward.amount );
        GlobalService.Instance.Goods.AddItem( item );
	} 
	
	static public void LoadDataWithCMD( DaldaRo.AsyncHttpCommand<ReqDoQuest, ResDoQuest> cmd)
	{
		if(GameUtility.IsNull(cmd) || GameUtility.IsNull(cmd.res) || GameUtility.IsNull(cmd.res.userQuest)) return;
		UserQuest quest = cmd.res.userQuest;

		// Before initial data has provided a quest list, the update is dropped.
		if(questList == null)
		{
			return;
		}

        if (quest == null)
        {
            return;
        }

		// Every quest with a matching id receives the new user quest; with no match, nothing
		// changes.
		foreach(Quest data in questList)
		{
			if(data.questId == quest.questId)
				data.userQuest = quest;
		}
	}

	public static void LoadDataWithCMD(ResGetGameInfoList res)
	{
		if (res == null) return;

		gameInfoList = res.gameInfoList;
	}

	public static List<TutorialHistory> tutorialHistory = null;

	public static void LoadDataWithCMD(ResGetInitialData res)
	{
		if(res == null) return;

		GlobalService.Instance.GameMessage.SetUnreadMessageCount(res.unReadMessageCount);

		// A response without a quest list keeps the previously stored one.
		if (res.questList != null)
            questList = res.questList;

		GlobalService.Instance.InviteFriend.SetInvitedCount(res.curInvitedFriendCnt);
		GlobalService.Instance.InviteFriend.SetInviteQuestList(res.inviteQuestList);

		//Item, Stamp 초기화
		if(res.itemList != null)
		{
			GlobalService.Instance.Goods.SetItemList(res.itemList);
		}

		if (res.stampList != null)
			GlobalService.Instance.Collection.LoadData(res.stampList);
	}

	public static WeeklyPointRewardHistoryInfo weeklyPointRewardInfo;

	public static void SetItemsButCoinChip(List<ItemData> refList)
	{
		foreach(ItemData data in refList)
		{
			// Coin and GameMoney are skipped, so their held amounts are left as they are; every
			// other item's amount is set.
			if(!data.itemId.Equals(SolreVel.EItemNum.Coin) && !data.itemId.Equals(SolreVel.EItemNum.GameMoney))
				GlobalService.Instance.Goods.SetItemAmount(data);
		}
	}   

	public static bool isPassedSocial = false;
	public static long obstacleRewardItemKey = 0;

	public static void GetFocusGameID()
	{
		// Once isPassedSocial is true, the current game id is left unchanged.
		if (isPassedSocial == true) return;

		List<SolreVel.GameID> aListGameID = new List<SolreVel.GameID>();

		// CheckNewGame runs first because it can add NEW events, which the loops below read
		// through GetMachineEventMark.
		CheckNewGame();

		// 신규 게임 오픈 중 보여줄 시간이 남았으면 먼저 보여준다
		if (AppEnvironment.Instance.PlayerPref.NewGameShowTime > 0 )
		{
			aListGameID.Clear();

			for (  SolreVel.GameID nMachine = SolreVel.GameID.Brown; (int)nMachine < GameIdCount ; ++nMachine)
			{
				if (GlobalService.Instance.SaleBonusMgr.GetMachineEventMark( nMachine ) == EventStageMark.NEW)
				{
					aListGameID.Add( nMachine );
				}
			}

			if (aListGameID.Count > 0) 
			{
				// Takes the last NEW game in loop order, which is the highest id that has that
				// mark.
				GlobalService.Instance.CurrentGameId = aListGameID [aListGameID . Count - 1];
				return;
			}
		}

		aListGameID.Clear();

		for (  SolreVel.GameID nMachine = SolreVel.GameID.Brown; (int)nMachine < GameIdCount ; ++nMachine)
		{
			// Collects games that have any mark other than NEW and NONE.
			if ((GlobalService.Instance.SaleBonusMgr.GetMachineEventMark( nMachine ) != EventStageMark.NEW) &&
				(GlobalService.Instance.SaleBonusMgr.GetMachineEventMark( nMachine ) != EventStageMark.NONE))
			{
				aListGameID.Add( nMachine );
			}
		}

		if (aListGameID.Count > 0) 
		{
			int nShowGame = (int)DzWell512Random.Next( 0, aListGameID.Count);
			// The clamp keeps the random index within 0 to Count - 1; with three candidates, any
			// result lands in 0 to 2.
			nShowGame = Mathf.Clamp(nShowGame , 0 , aListGameID.Count - 1);
            
			GlobalService.Instance.CurrentGameId = aListGameID [nShowGame];
			return;
		}


		// With no marked games, the last played game is used if recorded; otherwise the choice
		// falls back to Brown.
		if (AppEnvironment.Instance.PlayerPref.LastPlayedGameId != SolreVel.GameID.Null) 
		{
			GlobalService.Instance.CurrentGameId = AppEnvironment.Instance.PlayerPref.LastPlayedGameId;
		} 
		else 
		{
			GlobalService.Instance.CurrentGameId = SolreVel.GameID.Brown;
		}
	}

	/// <summary>
	/// 신규 게임 오픈 정보 표시
	/// </summary>
	private static void CheckNewGame()
	{
		// 새로운 신규 게임 오픈 확인
		if (AppEnvironment.Instance.NEW_OPEN_GAME_ID != AppEnvironment.Instance.PlayerPref.NewOpenGameId) 
		{
			// Runs once per new configured id: it records the id, resets the show count, stamps
			// the open time as now and persists the preferences.
			AppEnvironment.Instance.PlayerPref.NewOpenGameId = AppEnvironment.Instance.NEW_OPEN_GAME_ID;
			AppEnvironment.Instance.PlayerPref.NewGameShowTime = AppEnvironment.Instance.NEW_OPEN_SHOW_COUNT;

			AppEnvironment.Instance.PlayerPref.NewGameOpenDateTime = DateTime.Now;
			AppEnvironment.Instance.SavePlayerPerference();
		}

		DateTime dtNowTime = DateTime.Now;
		TimeSpan TimeCheck = dtNowTime - AppEnvironment.Instance.PlayerPref.NewGameOpenDateTime;

		// 신규 오픈 팝업 표시 정책 : 오픈된 후 설정된 일수 동안만 표시된다.
		if (TimeCheck.Days > AppEnvironment.Instance.NEW_OPEN_SHOW_DAY)
		{
			return;
		}

		// 신규 게임 또는 이전에 쌓인 데이터가 있다면 쌓여서 보여짐 게임 종류 수 만큼 표시..
		for (SolreVel.GameID nMachine = SolreVel.GameID.Leonard; nMachine > SolreVel.GameID.Null; --nMachine )
		{
			if ( (int)nMachine < (int)AppEnvironment.Instance.PlayerPref.NewOpenGameId )
			{	
				break;
			}

			// Games whose gate is already unlocked get no NEW event.
			if (MachineManager.Instance.IsUnlockGameGate (nMachine))
			{
				// 이미 오픈된 기계라면 안보여준다.
				continue;
			}

			else                                                                                              
			{
				EventInfo tempEventInfo = new EventInfo();
				tempEventInfo.gameId = nMachine;
				tempEventInfo.eventType = UserEventType.NEW.ToString();
				tempEventInfo.mEventType = UserEventType.NEW;
				tempEventInfo.markId = EventStageMark.NEW.ToString();
				tempEventInfo.mMarkId = EventStageMark.NEW;
				// The start date is set to one day ago so the event is already active; it ends at
				// the open time plus the configured show days.
				tempEventInfo.startDate = dtNowTime.AddDays(-1);
				tempEventInfo.endDate = (AppEnvironment.Instance.PlayerPref.NewGameOpenDateTime.AddDays(AppEnvironment.Instance.NEW_OPEN_SHOW_DAY));
				GlobalService.Instance.SaleBonusMgr.EventList.Add(tempEventInfo);
			}
		}
	}

}

/*
 * Builds a friend ranking and feeds it to a scrolling panel that creates rows on demand. Friends
 * are copied, scored and sorted by weekly coin and then score. The player is then placed first
 * and, during the Win Sally event, an event entry is placed second, before ranks are numbered from
 * 1. The panel pulls rows through OnUpdateItem and reports its visible range, which is used to
 * fade a guide arrow when the list holds a dormant friend.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingInfo : MonoBehaviour {
	public GameObject m_GRankingPanel;

	private OCSpeedDraggablePanel draggblePanel;
	private List<FriendDataBase> rankingList;
	bool isDormancyUser;
	
	void Awake(){
		rankingList = new List<FriendDataBase>();
		UserInfoLoad();
	}
	
	/// <summary>
	/// Sorts descending by dailyMissionCoin and breaks ties by descending sortValue. It returns 0
	/// only when both values are equal.
	/// </summary>
	int SortList(FriendDataBase friend1, FriendDataBase friend2)
    {
        if (friend1.dailyMissionCoin != friend2.dailyMissionCoin)
        {
            if (friend1.dailyMissionCoin > friend2.dailyMissionCoin)
            {
                return -1;
            }
            else if (friend1.dailyMissionCoin < friend2.dailyMissionCoin)
            {
                return 1;
            }
        }

        if (friend1.sortValue > friend2.sortValue)
        {
            return -1;
        }
        else if (friend1.sortValue < friend2.sortValue)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// For example, level 10, combo 20, 5 stamps and 1 jackpot give 36, or 8000036 if the friend is
    /// SOCIAL_DORMANCY. Among friends with equal coin, dormant friends sort first, then those with
    /// SOCIAL_REQREINTERANCE.
    /// </summary>
    double GetSumSortListValue(FriendDataBase friend)
    {
        double sum = friend.level;

        sum += friend.maxCombo;
        sum += friend.stampCount;
        sum += friend.winJackpotCount;

        switch (friend.userStatus.userStatus)
        {
            case FriendDataBase.UserDormancyType.SOCIAL_DORMANCY:
                sum += 8000000;
                break;
            case FriendDataBase.UserDormancyType.SOCIAL_REQREINTERANCE:
                sum += 7000000;
                break;
			default:
                break;
        }

        return sum;
    }

    void AddPlayerListItem(ref List<FriendDataBase> friendList)
    {
        if (null == friendList)
        {
            return;
        }

        // The player is taken out of its sorted position and re-inserted at index 0. If the player
        // is not in the list, a dummy entry is used instead.
        var player = friendList.Find(item => item.memberNo == GlobalService.Instance.Player.MemberNo);
        if (null != player)
        {
            friendList.Remove(player);
        }
        else
        {
			player = DORTERIOGetFriendList.GetPlayerDummy();
		}

        player.frameItemId = GlobalService.Instance.ThumbnailFrame.SelectedFrameId;
        friendList.Insert(0, player);
        // The coin is set after sorting, so it does not affect the player's position.
        player.dailyMissionCoin = UserDataManager.myWeeklyCoin + LineMissionManager.Instance.GetCoinAfterLogin;
    }

    void AddWinSallyListItem(ref List<FriendDataBase> friendList)
    {
        if (null == friendList)
        {
            return;
        }

		FriendDataBase winSallyItem = new FriendDataBase();
		winSallyItem.name = MessageStr.GetSqLiteText("WinSallyKind", string.Empty, WinSallyEventManager.Instance.GetSallyKind());
		winSallyItem.msg = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.WinSallyDailyComment), winSallyItem.name);
		winSallyItem.dailyMissionCoin = WinSallyEventManager.Instance.WinSallyEventInfo.history.goalAmount;
		winSallyItem.imageUrl = string.Empty;
		winSallyItem.sallyCharacter = true;

		// Index 1 is always valid here because AddPlayerListItem has already left at least one
		// entry in the list.
		friendList.Insert(1, winSallyItem);
    }

    void SortFriendList(List<FriendDataBase> orgList, ref List<FriendDataBase> sortedList)
    {
	    // Clearing first means a null source leaves an empty list with no player entry.
	    sortedList.Clear();
	    if (null == orgList)
	    {
	        return;
	    }
	
	    sortedList.AddRange(orgList);
	
	    foreach (var friend in sortedList)
	    {
	        // sortValue must be set before Sort, because SortList reads it.
	        friend.sortValue = GetSumSortListValue(friend);
	    }
	    sortedList.Sort(SortList);
	
	    AddPlayerListItem(ref sortedList);
		
		if (GlobalService.Instance.SaleBonusMgr.IsWinSallyEvent())
		{
	    	AddWinSallyListItem(ref sortedList);
		}

	    // Ranks are numbered after the insertions, so the player is rank 1 and the event entry, if
	    // any, is rank 2.
	    for (int i = 0; i < sortedList.Count; ++i)
	    {
	        sortedList[i].rank = i+1;
	    }
	}

	public void ResetUserInfo()
	{
		UserInfoLoad();
	}
	
	void UserInfoLoad(){
        SortFriendList(UserDataManager.MyFriendList, ref rankingList);
	
		// True when any entry is SOCIAL_DORMANCY. Only then does the visible-range callback touch
		// the arrow.
		isDormancyUser = !(null == rankingList.Find(item => item.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_DORMANCY));
	
		if (null == draggblePanel)
		{
        	draggblePanel = m_GRankingPanel.GetComponent<OCSpeedDraggablePanel>();
	
			// One extra row beyond the list is drawn as an empty entry by OnUpdateItem; the count
			// is updated on every load.
			draggblePanel.ItemCount = rankingList.Count + 1;
			draggblePanel.ExtraItemCount = 5;
	
			draggblePanel.onUpdateItem = OnUpdateItem;
			draggblePanel.onUpateVisibleIndexRange = OnUpdateVisibleIndexRange;
		}
		else
		{
			// On later loads, only the count changes and the existing rows are redrawn.
			draggblePanel.ItemCount = rankingList.Count + 1;
			draggblePanel.RefreshItem();
		}
    }

	void OnUpdateItem(GameObject item, int index)
	{
		UserInfoDetail userInfo = item.GetComponent<UserInfoDetail>();

		if (index >= rankingList.Count)
		{
			userInfo.SetEmptyUserData();
		}
		else
		{
			userInfo.SetUserData(rankingList[index]);
		}
	}

	void OnUpdateVisibleIndexRange(int beginIndex, int endIndex)
	{
		bool hasDormancyUser = false;
		int startIndex = Mathf.Max(1, beginIndex);	// プレイヤー情報は外す
		for (int index = startIndex; index <= endIndex-1; ++index)
		{
			hasDormancyUser |= (FriendDataBase.UserDormancyType.SOCIAL_DORMANCY == rankingList[index].userStatus.userStatus);
			// A zero-coin entry counts the same as a dormant one.
			hasDormancyUser |= (0 == rankingList[index].dailyMissionCoin);
		}

		if (isDormancyUser)
		{
			// The arrow fades in only when none of the checked visible rows is dormant or has zero
			// coin.
			ShowArrow(!hasDormancyUser);
		}
    }

	void ShowArrow(bool enable)
	{
		const string RankingPanelName = "Panel (Ranking)";
		GameObject rankingPanel = GameUtility.FindFast(RankingPanelName, "FastFind");
		if (GameUtility.IsNullOrInactive(rankingPanel))
		{
			return;
		}

		GameObject arrowObject = GameUtility.FindRecursively(rankingPanel.transform, "GuideArrow", false);
		if (null == arrowObject)
		{
			return;
		}

		// The arrow is activated first so the alpha tween is visible, then faded in or out over
		// 0.15.
		arrowObject.SetActive(true);

		GameUtility.SetSpriteTweenAlphaRecursively( arrowObject, enable, 0.15f );
	}
}

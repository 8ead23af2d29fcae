/*
 * Friend record whose DeepCopy overwrites every field of an existing instance from another one,
 * including the nested status, the stage info and the jackpot letter map. The nested objects are
 * copied into in place, so any other holders of those objects see the new values. dormancyType is
 * kept as a raw int and compared against UserDormancyType by IsDormancyEventType.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendDataBase
{
	public string name;
	public long memberNo;
	public int level;
	public int maxCombo;
	public int winJackpotCount;
	public int stampCount;
    public DORTERIOJackpotLetterDic jackpotLetterMap;
	public string lastConnectionTime;
	public string imageUrl;
	public int dailyMissionCoin;
	public int rank;
	public bool sendHelper;
	public bool requestHelper;
	public string msg;
	public double sortValue;
	public bool sallyCharacter;
	public int dormancyType;
    public int frameItemId;

	public StatusInfo userStatus = new StatusInfo();
	public PlayStageInfo stageInfo = new PlayStageInfo();

	public class StatusInfo
	{
		public UserDormancyType userStatus;
		public string reinterWaitingTime;

		public void DeepCopy(StatusInfo rhs)
		{
			userStatus = rhs.userStatus;
			// String.Clone returns the same instance, so the copy shares the string and ?. only
			// handles a null source.
			reinterWaitingTime = (string)rhs.reinterWaitingTime?.Clone();
		}
	};

	public class PlayStageInfo
	{
		public int gameId;
		public int themeId;

		public void DeepCopy(PlayStageInfo rhs)
		{
			gameId = rhs.gameId;
			themeId = rhs.themeId;
		}
	};

	public enum UserDormancyType
	{
		DORMANCY = 0,
		ACTIVE = 1,
		REWARED = 2,
		SOCIAL_ACTIVE = 20,//活動中
		SOCIAL_REQREINTERANCE = 21, //リインターリクエスト中
		SOCIAL_DORMANCY = 22,   //放置中
		NONE = 99
	};

	public bool IsDormancyEventType(UserDormancyType type)
	{
		// Compares the raw int with the member's value; for example, dormancyType 21 matches
		// SOCIAL_REQREINTERANCE.
		return dormancyType == (int)type;
	}

	public void DeepCopy(FriendDataBase rhs)
	{
		// A null source leaves this object unchanged.
		if (rhs == null)
		{
			return;
		}
		// A string the source lacks stays null in the copy.
		name = (string)rhs.name?.Clone();
		memberNo = rhs.memberNo;
		level = rhs.level;
		maxCombo = rhs.maxCombo;
		winJackpotCount = rhs.winJackpotCount;
		stampCount = rhs.stampCount;

        if (rhs.jackpotLetterMap != null)
        {
            // Copies into the existing map, made first when this side has none.
            if (jackpotLetterMap == null)
            {
                jackpotLetterMap = new DORTERIOJackpotLetterDic { letterMap = new Dictionary<string, long>() };
            }
            jackpotLetterMap.DeepCopy(rhs.jackpotLetterMap);
        }
        else
        {
            // With no source map, any map on this side is dropped rather than emptied.
            jackpotLetterMap = null;
        }

		lastConnectionTime = (string)rhs.lastConnectionTime?.Clone();
		imageUrl = (string)rhs.imageUrl?.Clone();
		dailyMissionCoin = rhs.dailyMissionCoin;
		rank = rhs.rank;
		sendHelper = rhs.sendHelper;
		requestHelper = rhs.requestHelper;
		msg = (string)rhs.msg?.Clone();
		sortValue = rhs.sortValue;
		sallyCharacter = rhs.sallyCharacter;
		dormancyType = rhs.dormancyType;

		// Needs rhs.userStatus and rhs.stageInfo to be non-null; the field initializers provide
		// them unless they are reassigned.
		userStatus.DeepCopy(rhs.userStatus);
		stageInfo.DeepCopy(rhs.stageInfo);
        frameItemId = rhs.frameItemId;
	}
}

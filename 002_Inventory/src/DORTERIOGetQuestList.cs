/*
 * Holds quest data and fetches it: Request posts an empty request to the quest list endpoint. Each
 * returned Quest carries a config string that decides its type and index. It also carries a lazily
 * created UserQuest that holds the player's own progress on that quest.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserQuest
{
	public enum eQuestReward
	{
		Ruby      	= 3,
		Chip	  	= 4,
		JamesOpen 	= 5,
	};
	public int questId;
	public int point;
	public bool completeYn;
	public bool receiveRewardYn;
	
    public UserQuest()
    {
		this.point = 0;
		this.questId = 0;
		this.completeYn = false;
		this.receiveRewardYn = false;
	}
	
	public void Print()
	{
		OcDebug.LogDebug(questId + ": " + point + "Point" + completeYn + "  " + receiveRewardYn);
	}
}

public class Quest
{
	public enum QuestType
	{
		NONE  		= 0,
		IF10  		= 3,
		IF30  		= 4,
		IF50  		= 5,
		IF100  		= 7,
		IFMAX  		= 10,
		ETC   		= 1000,
	}

	public int          questId;
	public int          point;
	public string 	    config;
	public DateTime     startDate;
	public DateTime     endDate;
	public int		    seq;
	public string		questType;
	
	private UserQuest   mUserQuest; // 서버에서 파싱하지 않는다. 퀘스트 성공/실패 체크해서 있으면 추가하고 없으면 만들어준다.
	/// <summary>
	/// Never returns null: the first get creates a default UserQuest with zero id and points and
	/// both flags false, and assigning null makes the next get create a fresh one.
	/// </summary>
	public 	UserQuest   userQuest
	{
		get
		{
			if(mUserQuest == null) mUserQuest = new UserQuest();
			return mUserQuest;
		}
		set { mUserQuest = value; }
	}
		

	/// <summary>
	/// True only when config equals one of the three invite-mission values from Config; any other
	/// string gives false.
	/// </summary>
	public bool IsInviteQeust()
	{
		if(config.Equals(Config.GetInviteMission10()) == true) return true;
		if(config.Equals(Config.GetInviteMission30()) == true) return true;
		if(config.Equals(Config.GetInviteMission50()) == true) return true;
		return false;
	}

	public Quest.QuestType GetQuestType()
	{
		// Enum.Parse throws ArgumentException when config names no QuestType member, so callers
		// that can meet unknown configs use GetQuestIndex instead.
		return (QuestType)Enum.Parse(typeof(Quest.QuestType), config);
	}
	
	public int GetQuestIndex()
	{
		try
		{
			// Example: config "IF50" gives 5, and numeric strings also parse, so "4" gives 4.
			// Unknown names and null land in the catch below and give ETC, 1000.
			return (int)Enum.Parse(typeof(Quest.QuestType), config);
		}
		catch(ArgumentException)
		{
			return (int)Quest.QuestType.ETC;
		}
	}	
	
	public void Print()
	{
		OcDebug.LogDebug(questId + ": " + point + "Point" + config);
	}
}

public class ReqGetQuestList: ReqBase
{
}
	
public class ResGetQuestList: ResBase
{
	public List<Quest> questList;
}

public class DORTERIOGetQuestList: DORTERIOBase
{
	private const string apiUrl = "/api/quest/list";
	
	public static void Request(HttpCommand<ResGetQuestList>.CompleteHandler callback) 
	{
		var req = new ReqGetQuestList();
		HttpCommand<ResGetQuestList>.MakeCommand(req, apiUrl, callback);
	}
}

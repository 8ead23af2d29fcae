/*
 * Stores player settings and progress: the last played games, audio, tutorial flags, language,
 * push choice and which reserved items are used. Reserved items are keyed by their enum name in
 * reservedItemDic, where an entry of true means used. UseReservedItem and SetLastPlayedGameId make
 * their change and then have AppEnvironment save the preferences immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerPreference{
	public long savedMemberNumber;
	public bool FirstUseRewardSpin = true;
	
	public SolreVel.GameID LastPlayedGameId = SolreVel.GameID.Brown;
	public SolreVel.GameID NewOpenGameId = SolreVel.GameID.Brown;
	public SolreVel.GameID LastNormalGameId = SolreVel.GameID.Brown;	//일반 게임 아이디
	public SolreVel.GameID LastSpecialGameId = SolreVel.GameID.BrownSpecial;	//특수 스테이지 게임 아이디

	public bool HighSpecOn = true;
	public float BGMVolum = 1.0f;
	public float FXVolum = 1.0f;
	
	public bool TutorialBasic = false;              // 메인 기본 튜토리얼.
	public bool TutorialChainCombo = false;         // 체인콤보 튜토리얼 끝.
	public bool TutorialJackpot = false;            // 잭팟 튜토리얼.   
	public bool TutorialBasicReward = false;        // 메인 기본 튜토리얼 보상 처리완료.
	public bool FirstEnterFriendList = false;       // 첫 친구보상기능 이용 유무
    public bool FirstEnterInviteFriend = false;     // 첫 친구초대 이용 유무
	
	public int SaveJamesOpen;

	public bool SallyTutorial = false;

	//새로운 게임 광고를 보여준 시간
	public int NewGameShowTime;
	//새로운 게임이 오픈된 시간
	public DateTime NewGameOpenDateTime;
	
	/// <summary>
	/// Starts as Unknow until a language is chosen.
	/// </summary>
	public OCLocalization.Language Language = OCLocalization.Language.Unknow;
	public bool PushMessage = true;
	public string GetLanguageOnlyPromotion()
	{
		return OCLocalization.Convert(Language).ToString();
	}
	
	//reservation Category
	public Dictionary<string, bool> reservedItemDic = new Dictionary<string, bool>();
	/// <summary>
	/// A missing key gives Invaild, an entry of true gives Expire, and an entry of false gives
	/// Vaild.
	/// </summary>
	public RubyDiscountState GetRubyDiscountState()
	{
		string key = ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT.ToString();
		if (false == reservedItemDic.ContainsKey(key))
		{
			return RubyDiscountState.Invaild;
		}

		if(reservedItemDic[key] == true)
		{
			return RubyDiscountState.Expire;
		}

		return RubyDiscountState.Vaild;
	}

	/// <summary>
	/// Adds the key or overwrites it, so repeated calls leave the entry true.
	/// </summary>
	public void UseReservedItem(ReqGetReservedItemKey.ItemReservationType reservationType)
	{
		string key = reservationType.ToString();
		if (!reservedItemDic.ContainsKey(key))
		{
			reservedItemDic.Add(key, true);
		}
		else
		{
			reservedItemDic[key] = true;
		}

		AppEnvironment.Instance.SavePlayerPerference();
	}

	/// <summary>
	/// An absent key counts as not used.
	/// </summary>
	public bool IsUsedReservedItem(ReqGetReservedItemKey.ItemReservationType reservationType)
	{
		string key = reservationType.ToString();
		if (!reservedItemDic.ContainsKey(key))
		{
			return false;
		}

		return reservedItemDic[key];
	}

	/// <summary>
	/// A game id that is neither normal nor special updates only LastPlayedGameId.
	/// </summary>
	public void SetLastPlayedGameId(SolreVel.GameID newGameId)
	{
		LastPlayedGameId = newGameId;
		if (GameUtility.IsNormalStageGameId(newGameId))
		{
			LastNormalGameId = newGameId;
		}
		else if (GameUtility.IsSpecialStageGameId(newGameId))
		{
			LastSpecialGameId = newGameId;
		}

		AppEnvironment.Instance.SavePlayerPerference();
	}

	public enum RubyDiscountState
	{
		Invaild = 0,
		Vaild,
		Expire,
	}

}

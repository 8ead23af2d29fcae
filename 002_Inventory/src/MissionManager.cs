/*
 * Turns gameplay coin events into mission actions and refreshes the daily line-character mission
 * once per day after a configured hour. LoadNewlineCharacterMission compares the current hour with
 * the reset hour stored in GameInfo row 48. The first call at or past that hour, after a call
 * before it, requests the mission under a pause lock and a loading indicator and hands the result
 * to LineMissionManager. The SendMission overloads filter by coin type or coin state and map each
 * qualifying event to a MissionActionType, passing it to SendMission(MissionActionType, int).
 * MissionCompleteRewardOn checks the reward state of the quest chosen by GetDailyQuest.
 */
using System;
using UnityEngine;
using UnityStarFish;

public class MissionManager : MonoBehaviour {
	const string pauseLockName = "MissionManager"; 
	/// <summary>
	/// Starts true, so no request fires until a call before the reset hour clears it; the first
	/// call at or after the reset hour sets it again. With a reset hour of 5, a call at 4 clears
	/// it, a call at 5 sets it and requests once, and later calls that day do nothing.
	/// </summary>
	bool checkNextLineCharacterMissionInfoLoad = true;

	public void LoadNewlineCharacterMission () {
		int resetTimeHour = DataMap.GetInstance().GetIntData("GameInfo", "Value", 48);
		if (AppEnvironment.Instance.GetNowTime().Hour >= resetTimeHour) {
			if (checkNextLineCharacterMissionInfoLoad == false) {
				checkNextLineCharacterMissionInfoLoad = true;
				PopupOnNewMission();
			}
		} else {
			checkNextLineCharacterMissionInfoLoad = false;
		}
	}

	void PopupOnNewMission () {
		SceneManager.Instance.SetSallyLoading(true, false);
		
		// Both the pause lock and the loading indicator are released at the top of the callback,
		// before the error check, so a failed request also undoes them.
		GPBaseGamePause.LockPause(pauseLockName); 
		DORTERIOGetLineCharacterMission.Request(delegate(ResGetLineCharacterMission res) {
			GPBaseGamePause.UnlockPause(pauseLockName); 
			SceneManager.Instance.SetSallyLoading(false, false);
			
			if (res.dozerResult.IsError()) {
				return;
			}
			
			LineMissionManager.Instance.SetCharacterDailyMission(res.info);
		});
	}

    public Quest GetDailyQuest()
    {
        // Skips quests whose config contains "IF" and returns the first remaining one. A missing
        // userQuest is replaced by a new one with zero points and stored on the quest, so callers
        // can read it without a null check.
        if (GameUtility.IsNull(UserDataManager.questList)) {
            return null;
        }

        foreach (Quest quest in UserDataManager.questList) {
            if (quest.config.Contains("IF")) {
                continue;
            }

            UserQuest userQuest = quest.userQuest;
            if (userQuest == null) {
                userQuest = new UserQuest();
                userQuest.point = 0;
            }
            quest.userQuest = userQuest;

            return quest;
        }

        return null;
    }


    public bool MissionCompleteRewardOn()
    {
        Quest q = GetDailyQuest();
        
        if (q == null) {
            return false;
        }

        // A reward is pending only when the quest is complete and its reward has not yet been
        // received.
        if (q.userQuest.completeYn && !q.userQuest.receiveRewardYn)
            return true;

        return false;
    }

    public void SendMission(SolreVel.CoinType coinType, int point, SolreVel.JackpotAlphabetType type)
    {
        // Only jackpot-letter coins count; each letter maps to its own action, and any other
        // letter value is ignored.
        if (!coinType.Equals(SolreVel.CoinType.O_Coin_JackpotLetter)) {
            return;
        }

        switch (type)
        {
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_L:
            SendMission(MissionActionType.JackpotL, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_I:
            SendMission(MissionActionType.JackpotI, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_N:
            SendMission(MissionActionType.JackpotN, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_E:
            SendMission(MissionActionType.JackpotE, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_J:
            SendMission(MissionActionType.JackpotJ, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_A:
            SendMission(MissionActionType.JackpotA, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_C:
            SendMission(MissionActionType.JackpotC, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_K:
            SendMission(MissionActionType.JackpotK, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_P:
            SendMission(MissionActionType.JackpotP, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_O:
            SendMission(MissionActionType.JackpotO, point);
            break;
        case SolreVel.JackpotAlphabetType.Coin_JackpotLetter_T:
            SendMission(MissionActionType.JackpotT, point);
            break;
        }
    }

    public void SendMission(SolreVel.CoinState state, int point)
    {
        // Only the Big and Long states produce actions; other states are dropped.
        switch (state)
        {
        case SolreVel.CoinState.Big:
            SendMission(MissionActionType.Big, point);
            break;
        case SolreVel.CoinState.Long:
            SendMission(MissionActionType.Long, point);
            break;
        }
    }

    public void SendMission(SolreVel.CoinType coinType, int point, int chainNo)
    {
        if (!coinType.Equals(SolreVel.CoinType.O_Coin_Chain)) {
            return;
        }

        // Thresholds are cumulative, so one chain reports every tier it reached: chainNo 12 sends
        // ChainCombo10, 7, 5 and 3, each with the same point.
        if (chainNo >= 20) {
            SendMission(MissionActionType.ChainCombo20, point);
        }
        if (chainNo >= 15) {
            SendMission(MissionActionType.ChainCombo15, point);
        }
        if (chainNo >= 10) {
            SendMission(MissionActionType.ChainCombo10, point);
        }
        if (chainNo >= 7) {
            SendMission(MissionActionType.ChainCombo7, point);
        }
        if (chainNo >= 5) {
            SendMission(MissionActionType.ChainCombo5, point);
        }
        if (chainNo >= 3) {
            SendMission(MissionActionType.ChainCombo3, point);
        }
    }

    public void SendMission(SolreVel.CoinType coinType, int point)
    {
        // Plain numbered coins, LevelupBig and Capsule are listed to do nothing, as is any coin
        // type not named. Only jewel, chip box and magnet coins send actions.
        switch (coinType)
        {
        case SolreVel.CoinType.O_Coin_1:
        case SolreVel.CoinType.O_Coin_2:
        case SolreVel.CoinType.O_Coin_3:
        case SolreVel.CoinType.O_Coin_4:
        case SolreVel.CoinType.O_Coin_5:
        case SolreVel.CoinType.O_Coin_6:
        case SolreVel.CoinType.O_Coin_7:
        case SolreVel.CoinType.O_Coin_8:
        case SolreVel.CoinType.O_Coin_9:
        case SolreVel.CoinType.O_Coin_10:
        case SolreVel.CoinType.O_Coin_LevelupBig:
        case SolreVel.CoinType.O_Coin_Capsule:
            break;
        case SolreVel.CoinType.O_Coin_SpinJewely:
            SendMission(MissionActionType.Juwel, point);
            break;
        case SolreVel.CoinType.O_Coin_ChipBox:
            SendMission(MissionActionType.Box, point);
            break;
        case SolreVel.CoinType.O_Coin_Magnet:
            SendMission(MissionActionType.Magnet, point);
            break;
        }
    }

    /// <summary>
    /// Every other overload ends here after mapping its event.
    /// </summary>
    public void SendMission(MissionActionType actionType, int point)
    {
    }
}

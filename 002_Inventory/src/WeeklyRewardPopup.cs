/*
 * Shows this week's point reward, claims it from the server on close, and offers a timeline share
 * that claims it after sharing. Awake takes the pending reward info from UserDataManager and then
 * clears it. That info must therefore be set before the popup is created, and it is read only
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeeklyRewardPopup : MonoBehaviour
{
	private List<int> nextGoalList;
	int rewardItemId;
	long rewardItemKey;
	int rewardItemAmount;
	int usedCoinAmount;

	// Use this for initialization
	void Awake ()
	{
		//다음 골 리스트
		nextGoalList = new List<int>();
		// Goals must stay in ascending order, because both goal lookups compare neighbouring
		// pairs.
		nextGoalList.Add(3000);
		nextGoalList.Add(5000);
		nextGoalList.Add(7000);
		
		//이번주 유저 보상 아이템 정보
		rewardItemId = UserDataManager.weeklyPointRewardInfo.itemId;
		rewardItemKey = UserDataManager.weeklyPointRewardInfo.weeklyRewardHistoryId;
		usedCoinAmount = UserDataManager.weeklyPointRewardInfo.point;
		rewardItemAmount = UserDataManager.weeklyPointRewardInfo.amount;
		UserDataManager.weeklyPointRewardInfo = null;
		
		//보상 아이템명
		string itemName = MessageStr.GetGoodsName((SolreVel.EItemNum)rewardItemId);
		
		//보상 아이템 정보
		UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Description)");
		descLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.WeeklyRewardBodyDesc), usedCoinAmount,itemName,rewardItemAmount);
		
		//다음 골 정보
		UISysFontLabel3 additionDescLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (AdditionDescription)");
		// The next-goal line shows only for points strictly between 3000 and 7000; exactly 3000 or
		// 7000 hides it.
		if(usedCoinAmount > nextGoalList[0] && usedCoinAmount < nextGoalList[nextGoalList.Count-1])
		{
			additionDescLabel.gameObject.SetActive(true);
			additionDescLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.WeeklyRewardAdditionDesc), GetNextGoalAmount(usedCoinAmount));
		}
		else
		{
			additionDescLabel.gameObject.SetActive(false);	
		}
	}

	private int GetNextGoalAmount(int currentCoinAmount)
	{
		for(int indexOfGoal = 1; indexOfGoal < nextGoalList.Count; indexOfGoal++)
		{
			// Example: 4200 points match the pair 3000 and 5000 and return 5000; 5000 points also
			// match that first pair and return 5000.
			if(nextGoalList[indexOfGoal-1] <= currentCoinAmount && currentCoinAmount <= nextGoalList[indexOfGoal])
			{
				return nextGoalList[indexOfGoal];
			}
		}

		return 0;
	}
	
	private int GetCurrentGoalAmount(int currentCoinAmount)
	{
		// Example: 6000 matches the pair 5000 and 7000 and returns 5000; points outside 3000 to
		// 7000 fall through to the last goal, 7000.
		for(int indexOfGoal = 1; indexOfGoal < nextGoalList.Count; indexOfGoal++)
		{
			if(nextGoalList[indexOfGoal-1] <= currentCoinAmount && currentCoinAmount <= nextGoalList[indexOfGoal])
			{
				return nextGoalList[indexOfGoal-1];
			}
		}

		return nextGoalList[nextGoalList.Count - 1];
	}
	
	private void OnClickClose()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);

		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOReceiveRewardItem.RequestWeeklyReward(rewardItemId, rewardItemKey, (res) => {
			SceneManager.Instance.SetSallyLoading(false);
			
			if(res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
				// On error the popup stays open and the reward is not claimed.
				return;
			}
			
			GlobalService.Instance.Goods.SetItemList(res.itemInfo);
			
			GlobalBtnManager.Instance.ResetNum();
			
			LazyPopupManager.Instance.Close(SolreVel.PopupName.WeeklyRewardPopup);
		});
	}

	private void OnClickShare()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		string itemName = MessageStr.GetGoodsName((SolreVel.EItemNum)rewardItemId);
		
		int currentGoal = GetCurrentGoalAmount(usedCoinAmount);
		string spreadMoney = currentGoal.ToString();
		
		string localDesc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.Weekly);
		string shareDesc = string.Format(localDesc, currentGoal, itemName, rewardItemAmount);

		// OnClickClose is passed as the share callback, so the reward claim runs after sharing.
		OCSendTimeLineShare.ShareTimeLine(shareDesc, OCSendTimeLineShare.TimeLineType.Weekly, new PopUp_Text_OK.EventFunction(OnClickClose), spreadMoney);
	}
}

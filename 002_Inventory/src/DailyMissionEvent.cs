/*
 * Shows the daily mission event popup. On Start it hides the global button panel and reads the
 * event info from the sale bonus manager. It then finds the child widgets by name and fills them
 * in. Seven gauge sprites show the current mission count, and each reward history entry gets one
 * reward slot with its image and amount. A slot is dimmed and checked once its goal is reached.
 * missionGoalCount must be set before SetUILink, because it sizes the reward arrays, and SetUILink
 * must run before SetUIInfo, which reads those arrays.
 */
using UnityEngine;
using SolreVel;

public class DailyMissionEvent : MonoBehaviour
{
	//Link
	private UIButtonMessage mBtnMessageOk;
	private UISysFontLabel3 mDuration;
	private UISysFontLabel3 mDescription;
	private UISysFontLabel3 mBelowDescription;
	private GameObject[] mGoProgress;
	private GameObject[] mGoRewards;
	private UISprite[] mRewardImage;
	private UISysFontLabel3[] mRewardCount;

	/// <summary>
	/// Number of reward slots, taken from the count of reward history entries; it sizes all three
	/// reward arrays.
	/// </summary>
	private int missionGoalCount;
	private const int dayOfWeek = 7;
	private ResDailyMissionBonusEventInfo mDailyMissionEventInfo;
	private GameObject mGoGlobalButton;

	private void Start()
	{
		mGoGlobalButton = GameUtility.FindFast("Panel (GlobalBtn)", "FastFind");
		mGoGlobalButton.SetActive(false);

		mDailyMissionEventInfo = GlobalService.Instance.SaleBonusMgr.DailyMissionEventInfo;
		missionGoalCount = mDailyMissionEventInfo.missionBonusHistory.Count;
		SetUILink();
		SetUIInfo();

		

	}

	private void SetUILink()
	{
		mBtnMessageOk = GameUtility.FindRecursively<UIButtonMessage>(this.transform, "Button (Ok)");
		mDuration = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (Duration)");
		mDescription = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (Description)");
		mBelowDescription = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (BelowDescription)");
		mGoProgress = new GameObject[dayOfWeek];
		for (int i = 0; i < dayOfWeek; i++)
		{
			// Gauge names use two-digit indices, so i = 3 looks up "Sprite (Gage)_03".
			mGoProgress[i] = GameUtility.FindRecursively(this.transform, string.Format("Sprite (Gage)_{0:00}", i));
		}

		mGoRewards = new GameObject[missionGoalCount];
		mRewardImage = new UISprite[missionGoalCount];
		mRewardCount = new UISysFontLabel3[missionGoalCount];
		for (int i = 0; i < missionGoalCount; i++)
		{
			// Reward slots are looked up by path with unpadded indices: "RewardSet/Reward_0",
			// "RewardSet/Reward_1", and so on.
			mGoRewards[i] = GameUtility.FindRecursively(this.transform, string.Format("RewardSet/Reward_{0}", i));
			mRewardImage[i] = GameUtility.FindRecursively<UISprite>(mGoRewards[i], "Sprite (Reward)");
			mRewardCount[i] = GameUtility.FindRecursively<UISysFontLabel3>(mGoRewards[i], "Label (Count)");
		}
	}

	private void SetUIInfo()
	{
		// Closing also re-shows the global button panel that Start hid.
		mBtnMessageOk.onAction = () => { LazyPopupManager.Instance.Close(PopupName.DailyMissionEventPopup); mGoGlobalButton.SetActive(true); }; 
	
		GameObject GoAnimationSet = GameUtility.FindRecursively(this.transform, "AnimationSet");

		float CoinAnimationLimit = 10;
		float CoinAnimationTime = 1;
		// The set starts tilted to -10 degrees on z, then rotates to +10 over 1 second in a linear
		// ping-pong, so it swings between -10 and +10 for as long as it exists.
		GoAnimationSet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -CoinAnimationLimit));
		iTween.RotateTo(GoAnimationSet.gameObject, iTween.Hash("z", CoinAnimationLimit, "time", CoinAnimationTime,
			"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

		for (int i = 0; i < dayOfWeek; i++)
		{
			// Gauge i is lit only while i is below the mission count; a count of 3 lights gauges 0
			// to 2 and hides 3 to 6.
			if (i < mDailyMissionEventInfo.missionCnt)
			{
				mGoProgress[i].SetActive(true);
			}
			else
			{
				mGoProgress[i].SetActive(false);
			}
		}

		for (int i = 0; i < missionGoalCount; i++)
		{

			// Every slot but the last gets reached/pending styling; the last slot only gets its
			// amount, prefixed with a space.
			if (i != missionGoalCount - 1)
			{
				UISprite missionCheck = GameUtility.FindRecursively<UISprite>(mGoRewards[i], "Sprite (DailyMissionEvent_Check)");
				UISprite missionReard = GameUtility.FindRecursively<UISprite>(mGoRewards[i], "Sprite (Reward)");

				// A slot stays pending (full alpha, no check) while its required count is above
				// the current one; at equal or lower, e.g. required 5 and current 5, it turns half
				// transparent with the check shown.
				if (mDailyMissionEventInfo.missionBonusHistory[i].missionCnt > mDailyMissionEventInfo.missionCnt)
				{
					missionReard.alpha = 1.0f;
					missionCheck.gameObject.SetActive(false);
				}
				else
				{
					missionReard.alpha = 0.5f;
					missionCheck.gameObject.SetActive(true);
				}

				UILabel Label = GameUtility.FindRecursively<UILabel>(mGoRewards[i], "Label (Count)");
				// Only the first reward item of each entry is shown, both as the amount here and
				// as the image below.
				Label.text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionEventReward), mDailyMissionEventInfo.missionBonusHistory[i].rewardItemInfo.rewardItems[0].amount);
			}

			else
			{
				string CoinAmount = string.Format(" {0}", mDailyMissionEventInfo.missionBonusHistory[i].rewardItemInfo.rewardItems[0].amount);
				UISysFontLabel3 Label = GameUtility.FindRecursively<UISysFontLabel3>(mGoRewards[i], "Label (Count)");
				Label.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionEventReward), CoinAmount);
			}

			GameUtility.SetSpriteProperty(mRewardImage[i], GameUtility.GetGoodsSpriteName((EItemNum)mDailyMissionEventInfo.missionBonusHistory[i].rewardItemInfo.rewardItems[0].itemId));
		}

		// The duration comes from the first history entry's dates, so at least one entry is
		// required; an empty history makes this index throw.
		mDuration.Text = AppEnvironment.Instance.GetDurationText(mDailyMissionEventInfo.missionBonusHistory[0].startDate, mDailyMissionEventInfo.missionBonusHistory[0].endDate
			, MessageStr.LocalizationId.DailyMissionEventDuration);
		mDescription.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionEventRewardContents);
		mDescription.MaxWidthPixels = 380;
		mBelowDescription.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.BelowRewardMent);
		mBelowDescription.MaxWidthPixels = 600;
	}
}

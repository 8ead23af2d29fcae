/*
 * Shows the rare-item button on request, at most once every 60 seconds counted from the end of
 * loading. ActivateTestModeProcess checks the cooldown, picks an item type from the current game
 * id, and restarts the timer.
 */
using UnityEngine;

public class GPBaseRareTestController : MonoBehaviour
{
	private const int testCoolTimeSeconds = 60;

	private bool mIsTestMode = true;

	private System.DateTime testStartCoolTime;

	public bool IsTestMode
	{
		get
		{
			return mIsTestMode;
		}
		set
		{
			mIsTestMode = value;
		}
	}

	private void Start()
	{
		AddEvent();
	}

	private void OnDestroy()
	{
		RemoveEvent();
	}

	private void AddEvent()
	{
		GPBaseMain.Instance.AddLoadingEventFunctoion(LoadingEndEvent);
	}

	private void RemoveEvent()
	{
		GPBaseMain.Instance.RemoveLoadingEventFunctoion(LoadingEndEvent);
	}

	private void LoadingEndEvent()
	{
		System.DateTime nowTime = AppEnvironment.Instance.GetNowTime();
		testStartCoolTime = nowTime.AddSeconds(testCoolTimeSeconds);
	}

	/// <summary>
	/// Calls made before the cooldown expires do nothing; once it has expired, the timer restarts
	/// even if the game id shows no button.
	/// </summary>
	public void ActivateTestModeProcess()
	{
		System.DateTime nowTime = AppEnvironment.Instance.GetNowTime();
		if ((testStartCoolTime - nowTime).TotalSeconds < 0.0)
		{
			ShowButton();
			ResetTime();
		}
	}

	private void ShowButton()
	{
		// Each known game id maps to a fixed item type; any other id only logs a warning.
		switch (GlobalService.Instance.CurrentGameId)
		{
		case SolreVel.GameID.Brown:
			NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.ThreeSet);
			break;
		case SolreVel.GameID.Moon:
			NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.Shake);
			break;
		case SolreVel.GameID.Cony:
			NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.Shower);
			break;
		default:
			OcDebug.LogWarning("Invalid GameId: " + GlobalService.Instance.CurrentGameId.ToString());
			break;
		}
	}

	private void ResetTime()
	{
		testStartCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(testCoolTimeSeconds);
	}
}

/*
 * Keeps the on-screen chip count, bundle image and chip-bonus event badge in step with the chip
 * amount held in GlobalService.Instance.Goods. Start finds the UI pieces and then polls
 * TrySetEvent once a second. AddChipOnlyObtain applies the bonus multiplier and passes the result
 * to AddChip. AddChip stores the chips, checks stage unlocks, and calls SyncChip to refresh the
 * label and image.
 */
using System;
using UnityEngine;

public class GPBaseGameCoinManager : MonoBehaviour
{
    private EventObjectController eventCtrl;

	private UISprite chipBoxSprite;
	private UISprite chipBundleSprite;
	private UISprite chipCaptionSprite;
	private UILabel chipLabel;

	/// <summary>
	/// Starts at -1, so the first SyncChip with a non-negative amount always refreshes.
	/// </summary>
	private int lastChipAmount = -1;

	/// <summary>
	/// Starts false, so TrySetEvent changes nothing, and eventCtrl stays unset, until the bonus is
	/// first seen active.
	/// </summary>
	private bool prevEventState = false;
	
	void Start()
	{
		GameObject node = GameUtility.FindFast("ChipBox", "FastFind");
		chipBoxSprite = GameUtility.FindRecursively<UISprite>(node.transform, "Sprite (Box)", false);
		chipBundleSprite = GameUtility.FindRecursively<UISprite>(node.transform, "Sprite (Bundle)", false);
        chipCaptionSprite = GameUtility.FindRecursively<UISprite>(chipBoxSprite.transform.parent, "Sprite (Chip)", false);
		chipLabel = GameUtility.FindRecursively<UILabel>(node.transform, "Amount/Label (Amount)", false);

		chipLabel.text = GlobalService.Instance.Goods.GetChipAmount().ToString("N0");

        // Polls the bonus state every second, starting at once.
        InvokeRepeating("TrySetEvent", 0, 1);
	}

	void TrySetEvent()
	{
        bool curEventState = GlobalService.Instance.SaleBonusMgr.IsChipGetBonus(GlobalService.Instance.CurrentGameId);
        // Only a change of state touches the UI, and the event badge and the chip caption are
        // shown alternately.
        if (curEventState == prevEventState)
        {
            return;
        }

        prevEventState = curEventState;
        
        var eventBg = GameUtility.FindRecursively(chipBoxSprite.transform.parent, "EventSet");
        eventCtrl = GameUtility.FindRecursively<EventObjectController>(eventBg.transform, "EventLabelSet");
        eventBg.SetActive(curEventState);
        chipCaptionSprite.gameObject.SetActive(!curEventState);
	}
	
	public void AddChip(int amount)
	{
		Debug.Log("AddChip amount = " + amount);
		int totalAmount = GlobalService.Instance.Goods.AddChipAmount(amount);
		TryOpenUnlockStagePopup(totalAmount);
		SyncChip();
	}

	public void AddChipOnlyObtain(int amount)
	{
		Debug.Log("Step 2 amount = " + amount);
		int chipMultipleValue = GlobalService.Instance.SaleBonusMgr.GetChipMultipleValue(GlobalService.Instance.CurrentGameId);
		// For example, 10 chips with a multiplier of 2 are added as 20.
		amount *= chipMultipleValue;

		Debug.Log("Step 3 ,,, MultipleValue = " + chipMultipleValue + " ,,, amount = " + amount);
		AddChip(amount);
	}
	
	public void SyncChip()
	{
		int curChipAmount = GlobalService.Instance.Goods.GetChipAmount();
		
		// Skips the bundle refresh, label update and punch animation when the amount has not
		// changed.
		if (lastChipAmount == curChipAmount)
		{
			Debug.Log("LastChipAmount == CurChipAmount");
			return;
		}
		
		lastChipAmount = curChipAmount;
		
		RefreshBucketImage(curChipAmount);

		Debug.Log("Update Chip Count !!! ,,, CurChipAmount = " + curChipAmount);
        // N0 formats the number with group separators and no decimals.
        chipLabel.text = curChipAmount.ToString("N0");

        iTween.PunchScale(chipLabel.gameObject, iTween.Hash("x", 5f, "y", 5f, "time", 1f));
	}

	private void RefreshBucketImage(int chipAmount)
	{
		// Three tiers: at or below the start value the bundle is hidden, below the middle value
		// ChipBundle01 shows, and otherwise ChipBundle02 shows. With thresholds of 100 and 500, an
		// amount of 100 hides it, 499 gives ChipBundle01 and 500 gives ChipBundle02.
		if (chipAmount <= DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 23))
		{ // 23  => StartNum
			if (chipBundleSprite.gameObject.activeSelf == true)
			{
				// Clearing the name makes the Equals checks below fail later, so the sprite is set
				// again when the amount rises.
				chipBundleSprite.spriteName = string.Empty;
				chipBundleSprite.gameObject.SetActive(false);
			}
		}
		else if (chipAmount < DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 24))
		{ // 24  => MiddleNum
			if (chipBundleSprite.spriteName.Equals("ChipBundle01") == false)
			{
				chipBundleSprite.gameObject.SetActive(true);
				GameUtility.SetSpriteProperty(chipBundleSprite, "ChipBundle01");
			}
		}
		else
		{
			if (chipBundleSprite.spriteName.Equals("ChipBundle02") == false)
			{
				chipBundleSprite.gameObject.SetActive(true);
				GameUtility.SetSpriteProperty(chipBundleSprite, "ChipBundle02");
			}
		}
	}
	
	private static void TryOpenUnlockStagePopup(int curChipAmount)
	{
		StageUnlockData.Instance.OpenGamePopupAndCheck(curChipAmount, StageOpenPopup.OpenCondition.Chip);
	}

    public void ShowEventLabel()
    {
        bool curState = GlobalService.Instance.SaleBonusMgr.IsChipGetBonus(GlobalService.Instance.CurrentGameId);
	    
        // Plays the event object for 0.4 seconds, and only while the chip bonus is active.
        if (curState == true)
        {
            float duration = 0.4f;
            eventCtrl.ShowEventObject(duration);
        }
    }
}

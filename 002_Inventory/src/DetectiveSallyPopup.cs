/*
 * Shows the detective event popup, working from a copy of the event info held by
 * DetectiveSallyService. OpenManual fills the shared labels and progress slider through
 * RefreshCommonInfo and then shows one of three panels: play while the item count is below the
 * goal, accept once the goal is met but the reward is unclaimed, and complete otherwise. Accepting
 * sends the reward request and writes the response into the service and the copy. It then animates
 * the switch to the complete panel, which reruns RefreshCommonInfo so the text and slider match
 * the new state.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Detective sally popup.
/// </summary>
public class DetectiveSallyPopup : MonoBehaviour {

    /// <summary>
    /// This working copy is taken on open. OnClickAccept changes curItemAmount on it and, for
    /// repeat events, rewardYn, without touching the service's object.
    /// </summary>
    private ResEventDetectiveSally clonedSallyEvent;

    /// <summary>
    /// 슬라이더 값 변경
    /// </summary>
    private void SetSliderValue(int point, int goalPoint)
    {
        // Non-repeat events clamp the shown count to the goal, while repeat events show the real
        // count, and the slider is capped at 1 either way. With point 12 and goal 10, a non-repeat
        // event shows 10 and a repeat event shows 12, both with a full slider.
        if (point >= goalPoint) {
            if ( !(clonedSallyEvent.Repeat) ) {
                point = goalPoint;
            }

            PlaySliderMaxEffect();
        }
        
        UISlider sliderProgress = GameUtility.FindRecursively<UISlider>(transform, "Slider (Progress)");
        UILabel labelGoalCount = GameUtility.FindRecursively<UILabel>(transform, "Label (GoalCnt)");
        UILabel labelUserCount = GameUtility.FindRecursively<UILabel>(transform, "Label (UserCnt)");
        
        labelGoalCount.text = goalPoint.ToString();
        labelUserCount.text = point.ToString();
        sliderProgress.sliderValue = Mathf.Min(1f, (float)point / (float)goalPoint);
    }

    private void PlaySliderMaxEffect()
    {
        iTweenEvent iEvent = GameUtility.FindRecursively<iTweenEvent>(transform, "GoalGift");
        iEvent.enabled = true;
    }
    
    /// <summary>
    /// 팝업 UI 갱신
    /// </summary>
    public void OpenManual(int wantedId)
    {
        // Cloning must come first, because RefreshCommonInfo and the mode choice below all read
        // clonedSallyEvent.
        clonedSallyEvent = GlobalService.Instance.DetectiveSally.DetectiveSallyInfo.Clone();
        
        UISysFontLabel3 belowLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (BelowDescription)");
        belowLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.BelowRewardMent);
        
        RefreshCommonInfo();
        
        GameObject modeObjPlay = GameUtility.FindRecursively(transform, "PlayMode");
        GameObject modeObjAccept = GameUtility.FindRecursively(transform, "AcceptMode");
        GameObject modeObjComplete = GameUtility.FindRecursively(transform, "CompleteMode");

        // All three panels are hidden first so only the one chosen below ends up active.
        modeObjPlay.SetActive(false);
        modeObjAccept.SetActive(false);
        modeObjComplete.SetActive(false);
        
        // A count below the goal means play; a goal met with the reward not yet taken means
        // accept; otherwise complete, shown without the shine delay.
        if (clonedSallyEvent.curItemAmount < clonedSallyEvent.goalItemAmount) {
            SetPlayMode();
        } else if ( !(clonedSallyEvent.userRewardInfo.rewardYn) ) {
            SetAcceptMode();
        } else {
            StartCoroutine(SetCompleteMode(false));
        }
    }
    
    
    private void RefreshCommonInfo()
    {
        GameObject objWantedMarkOnBottomBar = GameUtility.FindRecursively(transform, "Sprite (Loop)");
        // The loop mark is visible only for repeat events.
        objWantedMarkOnBottomBar.SetActive(clonedSallyEvent.Repeat);
        
        UISysFontLabel3 durationLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Duration)");
        durationLabel.Text = AppEnvironment.Instance.GetDurationText(
            clonedSallyEvent.eventInfo.startDate, clonedSallyEvent.eventInfo.endDate, MessageStr.LocalizationId.DailyMissionEventDuration);
        
        UISysFontLabel3 descriptionLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Description)");
        // There are three texts: claimed repeat (reward, amount and wanted item), claimed
        // non-repeat (reward and amount), or unclaimed (wanted item and goal).
        if (clonedSallyEvent.userRewardInfo.rewardYn) {
            if (clonedSallyEvent.Repeat) {
                descriptionLabel.Text = string.Format(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.CompletedBottlecapShopEvent_Repeat),
                                                       clonedSallyEvent.GetRewardItemName(), clonedSallyEvent.userRewardInfo.rewardAmount, clonedSallyEvent.GetWantedItemName());
            } else {
                descriptionLabel.Text = string.Format(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.CompletedBottlecapShopEvent_NonRepeat),
                                                       clonedSallyEvent.GetRewardItemName(), clonedSallyEvent.userRewardInfo.rewardAmount);
            }
        } else {
            descriptionLabel.Text = string.Format(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.DailyMissionEventDesc1),
                                                  clonedSallyEvent.GetWantedItemName(), clonedSallyEvent.goalItemAmount);
        }
        
        SetSliderValue(clonedSallyEvent.curItemAmount, clonedSallyEvent.goalItemAmount);
    }

    private void LoadModeIllustTexture(GameObject modeObj)
    {
        // This reads the service rather than the working copy to choose between the Xmas and
        // default illustrations.
        bool isXmasEvent = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent();

        UITexture wantedTexture = GameUtility.FindRecursively<UITexture>(modeObj.transform, "Texture (Wanted)");
        wantedTexture.mainTexture = AssetBundlePatchManager.Instance.Load<Texture2D>(
            "Illust", isXmasEvent ? "Detective_Wanted_Xmas" : "Detective_Wanted_BrownDoll");

        UITexture sallyTexture = GameUtility.FindRecursively<UITexture>(modeObj.transform, "Texture (Sally)");
        sallyTexture.mainTexture = AssetBundlePatchManager.Instance.Load<Texture2D>(
            "Illust", isXmasEvent ? "Detective_Sally_Xmas" : "Detective_Sally_Default" );
    }
    
    private void SetPlayMode()
    {
        GameObject modeObj = GameUtility.FindRecursively(transform, "PlayMode");
        modeObj.SetActive(true);
        
        LoadModeIllustTexture(modeObj);
    }
    
    private void SetAcceptMode()
    {
        GameObject playModeObj = GameUtility.FindRecursively(transform, "PlayMode");
        playModeObj.SetActive(false);
        
        GameObject acceptModeObj = GameUtility.FindRecursively(transform, "AcceptMode");
        acceptModeObj.SetActive(true);
        
        LoadModeIllustTexture(acceptModeObj);

        // Its text is set in OpenManual, and in this class only the accept panel turns it on.
        GameObject belowLabelObj = GameUtility.FindRecursively(transform, "Label (BelowDescription)");
        belowLabelObj.SetActive(true);
    }
    
    private IEnumerator SetCompleteMode(bool activedShine)
    {
        GameObject effectObj = GameUtility.FindRecursively(transform, "Effect (Shine)");
        // With shine, the effect plays for one second before the panels swap and half a second
        // after, 1.5 seconds in all; without it, the panels swap at once.
        if (activedShine) {
            effectObj.SetActive(true);
            yield return new WaitForSeconds(1F);
        }

        GameObject acceptModeObj = GameUtility.FindRecursively(transform, "AcceptMode");
        acceptModeObj.SetActive(false);
        
        GameObject completeModeObj = GameUtility.FindRecursively(transform, "CompleteMode");
        completeModeObj.SetActive(true);
        
        GameObject gageObj = GameUtility.FindRecursively(transform, "MoveSet/Common/RewardGage");
        gageObj.SetActive(false);

        GameObject thankyouObj = GameUtility.FindRecursively(transform, "MoveSet/Common/ThankYou");
        thankyouObj.SetActive(true);
        
        GameObject giftObj = GameUtility.FindRecursively(transform, "GoalGift");
        giftObj.SetActive(false);
        
        // The reward icon's sprite name comes from the reward item id, so item 5 gives Image21_5.
        string itemSpriteName = string.Format("Image21_{0}", clonedSallyEvent.userRewardInfo.rewardItemId);
        UISprite itemSprite = GameUtility.FindRecursively<UISprite>(completeModeObj.transform, "Sprite (Item)");
        GameUtility.SetSpriteProperty(itemSprite, itemSpriteName, true);

        UILabel itemAmountLabel = GameUtility.FindRecursively<UILabel>(completeModeObj.transform, "Label (Amount)");
        itemAmountLabel.text = string.Format("x{0}", clonedSallyEvent.userRewardInfo.rewardAmount);

        // This reruns so the description reflects the updated rewardYn and the slider shows the
        // new count.
        RefreshCommonInfo();
        
        if (activedShine) {
            yield return new WaitForSeconds(0.5F);
            effectObj.SetActive(false);
        }

        yield return null;
    }
    
    /// <summary>
    /// 팝업 닫기
    /// </summary>
    private void OnClickClose()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.DetectiveSallyPopup);
    }
    
    
    private void OnClickAccept()
    {
        SceneManager.Instance.SetSallyLoading(true, false);
        DORTERIODetectiveSallyGetReward.Request(GlobalService.Instance.DetectiveSally.GetHistoryId(), (res) => {
            SceneManager.Instance.SetSallyLoading(false, false);

            // A failed request shows the network error popup and leaves the accept panel and its
            // button as they were.
            if (res.dozerResult.IsError()) {
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                return;
            }

            // The service gets the whole response, which also resets its obtained-item counter,
            // while the copy only takes the new count.
            GlobalService.Instance.DetectiveSally.SetResponse(res);
            clonedSallyEvent.curItemAmount = res.curItemAmount;
            
            // Only repeat events mark the copy as claimed here. For other events rewardYn keeps
            // its cloned value, which RefreshCommonInfo then reads.
            if ( clonedSallyEvent.Repeat ) {
                clonedSallyEvent.userRewardInfo.rewardYn = true;
            }

            // Disabling the collider stops a second request while the completion animation plays.
            GameUtility.FindRecursively<BoxCollider>(transform, "Button (Accept)").enabled = false;
            StartCoroutine(SetCompleteMode(true));
        });
    }
    
    private void OnClickOk()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.DetectiveSallyPopup);
        
        NormalStageController.ChildInstance.SetSallyWantedEffect();
    }

}

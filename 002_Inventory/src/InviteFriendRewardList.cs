/*
 * Builds the five-step invite reward strip and shows the player's progress on it. Start first
 * clones a template into rows ListItem01 to ListItem05 using the InviteQuestReward table.
 * InviteInfoInit then rebuilds a lookup of the player's invite quests by type and resets every
 * row. It marks rows up to the first quest type with no record, sets the progress label and
 * slider, and scrolls the list near that step. A claimed reward's popup calls back into
 * CheckQuest, which refreshes the lookup and runs InviteInfoInit again.
 */
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendRewardList : MonoBehaviour
{
    private UISlider missionSlider;
    private UISysFontLabel3 missionLabel;

    private GameObject rewardPanelObj;
    private GameObject progressbarPanelObj;
    /// <summary>
    /// Keyed by quest type and rebuilt from the service's list by GetInviteQuestDic; a later entry
    /// of the same type overwrites an earlier one.
    /// </summary>
    private Dictionary<InviteQuestType, UserInviteQuest> dicInviteQuest;

    /// <summary>
    /// Invite target of the first step without a quest record; it is assigned only when such a step
    /// exists, otherwise it keeps its previous value.
    /// </summary>
    private int currentInviteMaxAmount;
    /// <summary>
    /// Quest type of that same step; it drives the scroll position and the quest C check in
    /// CheckQuest.
    /// </summary>
    private InviteQuestType currentInviteQuestType;

    private void Awake()
    {
        dicInviteQuest = new Dictionary<InviteQuestType, UserInviteQuest>();
        rewardPanelObj = GameUtility.FindRecursively(transform, "Panel (Reward)", false);
        missionSlider = GameUtility.FindRecursively<UISlider>(rewardPanelObj.transform, "ProgressBar", false);
        missionLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardPanelObj.transform, "Label (Mission)", false);
        OnLocalization();
    }

    void OnLocalization()
    {
    }

    private void Start()
    {
        // Rows must exist before InviteInfoInit, because every state method finds its row by the
        // ListItem name built here.
        CreateListItems();
        InviteInfoInit();

    }

    private void CreateListItems()
    {
        // Preparing
        GameObject gridItem = GameUtility.FindRecursively(rewardPanelObj.transform, "ListItem", false);
        UIGrid grid = GameUtility.FindRecursively<UIGrid>(rewardPanelObj.transform, "Grid", false);

        // Index 1 to 5 serves at once as the reward table row, the sprite suffix, and the row name
        // number.
        for (int index = 1; index < 6; index++)
        {
            // Game Item
            GameObject obj = NGUITools.AddChild(grid.gameObject, gridItem);
            // For example, index 3 gives "ListItem03", the exact name later looked up by
            // SetMissionDefault, SetMissionPlay and SetMissionComplete.
            obj.name = string.Format("ListItem{0:00}", index);
            obj.SetActive(true);

            int inviteAmount = GetInviteAmount(index);
            int rewardAmount = GetRewardItemAmount(index);

            UISprite sprite = GameUtility.FindRecursively<UISprite>(obj.transform, "Sprite (RewardIcon)", false);

            GameUtility.SetSpriteProperty(sprite, string.Format("invite_u_item{0:00}",  index), true);

            UILabel label = GameUtility.FindRecursively<UILabel>(obj.transform, "Step01/Label (InviteAmount)", false);
            label.text = inviteAmount.ToString();

            label = GameUtility.FindRecursively<UILabel>(obj.transform, "Step02/Label (InviteAmount)", false);
            label.text = inviteAmount.ToString();
			
            // A count label appears only for rewards of two or more items; for a single item it is
            // hidden in both steps.
            if (rewardAmount > 1)
            {
                UILabel rewardAmountLabel = GameUtility.FindRecursively<UILabel>(obj.transform, "Step01/Label (RewardAmount)", false);
                rewardAmountLabel.text = string.Format("x {0}", rewardAmount);

                rewardAmountLabel = GameUtility.FindRecursively<UILabel>(obj.transform, "Step02/Label (RewardAmount)", false);
                rewardAmountLabel.text = string.Format("x {0}", rewardAmount);
            }
            else
            {
                UILabel rewardAmountLabel = GameUtility.FindRecursively<UILabel>(obj.transform, "Step01/Label (RewardAmount)", false);
                rewardAmountLabel.gameObject.SetActive(false);

                rewardAmountLabel = GameUtility.FindRecursively<UILabel>(obj.transform, "Step02/Label (RewardAmount)", false);
                rewardAmountLabel.gameObject.SetActive(false);
            }

        }
    }

    private Dictionary<InviteQuestType, UserInviteQuest> GetInviteQuestDic()
    {
        // The same dictionary instance is cleared and refilled, and callers assign it back to the
        // same field.
        dicInviteQuest.Clear();

        foreach (UserInviteQuest inviteQuest in GlobalService.Instance.InviteFriend.InviteQuests)
        {
            dicInviteQuest[inviteQuest.inviteQuestId] = inviteQuest;
        }

        return dicInviteQuest;
    }

    private void RefreshMissionLabel()
    {
        missionLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteInfoText), GlobalService.Instance.InviteFriend.InvitedCount, currentInviteMaxAmount);
    }

    private void UpdateInviteSlider()
    {
        // For example, 3 invited against a target of 5 gives 0.6.
        missionSlider.sliderValue =  (float)GlobalService.Instance.InviteFriend.InvitedCount / (float)currentInviteMaxAmount;
    }

    private void InviteInfoInit()
    {
        dicInviteQuest = GetInviteQuestDic();

        // Initial Mission Data
        for (InviteQuestType num = InviteQuestType.INVITE_QUEST_A; num <= InviteQuestType.INVITE_QUEST_E; ++num)
        {
            int index = (int)num; 
            SetMissionDefault(index);
        }

        // Get a prize until it is not received.
        for (InviteQuestType num = InviteQuestType.INVITE_QUEST_A; num <= InviteQuestType.INVITE_QUEST_E; ++num)
        {
            // 제일 첫번째, 리워드 미수령 단계를 찾음!
            int rowId = (int)num;

            // The first type without a record becomes the current step; the break leaves all later
            // rows in their default state.
            if (!dicInviteQuest.ContainsKey(num))
            {
                currentInviteMaxAmount = GetInviteAmount(rowId);
                currentInviteQuestType = num;

                SetMissionPlay(rowId);
                break;
            }

            UserInviteQuest userQuest = dicInviteQuest[num];

            // A record whose completeYn is false leaves its row at the default drawn above.
            if (userQuest.completeYn)
            {
                SetMissionComplete(rowId, userQuest);
            }
        }

        // 콤보 초대 미션 완료 함수 추가 - SetChainComboMissionComplete
        if (GlobalService.Instance.Player.MaxCombo >= 30)
        {
            SetChainComboMissionComplete();
        }

        // With a record for the last quest, the label shows the InvitedFriend text with
        // currentInviteMaxAmount and a full slider instead of count against target.
        if (dicInviteQuest.ContainsKey(InviteQuestType.INVITE_QUEST_E))
        {
            SetLastMissionComplete();
        }
        else
        {
            RefreshMissionLabel();
            UpdateInviteSlider();
        }


        // Initial Position
        UIDraggablePanel dragPanel = GameUtility.FindRecursively<UIDraggablePanel>(rewardPanelObj.transform, "Panel (RewardList)", false);
        UIGrid grid = GameUtility.FindRecursively<UIGrid>(rewardPanelObj.transform, "Grid", false);

        

        float cellWidth = grid.cellWidth;
        float offsetX = grid.transform.parent.transform.localPosition.x;
        // For example, a current type value of 4 gives 4 - 2 = 2; with five grid children the
        // upper bound is 2, so the panel moves two cell widths left.
        int scrollIndex = Mathf.Clamp((int)currentInviteQuestType - 2, 0, grid.transform.childCount - 3);

        // The first move cancels the parent's X offset; the second then shifts by whole cells.
        dragPanel.MoveRelative(new Vector3(-offsetX, 0.0f, 0.0f));
        dragPanel.MoveRelative(new Vector3(-cellWidth * scrollIndex, 0.0f, 0.0f));


    }

    private void SetLastMissionComplete()
    {
        string stringInviteText = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.InvitedFriend), currentInviteMaxAmount);
        missionLabel.Text = stringInviteText;
        missionSlider.sliderValue = 1f;
    }

    #region Mission Item State

    /// <summary>
    /// Only Step01 shows; row 3 swaps its amount label for the JamesText sprite.
    /// </summary>
    private void SetMissionDefault(int rowId)
    {
        GameObject obj = GameUtility.FindRecursively(rewardPanelObj, string.Format("ListItem{0:00}", rowId), false);

        GameUtility.FindRecursively(obj, "Step01", false).SetActive(true);
        GameUtility.FindRecursively(obj, "Step02", false).SetActive(false);
        GameUtility.FindRecursively(obj, "Step03", false).SetActive(false);

        // 제임스(외전) Mission Setting
        if (rowId == 3)
        {
            GameUtility.FindRecursively(obj, "Step01/Label (RewardAmount)", false).SetActive(false);
            GameUtility.FindRecursively(obj, "Step01/Sprite (JamesText)", false).SetActive(true);
        }
    }

    /// <summary>
    /// Marks the current step: Step02 shows with its CompleteText hidden.
    /// </summary>
    private void SetMissionPlay(int rowId)
    {
        GameObject obj = GameUtility.FindRecursively(rewardPanelObj, string.Format("ListItem{0:00}", rowId), false);

        GameUtility.FindRecursively(obj, "Step01", false).SetActive(false);
        GameUtility.FindRecursively(obj, "Step02", false).SetActive(true);
        GameUtility.FindRecursively(obj, "Step03", false).SetActive(false);

        GameUtility.FindRecursively(obj, "Step02/Sprite (CompleteText)", false).SetActive(false);

        // 제임스(외전) Mission Setting
        if (rowId == 3)
        {
            GameUtility.FindRecursively(obj, "Step02/Label (RewardAmount)", false).SetActive(false);
            GameUtility.FindRecursively(obj, "Step02/Sprite (JamesText)", false).SetActive(true);
        }
    }

    /// <summary>
    /// Step03 is not hidden here; for rows other than 3 this relies on SetMissionDefault having
    /// hidden it in the first pass.
    /// </summary>
    private void SetMissionComplete(int rowId, UserInviteQuest userQuest)
    {
        GameObject obj = GameUtility.FindRecursively(rewardPanelObj, string.Format("ListItem{0:00}", rowId), false);
        GameObject obj2 = GameUtility.FindRecursively(obj, "Step02", false);

        GameUtility.FindRecursively(obj, "Step01", false).SetActive(false);
        obj2.SetActive(true);

        // 제임스(외전) Mission Setting
        if (rowId == 3)
        {

            // Only when SaveJamesOpen is 2 does row 3 show Step03 in place of Step02; any other
            // value keeps Step02 with the JamesText sprite.
            if (AppEnvironment.Instance.PlayerPref.SaveJamesOpen == 2)
            {
                GameUtility.FindRecursively(obj, "Step03", false).SetActive( true);
                obj2.SetActive(false);
            }
            else
            {
                GameUtility.FindRecursively(obj2, "Label (RewardAmount)", false).SetActive(false);
                GameUtility.FindRecursively(obj2, "Sprite (JamesText)", false).SetActive(true);
                GameUtility.FindRecursively(obj2, "Sprite (CompleteText)", false).SetActive(userQuest.completeYn);
            }
        }
        else
        {
            // CompleteText needs both completion and a taken reward, while RewardText stays
            // visible and clickable as long as the reward is untaken.
            GameUtility.FindRecursively(obj2, "Sprite (CompleteText)", false).SetActive(userQuest.completeYn && userQuest.rewardYn);

            GameObject obj3 = GameUtility.FindRecursively(obj2, "Sprite (RewardText)", false);
            obj3.SetActive(!userQuest.rewardYn);

            if (!userQuest.rewardYn)
            {
                UIButtonMessage message = obj3.GetComponent<UIButtonMessage>();
                // The handler captures this row's quest record, replacing any earlier handler set
                // by a previous InviteInfoInit run.
                message.onAction = () => { PopupReward(userQuest); };

                // Animation
                iTween.Stop(obj3);
                iTween.PunchScale(obj3, iTween.Hash("x", 40.0f, "y", 40.0f, "time", 0.9f, "looptype", iTween.LoopType.pingPong));
            }
        
        }
    }

    // 콤보 초대 미션 완료 함수 추가 - SetChainComboMissionComplete
    private void SetChainComboMissionComplete()
    {
        // Returns for 0 or 1; any other value forces row 3 to Step03, with its CompleteText
        // following the James unlock check.
        if (AppEnvironment.Instance.PlayerPref.SaveJamesOpen == 1 
            || AppEnvironment.Instance.PlayerPref.SaveJamesOpen == 0)
        {
          return;
        }

        GameObject obj = GameUtility.FindRecursively(rewardPanelObj, string.Format("ListItem{0:00}", 3), false);
        GameUtility.FindRecursively(obj, "Step01", false).SetActive(false);
        GameUtility.FindRecursively(obj, "Step02", false).SetActive(false);
        GameUtility.FindRecursively(obj, "Step03", false).SetActive(true);

        bool stageUnlockDataBase = StageUnlockDataBase.CheckOpenGameItem(SolreVel.GameID.James);
        GameUtility.FindRecursively(obj, "Step03/Sprite (CompleteText)", false).SetActive( stageUnlockDataBase);
    }

    #endregion Mission Item State

    #region InviteReward Popup

    private void PopupReward(UserInviteQuest inviteQuest)
    {
        // Returns early for quest C, so no reward popup opens for it.
        if (inviteQuest.inviteQuestId == InviteQuestType.INVITE_QUEST_C)
        {
            return;
        }

        InviteRewardPopupManager inviteRewardPopup = GameUtility.FindRecursively<InviteRewardPopupManager>(transform, "Panel (InviteRewardPopup)", false);
        // The list redraws only when the popup reports a true result.
        inviteRewardPopup.Open(inviteQuest, (bool result) =>
        {
            if (result)
            {
                CheckQuest();
            }
        });
    }

    public void CheckQuest()
    {
        GlobalBtnManager.Instance.ResetNum();

        dicInviteQuest = GetInviteQuestDic();

        // When the invited count reaches the current target and the current type is quest C with a
        // record, the stage-open popup is requested before the redraw.
        if (GlobalService.Instance.InviteFriend.InvitedCount >= currentInviteMaxAmount)
        {
            if (dicInviteQuest.ContainsKey(currentInviteQuestType))
            {
                UserInviteQuest userQuest = dicInviteQuest[currentInviteQuestType];

                if (userQuest.inviteQuestId == InviteQuestType.INVITE_QUEST_C)
                {
                    StageUnlockData.Instance.OpenGamePopup(StageOpenPopup.OpenCondition.Invite);
                }
            }
        }
        // The whole strip is redrawn from the refreshed lookup regardless of the branches above.
        InviteInfoInit();
    }

    #endregion InviteReward Popup
    
    #region Invite Quest DB

    /// <summary>
    /// Reads the Invite column of the InviteQuestReward table at the same 1 to 5 row number used
    /// for the rows.
    /// </summary>
    public static int GetInviteAmount(int rowId)
    {
        return DataMap.GetInstance().GetIntData("InviteQuestReward", "Invite", rowId);

    }

    public static int GetRewardItemId(int rowId)
    {
        return DataMap.GetInstance().GetIntData("InviteQuestReward", "RewardID", rowId);
    }

    public static int GetRewardItemAmount(int rowId)
    {
        return DataMap.GetInstance().GetIntData("InviteQuestReward", "RewardValue", rowId);
    }


    #endregion Invite Quest DB

}

/*
 * Shows the returning-user reward choice. Awake fills the extra text and the three prices from
 * rows 1, 2 and 3 of the ComebackReward table. OpenManual stores the key that is sent with the
 * claim, and each accept button sends one choice. A shared lock lets only one claim run at a time;
 * it is released only on error, because a successful claim closes the popup.
 */
using UnityEngine;

/// <summary>
/// 복귀 유저 보상 팝업
/// </summary>
public class ComebackRewardPopup : MonoBehaviour
{
    /// <summary>
    /// Sent with the claim request; it stays 0 unless OpenManual is called first.
    /// </summary>
    long dormancyKey = 0;
    /// <summary>
    /// Set by whichever accept button is pressed first, so all three handlers return early while a
    /// claim is in flight.
    /// </summary>
    bool lockedButton = false;

    void Awake()
    {
        //추가설명
        UISysFontLabel3 Label_Addition = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (AdditionDesc)");
        Label_Addition.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ComebackRewardAdditionDesc);

        //루비 보상
        UILabel Label_RubyPrice = GameUtility.FindRecursively<UILabel>(transform, "RubyReward/Button (Accept)/Scale/Label (Price)");
        Label_RubyPrice.text = DataMap.GetInstance().GetIntData("ComebackReward", "RewardValue", 1).ToString();

        //칩 보상
        UILabel Label_CoinPrice = GameUtility.FindRecursively<UILabel>(transform, "ChipReward/Button (Accept)/Scale/Label (Price)");
        Label_CoinPrice.text = DataMap.GetInstance().GetIntData("ComebackReward", "RewardValue", 2).ToString();

        //코인 보상
        UILabel Label_Coin2Price = GameUtility.FindRecursively<UILabel>(transform, "CoinReward/Button (Accept)/Scale/Label (Price)");
        Label_Coin2Price.text = DataMap.GetInstance().GetIntData("ComebackReward", "RewardValue", 3).ToString();
    }

    public void OpenManual(long dormancyKey)
    {
        this.dormancyKey = dormancyKey;
    }

    /// <summary>
    /// Clears the loading overlay first. On success, the player's DormancyStatus is set to 0
    /// locally and the popup closes. On error, the lock is released so the user can pick again.
    /// </summary>
    void RequestAndClose(SolreVel.EItemNum choiceItemId)
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOReceiveRewardItem.RequestComebackChoiceReward((int)choiceItemId, dormancyKey,
            (ResReceiveRewardItem res) =>
            {
                SceneManager.Instance.SetSallyLoading(false);

                if (res.dozerResult.IsError())
                {
                    lockedButton = false;
                    PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                }
                else
                {
                    // DormancyStatus 업데이트
                    GlobalService.Instance.Player.DormancyStatus = 0L;

                    LazyPopupManager.Instance.Close(SolreVel.PopupName.ComebackRewardPopup);
                }
            });
    }

    /// <summary>
    /// The three accept handlers differ only in the item id they pass on; this one sends FreeRuby,
    /// matching price row 1 shown under RubyReward.
    /// </summary>
    void OnClickRubyAccept()
    {
        if (lockedButton)
        {
            return;
        }
        else
        {
            lockedButton = true;
        }

        RequestAndClose(SolreVel.EItemNum.FreeRuby);
    }

    void OnClickChipAccept()
    {
        if (lockedButton)
        {
            return;
        }
        else
        {
            lockedButton = true;
        }
        
        RequestAndClose(SolreVel.EItemNum.GameMoney);
    }

    void OnClickCoinAccept()
    {
        if (lockedButton)
        {
            return;
        }
        else
        {
            lockedButton = true;
        }

        RequestAndClose(SolreVel.EItemNum.Coin);
    }
}

/*
 * Sets up the invite-friend popup when it wakes. It picks one of three explanation texts from the
 * feature and invite-limit status, and it moves backdrop sprites and the explanation label when
 * the feature is switched off. It also shows a one-time nickname notice, saving the shown flag to
 * player preferences. Start passes the friend list to the image loader, and the close handler
 * plays a cancel sound before closing the popup.
 */
using UnityEngine;

public class InviteFriendMain : MonoBehaviour
{
    private void Awake()
    {
        UISysFontLabel3 label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Explain)", false);
        // The disabled check runs first, so the disabled text wins even when the total invite
        // limit is also exceeded.
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend())
        {
            // 초대 코드 이벤트 종료시
            label.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteDisableRewardText);
        }
        else if (GlobalService.Instance.InviteFriend.IsInvalidForTotalInvite())
        {
            // 초대 가능 수 오버시
            string stringLimitOver = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.LimitOverTotalInvitingCount), GlobalService.Instance.InviteFriend.StatusInfo.limitTotalInviteCnt);
            label.Text = stringLimitOver;
        }
        else
        {
            label.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteDescription);
        }
        // This repeats the disabled-status test from the first branch, so the layout moves only in
        // the case that showed the disabled text.
        OnLocalization();

        NickNamePopup();
    }

    private void Start()
    {
        ImageURLManager.Instance.StartASync(GlobalService.Instance.InviteFriend.Friends, null);
    }

    private void OnLocalization()
    {
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend())
        {
            GameObject sp_back = GameUtility.FindRecursively(gameObject, "BackBoard/Sprite (Layer01_Bottom)", false);
            // Only the Y component is replaced on each object; X and Z keep their prefab values.
            sp_back.transform.localPosition = GameUtility.SetVector3Y(sp_back.transform.localPosition, -665);

            GameObject sp_bottom = GameUtility.FindRecursively(gameObject, "BackBoard/Sprite (Layer02)", false);
            sp_bottom.transform.localScale = GameUtility.SetVector3Y(sp_bottom.transform.localScale, 770);

            GameObject lb_explain = GameUtility.FindRecursively(gameObject, "BackBoard/Label (Explain)", false);
            lb_explain.transform.localPosition = GameUtility.SetVector3Y(lb_explain.transform.localPosition, -791);
        }
    }

    private void NickNamePopup()
    {
        if (!AppEnvironment.Instance.PlayerPref.FirstEnterInviteFriend)
        {
            PopUpManager.SetPopUpOn(MessageStr.GetLocalizationText(MessageStr.LocalizationId.NickNameExplanation), null);

            // The flag is set and saved right after the notice is requested, so later entries skip
            // it even if the notice is dismissed at once.
            AppEnvironment.Instance.PlayerPref.FirstEnterInviteFriend = true;
            // commit SharedPreferences data
            AppEnvironment.Instance.SavePlayerPerference();
        }
    }

    private void OnClickClose()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1.0f);
        LazyPopupManager.Instance.Close(SolreVel.PopupName.InviteFriend, false);
    }
}

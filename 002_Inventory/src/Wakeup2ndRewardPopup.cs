/*
 * Shows the second wake-up reward text and clears the player's comeback reward flag as soon as the
 * popup is created.
 */
using UnityEngine;

public class Wakeup2ndRewardPopup : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Description)");
		descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.Wakeup2stRewardBodyDesc);
		
		UISysFontLabel3 additionDescLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (AdditionDescription)");
		additionDescLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.Wakeup2stRewardAdditionDesc);

		//컴백 리워드 체크
		GlobalService.Instance.Player.NewInviteComeBackReward = false;
	}

	private void OnClickOk()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		// Closing is the only action; no server call is made.
		LazyPopupManager.Instance.Close(SolreVel.PopupName.Wakeup2ndRewardPopup);
	}
}

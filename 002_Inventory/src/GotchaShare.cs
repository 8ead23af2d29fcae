/*
 * Share prompt shown after a gacha reward. Start sets the localized description and wires the
 * share and cancel buttons. SetInfo stores the strings for the timeline post, and SetGachaInfo
 * installs a close callback that validates the reward with the server and then reloads the
 * machine's part list. Both buttons end in ClosePopup, which runs that callback, refreshes the
 * popup's slider and closes this popup.
 */
using UnityEngine;

public class GotchaShare : MonoBehaviour
{
	string iconName;
	
	string gachaGradeText;
	
	string gachaTitleText;
	
	string itemName;

    //=========================================================
    public System.Action onClosePopup;
	
	public System.Action onShare;
	
	void Start() {
		UISysFontLabel3 uiLabelDesc = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Desc)", false);
		uiLabelDesc.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.TimeLineText);
		
		UIButtonMessage uiButtonShare = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Share)", false);
		uiButtonShare.onAction = () => {
			
			string desc = OCSendTimeLineShare.GetLocalizeDesc( OCSendTimeLineShare.TimeLineType.Gacha );
			// The localized template is filled in order: {0} grade, {1} title, {2} item name.
			// SetInfo must have run first, or these stay null.
			desc = string.Format(desc, gachaGradeText, gachaTitleText, itemName);
		    OCSendTimeLineShare.ShareTimeLine( desc, OCSendTimeLineShare.TimeLineType.Gacha, null, iconName);

			if(null != onShare) {
				onShare();
			}
			
			// Sharing also closes the popup, so the validation request in onClosePopup runs on
			// both the share path and the cancel path.
			ClosePopup();
		};
		
		UIButtonMessage uiButtonCancel = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Cancle)", false);
		uiButtonCancel.onAction = () => {
			ClosePopup();
		};
	}
	
	private void ClosePopup() {

        if (null != onClosePopup)
        {
            // The callback runs before the slider refresh and the close. Without SetGachaInfo it
            // is null, and closing skips validation.
            onClosePopup();
        }
		GotchaPopup.Instance.RefreshSliderInfo();
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaShareHookingPopup);
	}
	
	public void SetGachaInfo(int machineID, GachaRewardId gachaRewardID, long GachaRewardHistoryID)
	{
		// Assigning the callback replaces any earlier one, and the ids are captured for the
		// requests.
		onClosePopup = () => 
		{
			DORTERIOValicateCompleteReward.Request(machineID, gachaRewardID, GachaRewardHistoryID, res =>
			{
		        // An abuse result opens the alert and stops; any other error stops silently
		        // without re-enabling touch or reloading the part list.
		        if(res.dozerResult.IsGotchaAlertAccessRewardURLAbuser()) {
		            GotchaExceptionPopup.Instance.OpenAbusingAlarm();
		            return;
		        }

			    if (res.dozerResult.IsError()) {
			        return;
			    }
				
				// 리워드 파츠 상태 리스트 재 조회
				DORTERIOGachaResetRewardPartList.Request(machineID, GachaRewardHistoryID, gachaRewardID, res2 =>
				{
					GameObject goCurrentGotchaMachine = GotchaPopup.Instance.GetCurrentGotchaMachine();
					if(null != goCurrentGotchaMachine)
					{
						// Touch input on the current machine is turned back on only after the
						// reset request answers.
						goCurrentGotchaMachine.GetComponent<GotchaMachine>().SetTouchSkip(false);
					}
					
					// The server's list replaces the cached part status for this machine, and the
					// status is then reloaded from that entry.
					GotchaManager.Instance.GachaRewardpartsDictionary[machineID] = res2.gachaRewardPartStatus;
                	GotchaManager.Instance.ReloadGachaRewardPartStatus(machineID);

					GlobalService.Instance.Lan.ShowGotcha();

					// 오브젝트 파괴
        			GotchaPopup.Instance.OnReleaseListObject();
				});
			});
		};
	}

	public void SetInfo(string imageName, string gachaGradeText, string gachaTitleText, string itemName)
	{
		iconName = "Gacha_" + imageName + ".png";
		this.gachaGradeText = gachaGradeText;
		this.gachaTitleText = gachaTitleText;
		this.itemName = itemName;
	}
}

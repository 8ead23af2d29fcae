/*
 * Shows, during play, each gacha machine's state and offers to go to the gacha screen. Start finds
 * the widgets, wires the buttons by method name and sets a fixed explanation text. It then runs
 * SetStateAvalable once for every machine in GotchaManager's list. The Go button closes the popup,
 * marks the gacha as the destination and triggers the game popup's move to the social scene.
 */
using UnityEngine;

public class GotchaInGameHookingPopup : MonoBehaviour {
	private UIButtonMessage mButtonMessageCancle = null;
	private UIButtonMessage mButtonMessageGoGotcha = null;
	private UISysFontLabel3 mSysLabelExplain = null;

	// Use this for initialization
	private void Start () {
		SetUILink();
		SetUIInfo();
	}

	private void SetUILink(){
		mButtonMessageCancle 	= GameUtility.FindRecursively<UIButtonMessage>(transform,"Button (Cancle)",false);
		mButtonMessageGoGotcha 	= GameUtility.FindRecursively<UIButtonMessage>(transform,"Button (GoGotcha)",false);
		mSysLabelExplain 		= GameUtility.FindRecursively<UISysFontLabel3>(transform,"Label (Explain)",false);
	}

	private void SetUIInfo(){
		mButtonMessageCancle.target = gameObject;
		mButtonMessageGoGotcha.target = gameObject;
		mButtonMessageCancle.functionName = "OnPressCancleButton";
		mButtonMessageGoGotcha.functionName = "OnPressGoGotchaButton";
		mSysLabelExplain.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaDirectGoText);
		var machineList = GotchaManager.Instance.GotchaMachineInfoList;
		foreach(var info in machineList){
			SetStateAvalable(info);
		}
	}

	private void SetStateAvalable(GachaMachineInfo info){
		// The child object is found by machine id; for example, id 3 looks for "machine3", so each
		// listed machine needs a matching child.
		GameObject gachaMachine = GameUtility.FindRecursively(transform,string.Format("machine{0}",info.machineId),false);
		UISysFontLabel3 labelCount = GameUtility.FindRecursively<UISysFontLabel3>(gachaMachine,"Label (Count)",false);
		// An available machine shows its play count and the "how many" sprite; an unavailable one
		// shows only the end sprite.
		if(info.IsGotchaAvalable()){
			labelCount.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaAvalableCount),GotchaManager.Instance.GetGachaAvalableTime(info));
			GameUtility.FindRecursively(gachaMachine,"Sprite (gotcha_inHooking_end)",false).SetActive(false);
			GameUtility.FindRecursively(gachaMachine,"Sprite (Text_howMany)",false).SetActive(true);
			labelCount.gameObject.SetActive(true);
		}
		else{
			GameUtility.FindRecursively(gachaMachine,"Sprite (gotcha_inHooking_end)",false).SetActive(true);
			GameUtility.FindRecursively(gachaMachine,"Sprite (Text_howMany)",false).SetActive(false);
			labelCount.gameObject.SetActive(false);
		}
	}

	private void OnPressCancleButton(){
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaInHookingPopup);
	}

	private void OnPressGoGotchaButton(){
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaInHookingPopup);
		// The social-mode flag and the gacha destination are set before ClickBtnGoSocial starts
		// the move.
		GameLobbyButton.sceneSocialMode = false;
		GotchaManager.Instance.SetGoToGotcha();
		GPBaseMain.Instance.gamePlay_GamePopUp.ClickBtnGoSocial();
	}
}

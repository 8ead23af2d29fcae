/*
 * Shows a prompt with the player's gacha currency and offers to go to the gacha screen. Start
 * first finds the child widgets, then wires the two buttons to this object by method name and
 * fills in the explanation text. GetMessage goes through the manager's machine list and prefers
 * the chip message over the ticket message. The Go button closes this popup, and once the close
 * transition ends it fetches the machine list, opens the gacha popup and starts its open
 * animation.
 */
using UnityEngine;
public class GotchaHookingPopup : MonoBehaviour {

	private UIButtonMessage mButtonMessageCancle = null;
	private UIButtonMessage mButtonMessageGoGotcha = null;
	private UISysFontLabel3 mSysLabelExplain = null;
	/// <summary>
	/// Set during GetMessage once any chip machine is available; after that, ticket machines no
	/// longer change the message.
	/// </summary>
	private bool mIsChipGotchaAvalable = false;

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
		// UIButtonMessage calls these methods by name, so renaming either handler breaks its
		// button.
		mButtonMessageCancle.functionName = "OnPressCancleButton";
		mButtonMessageGoGotcha.functionName = "OnPressGoGotchaButton";
		mSysLabelExplain.Text = GetMessage();
	}


	/// <summary>
	/// Returns the text for the last available chip machine if there is one. Otherwise it returns
	/// the text for the last non-chip machine in the list, or an empty string when the list is
	/// empty. Both cases read only the first pay entry of each machine.
	/// </summary>
	private string GetMessage(){
		string explain = "";
		int gachaHaveCount = 0;
		int haveGachaTime = 0;
		foreach(var GachaMachineInfo in GotchaManager.Instance.GotchaMachineInfoList){
			if(GachaMachineInfo.gachaType == GachaType.CHIP_GACHA){
				gachaHaveCount = GlobalService.Instance.Goods.GetItemAmount(GachaMachineInfo.payInfoList[0].payItemId);
				// Integer division gives whole plays; for example, 25 items at a price of 10 shows
				// 2 plays.
				haveGachaTime = gachaHaveCount / GachaMachineInfo.payInfoList[0].price;
				if(GotchaManager.Instance.IsGotchaAvalable(GachaMachineInfo)){
					mIsChipGotchaAvalable = true;
					explain = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GotchaChipHookingMent),gachaHaveCount,haveGachaTime); 
				}
			}
			else{
				// Skips ticket machines once a chip machine was found available. A ticket machine
				// earlier in the list still sets text, which a later available chip machine then
				// overwrites.
				if(mIsChipGotchaAvalable)continue;
				gachaHaveCount = GlobalService.Instance.Goods.GetItemAmount(GachaMachineInfo.payInfoList[0].payItemId);
				haveGachaTime = gachaHaveCount / GachaMachineInfo.payInfoList[0].price;
				explain = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GotchaTicketHookingMent),gachaHaveCount,haveGachaTime); 
			}
		}
		return explain;
	}

	private void OnPressCancleButton(){
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaHookingPopup);
	}

	private void OnPressGoGotchaButton(){
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaHookingPopup);
		// Runs when this popup's close transition finishes. The gacha popup opens only after the
		// machine list request calls back, and its open animation waits for that popup's own open
		// transition.
		gameObject.GetComponent<PopupTransition>().OnCloseFinished += ()=>{
			GotchaManager.Instance.RequestMachineList(()=>{
				GameObject popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.Gotcha);
				popup.GetComponent<PopupTransition>().OnOpenFinished += ()=>{
					GotchaPopup.Instance.StartOpenAni();
				};
			});
		};
	}
}

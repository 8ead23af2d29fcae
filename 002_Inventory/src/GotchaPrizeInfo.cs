/*
 * Fills a prize detail panel for the selected gacha machine and reward part. Start links the child
 * widgets by name, then AdjustPrizeInfo sets the type and grade marks, the title, the sold-out
 * state and atlas of the current prize object, the upgrade hint, the accept action and the text
 * below. The GachaMachineInfo property must be set before Start runs, because AdjustPrizeInfo
 * reads it. Part data comes from GotchaManager's selected part status, and the prize object comes
 * from GotchaPopup.
 */
using UnityEngine;


public class GotchaPrizeInfo : MonoBehaviour
{
	UISysFontLabel3 mUILabelTitle = null;
	UISysFontLabel3 mUILabelSubTitle = null;
	UISysFontLabel3 mUILabelDescBelow = null;
	
	UISprite mUISpriteGotchaType = null;
	UISprite mUISpriteGotchaGrade = null;
	UISprite mUISpriteSoldOut;
	UISprite mUISpriteAdditionalInfo;
	
	GameObject		mGoPrizePartSet = null;
	UIButtonMessage	mUIButtonMessageAccept;
	
	GachaRewardpartStatus	mGachaRewardpartStatus;
	
	GachaMachineInfo mGachaMachineInfo;
	
	//=========================================================
	public GachaMachineInfo GachaMachineInfo
	{
		set { mGachaMachineInfo = value; }
	}
	
	void Start() {
		SetUILink();
		SetUIInfo();
	}
	
	private void SetUILink() {
		mUILabelTitle = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (Title)", false);
		mUILabelSubTitle = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (SubTitle)", false);
		mUILabelDescBelow = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (DescBelow)", false);

		mUISpriteGotchaType = GameUtility.FindRecursively<UISprite>(this.transform, "Sprite (gotchaType)", false);
		mUISpriteGotchaGrade = GameUtility.FindRecursively<UISprite>(this.transform, "Sprite (gotcha_grade)", false);
		mUISpriteSoldOut = GameUtility.FindRecursively<UISprite>(this.transform, "Sprite (gotcha_soldout)", false);
		mUISpriteAdditionalInfo = GameUtility.FindRecursively<UISprite>(this.transform, "Sprite (gotcha_description)", false);
		mGoPrizePartSet = GameUtility.FindRecursively(this.transform, "BottomInfo", false);
		
		mUIButtonMessageAccept = GameUtility.FindRecursively<UIButtonMessage>(this.transform, "Button (Accept)", false);
		
		// Registers the bottom info set with the popup as soon as it is linked. AdjustPrizeInfo
		// registers it again before filling it in.
		GotchaPopup.Instance.SetPrizeObjectLink(mGoPrizePartSet);
	}
	
	private void SetUIInfo() {
		AdjustPrizeInfo();
	}
		
	/// <summary>
	/// This method can be called again to refresh the panel. It returns at once if SetUILink has
	/// not yet found the type sprite.
	/// </summary>
	public void AdjustPrizeInfo() {
		
		if(null == mUISpriteGotchaType) {
			return;
		}
		
		// Sprite names are built from the enum names through ToString, so the atlas must contain a
		// "gotcha_mark" sprite and a "gotcha_..._circle" sprite for each type and grade.
		GameUtility.SetSpriteProperty(mUISpriteGotchaType, 
									string.Format("gotcha_mark{0}", mGachaMachineInfo.gachaType.ToString()),
									true);		
		GameUtility.SetSpriteProperty(mUISpriteGotchaGrade, 
									string.Format("gotcha_{0}_circle", mGachaMachineInfo.gachaGrade.ToString()),
									true);
			
		// When no part is selected, only the type and grade marks are updated; the rest of the
		// panel keeps its earlier state.
		if(null == GotchaManager.Instance.GetSelectedPartsStatus() ) {
			return;
		}
		
		mGachaRewardpartStatus = GotchaManager.Instance.GetSelectedPartsStatus();
		// Digital items hide the grade circle.
		if(mGachaRewardpartStatus.isDigitalItem) {
			mUISpriteGotchaGrade.gameObject.SetActive(false);
		} else {
			mUISpriteGotchaGrade.gameObject.SetActive(true);
		}
		
		// 타이틀 변경
		SetPrizeObjectTitle();
		
		// Each call finds the "Gotcha" object by name and then reads its current prize.
		GameObject goTargetPartsObject = UnityEngine.GameObject.Find("Gotcha").GetComponent<GotchaPopup>().GetCurrentPrize();
		
		// A part counts as sold out when its remaining count is zero or below and it is not
		// digital, so digital items are never shown as sold out. Sold-out prizes lose the drag
		// alpha effect, and their children are switched from the normal atlas for the grade to the
		// disabled one.
		if(0 >= GotchaManager.Instance.GetPrizeRemainCount(mGachaMachineInfo.machineId, 
								mGachaRewardpartStatus.rewardId) && !mGachaRewardpartStatus.isDigitalItem) {
			// 소진된 파츠
			mUISpriteSoldOut.gameObject.SetActive(true);
			goTargetPartsObject.GetComponent<DragPanelContentsAlpha>().enabled = false;
			GameUtility.ChangeAtlasInChildren(goTargetPartsObject, 
											GotchaManager.AtlasPrize[(int)mGachaMachineInfo.gachaGrade],
											GotchaManager.AtlasPrizeDisable[(int)mGachaMachineInfo.gachaGrade]);
		} else {
			// The reverse swap restores the normal atlas, so a prize that was shown as sold out on
			// an earlier refresh looks normal again.
			goTargetPartsObject.GetComponent<DragPanelContentsAlpha>().enabled = true;
			mUISpriteSoldOut.gameObject.SetActive(false);
			GameUtility.ChangeAtlasInChildren(goTargetPartsObject, 
											GotchaManager.AtlasPrizeDisable[(int)mGachaMachineInfo.gachaGrade],
											GotchaManager.AtlasPrize[(int)mGachaMachineInfo.gachaGrade]);
		}
		

		
		GotchaPopup.Instance.SetPrizeObjectLink(mGoPrizePartSet);
		// SetPrizeObjectInfo returns whether the prize is an upgrade. The hint sprite is reset to
		// hidden first, then shown only for upgrades that are not digital.
		bool isUpgradePrize = GotchaPopup.Instance.SetPrizeObjectInfo(mGoPrizePartSet, 
								mGachaRewardpartStatus, mGachaMachineInfo.machineId, true);
		
		
		mUISpriteAdditionalInfo.gameObject.SetActive(false);
		if(isUpgradePrize && !mGachaRewardpartStatus.isDigitalItem) {
			mUISpriteAdditionalInfo.gameObject.SetActive(true);
		}
		
		// The lambda reads the fields at click time, so it uses the machine and part status
		// current at that moment. The capsule popup closes itself when StartPopupComplete
		// finishes.
		mUIButtonMessageAccept.onAction = () =>
		{
			GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect, null)
											.GetComponent<GotchaCapsulePopup>();
			popup.StartPopupComplete(mGachaMachineInfo.machineId, 
									mGachaRewardpartStatus.rewardId, 
									mGachaMachineInfo.gachaType, 
									mGachaRewardpartStatus.gachaRewardHistoryId, 
			   						() => { popup.ClosePopup(); });
		};
		
		// 굿즈 영역은 무조건 별도 체크
		if(mGachaRewardpartStatus.isDigitalItem) {
			mUILabelDescBelow.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaDigitalExtraInfo);
		} else {
			GotchaPopup.Instance.SetBelowInfo(mGachaMachineInfo, mUILabelDescBelow);
		}
		
	}
	
	private void SetPrizeObjectTitle() {
		string getTitle = DataMap.GetInstance().GetStrData("GachaTextItem", 
							AppEnvironment.Instance.PlayerPref.Language.ToString(),
							mGachaRewardpartStatus.dataIndex);
		
		// The title is split at parentheses. For example, "Cap (Red)" splits into "Cap ", "Red"
		// and "", which gives the title "Cap " and the subtitle "(Red)". A title without
		// parentheses yields one element and an empty subtitle.
		string[] titleList = getTitle.Split(new char[]{'(', ')'});

		if(mGachaRewardpartStatus.isDigitalItem == false) {
			mUILabelTitle.Text = titleList[0];
		}
		// 굿즈 영역은 무조건 별도 체크
		else {
			mUILabelTitle.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaItemTitle);
		}
		
		if(titleList.Length > 1) {
			mUILabelSubTitle.Text = string.Format("({0})", titleList[1]);
		} else {
			mUILabelSubTitle.Text = string.Empty;
		}
			
	}
	
	/// <summary>
	/// The key joins the machine id and the reward id, with the reward id padded to at least two
	/// digits. For example, machine 12 with reward 3 gives "1203", and reward 123 gives "12123".
	/// </summary>
	public static string MakeItemKey(int machineId, GachaRewardId rewardId) {
		return string.Format("{0}{1:00}", machineId, (int)rewardId);
	}
}

/*
 * Runs the prize capsule popup shown after a gacha draw. StartPopupCapsule, the id-based
 * StartPopupComplete and StartPopupMessage each fill the shared machine, reward and part fields.
 * SetState then shows one state panel, and a coroutine fills its sprites and labels and times the
 * capsule opening. LoadCapsuleAtlas must run before the Working or DigitalItem coroutines, because
 * it is the only place capsuleAtlas and, on the digital path, mBackgroundID are set. OK buttons
 * reach OnOkClickInWorking, OnClickOkDigital and OnClickOk only through method-name strings.
 * ClosePopup hands over to a share popup, and ClosePopupFromMessage closes only after a server
 * reset of the part list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Gotcha capsule popup.
/// </summary>
public class GotchaCapsulePopup : MonoBehaviour {

	/// <summary>
	/// Serialized, but WorkingCoroutine and CompleteCoroutine both overwrite it with the
	/// "BottomInfo" object found under this popup.
	/// </summary>
	[SerializeField]
	private GameObject mGoPrizePartSet;

	/// <summary>
	/// Set only by SetBackgroundID from the machine's gachaType and used to build atlas and sprite
	/// names: Cony gives "Atlas_Capsule_Cony" and "capsule_cony_open".
	/// </summary>
	private SolreVel.GameID mBackgroundID;

	/// <summary>
	/// Holds only the last decimal digit of the reward part id: rewardPartId 1023 gives 3, shown in
	/// the order label and used to find "Part03".
	/// </summary>
	private int mPartId = 0;

	private int mMachineId = 0;

	private bool mIsNewPart = false;

	/// <summary>
	/// Server flag for a draw that completes a reward. Together with mIsNewPart it decides the
	/// count decrease and which screen the Working OK button leads to.
	/// </summary>
	private bool mCompleteRewardYn = false;

	private long mGachaRewardHistoryId = 0;

	/// <summary>
	/// In CompleteCoroutine, true selects the "GetTheGood" caption and message, and false selects
	/// the "Complete" ones.
	/// </summary>
	private bool mIsMessagePopup;

	private GachaRewardPartInfo mGachaRewardPartInfo;

	private GachaRewardId mGachaRewardId;

	/// <summary>
	/// Called only by OnClickOk. ClosePopup and ClosePopupFromMessage null it before closing so a
	/// later OnClickOk does nothing.
	/// </summary>
	private Action onFinish;

	/// <summary>
	/// Assigned only in LoadCapsuleAtlas; both capsule coroutines read it for the open and closed
	/// capsule sprites.
	/// </summary>
	private GameObject capsuleAtlas;

	/// <summary>
	/// Starts the popup capsule.
	/// </summary>
	/// <param name="res">Gacha run result.</param>
	/// <param name="machineInfo">Machine info.</param>
	/// <param name="finish">Finish callback.</param>
	public void StartPopupCapsule (ResGachaRun res, GachaMachineInfo machineInfo, Action finish)
	{
		// Clears a message-mode flag that StartPopupMessage or StartPopupComplete() may have left
		// set on this component.
		this.mIsMessagePopup = false;
		this.mMachineInfo = machineInfo;

		// LoadCapsuleAtlas leaves the object inactive, and Unity cannot start a coroutine on an
		// inactive object, so it is activated before StartCoroutine below.
		gameObject.SetActive (true);
		SoundDefine.Play (SoundDefine.SoundId.UI_Jewel2, 1.0f);

		mGachaRewardPartInfo = res.rewardPartInfo;
		mMachineId = res.rewardPartInfo.machineId;
		mGachaRewardId = res.rewardPartInfo.rewardId;
		// Keeps only the last digit, e.g. 1023 % 10 = 3, so parts are numbered 0 to 9 within a
		// reward.
		mPartId = res.rewardPartInfo.rewardPartId % 10;
		mIsNewPart = res.bNewPart;
		mCompleteRewardYn = res.completeRewardYn;
		// Only a new part that completes the reward lowers the machine's total count by one; a
		// completing duplicate leaves it unchanged.
		if (mCompleteRewardYn && mIsNewPart)
		{
			GotchaManager.Instance.DecreaseTotalCount(machineInfo, mGachaRewardId, 1);
		}
		mGachaRewardHistoryId = res.gachaRewardHistoryId;

		// The dictionary indexer throws if the machine id has no entry, and List.Find returns null
		// when no status has this rewardId, which makes SetExtraInfo throw.
		mRewardPartStatus = GotchaManager.Instance.GachaRewardpartsDictionary[mMachineId].Find
		(delegate(GachaRewardpartStatus item) {
			return item.rewardId == mGachaRewardId;
		});

		mRewardPartStatus.SetExtraInfo (mMachineInfo.machineId);

		GotchaManager.Instance.SetAtlasPrizeInfo ();

		// Digital items use the DigitalItem panel and the digital reward table; every other prize
		// uses the Working panel.
		if (this.mRewardPartStatus.isDigitalItem) {
			StartCoroutine (DigitalItemCoroutine ());
		} else {
			StartCoroutine (WorkingCoroutine ());
		}

		this.onFinish = finish;

		// Records the latest new part per machine in LastGetFigure, replacing any earlier entry;
		// duplicate parts leave it unchanged.
		if (mIsNewPart) 
		{
			if (GotchaPopup.Instance.LastGetFigure.ContainsKey (mMachineId)) 
			{
				GotchaPopup.Instance.LastGetFigure [mMachineId] = mGachaRewardPartInfo;
			} else 
			{
				GotchaPopup.Instance.LastGetFigure.Add (mMachineId, mGachaRewardPartInfo);
			}
		}
	}

	/// <summary>
	/// Shared by all three entry points and read by every coroutine and close method.
	/// </summary>
	GachaMachineInfo mMachineInfo;
	GachaRewardpartStatus mRewardPartStatus;

	/// <summary>
	/// Derives the background from the machine type, loads the matching capsule atlas from the
	/// "Capsule" bundle, then hides the popup until StartPopupCapsule shows it.
	/// </summary>
	public void LoadCapsuleAtlas(GachaMachineInfo machineInfo)
	{
		mMachineInfo = machineInfo;
		SetBackgroundID ();
		string atlasName = string.Format ("Atlas_Capsule_{0}", mBackgroundID);
		capsuleAtlas = AssetBundlePatchManager.Instance.Load <GameObject>("Capsule", atlasName);
		gameObject.SetActive (false);
	}


	/// <summary>
	/// Runs synchronously up to the first wait. Timeline: 0.1 s, then the panel is filled and
	/// hidden; 0.5 s later the open sound plays; 1.0 s later the dialog and OK button appear; 2.0 s
	/// later the opening object is hidden.
	/// </summary>
	private IEnumerator WorkingCoroutine()
	{
		// ガチャマシンに応じたBGを取得する
		SetBackgroundID();

		// 状態設定
		GameObject stateObject = SetState(PopupState.Working);

		// カプセルオープン画像
		GameObject goCapsuleOpenObject = GameUtility.FindRecursively(stateObject, "CapsuleOpen");
		UISprite spriteCapsuleClose = GameUtility.FindRecursively<UISprite>(goCapsuleOpenObject.transform, "Sprite (CapsuleClose)");
		UISprite spriteCapsuleOpen = GameUtility.FindRecursively<UISprite>(goCapsuleOpenObject.transform, "Sprite (CapsuleOpen)");
		
		// capsuleAtlas is null unless LoadCapsuleAtlas ran first.
		spriteCapsuleOpen.atlas = capsuleAtlas.GetComponent<UIAtlas>();
		spriteCapsuleOpen.spriteName = string.Format("capsule_{0}_open", mBackgroundID).ToLower();

		spriteCapsuleClose.atlas = capsuleAtlas.GetComponent<UIAtlas>();
		spriteCapsuleClose.spriteName = string.Format("capsule_{0}_closed", mBackgroundID).ToLower();

		goCapsuleOpenObject.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(goCapsuleOpenObject.transform);

		// 準備中状態
		// 表示を見ると、ワーキングで開いているように見える
		yield return new WaitForSeconds(0.1f);
		
		// 状態オブジェクト取得
		GameObject goDialogObject = GameUtility.FindRecursively(stateObject, "Dialog");
		GameObject goTitleObject = GameUtility.FindRecursively(transform, "Title");
		GameObject goStampObject = GameUtility.FindRecursively(stateObject.transform, "StampSet");

		// 撮影ボタン
		UIButtonMessage buttonOK = GameUtility.FindRecursively<UIButtonMessage>(stateObject.transform, "Button (Ok)");
		// Hidden until the capsule has opened, so the player cannot skip the animation.
		buttonOK.gameObject.SetActive(false);
		buttonOK.target = gameObject;
		// UIButtonMessage calls the target by this name, so renaming OnOkClickInWorking silently
		// breaks the button.
		buttonOK.functionName = "OnOkClickInWorking";
		
		// 何枚目について。
		UILabel orderLabel = GameUtility.FindRecursively<UILabel>(stateObject.transform, "Label (Order)");
		orderLabel.text = this.mPartId.ToString();

		// The prize atlas is chosen by the machine grade cast to an int index into
		// GotchaManager.AtlasPrize.
		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(stateObject, "Sprite (Prize)"),
									  mRewardPartStatus.imageName,
		                              true,
		                              GotchaManager.AtlasPrize[(int)this.mMachineInfo.gachaGrade]);

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(goTitleObject, "Sprite (Caption)"),
									  string.Format("gacha_popup_Working_{0}",mMachineInfo.gachaType),
		              				  true,
		              				  null);

		GameObject characterAtlasPrefab = AssetBundlePatchManager.Instance.LoadPrefab("Character", string.Format("Atlas_InGame_{0}", mBackgroundID));
		// タイトルの背景画像を変えています。
		UISprite goTitleBgSprite = GameUtility.FindRecursively<UISprite>(goTitleObject.transform, "Sprite (Background)");
		goTitleBgSprite.atlas = characterAtlasPrefab.GetComponent<UIAtlas>();
		goTitleBgSprite.spriteName = string.Format("title_bg_{0}",mBackgroundID);
		goTitleBgSprite.MakePixelPerfect();

		// ポップアップの背景画像を変えています。
		UISprite spriteDialogBg = GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Background)");
		GameObject popupAtlasPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", string.Format("Atlas_{0}Popup", mBackgroundID));
		spriteDialogBg.atlas = popupAtlasPrefab.GetComponent<UIAtlas>();
		spriteDialogBg.spriteName = "contents_bg_" + mBackgroundID;

		// Searched from the popup root rather than the state panel, so the same BottomInfo object
		// serves every state.
		mGoPrizePartSet = GameUtility.FindRecursively(this.gameObject.transform, "BottomInfo");
		mGoPrizePartSet.SetActive (true);

		GotchaPopup.Instance.SetPrizeObjectLink (mGoPrizePartSet);
		GotchaPopup.Instance.SetPrizeObjectInfo (this.mGoPrizePartSet, this.mRewardPartStatus, this.mMachineId, false);

		// "{0:00}" pads to two digits, so part 3 looks up "Part03", which then pulses for as long
		// as the object lives.
		string resultItemName = string.Format ("Part{0:00}", this.mPartId);
		GameObject resultItem = GameUtility.FindRecursively (this.mGoPrizePartSet, resultItemName);
		iTween.PunchScale (
			resultItem, iTween.Hash (
				"x", 0.3,
				"y", 0.3,
				"time", 1.0f,
				"delay", 0.3f,
				"looptype", iTween.LoopType.loop)
		);

		GameObject goNewMark = GameUtility.FindRecursively(goDialogObject.transform, "Sprite (New)");
		// The New badge shows only when the server marked the part as newly obtained.
		goNewMark.SetActive(mIsNewPart);

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Tag)"),
		                              "gotcha_" + mMachineInfo.gachaGrade + "_large",
		                              false,
		                              null);

		// 撮影中アイテムメッセージ
		UISysFontLabel3 mentLabel = GameUtility.FindRecursively<UISysFontLabel3>(stateObject.transform, "Label (Description)");
		// The localized text receives the item name as {0} and the part digit as {1}.
		mentLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GotchaPartGet, OCLocalization.Language.Jp),
		                               mRewardPartStatus.itemName,
		                               mPartId);
		
		// 閉じて
		goCapsuleOpenObject.SetActive(true);
		// Everything but the capsule stays hidden until the opening sequence reaches its reveal.
		goDialogObject.SetActive(false);
		goTitleObject.SetActive(false);
		goStampObject.SetActive(false);
		
		// カプセルが開く瞬間くらいまでは待つ
		yield return new WaitForSeconds(0.5f);
		SoundDefine.Play(SoundDefine.SoundId.UI_Capsule_Open, 1.0f);
		
		// 開いた
		yield return new WaitForSeconds(1.0f);
		goTitleObject.SetActive(true);
		goDialogObject.SetActive(true);
		goStampObject.SetActive(true);
		// Hides only the inner "Capsule" child, so the opened capsule sprites stay visible behind
		// the dialog.
		goCapsuleOpenObject.transform.FindChild("Capsule").gameObject.SetActive(false);
		buttonOK.gameObject.SetActive(true);
		
		// 2秒待ったら次の状態へ
		yield return new WaitForSeconds(2.0f);
		// Hidden 3.6 s after start, about 2 s after the OK button appears.
		goCapsuleOpenObject.SetActive(false);
	}

	/// <summary>
	/// Follows the same timing as WorkingCoroutine but never calls SetBackgroundID, so it relies on
	/// the mBackgroundID set by LoadCapsuleAtlas. The prize image and count come from the
	/// GachaDigitalRewardInfo table.
	/// </summary>
	private IEnumerator DigitalItemCoroutine()
	{
		// 状態設定
		GameObject stateObject = SetState(PopupState.DigitalItem);
		
		// カプセルオープン画像
		GameObject goCapsuleOpenObject = GameUtility.FindRecursively(stateObject.transform, "CapsuleOpen");
		goCapsuleOpenObject.SetActive(true);

		UISprite spriteCapsuleClose = GameUtility.FindRecursively<UISprite>(goCapsuleOpenObject.transform, "Sprite (CapsuleClose)");
		GameUtility.SetSpriteProperty(spriteCapsuleClose,
		                              string.Format("capsule_{0}_closed", mBackgroundID).ToLower(),
		                              false,
		                              capsuleAtlas.GetComponent<UIAtlas>());

		UISprite spriteCapsuleOpen = GameUtility.FindRecursively<UISprite>(goCapsuleOpenObject.transform, "Sprite (CapsuleOpen)");
		GameUtility.SetSpriteProperty(spriteCapsuleOpen,
		                              string.Format("capsule_{0}_open", mBackgroundID).ToLower(),
		                              false,
		                              capsuleAtlas.GetComponent<UIAtlas>());

		GameUtility.PlayParticleSystemRecursively(goCapsuleOpenObject.transform);
		// 準備中状態
		// 表示を見ると、ワーキングで開いているように見える
		yield return new WaitForSeconds(0.1f);
		
		// 撮影ボタン
		UIButtonMessage buttonOK = GameUtility.FindRecursively<UIButtonMessage>(stateObject.transform, "Button (Ok)");
		buttonOK.gameObject.SetActive(false);
		buttonOK.target = gameObject;
		// Routes OK to OnClickOkDigital, which closes without calling onFinish.
		buttonOK.functionName = "OnClickOkDigital";

		// The row is found by ItemID "Item" plus rewardIndex, e.g. index 5 looks up "Item5". The
		// reward id and count are read from that same row.
		int dataIndex = DataMap.GetInstance().GetIDByCondition("GachaDigitalRewardInfo", "ItemID", "Item" + mRewardPartStatus.rewardIndex);
		int digitalRewardID = DataMap.GetInstance().GetIntData("GachaDigitalRewardInfo", "DigitalRewardID", dataIndex);
		int digitalRewardCount = DataMap.GetInstance().GetIntData("GachaDigitalRewardInfo", "Count", dataIndex);
		// The prize sprite name is the part image name plus "_" and the digital reward id.
		string imageName = string.Format("{0}_{1}", mRewardPartStatus.imageName, digitalRewardID);

		// Always uses AtlasPrize entry 1, whatever the machine's grade.
		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(stateObject, "Sprite (Prize)"),
		                              imageName,
		                              true,
		                              GotchaManager.AtlasPrize[1]);

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(base.transform, "Title/Sprite (Caption)"),
		                              string.Format("gacha_popup_Items_{0}",mMachineInfo.gachaType),
		                              true,
		                              null);

		// The title background comes from the character bundle's in-game atlas for the current
		// background.
		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(base.transform, "Title/Sprite (Background)"),
		                              string.Format("title_bg_{0}",mBackgroundID),
		                              true,
		                              AssetBundlePatchManager.Instance.Load<UIAtlas>("Character", string.Format("Atlas_InGame_{0}", mBackgroundID)));

		GameObject goDialogObject = GameUtility.FindRecursively(stateObject.transform, "Dialog");
		GameObject popupAtlasPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", string.Format("Atlas_{0}Popup", mBackgroundID));
		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Background)"),
		                              "contents_bg_" + mBackgroundID,
		                              false,
		                              popupAtlasPrefab.GetComponent<UIAtlas>());

		// 撮影中アイテムメッセージ
		UISysFontLabel3 mentLabel = GameUtility.FindRecursively<UISysFontLabel3>(stateObject.transform, "Label (Description)");
		
		string mentLabelText = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaDigitalMessageText, OCLocalization.Language.Jp),
		                               mRewardPartStatus.itemName,
		                               digitalRewardCount);

		// Appended directly to the formatted message with no separator.
		mentLabelText += MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaCanGetMessageBox, OCLocalization.Language.Jp);
		
		mentLabel.Text = mentLabelText;

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Tag)"),
		                              "gotcha_" + mMachineInfo.gachaGrade + "_large",
		                              false,
		                              null);

		// 状態オブジェクト取得
		GameObject goStampObject = GameUtility.FindRecursively(stateObject.transform, "StampSet");
		GameObject goTitleObject = GameUtility.FindRecursively(transform, "Title");
		
		// 閉じて
		goCapsuleOpenObject.SetActive(true);
		goDialogObject.SetActive(false);
		goTitleObject.SetActive(false);
		goStampObject.SetActive(false);
		
		// カプセルが開く瞬間くらいまでは待つ
		yield return new WaitForSeconds(0.5f);
		SoundDefine.Play(SoundDefine.SoundId.UI_Capsule_Open, 1.0f);
		
		// 開いた
		yield return new WaitForSeconds(1.0f);
		goTitleObject.SetActive(true);
		goDialogObject.SetActive(true);
		goStampObject.SetActive(true);
		goCapsuleOpenObject.transform.FindChild("Capsule").gameObject.SetActive(false);
		buttonOK.gameObject.SetActive(true);
		
		// 2秒待ったら次の状態へ
		yield return new WaitForSeconds(2.0f);
		goCapsuleOpenObject.SetActive(false);
	}

	/// <summary>
	/// CHIP_GACHA maps to Brown, TICKET_GACHA to James, and every other type falls back to Cony.
	/// </summary>
	private void SetBackgroundID()
	{
		switch(mMachineInfo.gachaType)
		{
		case GachaType.CHIP_GACHA:
			mBackgroundID = SolreVel.GameID.Brown;
			break;
		case GachaType.TICKET_GACHA:
			mBackgroundID = SolreVel.GameID.James;
			break;
		default:
			mBackgroundID = SolreVel.GameID.Cony;
			break;
		}
	}

	/// <summary>
	/// Raises the working button event.
	/// </summary>
	void OnOkClickInWorking()
	{
		// A completing draw moves this same popup to the Complete panel. Otherwise it closes, and
		// the handler added after Close runs PlayFlyHeart with the part digit and new flag once
		// the close transition reports it has finished.
		if (mCompleteRewardYn) {
			StartPopupComplete ();
		} else {
			SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1.0f);

			LazyPopupManager.Instance.Close (SolreVel.PopupName.GotchaCapsuleCollect, false);
			
			gameObject.GetComponent<PopupTransition> ().OnCloseFinished += () => {
				GotchaPopup.Instance.PlayFlyHeart (mPartId, mIsNewPart);
			};
		}
	}


	/// <summary>
	/// Starts the popup complete.
	/// </summary>
	/// <param name="machineId">Machine id.</param>
	/// <param name="rewardId">Reward id.</param>
	/// <param name="gotchaType">Gotcha type.</param>
	/// <param name="gachaRewardHistoryId">Gacha reward history identifier.</param>
	public void StartPopupComplete (int machineId, GachaRewardId rewardId, GachaType gotchaType, long gachaRewardHistoryId, Action finish)
	{
		// Looks up the machine info and part status by id. Find returns null if nothing matches,
		// and the next dereference throws. mCompleteRewardYn and mIsNewPart are not set here, so
		// values left by an earlier StartPopupCapsule still steer StartPopupComplete().
		this.mIsMessagePopup = false;

		mMachineId = machineId;
		this.mMachineInfo = GotchaManager.Instance.GotchaMachineInfoList.Find(info => info.machineId == machineId);
		this.mGachaRewardId = rewardId;
		this.mRewardPartStatus = GotchaManager.Instance.GachaRewardpartsDictionary[machineId].Find(item => item.rewardId == rewardId);
		this.mRewardPartStatus.SetExtraInfo (machineId);
		this.mGachaRewardHistoryId = gachaRewardHistoryId;
		this.onFinish = finish;

		// This path skips LoadCapsuleAtlas, so the background must be derived here before
		// CompleteCoroutine builds atlas names from it.
		SetBackgroundID ();

		StartPopupComplete ();
	}
	
	/// <summary>
	/// Forces message mode, so the Complete panel shows the "GetTheGood" caption for an already
	/// known part status.
	/// </summary>
	public void StartPopupMessage(GachaMachineInfo gachaMachineInfo, GachaRewardpartStatus rewardPartStatus, long gachaRewardHistoryId, Action finish)
	{
		mIsMessagePopup = true;
		
		this.mMachineId = gachaMachineInfo.machineId;
		this.mMachineInfo = gachaMachineInfo;
		this.mRewardPartStatus = rewardPartStatus;
		this.mRewardPartStatus.SetExtraInfo (mMachineInfo.machineId);

		this.mGachaRewardId = rewardPartStatus.rewardId;
		
		this.mGachaRewardHistoryId = gachaRewardHistoryId;
		this.onFinish = finish;
		
		SetBackgroundID ();

		// 	 景品情報を最新の状態に更新。
		GotchaManager.Instance.SetAtlasPrizeInfo();
		
		StartPopupComplete ();
	}

	/// <summary>
	/// Starts the popup complete.
	/// </summary>
	void StartPopupComplete ()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_Jewel2, 1.0f);
		
		// 景品コンプリート画面からのときは特殊な処理を行う
		if (mCompleteRewardYn && !mIsNewPart) {
			mIsMessagePopup = true;
		}
		
		StartCoroutine (CompleteCoroutine ());
	}

	/// <summary>
	/// Completes the coroutine.
	/// </summary>
	/// <returns>The coroutine.</returns>
	IEnumerator CompleteCoroutine ()
	{	
		// 状態設定
		GameObject stateObject = SetState (PopupState.Complete);
		
		// OKボタン
		UIButtonMessage buttonOK = GameUtility.FindRecursively<UIButtonMessage> (stateObject.transform, "Button (Ok)");
		// OK runs OnClickOk, which plays a sound and calls onFinish but does not close the popup
		// itself.
		buttonOK.target = gameObject;
		buttonOK.functionName = "OnClickOk";
		
		// 段階用
		GameObject step01Object = GameUtility.FindRecursively (stateObject.transform, "Step01");
		// Step01 shows immediately and Step02 after 0.5 s, giving a two-stage reveal.
		GameObject step02Object = GameUtility.FindRecursively (stateObject.transform, "Step02");

		// タイトルの背景画像を変えています。
		GameObject characterAtlasPrefab = AssetBundlePatchManager.Instance.LoadPrefab("Character", string.Format("Atlas_InGame_{0}", mBackgroundID));
		GameObject goTitleObject = GameUtility.FindRecursively(transform, "Title");
		UISprite goTitleBgSprite = GameUtility.FindRecursively<UISprite>(goTitleObject.transform, "Sprite (Background)");
		goTitleBgSprite.atlas = characterAtlasPrefab.GetComponent<UIAtlas>();
		goTitleBgSprite.spriteName = string.Format("title_bg_{0}",mBackgroundID);
		goTitleBgSprite.MakePixelPerfect();

		string imageName = mRewardPartStatus.imageName;

		UISysFontLabel3 mentLabel = GameUtility.FindRecursively<UISysFontLabel3> (stateObject.transform, "Label (Description)");
		UISysFontLabel3 mentLabel_Bellow = GameUtility.FindRecursively<UISysFontLabel3> (stateObject.transform, "Label (DescriptionBelow)");

		mentLabel.Text = string.Format (MessageStr.GetLocalizationText (MessageStr.LocalizationId.GachaGetRewardExplain, OCLocalization.Language.Jp),
		                                	mRewardPartStatus.itemName);

		// The lower description is always shown in the Complete state, whichever mode is active.
		mentLabel_Bellow.Text = MessageStr.GetLocalizationText (MessageStr.LocalizationId.GachaCanGetMessageBox, OCLocalization.Language.Jp);
		mentLabel_Bellow.gameObject.SetActive (true);

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(stateObject, "Sprite (Prize)"),
		                              imageName,
		                              true,
		                              GotchaManager.AtlasPrize[(int)mMachineInfo.gachaGrade]);

		// Replaces the description set above with mode-specific text and picks the caption sprite
		// by mode and gacha type.
		if (mIsMessagePopup) {
			mentLabel.Text = string.Format (MessageStr.GetLocalizationText (MessageStr.LocalizationId.GotchaPrizeGet, OCLocalization.Language.Jp), 
			                                    mRewardPartStatus.itemName);
			// タイトル
			GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(base.transform, "Title/Sprite (Caption)"),
			                              string.Format("gacha_popup_GetTheGood_{0}",mMachineInfo.gachaType),
			                              true,
			                              null);
		} else {
			mentLabel.Text = string.Format (MessageStr.GetLocalizationText (MessageStr.LocalizationId.GachaGetRewardExplain, OCLocalization.Language.Jp),
			                                mRewardPartStatus.itemName);

			GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(base.transform, "Title/Sprite (Caption)"),
			                              string.Format("gacha_popup_Complete_{0}",mMachineInfo.gachaType),
			                              true,
			                              null);
		}

		GameObject goDialogObject = GameUtility.FindRecursively(stateObject.transform, "Dialog");
		UISprite spriteDialogBg = GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Background)");
		GameObject popupAtlasPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", string.Format("Atlas_{0}Popup", mBackgroundID));
		spriteDialogBg.atlas = popupAtlasPrefab.GetComponent<UIAtlas>();
		spriteDialogBg.spriteName = "contents_bg_" + mBackgroundID;

		GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(goDialogObject.transform, "Sprite (Tag)"),
		                              "gotcha_" + mMachineInfo.gachaGrade + "_large",
		                              false,
		                              null);

		mGoPrizePartSet = GameUtility.FindRecursively(this.gameObject.transform, "BottomInfo");
		// The parts strip shown in the Working state is hidden in the Complete state.
		mGoPrizePartSet.SetActive (false);
		
		GameObject goNewMark = GameUtility.FindRecursively(goDialogObject.transform, "Sprite (New)");
		goNewMark.SetActive(false);
		step01Object.SetActive (true);
		step02Object.SetActive (false);
		goTitleObject.SetActive (true);
		
		// The only wait in this coroutine; Step02 appears after it.
		yield return new WaitForSeconds (0.5f);
		
		step02Object.SetActive (true);
	}
	
	private void OnClickOk ()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1.0f);

		if (onFinish != null) {
			onFinish ();
		}
	}
	
	/// <summary>
	/// Re-enables touch on the current machine, if there is one, before closing. onFinish is never
	/// called on this path.
	/// </summary>
	void OnClickOkDigital()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);

		GameObject currentGotchaMachine = GotchaPopup.Instance.GetCurrentGotchaMachine ();
		if (null != currentGotchaMachine) {
			currentGotchaMachine.GetComponent<GotchaMachine> ().SetTouchSkip (false);
		}
		LazyPopupManager.Instance.Close (SolreVel.PopupName.GotchaCapsuleCollect, false);
	}

	/// <summary>
	/// Closes the popup and opens the share popup.
	/// </summary>
	public void ClosePopup()
	{
		// Does nothing unless an entry point has already set the machine and part status.
		if (mMachineInfo == null || mRewardPartStatus == null) {
			return;
		}
		// The share popup is opened and filled before this popup closes. onFinish is cleared so
		// the draw callback no longer runs.
		GotchaShare shareHooking = LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
		shareHooking.SetInfo(mRewardPartStatus.imageName, mMachineInfo.gachaGradeText, mMachineInfo.gachaTitleText, mRewardPartStatus.itemName);
		shareHooking.SetGachaInfo (mMachineId, mGachaRewardId, mGachaRewardHistoryId);

		onFinish = null;
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaCapsuleCollect, false);
	}

	public void ClosePopupFromMessage()
	{
		// The popup stays open until the reset response arrives. Machine id, history id and reward
		// id identify the reward to reset.
		DORTERIOGachaResetRewardPartList.Request(
			mMachineId, 
			mGachaRewardHistoryId, 
			mGachaRewardId, 
			
			(ResGachaResetRewardPartList res2) => {
				// Replaces the whole cached part list for this machine with the server's list,
				// then refreshes the gacha screen before closing.
				GotchaManager.Instance.GachaRewardpartsDictionary[mMachineId] = res2.gachaRewardPartStatus;
				GlobalService.Instance.Lan.ShowGotcha();
				onFinish = null;
				LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaCapsuleCollect, false);
			});
	}


	/// <summary>
	/// State変更メソッド
	/// </summary>
	/// <returns>The state.</returns>
	/// <param name="state">State.</param>
	private GameObject SetState(PopupState state)
	{
		// 全て非表示
		GameObject baseObject = GameUtility.FindRecursively(transform, "PopupState");
		
		// Hides every child of "PopupState", then shows the one whose name equals the enum value,
		// e.g. Complete finds "Complete". The search starts from the popup root, not only under
		// PopupState.
		for (int i = 0; i < baseObject.transform.childCount; ++i)
		{
			baseObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		// 指定ステートのみ表示
		GameObject stateObject = GameUtility.FindRecursively(transform, state.ToString());
		stateObject.SetActive(true);
		
		return stateObject;
	}
	
	/// <summary>
	/// ガチャポップアップの状態
	/// </summary>
	private enum PopupState
	{
		// 実行中
		Working,
		// コンプリート
		Complete,
		//　デジタルアイテム
		DigitalItem
	}

}

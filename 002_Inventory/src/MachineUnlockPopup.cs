/*
 * Drives the machine-unlock popup for one game. OpenManual stores the game id and close handler
 * and hides every condition node. StageOpenCheck then shows the selected stage's node, fills in
 * its prices and goals through the per-game Set methods, and spins shadow objects for conditions
 * already met. The Unlock or Lock button is shown according to StageUnlockData. Unlock opens a
 * confirmation popup whose OK runs OpenGame, which sends a purchase request; the response callback
 * refreshes goods and lobby state and closes this popup through OnClickClose.
 */
using UnityEngine;

public class MachineUnlockPopup : MonoBehaviour
{
    /// <summary>
    /// Each member is an index into the bool array built in StageOpenCheck, and Max is its length,
    /// so the array holds two flags.
    /// </summary>
    private enum Conditions
    {
        First,
        Second,
        Max
    }


    #region Interface
	/// <summary>
	/// Run by OnClickClose after the popup has been closed; it may be null.
	/// </summary>
	GameUtility.EventHandler onClose;
	/// <summary>
	/// Set by OpenManual and read by every later step, including the purchase callback, so
	/// OpenManual must run first.
	/// </summary>
	SolreVel.GameID selectedGameId;

	public void OpenManual(SolreVel.GameID gameId, GameUtility.EventHandler handlerClose = null)
	{
		onClose = handlerClose;
		selectedGameId = gameId;

		// All children of Conditions are hidden before StageOpenCheck turns one stage node on, so
		// a node shown for another game on an earlier opening does not stay visible.
		ConditionAllOff();
		StageOpenCheck();

		// Whether the unlock requirements are met decides which of the two buttons is visible; the
		// other is hidden.
		bool isUnlock = StageUnlockData.Instance.OpenConditionCheck(selectedGameId);

		GameObject goUnlock = GameUtility.FindRecursively(transform, "Button (Unlock)");
		GameObject goLock = GameUtility.FindRecursively(transform, "Button (Lock)");

		goUnlock.SetActive(isUnlock);
		goLock.SetActive(!isUnlock);

		// UIButtonMessage calls the named method on the target object, so these strings must match
		// OnClickUnlock and OnClickClose exactly. The Lock button gets no handler here.
		UIButtonMessage bmOpen = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Unlock)");
		bmOpen.target = gameObject;
		bmOpen.functionName = "OnClickUnlock";

		UIButtonMessage bmClose = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Close)");
		bmClose.target = gameObject;
		bmClose.functionName = "OnClickClose";

	}
	#endregion

	void ConditionAllOff()
	{
		GameObject goConditions = GameUtility.FindRecursively(transform, "Conditions");
		for (int i = 0; i < goConditions.transform.childCount; i++) {
			goConditions.transform.GetChild(i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Under the given node, SetJp is shown for Japanese and SetEng for any other language.
	/// </summary>
	void SetLocalGroup(GameObject goInfoSet)
	{
		GameObject goJp = GameUtility.FindRecursively(goInfoSet, "SetJp");
		GameObject goEng = GameUtility.FindRecursively(goInfoSet, "SetEng");

		bool isJp = (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp);
		goJp.SetActive (isJp);
		goEng.SetActive (!isJp);
	}

	#region OnClick Function
	/// <summary>
	/// Unlock only asks for confirmation; the purchase starts from the OK button of the popup
	/// opened here.
	/// </summary>
	void OnClickUnlock()
	{
		OpenOKPopUp( selectedGameId );
	}

	void OnClickClose()
	{
	    // The popup is closed first, and only then does the caller's handler run.
	    LazyPopupManager.Instance.Close(SolreVel.PopupName.MachineUnlock);

		if (onClose != null)
			onClose();
	}
	#endregion

	#region CheckStage
	void StageOpenCheck()
	{
		GameObject goCurrState = null;
		// Special stages share one node named stageSpecial. Other stages are found by stage plus
		// the enum name, for example stageMoon for Moon.
		if( GameUtility.IsSpecialStageGameId( selectedGameId ) ){
			goCurrState = GameUtility.FindRecursively(transform, string.Format("stageSpecial", selectedGameId));
		}else{
			goCurrState = GameUtility.FindRecursively(transform, string.Format("stage{0}", selectedGameId));
		}
		
		goCurrState.SetActive(true);

		// Condition == Array index Number
		bool[] isConditionAccomplished = new bool[(int)Conditions.Max];
		// Each case fills in the stage node and may set flags. Jessica, BrownSpecial and unlisted
		// games set none, so no shadow is shown for them.
		switch (selectedGameId)
		{
            case SolreVel.GameID.Moon:
                SetMoon(goCurrState, isConditionAccomplished);
                break;
            case SolreVel.GameID.Cony:
                SetCony(goCurrState, isConditionAccomplished);
                break;
            case SolreVel.GameID.James:
                SetJames(goCurrState, isConditionAccomplished);
                break;
            case SolreVel.GameID.Jessica:
                SetJessica(goCurrState, isConditionAccomplished);
                break;
            case SolreVel.GameID.Leonard:
                SetLeobard(goCurrState, isConditionAccomplished);
                break;
            case SolreVel.GameID.BrownSpecial:
                SetSpecial(goCurrState);
                break;

            default:
                break;
		}

        // A met first condition shows the shadow child and spins it around z in a loop; if there
        // is no shadow child, this step is skipped.
        if (isConditionAccomplished[(int)Conditions.First])
        {
            GameObject goShadow = GameUtility.FindRecursively(goCurrState, "shadow");

            if (goShadow != null)
            {
                goShadow.SetActive(true);
                iTween.RotateTo(goShadow, iTween.Hash("z", 180f, "speed", 7, "looptype", iTween.LoopType.loop));
            }
        }

        // The second condition does the same with shadow2, but uses RotateBy instead of RotateTo.
        if (isConditionAccomplished[(int)Conditions.Second])
        {
            GameObject goShadow = GameUtility.FindRecursively(goCurrState, "shadow2");

            if (goShadow != null)
            {
                goShadow.SetActive(true);
                iTween.RotateBy(goShadow, iTween.Hash("z", 180f, "speed", 7, "looptype", iTween.LoopType.loop));
            }
        }

		// The Event marker is visible only while a machine-open sale is running for this game.
		GameObject goEvent = GameUtility.FindRecursively (transform, "Event");
		goEvent.SetActive(GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale( selectedGameId ) );
	}
	#endregion

	//다른경로를 통해 해금팝업을보여줄때 (게시판, 이벤트팝업 UIDetailPopup.cs OnClickOpenEventMachineImage())
	//OpenGame 함수를 호출하면 팝업팝업이 2개 떠있게된다. 그래서 해금팝업을 닫아주고 잡팝업을여는 구조로 만들었다.
	void OpenOKPopUp(SolreVel.GameID gameId)
	{
		// Null means no game is selected, so no popup is opened.
		if( gameId == SolreVel.GameID.Null ){
			return;
		}

		// The default text is the generic open-stage prompt with the character name filled in.
		string charName = MessageStr.GetCharNameStr(gameId, 1);
		
		string openText = MessageStr.GetLocalizationText( MessageStr.LocalizationId.OpenStageCheckText ); 
		openText = string.Format( openText, charName );

		// GameObject.Find searches the whole scene, not only this popup, for an active object with
		// this name.
		GameObject goStage = GameObject.Find (string.Format("stage{0}", gameId));
		if( goStage != null ){
			GameObject goShadow1 = GameUtility.FindRecursively(goStage, "shadow", true);
			GameObject goShadow2 = GameUtility.FindRecursively(goStage, "shadow2", true);
			// The shadows found encode which conditions are met: 1 for shadow, 2 for shadow2, 3
			// for both. That count picks the unlock message, and an empty message keeps the
			// generic text.
			if( goShadow1 != null || goShadow2 != null ){
				int conditionCount = 0;
				if (goShadow1 != null) { conditionCount += 1; }
				if (goShadow2 != null) { conditionCount += 2; }

				string text = MessageStr.GetUnlockMessageText( gameId, conditionCount );
				if( !string.IsNullOrEmpty( text ) ){
					openText = text;
				}
			}
		}

		GameObject popup = PopUpManager.SetPopUpOn(openText);

		// Only Japanese text gets the narrower 350-pixel width on the popup's system-font label.
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
		{
			GameObject goInfo = GameUtility.FindRecursively(popup.transform, "U_label_popup_text").transform.FindChild("label_popup_textSys").gameObject;
			var u = goInfo.GetComponent<UISysFontLabel3>();
			u.MaxWidthPixels = 350;
		}
		// OK runs OpenGame, which reads selectedGameId rather than the gameId passed in here.
		popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(OpenGame);

		UISprite popupEngSprite	= GameUtility.FindRecursively<UISprite>(popup, "eng_ok");
		// The OK button's English sprite is switched to bt_open from atlas 1 of the localization
		// manager.
		GameUtility.SetSpriteProperty(popupEngSprite, "bt_open", true, SpriteLocalizationManager.Instance.GetAtlas(1));
    }

    //해금팝업의 Ok눌러서 게임을 열수있는 경우에 사용.
	void OpenGame()
	{
		if( selectedGameId == SolreVel.GameID.Null ){
			return;
		}

		SoundDefine.Play(SoundDefine.SoundId.UI_Dozer_Open);

		// The product string for the purchase is looked up from the selected game id.
		string product = DORTERIOPurchaseOpenGameItem.GetStageProductForGameId( selectedGameId );
		RequestPurchaseOpenGameItem( product );
    }

	//구입 요청
	void RequestPurchaseOpenGameItem(string product)
	{
		// The loading overlay stays on until the first step of the response callback turns it off.
		SceneManager.Instance.SetSallyLoading(true, false);
		
		DORTERIOPurchaseOpenGameItem.Request(
			product,
			delegate(ResPurchaseOpenGameItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			
			// Too little game money shows a message and returns with this popup still open. Any
			// other error, except stage-already-open, closes the popup without refreshing data.
			// Stage-already-open falls through and is handled like a success.
			if(res.dozerResult.IsError())
			{
				//잔액 부족할 경우
				if (res.dozerResult.IsInsufficientGameMoney())
				{
					var message = MessageStr.GetLocalizationText( MessageStr.LocalizationId.ChipNeedMore);
					PopUpManager.SetPopUpOn(message);
					return;
				}

				// 머신이 이미 열려있는 경우에는 이미팝업을 따로 띄우지않는다.
				if( false == res.dozerResult.IsStageAlreadyOpen() ){
					OnClickClose();
					return;
				}
			}

			// The opened item's key is stored only when the response carries an item.
			if (res.openItem != null)
			{
				UserDataManager.obstacleRewardItemKey = res.openItem.itemKey;
			}

			
			// Goods, lobby info and global button counts are refreshed before closing, so the
			// lobby shows the new state.
			GlobalService.Instance.Goods.SetItemList(res.itemList);
			
			GameLobby_Main.Instance.ResetGameLobbyInfo();
			
			GlobalBtnManager.Instance.ResetNum();

			// A success, and the already-open case, both end by closing and running onClose.
			OnClickClose();
		});
	}
	#region A condition
	/// <summary>
	/// Moon has one condition: the player's level must reach the Level unlock value. For example,
	/// level 12 against a requirement of 10 sets First.
	/// </summary>
	void SetMoon(GameObject goUnlock, bool[] isConditionAccomplished)
	{

		int level = StageUnlockData.Instance.GetUnlockValue(selectedGameId, StageOpenPopup.OpenCondition.Level);
		isConditionAccomplished[(int)Conditions.First] = (GlobalService.Instance.Player.Level >= level);
	}
	#endregion

	#region B condition
	void SetCony(GameObject goUnlock, bool[] isConditionAccomplished)
	{
		// First is met when the chips held reach the Chip unlock value.
		int chip = StageUnlockData.Instance.GetUnlockValue(SolreVel.GameID.Cony, StageOpenPopup.OpenCondition.Chip);
		isConditionAccomplished[(int)Conditions.First] = (GlobalService.Instance.Goods.GetChipAmount() >= chip);

		// During a sale, both the sale amount and the normal price from the StateUnlock Chip table
		// are shown; otherwise only the normal price is shown.
		if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale( selectedGameId ) )
		{
			GameObject goBonusPrice = GameUtility.FindRecursively(goUnlock, "BonusPrice");
			goBonusPrice.SetActive(true);
			UILabel lbBonusPrice = GameUtility.FindRecursively(goBonusPrice.transform, "Label (BonusPrice)").GetComponent<UILabel>();
			lbBonusPrice.text = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(selectedGameId).ToString();

			UILabel lbNormalPrice = GameUtility.FindRecursively(goBonusPrice.transform, "Label (NormalPrice)").GetComponent<UILabel>();
			lbNormalPrice.text = DataMap.GetInstance().GetIntData("StateUnlock", "Chip", (int)selectedGameId).ToString();
		}
		else
		{
			GameObject goPrice = GameUtility.FindRecursively(goUnlock, "NormalPrice");
			goPrice.SetActive(true);
			UILabel lbPrice = GameUtility.FindRecursively(goPrice.transform, "Label (Price)").GetComponent<UILabel>();
			lbPrice.text = DataMap.GetInstance().GetIntData("StateUnlock", "Chip", (int)selectedGameId).ToString();
		}
    }
	#endregion

	#region C condition
	void SetJames(GameObject goUnlock, bool[] isConditionAccomplished)
	{
		// Both combo groups are hidden, then the one matching the invite-friend setting is shown;
		// it replaces the goUnlock argument.
		GameUtility.FindRecursively(transform, "SetCombo").SetActive(false);
		GameUtility.FindRecursively(transform, "SetInviteCombo").SetActive(false);

		goUnlock = GameUtility.FindRecursively(transform, GlobalService.Instance.FunctionStatus.IsDisableInviteFriend() ? "SetCombo" : "SetInviteCombo");
		goUnlock.SetActive (true);
		SetLocalGroup (goUnlock);

		// A sale forces the required combo to 15 whatever the table says. The combo label, the
		// flag and the check15/check30 markers all follow this.
		int combo = DataMap.GetInstance().GetIntData("StateUnlock", "ChainCombo", (int)selectedGameId);
		if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale( selectedGameId ) )
		{
			combo = 15;
		}

		// First is the invite quest; Second is max combo reaching the requirement. For example,
		// MaxCombo 20 meets 15 during a sale but not a table value above 20.
		isConditionAccomplished[(int)Conditions.First] = GlobalService.Instance.InviteFriend.GetInviteQuestComplete();
		isConditionAccomplished[(int)Conditions.Second] = (GlobalService.Instance.Player.MaxCombo >= combo);

        GameObject goRoot;
        GameObject goUnlockLangRoot;
        string localKey = AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp ? "SetJp" : "SetEng";

        // The group chosen above is found again so its language child can be reached by path.
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend())
        {
            goRoot = GameUtility.FindRecursively(transform, "SetCombo");
            goUnlockLangRoot = GameUtility.FindRecursively(transform, "SetCombo/" + localKey);
        }
        else
        {
            goRoot = GameUtility.FindRecursively(transform, "SetInviteCombo");
            goUnlockLangRoot = GameUtility.FindRecursively(transform, "SetInviteCombo/" + localKey);
        }

        UILabel lbInvite = GameUtility.FindRecursively<UILabel>(goUnlockLangRoot, "Label (InvitePrice)");
        lbInvite.text = DataMap.GetInstance().GetIntData("StateUnlock", "Invite", (int)selectedGameId).ToString();
        UILabel lbComobo = GameUtility.FindRecursively<UILabel>(goUnlockLangRoot, "Label (ComboPrice)");
        lbComobo.text = combo.ToString();

        bool isCheck15 = GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(SolreVel.GameID.James);

        GameUtility.FindRecursively(goRoot, "check15").SetActive(isCheck15);
        GameUtility.FindRecursively(goRoot, "check30").SetActive(!isCheck15);
	}
	#endregion
	
	#region D condition
	/// <summary>
	/// Jessica shows a jackpot-count goal and the player's win count, but sets no condition flags.
	/// </summary>
	void SetJessica(GameObject goUnlock, bool[] isConditionAccomplished)
	{
        GameObject goNormal = GameUtility.FindRecursively(goUnlock, "NormalPrice");
		int goalJackpot = StageUnlockData.Instance.GetUnlockValue(selectedGameId, StageOpenPopup.OpenCondition.TotalJackpot);

        GameObject goSalePrice = GameUtility.FindRecursively(goUnlock, "EventPrice");

		//Local 마다 Postion이 달라서 이렇게 설계…
		string key;
		float localizationPositionChangeValue = 0.0f;
		UILabel lbGoal;
		UILabel lbUserCount;
		UISprite times;

		// Non-Japanese layouts use the English times sprite and shift the visible price group 46
		// units left of its current position.
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
		{
            key = "img_text_times_jp";
		}
		else
		{
            key = "img_text_times_en";
            localizationPositionChangeValue = -46.0f;
		}

        // During a sale, EventPrice shows the table TotalJackpot as the old goal next to the
        // StageUnlockData value as the new goal; otherwise NormalPrice shows only the
        // StageUnlockData value.
        if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(selectedGameId))
        {
            goNormal.SetActive(false);
            goSalePrice.SetActive(true);

            UILabel lbOldGoal = GameUtility.FindRecursively<UILabel>(goSalePrice, "Label (OldGoalCount)");
            lbGoal = GameUtility.FindRecursively<UILabel>(goSalePrice, "Label (NewGoalCount)");
            lbUserCount = GameUtility.FindRecursively<UILabel>(goSalePrice, "Label (UserCount)");
            times = GameUtility.FindRecursively<UISprite>(goSalePrice, "Sprite(TimesText)");
            Vector3 localPosition = goSalePrice.transform.localPosition;
            int goalJackpotOld = DataMap.GetInstance().GetIntData("StateUnlock", "TotalJackpot", (int)selectedGameId);
            lbOldGoal.text = goalJackpotOld.ToString();
            localPosition.x += localizationPositionChangeValue;
            goSalePrice.transform.localPosition = localPosition;
        }
        else
        {
            goNormal.SetActive(true);
            goSalePrice.SetActive(false);

            lbGoal = GameUtility.FindRecursively<UILabel>(goNormal, "Label (GoalCount)");
            lbUserCount = GameUtility.FindRecursively<UILabel>(goNormal, "Label (UserCount)");
            times = GameUtility.FindRecursively<UISprite>(goNormal, "Sprite(TimesText)");
            Vector3 localPosition = goNormal.transform.localPosition;
            localPosition.x += localizationPositionChangeValue;
            goNormal.transform.localPosition = localPosition;
        }

        lbGoal.text = goalJackpot.ToString();

		// The win count appears in the count label and is also formatted into JessicaUnlockInfo1
		// for the first info line.
		lbUserCount.text = JackpotManager.Instance.WinJackpotCount.ToString();
		times.spriteName = key;
		// Resizes the sprite to match the image just chosen for it.
		times.MakePixelPerfect();

		UISysFontLabel3 label1 = GameUtility.FindRecursively<UISysFontLabel3>(goUnlock, "Label(Info1)");
		UISysFontLabel3 label2 = GameUtility.FindRecursively<UISysFontLabel3>(goUnlock, "Label(Info2)");

		string msg = MessageStr.GetLocalizationText( MessageStr.LocalizationId.JessicaUnlockInfo1 );
		string str = string.Format( msg, JackpotManager.Instance.WinJackpotCount );
		label1.Text = str;

		label2.Text = MessageStr.GetLocalizationText( MessageStr.LocalizationId.JessicaUnlockInfo2 );
	}
	#endregion

	#region E condition
	void SetLeobard(GameObject goUnlock, bool[] isConditionAccomplished)
	{
		GameObject goLevelNormal = GameUtility.FindRecursively(goUnlock, "Amount (Level)/Normal");
		GameObject goLevelSale = GameUtility.FindRecursively(goUnlock, "Amount (Level)/Sale");

		// 레벨과, 루비의 이벤트 가격을 별도로 표시하기 위해 아래 2부분 오브젝트 추가로 가져옴
		GameObject goRubyNormal = GameUtility.FindRecursively(goUnlock, "Amount (Ruby)/Normal");
		GameObject goRubySale = GameUtility.FindRecursively(goUnlock, "Amount (Ruby)/Sale");
		
		// Level and ruby are checked separately. The Sale display appears only while a sale is
		// running and the sale amount differs from the table value; for example, level 30 with a
		// sale level of 30 still shows Normal.
		int level = DataMap.GetInstance().GetIntData("StateUnlock", "Level", (int)selectedGameId);
		int ruby = DataMap.GetInstance().GetIntData("StateUnlock", "Ruby", (int)selectedGameId);

		int levelEvent = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(PayType.LEVEL_LIMIT, selectedGameId);
		int rubyEvent = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(PayType.RUBY, selectedGameId);
	
	
		// 레벨은 레벨대로, 루비는 루비대로 구분해서 이벤트 뜨는지 체크해주도록 변경합니다. 

		// 레벨
		if(GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale( selectedGameId ) && level != levelEvent)
		{
			goLevelSale.SetActive(true);
			goLevelNormal.SetActive(false);

			UILabel lbOrignalAmount = GameUtility.FindRecursively<UILabel>(goLevelSale, "Label (OrignalAmount)");
			lbOrignalAmount.text = level.ToString();

			UILabel lbSaleAmount = GameUtility.FindRecursively<UILabel>(goLevelSale, "Label (SaleAmount)");
			lbSaleAmount.text = levelEvent.ToString();
		}
		else
		{
			goLevelSale.SetActive(false);
			goLevelNormal.SetActive(true);

			UILabel lbLevel = GameUtility.FindRecursively<UILabel>(goLevelNormal, "Label (Amount)");
			lbLevel.text = level.ToString();
		}
		
		// 루비
		if(GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale( selectedGameId ) && ruby != rubyEvent)
		{
			goRubySale.SetActive(true);
			goRubyNormal.SetActive(false);
			
			UILabel lbOrignalAmount = GameUtility.FindRecursively<UILabel>(goRubySale, "Label (OrignalAmount)");
			lbOrignalAmount.text = ruby.ToString();
			
			UILabel lbSaleAmount = GameUtility.FindRecursively<UILabel>(goRubySale, "Label (SaleAmount)");
			lbSaleAmount.text = rubyEvent.ToString();
		}
		else
		{
			goRubySale.SetActive(false);
			goRubyNormal.SetActive(true);
			
			UILabel lbRuby= GameUtility.FindRecursively<UILabel>(goRubyNormal, "Label (Amount)");
			lbRuby.text = ruby.ToString();
			
		}

		// The flags come from StageUnlockData, not the table values shown above: First is the
		// player's level, and Second is the amount of item 10000 against the Ruby unlock value.
		isConditionAccomplished[(int)Conditions.First] = (GlobalService.Instance.Player.Level >= StageUnlockData.Instance.GetUnlockValue(selectedGameId, StageOpenPopup.OpenCondition.Level));
		isConditionAccomplished[(int)Conditions.Second] = (GlobalService.Instance.Goods.GetItemAmount(10000) >= StageUnlockData.Instance.GetUnlockValue(selectedGameId, StageOpenPopup.OpenCondition.Ruby));
	}
	#endregion

	#region Special 매쉰
	void SetSpecial(GameObject goUnlock)
	{
	}
	#endregion
	

}

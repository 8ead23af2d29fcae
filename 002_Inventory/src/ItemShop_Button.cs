/*
 * Runs the tabbed shop screen. On Awake it looks up four tab buttons and four panels by hierarchy
 * path into arrays indexed by EnumShopState, puts lock icons in place of tabs the player's level
 * has not unlocked, and opens the tab held in shopState. Each switch runs OffActiveAllTap, which
 * lowers every tab and hides every panel, and then OnActiveTap, which raises one tab and shows its
 * panel. Press and release handlers tween a tab's height but leave the open tab alone. Awake and
 * OnDestroy form a pair that toggles the global buttons and the sale bonus display while the
 * screen exists.
 */
using UnityEngine;

public class ItemShop_Button : BlockButtonController
{

    /// <summary>
    /// Each value is an index into goArrayTapBtn and goArrayTapScene. Max is the array length (4),
    /// not a tab, so a new tab goes before Max and needs matching lookups in SetInit.
    /// </summary>
    public enum EnumShopState
    {
        ItemShop,
        CoinShop,
        RubyShop,
		SpecialItemShop,
        Max,
    }

    private EnumShopState shopState;
    private GameObject[] goArrayTapScene;
    private GameObject[] goArrayTapBtn;
    private GameObject requestBtn;
    GameObject itemShipDim;
    GameObject specialItemShipDim;
	/// <summary>
	/// Set in the inspector, and shown only when the player's language is Japanese.
	/// </summary>
	[SerializeField]
	private GameObject onlyJapanObject;

    /// <summary>
    /// SetInit has to run before anything reads the arrays. The global buttons shown here in game
    /// mode and the sale bonus switched off here are restored in OnDestroy.
    /// </summary>
    void Awake()
    {
        SetInit();

        OnLocalization();

		if( AppEnvironment.Instance.IsGameMode() )
        	GlobalBtnManager.Instance.ShowButton(true);
		
		GlobalBtnManager.Instance.SetSaleBonus(false);
    }

    /// <summary>
    /// Before Awake and after OnDestroy the arrays are null, so the state is only stored and
    /// SetInit applies it later. Once the arrays exist the tab switches at once, and the player's
    /// level is not consulted.
    /// </summary>
    public void SetItemShop(EnumShopState eShopState)
    {
        shopState = eShopState;

        if (goArrayTapBtn != null)
        {
            OffActiveAllTap();
            OnActiveTap((int)shopState);
        }
    }
	
	void OnLocalization()
	{
		bool isJapan = AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp;
		onlyJapanObject.SetActive(isJapan);
	}

    void SetInit()
    {
        // Every slot from 0 to Max-1 must be found, because OffActiveAllTap and OnActiveTap
        // dereference each entry directly.
        goArrayTapBtn = new GameObject[(int)EnumShopState.Max];
        goArrayTapBtn[(int)EnumShopState.ItemShop] = GameUtility.FindRecursively(gameObject, "TabButtons/Button (ItemShop)");
        goArrayTapBtn[(int)EnumShopState.CoinShop] = GameUtility.FindRecursively(gameObject, "TabButtons/Button (CoinShop)");
        goArrayTapBtn[(int)EnumShopState.RubyShop] = GameUtility.FindRecursively(gameObject, "TabButtons/Button (RubyShop)");
		goArrayTapBtn[(int)EnumShopState.SpecialItemShop] = GameUtility.FindRecursively(gameObject, "TabButtons/Button (SpecialItemShop)");
        goArrayTapScene = new GameObject[(int) EnumShopState.Max];
        goArrayTapScene[(int) EnumShopState.ItemShop] = GameUtility.FindRecursively(gameObject, "Panel (ItemShop)");
        goArrayTapScene[(int) EnumShopState.CoinShop] = GameUtility.FindRecursively(gameObject, "Panel (CoinShop)");
        goArrayTapScene[(int) EnumShopState.RubyShop] = GameUtility.FindRecursively(gameObject, "Panel (RubyShop)");
		goArrayTapScene[(int) EnumShopState.SpecialItemShop] = GameUtility.FindRecursively(gameObject, "Panel (SpecialItemShop)");
        requestBtn = GameUtility.FindRecursively(gameObject, "Button (Request)");

        // アイテムショップがまだ開放されていなければ、鍵アイコンを表示する
        GameObject itemShopLockIcon = GameUtility.FindRecursively(gameObject, "TabButtons/Button (ItemShop_Locked)");
        GameObject specialItemShopLockIcon = GameUtility.FindRecursively(gameObject, "TabButtons/Button (SpecialItemShop_Locked)");
        itemShopLockIcon.SetActive(false);
        specialItemShopLockIcon.SetActive(false);
        // Both gated tabs start hidden, and each is then shown or replaced by its lock icon
        // according to level. Level 3 unlocks ItemShop and level 8 unlocks SpecialItemShop, so at
        // level 5 only the special item tab shows its lock.
        goArrayTapBtn[(int)EnumShopState.ItemShop].SetActive(false);
        goArrayTapBtn[(int)EnumShopState.SpecialItemShop].SetActive(false);
        if (GlobalService.Instance.Player.Level >= 3)
        {
            goArrayTapBtn[(int)EnumShopState.ItemShop].SetActive(true);
        }
        else
        {
            itemShopLockIcon.SetActive(true);
        }
        if (GlobalService.Instance.Player.Level >= 8)
        {
            goArrayTapBtn[(int)EnumShopState.SpecialItemShop].SetActive(true);
        }
        else
        {
            specialItemShopLockIcon.SetActive(true);
        }
        
        // The dim panels must be found before the OffActiveAllTap call below, which deactivates
        // them.
        itemShipDim = GameUtility.FindRecursively(gameObject, "Panel (ItemShop_Dim)");
        specialItemShipDim = GameUtility.FindRecursively(gameObject, "Panel (SpecialItemShop_Dim)");

		OffActiveAllTap();
        OnActiveTap((int)shopState);
    }

    void OnDestroy()
    {

        goArrayTapBtn = null;
        goArrayTapScene = null;

        GlobalBtnManager.Instance.SetSaleBonus(true);

        if( AppEnvironment.Instance.IsGameMode() )
		{
			GlobalBtnManager.Instance.ShowButton(false);
		}
	}

    /// <summary>
    /// Gives every tab the unselected look: its panel hidden, its button at y 340, its "bottom"
    /// child hidden and its collider enabled again so it can be tapped. The loop bound comes from
    /// goArrayTapScene, so both arrays must have the same length.
    /// </summary>
    void OffActiveAllTap()
    {
        for(int i = 0; i < goArrayTapScene.Length; ++i)
        {
            goArrayTapScene[i].SetActive(false);
            
            goArrayTapBtn[i].transform.localPosition = new Vector3(goArrayTapBtn[i].transform.localPosition.x, 340, goArrayTapBtn[i].transform.localPosition.z);
            goArrayTapBtn[i].transform.FindChild("bottom").gameObject.SetActive(false);
            goArrayTapBtn[i].GetComponent<BoxCollider>().enabled = true;
        }

        itemShipDim.SetActive(false);
        specialItemShipDim.SetActive(false);
    }

    /// <summary>
    /// Only turns things on, so OffActiveAllTap must run first. num is an EnumShopState value where
    /// 0 is ItemShop and 3 is SpecialItemShop. The ItemShop dim therefore appears in special game
    /// mode and the SpecialItemShop dim in normal game mode.
    /// </summary>
    void OnActiveTap(int num)
    {
        if( AppEnvironment.Instance.CurrentMode == AppEnvironment.GameMode.SpecialGame && num == 0)
            itemShipDim.SetActive(true);
        else if( AppEnvironment.Instance.CurrentMode == AppEnvironment.GameMode.NormalGame && num == 3)
            specialItemShipDim.SetActive(true);

        goArrayTapScene[num].SetActive(true);

        // In game mode this selects the character tab for the current game, and otherwise
        // BrownSpecial. SpecialItemSheetController must be on this same GameObject.
        if (num == (int)EnumShopState.SpecialItemShop)
        {
			SpecialItemSheetController controller = gameObject.GetComponent<SpecialItemSheetController>();
			SolreVel.GameID initGameId = ( AppEnvironment.Instance.IsGameMode() ? GlobalService.Instance.CurrentGameId : SolreVel.GameID.BrownSpecial);
			controller.SetCharacterTabActivate( initGameId );
        }

        // Stops any press or release tween still running on this button, so it cannot move the tab
        // away from the selected height set next.
        TweenPosition tweenPosition = goArrayTapBtn[num].GetComponent<TweenPosition>();
		if ( tweenPosition != null ){ tweenPosition.enabled = false; }

        // The selected look is y 355 with the "bottom" child shown and the collider disabled so
        // the open tab ignores taps. OnReleaseTap checks "bottom" to recognise the selected tab.
        goArrayTapBtn[num].transform.localPosition = new Vector3(goArrayTapBtn[num].transform.localPosition.x, 355, goArrayTapBtn[num].transform.localPosition.z);
        goArrayTapBtn[num].transform.FindChild("bottom").gameObject.SetActive(true);
        goArrayTapBtn[num].GetComponent<BoxCollider>().enabled = false;

        // The request button is shown only on the coin shop tab, and the lookup may have found
        // nothing.
        if (requestBtn != null)
        {
            if (num == (int)EnumShopState.CoinShop)
            {
                requestBtn.SetActive(true);
            }
            else
            {
                requestBtn.SetActive(false);
            }
             
        }
    }

    /// <summary>
    /// Tweens the tab up to 355 over 0.1 s as press feedback, keeping the current x and z.
    /// </summary>
    void OnPressTap(int num)
    {
        Vector3 from = new Vector3(goArrayTapBtn[num].transform.localPosition.x, 355, goArrayTapBtn[num].transform.localPosition.z);

        TweenPosition tp = TweenPosition.Begin(goArrayTapBtn[num], 0.1f, from);
        tp.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Returns the tab to its resting height of 340, except when "bottom" is active, which marks
    /// the selected tab that must stay raised.
    /// </summary>
    void OnReleaseTap(int num)
    {
        if (goArrayTapBtn[num].transform.FindChild("bottom").gameObject.activeSelf == true)
            return;

        Vector3 to = new Vector3(goArrayTapBtn[num].transform.localPosition.x, 340, goArrayTapBtn[num].transform.localPosition.z);
        TweenPosition tp = TweenPosition.Begin(goArrayTapBtn[num], 0.1f, to);
        tp.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Each press, release and click wrapper ignores the tab whose panel is already open, so that
    /// tab is never tweened or reopened.
    /// </summary>
    public void OnReleaseCoinShopTap()
    {
        int playerLevel = (int)EnumShopState.CoinShop;
        if (goArrayTapScene[playerLevel].activeSelf == true)
            return;

        OnReleaseTap(playerLevel);
    }

    public void OnReleaseItemShopTap()
    {
        int num = (int)EnumShopState.ItemShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OnReleaseTap(num);
    }
	
	public void OnReleaseSpecialItemShopTap()
    {
        int num = (int)EnumShopState.SpecialItemShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OnReleaseTap(num);
    }
	
	public void OnReleaseRubyShopTap()
    {
        int num = (int)EnumShopState.RubyShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OnReleaseTap(num);
    }

    public void OnPressCoinShopTap()
    {
        int playerLevel = (int)EnumShopState.CoinShop;
        if (goArrayTapScene[playerLevel].activeSelf == true)
            return;

        OnPressTap(playerLevel);
    }

    public void OnPressItemShopTap()
    {
        int playerLevel = (int)EnumShopState.ItemShop;
        if (goArrayTapScene[playerLevel].activeSelf == true)
            return;

        OnPressTap(playerLevel);
    }
	
	public void OnPressRubyShopTap()
    {
        int playerLevel = (int)EnumShopState.RubyShop;
        if (goArrayTapScene[playerLevel].activeSelf == true)
            return;

        OnPressTap(playerLevel);
    }
	
	public void OnPressSpecialItemShopTap()
    {
        int playerLevel = (int)EnumShopState.SpecialItemShop;
        if (goArrayTapScene[playerLevel].activeSelf == true)
            return;

        OnPressTap(playerLevel);
    }

    /// <summary>
    /// OffActiveAllTap must come before OnActiveTap, or the previous panel would stay visible next
    /// to the new one.
    /// </summary>
    public void ClickCoinShopTap()
    {
        int num = (int)EnumShopState.CoinShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OffActiveAllTap();
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        OnActiveTap(num);
    }

    public void ClickItemShopTap()
    {
        
        int num = (int)EnumShopState.ItemShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OffActiveAllTap();
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        OnActiveTap(num);
    }
	
	public void ClickRubyShopTap()
	{
	    
		int num = (int)EnumShopState.RubyShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OffActiveAllTap();
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        OnActiveTap(num);
		
	}
	
	public void ClickSpecialItemShopTap()
    {
        int num = (int)EnumShopState.SpecialItemShop;
        if (goArrayTapScene[num].activeSelf == true)
            return;

        OffActiveAllTap();
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        OnActiveTap(num);
    }

    /// <summary>
    /// ResetItemCount runs even when ClickBtnProcess returns early because another button holds the
    /// block.
    /// </summary>
    public void ClickBtnCancel()
    {
        ClickBtnProcess(SolreVel.Button.Back);
        GlobalBtnManager.ResetItemCount();
    }

    public void ClickBtnInvite()
    {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		LazyPopupManager.Instance.Open (SolreVel.PopupName.InviteFriend);
    }

    public void ClickBtnRubyShop()
    {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
		GlobalBtnManager.Instance.MoveToRubyShop();
    }

    /// <summary>
    /// Guest players are sent to account mapping instead of the request list, and the sound plays
    /// in both cases.
    /// </summary>
    public void ClickBtnRequest()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		// コイン申請できるのはFBログイン済みかのみ
		if (AppEnvironment.Instance.IsGuestMode())
		{
			LD_HSPController.Instance.RequestMappingToAccount();
		}
		else
		{
			LazyPopupManager.Instance.Open (SolreVel.PopupName.CoinRequestList);
		}
    }

	/// <summary>
	/// Returns BlockCheck's result, and callers do nothing when it is false.
	/// </summary>
	public bool PreBtnCheckAndAudioPlay()
	{
		// 他ボタンの処理中
		if ( !BlockCheck() )
		{
			return false;
		}
		
		return true;
	}
	
    /// <summary>
    /// When the guard passes, the action runs and UnBlock is then called. Back closes the ItemShop
    /// popup and plays the cancel sound, RubyShop moves to the ruby shop, and any other button only
    /// plays the normal sound.
    /// </summary>
    public void ClickBtnProcess(SolreVel.Button btn)
    {
		if ( !PreBtnCheckAndAudioPlay() )
		{
			return;
		}
		
        SoundDefine.SoundId soundId = SoundDefine.SoundId.UI_BT_Normal;

        switch (btn)
        {
            case SolreVel.Button.Back:
                LazyPopupManager.Instance.Close(SolreVel.PopupName.ItemShop);
                soundId = SoundDefine.SoundId.UI_BT_Cancel;
                break;
            case SolreVel.Button.RubyShop:
                GlobalBtnManager.Instance.MoveToRubyShop();
                break;
        }

        BlockButtonController.UnBlock();

        SoundDefine.Play(soundId);
    }
	
	/// <summary>
	/// Both link handlers forward to GlobalService.Instance.Lan and change no state of this class.
	/// </summary>
	void OnClickEbizRules()
	{
		GlobalService.Instance.Lan.ShowEbizRule();
	}
	
	void OnClickSikin()
	{
		GlobalService.Instance.Lan.ShowSikin();
	}

}

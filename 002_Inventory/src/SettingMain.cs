/*
 * Drives the settings popup: three tabs (sound, game, etc.) whose buttons and panels are found by
 * hierarchy path, volume sliders mapped to audio category volumes, game checkboxes, a language
 * sub-popup and a debug button panel drawn with OnGUI. Awake runs SetInit, which must fill the tab
 * arrays before OnLocalization, the tab helpers and the slider and checkbox lookups use them.
 * Slider edits change volume live, but volumes, the line-message choice and quality are stored or
 * sent only when OnClickClose runs. Push settings are saved on each toggle, and the language
 * choice when the language popup closes.
 */
using System;
using UnityEngine;
using static OCLocalization;

/// <summary>
/// 설정화면
/// 현재 z값 -300떨어져 설정되어있음
/// 3가지 영역 사운드, 게임, 기타 -> 이벤트 함수 UI Event Trigger, Event Type:Press 을 통해 처리 
/// </summary>
public class SettingMain : MonoBehaviour
{
	/// <summary>
	/// 슬라이더 컨트롤 (0.15 ~ 0.95)
	/// </summary>
	private UISlider uiSliderBGM;
	/// <summary>
	/// 슬라이더 컨트롤 (0.15 ~ 0.95)
	/// </summary>
	private UISlider uiSliderSoundFx;

	/// <summary>
	/// Found under the Game tab in SetInit; their checked state is read back only when the popup
	/// closes.
	/// </summary>
	private UICheckbox uiCheckBoxLineMessage;
	private UICheckbox uiCheckBoxQuality;

	/// <summary>
	/// Local 언어가 언제 바꼇는지 비교하여 변경시에 안내 팝업 나올 수 있도록 한다. 
	/// </summary>
	public static Language preSelectedLanguage;

	/// <summary>
	/// Index names for the tab arrays; only Game is used, by OnLocalization.
	/// </summary>
	private enum TapNum
	{
		Sound,
		Game,
		Etc
	}

	/// <summary>
	/// 0. Sound, 1. Game, 2. Etc
	/// </summary>
	private GameObject[] goArrayTapScene;
	/// <summary>
	/// 0. Sound, 1. Game, 2. Etc
	/// </summary>
	private GameObject[] goArrayTapBtn;

	/// <summary>
	/// Counts cheat-trigger clicks; reset only in Awake, so the clicks add up for the lifetime of
	/// this instance.
	/// </summary>
	private int cheatConditionCount;
	/// <summary>
	/// Selects the debug page OnGUI draws: 0 main list, 1 web tests, 2 timeline tests; starts at 0.
	/// </summary>
	private int demoType;

	public static readonly int limitChainComboTutorialLevel = 3;
	public static readonly int limitJackpotTutorialLevel = 5;
	public static readonly int limitBaseTutorialLevel = 1;

	/// <summary>
	/// 메세지 받기 클릭시 문구
	/// </summary>
	private void OnClickReceiveLineMessage(GameObject sender)
	{
		// The sender must carry a UICheckbox; its new state picks the message text.
		UICheckbox checkBox = sender.GetComponent<UICheckbox>();

		// Checked shows localized message 185 and unchecked shows 186; the choice is only
		// displayed here, and the server request is made in SetLineMessage on close.
		string message = MessageStr.GetLocalizationText((MessageStr.LocalizationId)(checkBox.isChecked ? 185 : 186));

		GameObject go = PopUpManager.SetPopUpOn(message);
		PopUp_Text_OK script = go.GetComponent<PopUp_Text_OK>();
		// Hides the cancel button so the popup offers only OK.
		script.SetCancelOff();
	}

    /// <summary>
    /// 메세지 받기 클릭시 문구
    /// </summary>
    private void OnClickPushMessage(GameObject sender)
    {
        UICheckbox checkBox = sender.GetComponent<UICheckbox>();

		// 로컬 푸시는 보낼 수 있으니 로컬 푸쉬부터 죽여줍시다! (2017.05.25)
		// 어차피 lastestConnectDt가 갱신 되어야만 리텐션 푸쉬가 갱신되므로, AppId단위로 꺼줘도 유저단위로 죽일 수 있습니다.
		LD_HSPController.Instance.SetUsePush(checkBox.isChecked);
		// 플레이어 PREF에 Push message 설정값 저장
		AppEnvironment.Instance.PlayerPref.PushMessage = checkBox.isChecked;
		// Saved immediately, unlike the volumes, which are stored in OnClickClose.
		AppEnvironment.Instance.SavePlayerPerference();
    }

	/// <summary>
	/// 모든 tap off
	/// </summary>
	private void OffActiveAllTap()
	{
		// Relies on goArrayTapScene and goArrayTapBtn having the same length and order, both
		// filled in SetInit.
		for (int i = 0; i < goArrayTapScene.Length; i++)
		{
			goArrayTapScene[i].SetActive(false);
			// Off되어 있는 탭
			goArrayTapBtn[i].transform.SetLocalPosY(340f);
			goArrayTapBtn[i].transform.FindChild("bottom").gameObject.SetActive(false);
			// Re-enables clicks on every tab button; OnActiveTap then disables it again on the
			// chosen one.
			goArrayTapBtn[i].GetComponent<BoxCollider>().enabled =true;
		}
	}

	/// <summary>
	/// Open tab
	/// </summary>
	/// <param name="num">0. Sound, 1. Game, 2. Etc</param>
	private void OnActiveTap(int num)
	{
		// Call after OffActiveAllTap, otherwise the previously open panel and raised button stay
		// on.
		goArrayTapScene[num].SetActive(true);
		// Active되어 있는 탭
		goArrayTapBtn[num].transform.localPosition = new Vector3(goArrayTapBtn[num].transform.localPosition.x, 355f, goArrayTapBtn[num].transform.localPosition.z);
		goArrayTapBtn[num].transform.FindChild("bottom").gameObject.SetActive(true);
		// Disabling the collider stops further presses on the tab that is already open.
		goArrayTapBtn[num].GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// 누르는 효과
	/// </summary>
	/// <param name="num">0. Sound, 1. Game, 2. Etc</param>
	private void OnPressTap(int num)
	{
		// Tweens the pressed button up to the active height 355 over 0.1 seconds; the actual tab
		// switch happens in the matching Click method.
		Vector3 toPos = new Vector3(goArrayTapBtn[num].transform.localPosition.x, 355f, goArrayTapBtn[num].transform.localPosition.z);
        TweenPosition twPosition = TweenPosition.Begin(goArrayTapBtn[num], 0.1f, toPos);
        twPosition.method = UITweener.Method.EaseInOut;
	}

	/// <summary>
	/// 사운드 버튼 누르는 효과
	/// </summary>
	private void OnPressSoundTap()
	{
		int num = 0;

		// No press effect when the sound tab is already open, since its button already sits at the
		// active height.
		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}
		OnPressTap(num);
	}

	/// <summary>
	/// 노티스 링크
	/// </summary>
	private void NoticeLink()
	{
        GlobalService.Instance.Lan.ShowNotice();
	}

	/// <summary>
	/// 헬프 링크
	/// </summary>
	private void HelpLink()
	{
        GlobalService.Instance.Lan.ShowHelp();
	}

	private void OnHowtoPlay()
	{
		// Opens the tutorial popup with no extra argument.
		LazyPopupManager.Instance.Open(SolreVel.PopupName.Tutorial, null);
	}

	/// <summary>
	/// 게임 버튼 누르는 효과
	/// </summary>
	private void OnPressGameTap()
	{
		int num = 1;
		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}
		OnPressTap(num);
	}

	/// <summary>
	/// 기타 버튼 누르는 효과
	/// </summary>
	public void OnPressEtcTap()
	{
		int num = 2;
		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}
		OnPressTap(num);
	}


	/// <summary>
	/// 사운드 버튼 클릭
	/// </summary>
	public void ClickSoundTap()
	{
		int num = 0;

		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}

		// Order matters: clear every tab first, then activate the chosen one, so exactly one panel
		// stays visible.
		this.OffActiveAllTap();
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap, 1);
		this.OnActiveTap(num);
	}

	/// <summary>
	/// 설정화면 초기화
	/// </summary>
	public void SettingInit()
	{
		// Resets to the sound tab without playing the tap sound.
		this.OffActiveAllTap();
		this.OnActiveTap(0);
	}

	/// <summary>
	/// 게임 버튼 클릭
	/// </summary>
	public void ClickGameTap()
	{
		int num = 1;

		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}

		this.OffActiveAllTap();
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap, 1);
		this.OnActiveTap(num);
	}

	/// <summary>
	/// 기타 버튼 클릭
	/// </summary>
	public void ClickEtcTap()
	{
		int num = 2;

		if (goArrayTapScene[num].activeSelf)
		{
			return;
		}
		// Unlike the other click methods, the switch is delegated to SetEtc, which can also be
		// called on its own to force the Etc tab open.
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap, 1);
		SetEtc();
	}

	#region  NGUI 버튼이 abort 되는 경우가 있어서. 강제 클릭 처리...

	public void SetEtc()
	{
		OffActiveAllTap();
		OnActiveTap(2);
	}


	#endregion


	/// <summary>
	/// BGM 볼륨 조절 슬라이더 이벤트
	/// </summary>
	public void SetBGM()
	{
		// Clamps the slider to 0.15..0.95 before mapping, so the computed volume stays within
		// 0..1.
		if(uiSliderBGM.sliderValue <= 0.15f)
		{
			uiSliderBGM.sliderValue = 0.15f;
		}
		if (uiSliderBGM.sliderValue >= 0.95f)
		{
			uiSliderBGM.sliderValue = 0.95f;
		}
		// Maps 0.15..0.95 linearly onto 0..1: a slider at 0.55 gives (0.55 - 0.15) * 1.25 = 0.5,
		// and 0.95 gives 1.0.
		var sliderValue= (uiSliderBGM.sliderValue - 0.15f) * 1.25f;

		AudioController.SetCategoryVolume("BGM", sliderValue);
		// Starts the lobby music so the new level can be heard while dragging.
		SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Lobby);
	}

	/// <summary>
	/// 사운드 볼륨 조절 슬라이더 이벤트
	/// </summary>
	public void SetSoundFX()
	{
		// 분명히 Control에 있지만 Inspector에 Value가 Default로 들어가고 있다...
		uiSliderSoundFx.sliderValue = Mathf.Clamp(uiSliderSoundFx.sliderValue, 0.15f, 0.95f);
		// Same mapping as SetBGM; the result drives NGUI's UI sound volume and both the UI and
		// Voice categories.
		var sliderValue = (uiSliderSoundFx.sliderValue - 0.15f) * 1.25f;

		NGUITools.soundVolume = sliderValue;
		AudioController.SetCategoryVolume("UI", sliderValue);
		AudioController.SetCategoryVolume("Voice", sliderValue);
	}

	/// <summary>
	/// init
	/// </summary>
	private void Awake()
	{
		// The cheat click count starts from zero for each new instance.
		cheatConditionCount = 0;

		SetInit();
	}

	/// <summary>
	/// 초기화
	/// </summary>
	private void SetInit()
	{
		// Places the popup at z -300, in front of the other UI.
		this.transform.localPosition = new Vector3( 0f,  0f, -300f );//스케일
		// Records the language at opening, so the OnLocalization call below sees no change and
		// shows no notice popup.
		preSelectedLanguage = AppEnvironment.Instance.PlayerPref.Language;

		// Fixed size three; the index order must match the paths below and the tab numbers used by
		// the press and click methods.
		goArrayTapScene = new GameObject[3];
		goArrayTapBtn = new GameObject[3];

		//0. sound 1. Game 2. Etc
		goArrayTapBtn[0] = GameUtility.FindRecursively(this.transform, "MoveSet/TabButtons/Button (Sound)");
		goArrayTapBtn[1] = GameUtility.FindRecursively(this.transform, "MoveSet/TabButtons/Button (Game)");
		goArrayTapBtn[2] = GameUtility.FindRecursively(this.transform, "MoveSet/TabButtons/Button (Etc)");
		goArrayTapScene[0] = GameUtility.FindRecursively(this.transform, "MoveSet/Tab (Sound)");
		goArrayTapScene[1] = GameUtility.FindRecursively(this.transform, "MoveSet/Tab (Game)");
		goArrayTapScene[2] = GameUtility.FindRecursively(this.transform, "MoveSet/Tab (Etc)");

		// Runs after the arrays are filled because it looks up the flag button under the Game tab
		// panel.
		this.OnLocalization();
		this.OffActiveAllTap();
		this.OnActiveTap(0);

		float bgmValue	= AudioController.GetCategoryVolume("BGM");
		// The FX slider starts from the UI category alone; every setter in this class gives UI and
		// Voice the same value.
		float fxValue	= AudioController.GetCategoryVolume("UI");

		// Inverse of the slider mapping: volume 0.5 gives 0.5 * 0.8 + 0.15 = 0.55, so reopening
		// shows the slider where it was left; volume 0 gives 0.15 and 1 gives 0.95.
		bgmValue = bgmValue * 0.8f + 0.15f;
		fxValue = fxValue * 0.8f + 0.15f;

		uiSliderBGM			=	GameUtility.FindRecursively<UISlider>(goArrayTapScene[0].transform, "BGM/U_setting_bgm");
		uiSliderSoundFx		=	GameUtility.FindRecursively<UISlider>(goArrayTapScene[0].transform, "SoundFX/U_setting_soundFx");

		uiSliderBGM.sliderValue		=	bgmValue;
		uiSliderSoundFx.sliderValue =	fxValue;

		uiCheckBoxLineMessage = GameUtility.FindRecursively<UICheckbox>(goArrayTapScene[1].transform, "LineMessage/Checkbox");
        uiCheckBoxQuality = GameUtility.FindRecursively<UICheckbox>(goArrayTapScene[1].transform, "Quality/Checkbox");

		// PuhMessage Setting
		var uiPushMessage = GameUtility.FindRecursively<UICheckbox>(goArrayTapScene[1].transform, "PushMessage/Checkbox");
		// Shows the stored push preference; OnClickPushMessage keeps the preference in step with
		// later toggles.
		uiPushMessage.isChecked = AppEnvironment.Instance.PlayerPref.PushMessage;

		// Must follow the checkbox lookups above, since both helpers write to those fields.
		InitGameSetting();
	}

	/// <summary>
	/// 사운드 볼륨 설정 갱신
	/// </summary>
	public static void InitSoundSetting()
	{
		// Static, so saved volumes can be applied without an open settings screen; Voice follows
		// the FX volume.
		AudioController.SetCategoryVolume("BGM", AppEnvironment.Instance.PlayerPref.BGMVolum);
		AudioController.SetCategoryVolume("UI", AppEnvironment.Instance.PlayerPref.FXVolum);
		AudioController.SetCategoryVolume("Voice", AppEnvironment.Instance.PlayerPref.FXVolum);
	}

	/// <summary>
	/// 게임 설정 초기화
	/// </summary>
	void InitGameSetting()
	{
		SetInitLineMessage();
		SetInitHighSpec();
	}

	/// <summary>
	/// 라인 메세지 초기상태 얻어옴
	/// </summary>
	void SetInitLineMessage()
	{ 
		// If no stored value is reported, the checkbox defaults to off.
		if (GameUtility.IsNull(UserDataManager.lineMessageReceive))
		{
			uiCheckBoxLineMessage.isChecked = false;
		}
		else
		{
			uiCheckBoxLineMessage.isChecked = UserDataManager.lineMessageReceive;
		}
	}

	/// <summary>
	/// 하이퀄 on,off 결정 정보 얻어옴
	/// </summary>
	void SetInitHighSpec()
	{
		GamePhysics gamePhysics = GamePhysics.Instance;
		// Without a GamePhysics instance the quality checkbox keeps its prefab state.
		if(GameUtility.IsNull(gamePhysics))
		{
			return;
		}

		// Pushes the saved preference into GamePhysics first, then mirrors it on the checkbox.
		gamePhysics.HighSpecOn = AppEnvironment.Instance.PlayerPref.HighSpecOn;
		uiCheckBoxQuality.isChecked = gamePhysics.HighSpecOn;
	}

	/// <summary>
	/// 닫아주기, 닫는 과정에서 볼륨 저장
	/// </summary>
	private void OnClickClose()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1);

		//volum
		float bgmVolum = (uiSliderBGM.sliderValue - 0.15f) * 1.25f;
		float fXVolum = (uiSliderSoundFx.sliderValue - 0.15f) * 1.25f;

		AppEnvironment.Instance.PlayerPref.BGMVolum = bgmVolum;
		AppEnvironment.Instance.PlayerPref.FXVolum = fXVolum;
		AppEnvironment.Instance.SavePlayerPerference();

		// Applies the same values live, so playback matches what was just saved.
		AudioController.SetCategoryVolume("BGM", bgmVolum);
		AudioController.SetCategoryVolume("UI", fXVolum);
		AudioController.SetCategoryVolume("Voice", fXVolum);

		//setting
		SetLineMessage();
		// The line-message choice is sent and quality applied only here, on close, not when the
		// checkboxes are toggled.
		SetSpec();

		// Closing comes last, after every setting has been stored or sent.
		LazyPopupManager.Instance.Close(SolreVel.PopupName.Setting);
	}

	private void SetLineMessage()
	{
		// Sends the checkbox state whether or not it changed while the popup was open.
		DORTERIOSetLineMessageReceive.Request(uiCheckBoxLineMessage.isChecked);
	}

	//Quality, spec
	private void SetSpec()
	{
		GamePhysics gamePhysics = GamePhysics.Instance;

		// Without a GamePhysics instance the quality checkbox choice is dropped.
		if (!GameUtility.IsNull(gamePhysics))
		{
            gamePhysics.HighSpecOn = uiCheckBoxQuality.isChecked;
			AppEnvironment.Instance.PlayerPref.HighSpecOn = gamePhysics.HighSpecOn;
		}
	}

	/// <summary>
	/// 치트모드
	/// </summary>
	private void OnClickCheat()
	{
		cheatConditionCount++;
		// Sets the cheat flag on the tenth click and on every click after it.
		if (cheatConditionCount > 9)
		{
			AppEnvironment.Instance.ShowCheat = true;
		}
	}

    //===================================================
    // Change Language
    //===================================================
    private void OpenLanguagePopup()
    {
		// Snapshots the language before the user can change it, so OnLocalization can detect a
		// switch to or from Japanese.
		preSelectedLanguage = AppEnvironment.Instance.PlayerPref.Language;
        // 오픈
        GameObject popupObj = GameUtility.FindRecursively(this.gameObject, "LanguagePopup");
        // The popup object is activated before its transition opens.
        popupObj.SetActive(true);

        PopupTransition popupTransition = popupObj.GetComponent<PopupTransition>();
        popupTransition.Open();
    }

    private void CloseLanguagePopup()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1);
        // 닫기
        var popupObj = GameUtility.FindRecursively(this.gameObject, "LanguagePopup");
        var popupTransition = popupObj.GetComponent<PopupTransition>();

        // 종료 후 SetActive(false) 호출 되도록
        popupTransition.OnCloseFinished = () => popupObj.SetActive(false);

        // 닫기
        popupTransition.Close();

        // Asks every component under GameLobby that has an OnLocalization method to refresh its
        // text; missing receivers are ignored, and nothing is sent if GameLobby is absent.
        var gameLobby = GameObject.Find("GameLobby");
        if (gameLobby != null)
        {
            gameLobby.BroadcastMessage("OnLocalization", SendMessageOptions.DontRequireReceiver);
        }

        // 언어 설정 저장
        AppEnvironment.Instance.SavePlayerPerference();
    }
    
	/// <summary>
	/// 언어설정 변경
	/// </summary>
    void OnLocalization()
    {
		// 이벤트 관련 문구처리
		if (GotchaManager.isGachaOn)
		{
			var noticeMessage = string.Empty;

			// Only while gacha is on: leaving Japanese shows text 111 and entering Japanese shows
			// text 112, both read from the Japanese column; staying on the same side shows
			// nothing.
			if (preSelectedLanguage == Language.Jp && AppEnvironment.Instance.PlayerPref.Language != Language.Jp)
			{
				// 일본 지역이 아닐 때 변경 안내
				noticeMessage = DataMap.GetInstance().GetStrData("Localization", Language.Jp.ToString(), "111");
				PopUpManager.SetMediumSizePopupOn(noticeMessage);
			}
			else if (preSelectedLanguage != Language.Jp && AppEnvironment.Instance.PlayerPref.Language == Language.Jp)
			{
				// 일본 외 지역일 때 변경 안내
				noticeMessage = DataMap.GetInstance().GetStrData("Localization", Language.Jp.ToString(), "112");
				PopUpManager.SetMediumSizePopupOn(noticeMessage);
			}
		}

        // 버전
        UISysFontLabel3 labelVersion = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "MoveSet/Label (Version)");
		// Fills the localized version template with the external version string.
		labelVersion.Text = string.Format(MessageStr.GetLocalizationText(292, false), AppVersion.ExternalVersion);

        // 국기
        GameObject buttonSelect = GameUtility.FindRecursively(goArrayTapScene[(int)TapNum.Game].transform, "Button (Select)");
        UISprite spriteFlag = GameUtility.FindRecursively<UISprite>(buttonSelect.transform, "Sprite (Country)");
        // The flag sprite name follows the language enum name, so Japanese gives language_set_Jp.
        spriteFlag.spriteName = string.Format("language_set_{0}", AppEnvironment.Instance.PlayerPref.Language.ToString());

        // 과금정보 문구
		var purchaseGroup = GameUtility.FindRecursively(this.transform, "MoveSet/Tab (Game)/PurchaseInfo");
        // Purchase info is shown only for Japanese and the Sally sprite only for other languages,
        // so exactly one of the two is visible.
        purchaseGroup.SetActive(AppEnvironment.Instance.PlayerPref.Language == Language.Jp);

        // 딴따라삐
		var sallyTabSprite = GameUtility.FindRecursively(this.transform, "MoveSet/Tab (Game)/Sprite (Sally)");
        sallyTabSprite.SetActive(AppEnvironment.Instance.PlayerPref.Language != Language.Jp);
    }            

    //===================================================
    // Cheat버튼
    //===================================================
    
    void OnGUI()
    {
        // Draws nothing unless the cheat button display is enabled.
        if (AppEnvironment.IsShowCheatButton() == false)
        {
            return;
        }

        // Slot counter: each AutoButton call takes the next slot, stacking buttons upward.
        int index = 0;
        // Each GUI pass redraws only the current page's buttons plus the shared Disconnect button.
        switch (demoType)
        {
            case 0:
                if (AutoButton(ref index, "WebOpenTest"))
                {
                    demoType = 1;
                }
                if (AutoButton(ref index, "TimeLineTest"))
                {
                    demoType = 2;
                }
                if (AutoButton(ref index, "NoBilling01"))
                {
                    // Sample coupon of ten of item 11000 that ends one day from now, shown in the
                    // type 1 coupon popup; the next buttons differ only in item id and popup.
                    UserCoupon noBillingData = new UserCoupon 
                    {
                        itemId = 11000,
                        amount = 10,
                        endDate = DateTime.Now.AddDays(1) 
                    };

                    var popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(SolreVel.PopupName.NoBillingCouponType1Popup);
                    popup.OpenManual(noBillingData, null);
                }
                if (AutoButton(ref index, "NoBilling02"))
                {
                    UserCoupon noBillingData = new UserCoupon
                    {
                        itemId = 11001,
                        amount = 10,
                        endDate = DateTime.Now.AddDays(1)
                    };

                    var popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(SolreVel.PopupName.NoBillingCouponType2Popup);
                    popup.OpenManual(noBillingData, null);
                }
                if (AutoButton(ref index, "NoBilling03"))
                {
                    UserCoupon noBillingData = new UserCoupon
                    {
                        itemId = 11002,
                        amount = 10,
                        endDate = DateTime.Now.AddDays(1)
                    };

                    var popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(SolreVel.PopupName.NoBillingCouponType3Popup);
                    popup.OpenManual(noBillingData, null);
                }
                if (AutoButton(ref index, "NoBilling04"))
                {
                    UserCoupon noBillingData = new UserCoupon
                    {
                        itemId = 11003,
                        amount = 10,
                        endDate = DateTime.Now.AddDays(1)
                    };

                    var popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(SolreVel.PopupName.NoBillingCouponType3Popup);
                    popup.OpenManual(noBillingData, null);
                }
                if (AutoButton(ref index, "NoBilling05"))
                {
                    UserCoupon noBillingData = new UserCoupon
                    {
                        itemId = 11004,
                        amount = 10,
                        endDate = DateTime.Now.AddDays(1)
                    };

                    var popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(SolreVel.PopupName.NoBillingCouponType3Popup);
                    popup.OpenManual(noBillingData, null);
                }
                break;
            
            // Web Test
            case 1:
                {
                    if (AutoButton(ref index, "Open Store"))
                    {
                        WebLinkManager.WebHspViewLaunch("http://line.me/R/shop/detail/3184");
                    }

                    if (AutoButton(ref index, "Test OpenURL"))
                    {
                        UnityEngine.Application.OpenURL("http://www.naver.com");
                    }

                    if (AutoButton(ref index, "Test WebLink"))
                    {
                        WebLinkManager.WebHspViewLaunch("http://www.naver.com");
                    }

                    if (AutoButton(ref index, "Back"))
                    {
                        demoType = 0;
                    }
                }
                break;

            // Timeline Test
            case 2:
                // Each timeline test fills the localized description with a sample argument (200
                // for Jackpot, 5 for LevelUp, a character name or 1 for the others) and shares it
                // with no callback.
                if (AutoButton(ref index, string.Format("TimeLine\n{0}", OCSendTimeLineShare.TimeLineType.Jackpot)))
                {
                    var desc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.Jackpot);
                    OCSendTimeLineShare.ShareTimeLine(string.Format(desc, 200), OCSendTimeLineShare.TimeLineType.Jackpot, null);
                }
                if (AutoButton(ref index, string.Format("TimeLine\n{0}", OCSendTimeLineShare.TimeLineType.LevelUp)))
                {
                    var desc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.LevelUp);
                    OCSendTimeLineShare.ShareTimeLine(string.Format(desc, 5), OCSendTimeLineShare.TimeLineType.LevelUp, null);
                }
                if (AutoButton(ref index, string.Format("TimeLine\n{0}", OCSendTimeLineShare.TimeLineType.Collection)))
                {
                    var desc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.Collection);
					OCSendTimeLineShare.ShareTimeLine(string.Format(desc, MessageStr.GetCharNameStr(SolreVel.GameID.Jessica, 1)), OCSendTimeLineShare.TimeLineType.Collection, null);
                }
                if (AutoButton(ref index, string.Format("TimeLine\n{0}", OCSendTimeLineShare.TimeLineType.GameOpen)))
                {
                    var desc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.GameOpen);
					OCSendTimeLineShare.ShareTimeLine(string.Format(desc, MessageStr.GetCharNameStr(SolreVel.GameID.Jessica, 1)), OCSendTimeLineShare.TimeLineType.GameOpen, null);
                }
                if (AutoButton(ref index, string.Format("TimeLine\n{0}", OCSendTimeLineShare.TimeLineType.LineCharacterMission)))
                {
					var desc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.LineCharacterMission);
					OCSendTimeLineShare.ShareTimeLine(string.Format(desc, 1), OCSendTimeLineShare.TimeLineType.LineCharacterMission, null);
                }
                if (AutoButton(ref index, "Back"))
                {
                    demoType = 0;
                }
                break;
        }

        // Drawn on every page after that page's buttons, so it takes the next free slot above
        // them.
        if (AutoButton(ref index, "Disconnect"))
        {
            // Triggers the disconnect flow with the network error domain.
            AppEnvironment.Instance.Disconnected(false, ServerStatus.Domain.NetworkError);
        }
        index = 0;
    }

    bool AutoButton(ref int index, string text)
    {
        // The first button sits at 0.7 of the screen height plus 200; on a 1000-pixel screen
        // start_y is 1000 - 300 + 200 = 900.
        float start_y = Screen.height - Screen.height * 0.3f + 200;

        float buttonHeight = 50;
        float buttonWidth = 100;
        float buttonGap = 50;

        GUI.contentColor = Color.white;

        // Each button is 100 wide and 50 tall at x = width - 110 and moves up by buttonHeight per
        // slot: with start_y 900, index 0 is at 900 and index 1 at 850. The post-increment
        // advances the caller's counter whether or not the button is clicked.
        return GUI.Button(new Rect(
                Screen.width - 110,
                start_y - buttonHeight * (index++),
                buttonWidth,
                buttonGap), text);
    }
}

/*
 * Switches the lobby between the ranking page and the stage-select page, and starts a game from
 * the gate centred in the gate list. Awake caches the panels and buttons once by path, and every
 * later page switch only toggles those cached objects. The static sceneSocialMode keeps its value
 * across instances and picks the page that SetInit opens on; the page switches rewrite it. A play
 * request runs GamePlay, then StartGamePlay with a 0.9 s wait, then RequestGameStart, whose
 * callback either moves to the game scene or re-enables play.
 */
using System;
using System.Collections;
using SolreVel;
using UnityEngine;

public class GameLobbyButton : BlockButtonController
{
	/// <summary>
	/// OnLocalization picks one of these from whether the gotcha is active. mModeObjectName lists
	/// the panel names by position, with index 0 for Normal and index 1 for Gotcha, and
	/// OnLocalization indexes it that way.
	/// </summary>
	private enum RankingMode
	{
		Normal,
		Gotcha
	}

	private GameObject goSocialRoot;

	private GameObject goRanking;

	private GameObject goSocial;

	private GameObject goBackBtn;

	private GameObject goPlayBtn;

	private GameObject goThemeBtn;

	private GameObject goThemeChildSpriteIcon;

	private GameObject goThemeChildBackground;

	private GameObject playBtnEffectObj;

	private GameObject normalStageBtn;

	private GameObject specialStageBtn;

  /// <summary>
  /// True makes SetInit open the stage-select page, and false the ranking page.
  /// ChangeStageSelectPageCoroutine sets it. SetSocialPage, the gotcha callback and SetDirectPopup
  /// clear it.
  /// </summary>
  public static bool sceneSocialMode = false;

  public static SolreVel.PopupName directPopupName;

	private RankingMode mRankingMode;

	private bool isPlayButtonClicked;

	private string[] mModeObjectName = new string[2]
	{
		"RankingNormalMode",
		"RankingGotchaMode"
	};

	private void Awake()
	{
		SetInit();
	}

	/// <summary>
	/// The lookups run in dependency order: goSocialRoot first because the next finds search under
	/// it, then goSocial before the buttons inside it, then goThemeBtn before its child sprites.
	/// OnLocalization needs goRanking and goSocialRoot, so it must stay after these assignments.
	/// The ranking panel and RankingScripts show only when sceneSocialMode is false, and the stage
	/// panel, back button and play button only when it is true.
	/// </summary>
	private void SetInit()
	{
		goSocialRoot = GameObject.Find("GameLobby/UI Root (2D)/Anchor (Main)");
		base.transform.parent.FindChild("RankingScripts").gameObject.SetActive(!sceneSocialMode);
		goRanking = GameUtility.FindRecursively(goSocialRoot.transform, "Panel (Ranking)");
		goSocial = GameUtility.FindRecursively(goSocialRoot.transform, "Panel (GameGateSelector)");
		goBackBtn = GameUtility.FindRecursively(goSocialRoot.transform, "U_btn_Back");
		goPlayBtn = GameUtility.FindRecursively(goSocialRoot.transform, "U_btn_Ready");
		goThemeBtn = GameUtility.FindRecursively(goSocial.transform, "Button (Theme)");
		playBtnEffectObj = GameUtility.FindRecursively(goSocial.transform, "Effect (Play)");
		normalStageBtn = GameUtility.FindRecursively(goSocial.transform, "Button (NormalStage)");
		specialStageBtn = GameUtility.FindRecursively(goSocial.transform, "Button (SpecialStage)");
		goThemeChildBackground = GameUtility.FindRecursively(goThemeBtn, "Background");
		goThemeChildSpriteIcon = GameUtility.FindRecursively(goThemeBtn, "Sprite (Icon)");
		UIAtlas component = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", "Atlas_GameGateMain01").GetComponent<UIAtlas>();
		goThemeChildBackground.GetComponent<UISprite>().atlas = component;
		goThemeChildSpriteIcon.GetComponent<UISprite>().atlas = component;
		// This looping punch keeps running until SetInvisibleButtons pauses it.
		iTween.PunchScale(goThemeBtn, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 2f, "looptype", iTween.LoopType.loop));
		goRanking.SetActive(!sceneSocialMode);
		goSocial.SetActive(sceneSocialMode);
		goBackBtn.SetActive(sceneSocialMode);
		goPlayBtn.SetActive(sceneSocialMode);
		playBtnEffectObj.SetActive(false);
		OnLocalization();
		// ChangeStageSelectPageCoroutine repeats these toggles over two frames and also rewires
		// the back and play buttons.
		if (sceneSocialMode)
		{
			SetStageSelectPage();
		}
		ChangeStateStoryAlbumButton();
	}

	/// <summary>
	/// Shows exactly one of the two ranking sub-panels, then localizes the back and start icons and
	/// the level caption.
	/// </summary>
	private void OnLocalization()
	{
		mRankingMode = ((!GotchaManager.Instance.IsGotchaActive()) ? RankingMode.Normal : RankingMode.Gotcha);
		GameObject gameObject = GameUtility.FindRecursively(goRanking, mModeObjectName[1]);
		gameObject.SetActive(mRankingMode == RankingMode.Gotcha);
		GameObject gameObject2 = GameUtility.FindRecursively(goRanking, mModeObjectName[0]);
		gameObject2.SetActive(mRankingMode == RankingMode.Normal);
		if (mRankingMode == RankingMode.Gotcha)
		{
			UIButtonMessage uIButtonMessage = GameUtility.FindRecursively<UIButtonMessage>(gameObject, "Button (Gotcha)");
			GameObject gameObject3 = GameUtility.FindRecursively(uIButtonMessage.transform, "Sprite (gotcha_hooking_icon)");
			// The hook icon is set to -10 degrees and then ping-pongs linearly to 20 degrees over
			// one second, so it keeps swinging between the two angles.
			gameObject3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -10f));
			iTween.RotateTo(gameObject3.gameObject, iTween.Hash("z", 20, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
		}
		else
		{
			UISprite uISprite = GameUtility.FindRecursively<UISprite>(gameObject2, "common_Invite_Jp");
			UISprite uISprite2 = GameUtility.FindRecursively<UISprite>(gameObject2, "common_Invite");
			if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				uISprite.MakePixelPerfect();
				uISprite.gameObject.SetActive(true);
				uISprite2.gameObject.SetActive(false);
			}
			else
			{
				// Non-Japanese languages make common_Invite pixel-perfect and then shrink it to
				// 75% in x and y, leaving z untouched. A native size of 200 by 80 ends up as 150
				// by 60.
				uISprite2.MakePixelPerfect();
				uISprite2.transform.localScale = new Vector3(uISprite2.transform.localScale.x * 0.75f, uISprite2.transform.localScale.y * 0.75f, uISprite2.transform.localScale.z);
				uISprite.gameObject.SetActive(false);
				uISprite2.gameObject.SetActive(true);
			}
		}
		UISprite uISprite3 = goSocialRoot.transform.FindChild("U_common_back_01/U_btn_Back/common_ico_back").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(uISprite3);
		UISprite uISprite4 = goSocialRoot.transform.FindChild("U_common_back_01/U_btn_Ready/eng_start").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(uISprite4);
		UISysFontLabel3 uISysFontLabel;
		// The level label is searched scene-wide under the roof object that matches the current
		// screen event.
		if (GlobalService.Instance.SaleBonusMgr.GetScreenEvent() == SolreVel.EventGameDeco.Valentineday)
		{
			uISysFontLabel = GameObject.Find("Roof (Valentineday)/Label (Level)").GetComponent<UISysFontLabel3>();
		}
		else
		{
			uISysFontLabel = GameObject.Find("Roof (Default)/Label (Level)").GetComponent<UISysFontLabel3>();
		}
		uISysFontLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.Level);
	}

	/// <summary>
	/// The search starts from this object's grandparent, and nothing changes if the gate selector
	/// panel is absent. Below player level 5 only the dimmed button shows. From level 5 the
	/// NewCollectionSet badge appears only for a story-album new user whose already-shown list
	/// lacks StoryAlbum.
	/// </summary>
	private void ChangeStateStoryAlbumButton()
	{
		Transform transform = base.transform.parent.parent.FindChild("UI Root (2D)/Anchor (Main)/Panel (GameGateSelector)");
		if (!(transform == null))
		{
			GameObject gameObject = GameUtility.FindRecursively(transform, "Button (StoryAlbum)");
			GameObject gameObject2 = GameUtility.FindRecursively(transform, "Button (StoryAlbumDim)");
			if (GlobalService.Instance.Player.Level < 5)
			{
				gameObject.SetActive(false);
				gameObject2.SetActive(true);
			}
			else
			{
				gameObject.SetActive(true);
				gameObject2.SetActive(false);
				GameObject gameObject3 = GameUtility.FindRecursively(gameObject, "NewCollectionSet");
				gameObject3.SetActive(false);
				if (GlobalService.Instance.StoryAlbum.IsNewUser() && !AppEnvironment.Instance.AlreadyShowPopupFlag.Etc.Contains(SolreVel.PopupName.StoryAlbum.ToString()))
				{
					gameObject3.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// The loading overlay raised here is lowered only inside the RequestMachineList callback.
	/// </summary>
	public void SetGachaPage()
	{
		SceneManager.Instance.SetSallyLoading(true);
		StartCoroutine(SetGachaCoroutine());
	}

	private IEnumerator SetGachaCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		GotchaManager.Instance.RequestMachineList(delegate
		{
			GameObject gameObject = LazyPopupManager.Instance.Open(SolreVel.PopupName.Gotcha);
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			gameObject.GetComponent<PopupTransition>().TransitionTime = 0.2f;
			// The ranking panel is hidden and the open animation starts only after the popup's 0.2
			// s transition finishes. The buttons below are hidden at once.
			gameObject.GetComponent<PopupTransition>().OnOpenFinished += delegate
			{
				goRanking.SetActive(false);
				GotchaPopup.Instance.StartOpenAni();
			};
			sceneSocialMode = false;
			goBackBtn.SetActive(false);
			goPlayBtn.SetActive(false);
			playBtnEffectObj.SetActive(false);
			SceneManager.Instance.SetSallyLoading(false);
		});
	}

	/// <summary>
	/// Reverses every stage-select toggle and re-enables RankingScripts. The ranking info is reset
	/// only if an object with that name exists.
	/// </summary>
	public void SetSocialPage()
	{
		sceneSocialMode = false;
		base.transform.parent.FindChild("RankingScripts").gameObject.SetActive(true);
		goRanking.SetActive(true);
		goSocial.SetActive(false);
		goBackBtn.SetActive(false);
		goPlayBtn.SetActive(false);
		playBtnEffectObj.SetActive(false);
		UnBlock();
		GameObject rankingInfo = GameObject.Find("GameLobbyRankingInfo");
		if (rankingInfo != null)
		{
			rankingInfo.transform.GetComponent<RankingInfo>().ResetUserInfo();
		}
	}

	public IEnumerator OpenCoroutine()
	{
		SceneManager.Instance.SetSallyLoading(true);
		yield return new WaitForSeconds(0.5f);
		SceneManager.Instance.SetSallyLoading(false);
	}

	public void SetStageSelectPage()
	{
		StartCoroutine(ChangeStageSelectPageCoroutine());
	}

	/// <summary>
	/// The flag reads true before the page has finished changing. The ranking panel goes at the end
	/// of one frame, and the stage panel and buttons appear at the end of the next. The back and
	/// play buttons are then pointed at OnClickFriendList and OnClickPlay.
	/// </summary>
	private IEnumerator ChangeStageSelectPageCoroutine()
	{
		sceneSocialMode = true;
		yield return new WaitForEndOfFrame();
		goRanking.SetActive(false);
		playBtnEffectObj.SetActive(false);
		yield return new WaitForEndOfFrame();
		goSocial.SetActive(true);
		goBackBtn.SetActive(true);
		goPlayBtn.SetActive(true);
		goBackBtn.GetComponent<UIButtonMessage>().functionName = "OnClickFriendList";
		goPlayBtn.GetComponent<UIButtonMessage>().functionName = "OnClickPlay";
		goPlayBtn.transform.FindChild("eng_start").GetComponent<UISprite>().spriteName = "eng_play";
		goPlayBtn.transform.FindChild("eng_start").GetComponent<UISprite>().MakePixelPerfect();
		UnBlock();
		// NewGameShowTime drops by one and is saved only when it is positive, so 3 becomes 2 and 0
		// stays 0.
		if (!UserDataManager.isPassedSocial)
		{
			UserDataManager.isPassedSocial = true;
			if (0 < AppEnvironment.Instance.PlayerPref.NewGameShowTime)
			{
				AppEnvironment.Instance.PlayerPref.NewGameShowTime--;
				AppEnvironment.Instance.SavePlayerPerference();
			}
		}
	}

	public void OpenWait()
	{
		StartCoroutine(OpenCoroutine());
	}

	public GameObject GetSelectedGame()
	{
		return GameObject.Find("U_GamePanel/Grid").GetComponent<UICenterOnChild>().centeredObject;
	}

	public SolreVel.GameID GetSelectGameId()
	{
		GameObject selectedGame = GetSelectedGame();
		// With no gate centred the ID falls back to Brown, not Null.
		if (null == selectedGame)
		{
			return SolreVel.GameID.Brown;
		}
		return selectedGame.GetComponent<BaseStageGate>().Type;
	}

	public void GamePlay(GameObject selectGameObject)
	{
		// This latch is reset only when the start request fails, so play cannot start twice while
		// a request is pending.
		if (!isPlayButtonClicked)
		{
			isPlayButtonClicked = true;
			// RequestGameStart reads the ID from this global, and it is also saved as the last
			// played game.
			GlobalService.Instance.CurrentGameId = selectGameObject.GetComponent<BaseStageGate>().Type;
			AppEnvironment.Instance.PlayerPref.SetLastPlayedGameId(GlobalService.Instance.CurrentGameId);
			if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.SallySpecial)
			{
				SoundDefine.Play(SoundDefine.SoundId.UI_Sally_Play);
				SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Play);
			}
			else
			{
				SoundDefine.Play(SoundDefine.SoundId.UI_BT_Play);
				SoundDefine.PlayVoice(SoundDefine.VoiceType.Play);
			}
			AudioController.StopMusic();
			StartCoroutine(StartGamePlay());
		}
	}

	/// <summary>
	/// Dragging of the gate list stays frozen through the wait and the request, until the error
	/// branch in RequestGameStart re-enables it.
	/// </summary>
	private IEnumerator StartGamePlay()
	{
		OcDebug.Log("StartGamePlay");
		playBtnEffectObj.SetActive(true);
		Transform ts = goSocial.transform.FindChild("U_GamePanel");
		if (null != ts)
		{
			ts.GetComponent<UIDraggablePanel>().enabled = false;
		}
		yield return new WaitForSeconds(0.9f);
		RequestGameStart();
	}

	private void RequestGameStart()
	{
		OcDebug.Log("RequestGameStart");
		NetManager.Instance.StopNetwork();
		NetManager.Instance.StartNetwork();
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOGameStart.Request(GlobalService.Instance.CurrentGameId, delegate(ResGameStart res)
		{
			// On error the loading overlay is removed, the play button is unlatched and the panel
			// is draggable again.
			if (res.dozerResult.IsError())
			{
				SceneManager.Instance.SetSallyLoading(false);
				isPlayButtonClicked = false;
				Transform ts = goSocial.transform.FindChild("U_GamePanel");
				if (null != ts)
				{
					ts.GetComponent<UIDraggablePanel>().enabled = true;
				}
			}
			else
			{
				UserDataManager.LoadDataWithCMD(res);
				SceneManager.Instance.MoveToGamePlay(GlobalService.Instance.CurrentGameId);
			}
		});
	}

	public void GoGachaToSotial()
	{
		SetSocialPage();
	}

	/// <summary>
	/// Only IDs that are not Null and are below 51 get a caption named from the enum value, so
	/// Brown gives costume_button_Brown. Any other ID hides the theme button.
	/// </summary>
	public void ChangedGameGate()
	{
		SolreVel.GameID selectGameId = GetSelectGameId();
		if (SolreVel.GameID.Null != selectGameId && (int)selectGameId < 51)
		{
			UISprite uISprite = GameUtility.FindRecursively<UISprite>(goThemeBtn.transform, "Sprite (Caption)");
			uISprite.spriteName = $"costume_button_{selectGameId}";
			uISprite.MakePixelPerfect();
		}
		else
		{
			goThemeBtn.SetActive(false);
		}
	}

	/// <summary>
	/// The theme part matches ChangedGameGate but also shows the button and resumes its tween.
	/// Exactly one stage button ends up visible: the special-stage button when no gate is selected
	/// or the gate is not special, and the normal-stage button otherwise.
	/// </summary>
	public void SetVisibleButtons()
	{
		SolreVel.GameID selectGameId = GetSelectGameId();
		if (SolreVel.GameID.Null != selectGameId && (int)selectGameId < 51)
		{
			UISprite uISprite = GameUtility.FindRecursively<UISprite>(goThemeBtn.transform, "Sprite (Caption)");
			uISprite.spriteName = $"costume_button_{selectGameId}";
			uISprite.MakePixelPerfect();
			goThemeBtn.SetActive(true);
			iTween.Resume(goThemeBtn);
		}
		if (null == GetSelectedGame() || !GameGateSelectController.IsSpecialGate(GetSelectedGame().GetComponent<BaseStageGate>()))
		{
			normalStageBtn.SetActive(false);
			specialStageBtn.SetActive(true);
			specialStageBtn.GetComponent<UIImageButton>().isEnabled = true;
			iTween.Resume(specialStageBtn);
		}
		else
		{
			normalStageBtn.SetActive(true);
			specialStageBtn.SetActive(false);
			normalStageBtn.GetComponent<UIImageButton>().isEnabled = true;
			iTween.Resume(normalStageBtn);
		}
	}

	public void SetInvisibleButtons()
	{
		goThemeBtn.SetActive(false);
		iTween.Pause(goThemeBtn);
		normalStageBtn.SetActive(false);
		iTween.Pause(normalStageBtn);
		specialStageBtn.SetActive(false);
		iTween.Pause(specialStageBtn);
	}

  /// <summary>
  /// Clearing the flag makes the next SetInit open on the ranking page.
  /// </summary>
  public static void SetDirectPopup(SolreVel.PopupName popupName)
  {
    sceneSocialMode = false;
    directPopupName = popupName;
  }
}

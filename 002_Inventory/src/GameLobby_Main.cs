/*
 * Runs the lobby scene. Awake registers the static instance, switches the app to Social mode and
 * builds a lobby-only pool of frame prefabs. Start then registers the lazy popups, finds UI
 * objects by name, fills labels, starts the coin timer, refreshes lobby info, asks the server for
 * the unread mail count and starts a popup sequence. In that sequence each popup's close callback
 * runs the next check: promotion, stage open, weekly reward, second wake-up reward, comeback
 * reward. Other pages call the public refresh methods, and thumbnail frames are spawned and
 * returned through ObjectPool2.Instance under one fixed object name.
 */
using JsonFx.Json;
using UnityEngine;

public class GameLobby_Main : MonoBehaviour
{
    /// <summary>
    /// Name given to every spawned thumbnail frame; ReleaseThumbnailFrameFromParent finds the frame
    /// to return by this same name, so the two must stay in step.
    /// </summary>
    private const string thumbnailFrameName = "ThumbnailFrame";
    /// <summary>
    /// Set in Awake and never cleared here, so a later lobby's Awake overwrites it.
    /// </summary>
    private static GameLobby_Main instance;

    /// <summary>
    /// Every child of this grid must carry a BaseStageGate, because SetGateInfo calls UpdateDraw on
    /// each one without a null check.
    /// </summary>
    public GameObject goBtnGrid;

    /// <summary>
    /// Found in SetUILink; the mail badge, the jackpot and level labels, the ranking panels and the
    /// event decorations are all searched beneath it.
    /// </summary>
    private GameObject goMain;
    /// <summary>
    /// Re-resolved on each SetEventSpeechBubble call, choosing the gotcha or the normal ranking
    /// layout.
    /// </summary>
    private GameObject goRankingPanel;
    private GameObject mGoMailCountSet;
    /// <summary>
    /// May be missing or inactive; ResetGameLobbyInfo checks it before resetting the ranking.
    /// </summary>
    private GameObject gamelobbyRanking;

    private DailyMissionMain mDailyMissionMain;
    private UILabel mUILabelNewMessageNum;
    private UILabel mUILabelCharLevelNum;
    private UISysFontLabel3 sysLabelJackpot;

    /// <summary>
    /// Created in SetupObjectPool and exposed through ObjectPool; the spawn and release methods
    /// below go through ObjectPool2.Instance rather than this field.
    /// </summary>
    private ObjectPool2 objectPoolOnlyLobby;

    public static GameLobby_Main Instance
    {
        get { return instance; }
    }

    public ObjectPool2 ObjectPool
    {
        get { return objectPoolOnlyLobby; }
    }

    /// <summary>
    /// Called from Start and again inside ResetGameLobbyInfo, so the lobby music request is made
    /// twice while the scene starts.
    /// </summary>
    void AudioCheck() 
    {
        SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Lobby);
    }

    void ChangeCameraParent()
    {
        Transform UIRootTransform = transform.parent;
        UIRootTransform.parent = UIRootTransform.parent.FindChild("UI Root (2D)").FindChild("Camera");
    }

    

    #region LIFE_CYCLE

    /// <summary>
    /// Awake runs before any Start in the scene, so other components can use Instance and the frame
    /// pool during their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.Social);

        SetupObjectPool();
    }

    /// <summary>
    /// SetupPopups must come first because OnPopupProcess and ProcessDirectPopup open popups by
    /// name. SetUILink must come before SetUIInfo, which writes to the labels it finds. With the
    /// Japanese language setting GotchaInitialize runs twice, once from OnLocalization and once
    /// here.
    /// </summary>
    void Start()
    {
        SetupPopups();
        SetUILink();
        SetUIInfo();
        AudioCheck();

        StartIncreaseCoin();

        ResetGameLobbyInfo();
        RequestGetUnReadMessageCount();

        GlobalBtnManager.Instance.SetShopButton(true);

        OnPopupProcess();

        GotchaInitialize();

        ProcessDirectPopup();
    }

    void GotchaInitialize()
    {
        // Does nothing unless the static gacha switch is on; the hooking process is started before
        // the manager is initialized.
        if(GotchaManager.isGachaOn == true)
        {
            GotchaManager.Instance.GotchaHookingProcess();
            GotchaManager.Instance.GotchaInitialize();
        }
    }

    void ProcessDirectPopup()
    {   //GameLobbyButton을 통해 진입한 경우 팝업 보여짐.
        // The static name is set before entering the lobby; it is reset after opening so a later
        // entry does not open the same popup again. This popup is opened after the popup sequence
        // has already been started.
        if (GameLobbyButton.directPopupName != SolreVel.PopupName.Null)
        {
            LazyPopupManager.Instance.Open(GameLobbyButton.directPopupName, null);
            GameLobbyButton.directPopupName = SolreVel.PopupName.Null;
        }
    }

    void StartIncreaseCoin()
    {
        // When the lookup yields no component the method returns early, and the lobby starts
        // without the coin timer.
        IncreaseCoinManager increaseCoinManager = GameObject.Find("IncreaseCoinManager").GetComponent<IncreaseCoinManager>();
        if (GameUtility.IsNull(increaseCoinManager) == true)
        {
            return;
        }

        increaseCoinManager.TimeStart();
    }

    #endregion

    #region START

    #region SETUP UI

    void SetUILink()
    {
        // All lookups here are by scene object name, so renaming "Scripts", "Anchor (Main)" or the
        // children below breaks them.
        GameObject goScript = GameObject.Find("Scripts");

        goMain = GameObject.Find("Anchor (Main)");
        mGoMailCountSet = GameUtility.FindRecursively(goMain, "MailCountSet");
        mUILabelNewMessageNum = GameUtility.FindRecursively<UILabel>(goMain, "Label (MailCount)");
        sysLabelJackpot = GameUtility.FindRecursively<UISysFontLabel3>(goMain, "jackpotLabel");
        mUILabelCharLevelNum = GameUtility.FindRecursively<UILabel>(goMain, "levelLabel");

        gamelobbyRanking = GameUtility.FindRecursively(goScript, "GameLobbyRankingInfo");
    }


    /// <summary>
    /// MachineManager.Initialize also runs inside ResetGameLobbyInfo, so it is called twice during
    /// Start; the return value of GetFocusGameID is discarded.
    /// </summary>
    void SetUIInfo()
    {
        OnLocalization();
        MachineManager.Instance.Initialize();

        UserDataManager.GetFocusGameID();


        if (GlobalService.Instance.SaleBonusMgr.IsScreenEvent())
        {
            SetupDecoretion();
        }
    }

    /// <summary>
    /// Both checks compare the same screen event, so at most one name matches; every descendant of
    /// goMain with that name is activated. For any other event the array stays null and nothing
    /// changes.
    /// </summary>
    void SetupDecoretion()
    {
        GameObject[] alive_event_decos = null;
        if (GlobalService.Instance.SaleBonusMgr.GetScreenEvent() == SolreVel.EventGameDeco.Anniversary)
        {
            alive_event_decos = GameUtility.FindAllDeepRecursively(goMain, "1stAnniversary");
        }
        if (GlobalService.Instance.SaleBonusMgr.GetScreenEvent() == SolreVel.EventGameDeco.X_Mas)
        {
            alive_event_decos = GameUtility.FindAllDeepRecursively(goMain, "Xmas");
        }

        if (alive_event_decos != null)
        {
            foreach (GameObject dec in alive_event_decos)
            {
                dec.SetActive(true);
            }
        }
    }


    void OnLocalization()
    {
        // The label text is set first, and SetLocal then adjusts the label by reference with the
        // two given values.
        sysLabelJackpot.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.JackpotText);
        OCLocalization.SetLocal(ref sysLabelJackpot, 17, 14);
        SetEventSpeechBubble();

        if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
        {
            GotchaInitialize();
        }
    }

    /// <summary>
    /// Picks the ranking panel for the current gotcha state, then shows one of its three children
    /// (Event, Reward (Addition) or Reward) and fills in the amounts. It is public and looks up its
    /// panel again on every call.
    /// </summary>
    public void SetEventSpeechBubble()
    {
        if (GotchaManager.Instance.IsGotchaActive())
        {
            goRankingPanel = GameUtility.FindRecursively(goMain, "RankingGotchaMode");
        }
        else
        {
            goRankingPanel = GameUtility.FindRecursively(goMain, "RankingNormalMode");
        }

        // All three children must exist under the chosen panel; a null here would throw at the
        // first SetActive below.
        GameObject goReward = GameUtility.FindRecursively(goRankingPanel, "Reward");
        GameObject goRewardAddition = GameUtility.FindRecursively(goRankingPanel, "Reward (Addition)");
        GameObject goEvent = GameUtility.FindRecursively(goRankingPanel, "Event");
        GameObject goTargetPanel = null;

        // When friend invites are disabled all three panels are hidden and no amounts are written.
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend())
        {
            goEvent.SetActive(false);
            goReward.SetActive(false);
            goRewardAddition.SetActive(false);
            return;
        }

        // Priority order: an invite bonus wins over an addition bonus, and only when neither is
        // active does the default reward from the data table show.
        if (GlobalService.Instance.SaleBonusMgr.IsInviteBonus())
        {
            goEvent.SetActive(true);
            goReward.SetActive(false);
            goRewardAddition.SetActive(false);

            goTargetPanel = goEvent;
        }
        else if (GlobalService.Instance.SaleBonusMgr.IsInviteAdditionBonus())
        {
            goEvent.SetActive(false);
            goReward.SetActive(false);
            goRewardAddition.SetActive(true);

            goTargetPanel = goRewardAddition;

            int coinAmount = GlobalService.Instance.SaleBonusMgr.GetInviteBonusCoinAmount();
            int chipAmount = GlobalService.Instance.SaleBonusMgr.GetInviteBonusChipAmount();

            UILabel coinLabel = GameUtility.FindRecursively<UILabel>(goRewardAddition.transform, "Coin/Label (Amount)");
            coinLabel.text = string.Format("{0}", coinAmount);

            UILabel chipLabel = GameUtility.FindRecursively<UILabel>(goRewardAddition.transform, "Chip/Label (Amount)");
            chipLabel.text = string.Format("{0}", chipAmount);

            // Both outputs start at 0; the addition label and sprite change only when the call
            // returns true, otherwise they keep whatever the prefab shows.
            int additionItemNum = 0;    //SolreVel.EItemNum,, 0 Item Empty
            int additionItemAmount = 0;
            if(GlobalService.Instance.SaleBonusMgr.GetInviteBonusAdditionItem(ref additionItemNum, ref additionItemAmount) == true)
            {
                UILabel additionLabel = GameUtility.FindRecursively<UILabel>(goRewardAddition.transform, "Addition/Label (Amount)");
                additionLabel.text = string.Format("{0}", additionItemAmount);

                UISprite additionSprite = GameUtility.FindRecursively<UISprite>(goRewardAddition.transform, "Sprite (Item)");
                // The stored item number is cast to SolreVel.EItemNum to choose the goods sprite.
                GameUtility.SetSpriteProperty(additionSprite, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)additionItemNum), true);
            }
        }
        else
        {
            // This branch leaves the active state of goRewardAddition unchanged.
            goEvent.SetActive(false);
            goReward.SetActive(true);

            goTargetPanel = goReward;

            // Both amounts are read from the Value column of the GameInfo table, with the row
            // chosen by the DefTable entry.
            int coinAmount = DataMap.GetInstance().GetIntData("GameInfo", "Value", (int)DataMap.DefTable.InviteRegIncentive_Coin);
            int chipAmount = DataMap.GetInstance().GetIntData("GameInfo", "Value", (int)DataMap.DefTable.InviteRegIncentive_Chip);

            UILabel coinLabel = GameUtility.FindRecursively<UILabel>(goReward, "Coin/Label (Amount)");
            coinLabel.text = string.Format("{0}", coinAmount);

            UILabel chipLabel = GameUtility.FindRecursively<UILabel>(goReward, "Chip/Label (Amount)");
            chipLabel.text = string.Format("{0}", chipAmount);
        }

        // Each branch that reaches this line has set goTargetPanel, so it is never null here.
        goTargetPanel.SetActive(true);
    }

    #endregion

    #endregion



    /// <summary>
    /// Refreshes music, mail badge, machines, stage gates and level. The ranking is reset only
    /// outside social scene mode, and only when the ranking object exists and is active.
    /// </summary>
    public void ResetGameLobbyInfo()
    {   //other Page 에서 호출 됨.
        AudioCheck();
        SetNewMessageNum();
        MachineManager.Instance.Initialize();
        SetGateInfo();
        SetLevel();

        if (GameLobbyButton.sceneSocialMode == false &&
            GameUtility.IsNotNullAndActive(gamelobbyRanking) == true)
        {
            gamelobbyRanking.GetComponent<RankingInfo>().ResetUserInfo();
        }
    }


    void SetGateInfo()
    {
        // Redraws every stage gate under the grid, in child order.
        for (int i = 0; i < goBtnGrid.transform.childCount; i++)
        {
            BaseStageGate button = goBtnGrid.transform.GetChild(i).GetComponent<BaseStageGate>();
            button.UpdateDraw();
        }
    }

    void SetLevel()
    {
        // The shown level is capped at the number of experience fields: with 30 fields, level 35
        // shows "30" and level 12 shows "12".
        int fieldIndex = DataMap.GetInstance().GetExpFiledCount();
        if (GlobalService.Instance.Player.Level >= fieldIndex)
        {
            mUILabelCharLevelNum.text = fieldIndex.ToString();
        }
        else
        {
            mUILabelCharLevelNum.text = GlobalService.Instance.Player.Level.ToString();
        }
    }


    public void RequestGetUnReadMessageCount()
    {
        // The callback arrives later, so it checks first that the lobby still exists. On an error
        // the stored count and badge stay as they are; on success the count is stored globally and
        // the badge is redrawn.
        DORTERIOGetUnReadMessageCount.Request(delegate(ResGetUnReadMessageCount res)
        {
            if (GameUtility.IsNullOrInactive(this) == true)
            {   //game lobby 에서 이탈시 return
                return;
            }

            if (res.dozerResult.IsError() == true)
            {   //통신 실패시 아무것도 하지 않음.
                return;
            }

            GlobalService.Instance.GameMessage.SetUnreadMessageCount(res.unReadCount);
            SetNewMessageNum();
        });
    }


    public void SetNewMessageNum()
    {
        // Only the label is checked here; the badge object found with it is assumed present.
        if (mUILabelNewMessageNum == null)
        {
            return;
        }

        int newMessageNum = GlobalService.Instance.GameMessage.TotalMsgCount;
        // The display is capped at 100: 250 messages shows "100", 7 shows "7". The badge is hidden
        // only at exactly zero.
        mUILabelNewMessageNum.text = Mathf.Min(newMessageNum, 100).ToString();

        if (newMessageNum == 0)
        {
            mGoMailCountSet.SetActive(false);
        }
        else
        {
            mGoMailCountSet.SetActive(true);
        }
    }

    #region EARN POPUP

    /// <summary>
    /// NickNamePopup acts only for signed-in users and TryShowInducement only for guests, so at
    /// most one of them acts; the promotion sequence then always starts.
    /// </summary>
    void OnPopupProcess()
    {
        NickNamePopup();
        TryShowInducement();
        PromotionPopup();
    }

    void NickNamePopup()
    { 
        if(AppEnvironment.Instance.IsGuestMode() == true)
        {
            return;
        }
        if (AppEnvironment.Instance.PlayerPref.FirstEnterFriendList == true)
        {
            return;
        }
        // The flag is saved before the popup is shown, so the nickname explanation appears only
        // once while the saved preference holds.
        AppEnvironment.Instance.PlayerPref.FirstEnterFriendList = true;
        AppEnvironment.Instance.SavePlayerPerference();

        PopUpManager.SetPopUpOn(MessageStr.GetLocalizationText(MessageStr.LocalizationId.NickNameExplanation), null);
    }

    void TryShowInducement()
    {
        if(AppEnvironment.Instance.IsGuestMode() == false)
        {
            return;
        }
        if(AppEnvironment.Instance.OnceShowInducement == true)
        {
            return;
        }
        // The flag lives on AppEnvironment and is set before the request, so later lobby entries
        // skip the mapping request while it stays set.
        AppEnvironment.Instance.OnceShowInducement = true;

        LD_HSPController.Instance.RequestMappingToAccount();
    }

    void PromotionPopup()
    {
        if (GlobalService.Instance.Promotion.CheckPromotionNotice() == true)
        {
            // The stage-open step runs only from the promotion popup's close callback, so it waits
            // for that popup.
            LazyPopupManager.Instance.Open<PromotionPopup>(SolreVel.PopupName.PromotionPopup,
            ()=>{
                PopupOpenStage();       // 프로모션 팝업 이후 신규 오픈 게임 팝업 순차 처리.
            });
        }
        else
        {
            PopupOpenStage();           // 한번만 호출.
        }
        // Set on both branches, whether or not the promotion was shown.
        UserDataManager.noticePopupViewOnce = true;
    }

    void PopupOpenStage()
    {
        // PopupWeeklyReward is handed over as the continuation for the stage popups; when no stage
        // popup opens, false is returned and the next step is called directly, so the sequence
        // goes on either way.
        bool isExistPopup = StageUnlockData.Instance.OpenNotAlreadyGamePopup(PopupWeeklyReward);
        if(isExistPopup == false)
        {
            PopupWeeklyReward();
        }
    }

    void PopupWeeklyReward()
    {
        // A non-null reward info means there is a weekly reward to show; its popup's close
        // callback goes on to the wake-up check.
        if (UserDataManager.weeklyPointRewardInfo != null)
        {
            LazyPopupManager.Instance.Open(SolreVel.PopupName.WeeklyRewardPopup, PopupWakeUp2ndReward);
        }
        else
        {
            PopupWakeUp2ndReward();
        }
    }

    void PopupWakeUp2ndReward()
    {
        // Same pattern as the weekly step: the popup's close callback leads to the comeback check,
        // and without the reward the check runs at once.
        if (GlobalService.Instance.Player.NewInviteComeBackReward == true)
        {
            LazyPopupManager.Instance.Open(SolreVel.PopupName.Wakeup2ndRewardPopup, PopupComebackReward);
        }
        else
        {
            PopupComebackReward();
        }
    }

    void PopupComebackReward()
    {
        // Last step of the sequence, with no further callback; the popup is opened through
        // OpenManual with the player's dormancy status.
        if (GlobalService.Instance.Player.DormancyStatus != ComebackUserMap.Status.NONE)
        {
            ComebackRewardPopup controller = LazyPopupManager.Instance.Open<ComebackRewardPopup>(SolreVel.PopupName.ComebackRewardPopup);
            controller.OpenManual(GlobalService.Instance.Player.DormancyStatus);
        }
    }

    #endregion


    /// <summary>
    /// Maps each popup name to a prefab path and a storage kind before anything opens them. Paths
    /// under "PopupNN/" are marked as asset bundle content and paths under "Prefabs/Popup/" as
    /// inner assets. LastWeekRankingList alone uses LazyMode.Once; every other entry uses Always.
    /// </summary>
    void SetupPopups()
    {
        LazyPopupManager lazyPopupManager = LazyPopupManager.Instance;
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.PromotionPopup, "Popup03/Popup (Promotion)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SelectTheme, "Popup02/Popup (SelectTheme)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Tutorial, "Popup02/Panel (TutorialPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.StageOpen, "Popup/Popup (StageOpen)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));

        // 튜토리얼 찬스! 쿠폰 팝업
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.NoBillingCouponType1Popup, "Popup02/Popup (NoBillingCouponType1)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.NoBillingCouponType2Popup, "Popup02/Popup (NoBillingCouponType2)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.NoBillingCouponType3Popup, "Popup02/Popup (NoBillingCouponType3)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));

        //Event Popup
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DailyMissionPopup, "Popup02/Panel (DailyMission)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DailyMissionNextPopup, "Popup02/Panel (DailyMissionNext)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.WeeklyRewardPopup, "Popup02/Popup (WeeklyReward)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Wakeup1stRewardPopup, "Popup02/Popup (Wakeup1stReward)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Wakeup2ndRewardPopup, "Popup02/Popup (Wakeup2ndReward)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.ComebackRewardPopup, "Popup02/Popup (ComebackReward)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));

        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CollectionCabinet, "Popup03/Popup (CollectionCabinet)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.WinSallyEventInfoPopup, "Popup02/Panel (WinSallyEventInfo)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DailyMissionEventPopup, "Popup02/Panel (DailyMissionEvent)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.FrameCabinet, "Popup03/Popup (FrameCabinet)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.StoryAlbum, "Popup03/Popup (StoryAlbum)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Collection, "Popup04/Popup (Collection)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.ItemShop, "Popup04/Popup (ItemShop)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));

        //Game Popup
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Message, "Prefabs/Popup/Popup (Message)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Setting, "Prefabs/Popup/Panel (Setting)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.InviteFriend, "Prefabs/Popup/Popup (Invite)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CoinRequestList, "Prefabs/Popup/Panel (CoinRequest)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.LastWeekRankingList, "Prefabs/Popup/Panel (LastRanking)", true, LazyPopupManager.LazyMode.Once, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CoinGetInfo, "Prefabs/Popup/Popup (CoinGetInfo)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.MachineUnlock, "Prefabs/Popup/Panel (Popup Unlock)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CollectionComplete, "Popup04/Popup (CollectionComplete)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));

        //Gotcha Popup
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Gotcha, "Prefabs/Popup/Panel (Gotcha)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaHookingPopup, "Prefabs/Popup/Panel (GotchaHookingPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaCapsuleCollect, "Prefabs/Popup/Popup (GotchaCapsule)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaDescription, "Prefabs/Popup/Panel (GotchaDescriptionPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaDigitalItemGetPopup, "Prefabs/Popup/Panel (GotchaMessageGet)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaShareHookingPopup, "Prefabs/Popup/Panel (GotchaShareHooking)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaExceptionPopup, "Prefabs/Popup/Panel (GotchaExceptions)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
    }

    /// <summary>
    /// A root object carries both a UIPanel and the pool component. It runs from Awake so the pool
    /// is ready before Start.
    /// </summary>
    void SetupObjectPool()
    {
        GameObject goRoot = new GameObject("ObjectPool");
        goRoot.AddComponent< UIPanel >();

        objectPoolOnlyLobby = goRoot.AddComponent< ObjectPool2 >();
        // Loads one prefab per frame from the "Popup03" bundle; "{0:00}" pads the index, so i = 1
        // gives "Frame_10101" and i = 26 gives "Frame_10126".
        for (int i = 1; i <= 26; i++)
        {
            objectPoolOnlyLobby.AddEntity(AssetBundlePatchManager.Instance.Load<GameObject>("Popup03", string.Format("Frame_101{0:00}", i)), 1);
        }
    }

    public GameObject SpawnThumbnailFrame(int frameId)
    {
        // The prefab name comes from the frame id. A result that is not null is renamed so
        // ReleaseThumbnailFrameFromParent can find it under its parent.
        GameObject go = ObjectPool2.Instance.GetObjectForType(ThumbnailFrameService.GetFramePrefabName(frameId), false);
        if (go != null)
        {
            go.name = thumbnailFrameName;
        }
        return go;
    }

    public void ReleaseThumbnailFrameFromParent(GameObject parent)
    {
        // Returns without pooling when the parent is missing or when this lobby has been destroyed
        // or is inactive; Unity's overloaded null check makes `this == null` true for a destroyed
        // component.
        if (parent == null || this == null || gameObject == null || gameObject.activeInHierarchy == false)
        {
            return;
        }

        // Only the object found by the shared frame name goes back to the pool; if none is found,
        // nothing happens.
        GameObject go = GameUtility.FindRecursively(parent.transform, thumbnailFrameName);
        if (go != null)
        {
            ObjectPool2.Instance.PoolObject(go);
        }
    }
}

/*
 * Sets up and runs the Brown special stage. OnAwake sets the game mode, registers the singleton,
 * finds scene objects or adds components, registers the gimmicks, builds the dozer bar, applies
 * the theme and starts the event timeout. OnStart then runs GameStartProcess, which keeps pause
 * locked while inventory, pools and saved state load, then starts the slot machine, syncs coins
 * and unlocks. Rewards are routed through ProcessReward, and Pause and Resume extend the base to
 * the timeout and magnet-choice components.
 */
using System.Collections;
using System.Collections.Generic;
using SolreVel;
using Inventory;
using UnityEngine;

public class BrownSpecialStageController : GPBaseMain
{
    /// <summary>
    /// Lock and unlock in GameStartProcess must use this same name to release the pause.
    /// </summary>
    private const string pauseLockName = "Main";

    /// <summary>
    /// Set in OnAwake; Instance returns null before then.
    /// </summary>
    private static BrownSpecialStageController _instance;
    public static BrownSpecialStageController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// All of these are assigned in OnAwake and are left out of Unity serialization.
    /// </summary>
    [System.NonSerialized]
    public GPBaseCoinInsertController gamePlay_CoinInsertController;
    [System.NonSerialized]
    public BrownSpecialJackpotLetterBoard jackpotLetterBoard;
    [System.NonSerialized]
    public BrownSpecialRareItemController rareItemController;
    [System.NonSerialized]
    public GimmickMagnet2 gamePlay_Magnet2;
    [System.NonSerialized]
    public BrownSpecialCoinJackpotGetController jackpotLetterGetController;
    [System.NonSerialized]
    public GimmickChoice gamePlay_Choice;
    [System.NonSerialized]
    public GimmickMagnetChoice magnetChoice;
    [System.NonSerialized]
    public TimeOutController timeOutController;

    protected override void OnAwake() {
        // Set before base.OnAwake runs, so the mode is in place for the base setup.
        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.SpecialGame);
        base.OnAwake();
        _instance = this;
        gamePlay_CoinInsertController = GameUtility.FindFast("CoinInserter").GetComponent<GPBaseCoinInsertController>();
        // Stored in the base-typed field; the lookup needs a scene object with exactly this name.
        gamePlay_SlotControl = GameUtility.FindFast("BrownSpeicalSlotMachine").GetComponent<BrownSpecialSlotMachine>();
        gamePlay_GamePopUp = GameObject.Find("StageButtonMessageHandler").GetComponent<BrownSpecialButtonMessageHandler>();
        jackpotLetterBoard = GameUtility.FindFast("JackpotLetterBoard").GetComponent<BrownSpecialJackpotLetterBoard>();
        // Components added here are created on this object rather than found in the scene.
        jackpotLetterGetController = gameObject.AddComponent<BrownSpecialCoinJackpotGetController>();
        timeOutController = gameObject.AddComponent<TimeOutController>();
        rareItemController = GameUtility.FindFast("RareItem").GetComponent<BrownSpecialRareItemController>();
        gamePlay_Magnet2 = gameObject.AddComponent<GimmickMagnet2>();
        // Each gimmick is registered under its type right after it is obtained.
        RegisteGimmick(SolreVel.GimmickType.Magnet2, gamePlay_Magnet2);
        gamePlay_Choice = GameUtility.FindFast("Choice").GetComponent<GimmickChoice>();
        RegisteGimmick(SolreVel.GimmickType.Choice, gamePlay_Choice);
        magnetChoice = GameUtility.FindFast("MagnetChoice").GetComponent<GimmickMagnetChoice>();
        RegisteGimmick(SolreVel.GimmickType.MagnetChoice, magnetChoice);

        gameObject.AddComponent<BrownSpecialCheatController>();
        
        // When a jackpot coin shower ends, the letter board's win effect is turned off.
        gamePlay_CoinShower.onFinishedByJackpot = OnFinishedByJackpotCoinShower;
        gamePlay_TrafficLight.SetTrafficLightMaxCount(50);

        // Runs before SetStageAsset, which calls ChangeTheme on the bar built here.
        CreateDozerbar("O_dozer_bar (S1)");
        
        ApplyToPhysics();
        SetStageAsset();
        // When the timeout notice finishes, it triggers the same handler as the social button.
        timeOutController.onTimeOutNoticeFinish = gamePlay_GamePopUp.ClickBtnGoSocial;
        // The countdown runs to the end date of the Brown special stage event.
        timeOutController.StartTime(GlobalService.Instance.SaleBonusMgr.GetEventEndDate(UserEventType.BROWN_SPECIAL_STAGE_ACT));
    }

    protected override void OnStart() {
        base.OnStart();
        StartCoroutine(GameStartProcess());
    }

    /// <summary>
    /// Replaces the push bar: it loads the prefab named under AssetBundle/Dozerbar, parents it to
    /// the anchor at zero offset and identity rotation, and sets its speed to 0.2. Unity's Destroy
    /// is deferred, so the old bar lingers until the frame ends.
    /// </summary>
    private void CreateDozerbar(string dozerName) {
        if (gamePlay_PushBar != null) {
            GameObject.Destroy(gamePlay_PushBar.gameObject);
        }

        GameObject capsule = GameUtility.LoadResources(string.Format("AssetBundle/Dozerbar/{0}", dozerName));
        // This local variable hides the component's own gameObject property within this method.
        GameObject gameObject = Object.Instantiate(capsule) as GameObject;
        
        GameObject anchor = GameUtility.FindFast("Dozerbar (Anchor)");
        gameObject.transform.parent = anchor.transform;
        gameObject.transform.localPosition = UnityEngine.Vector3.zero;
        gameObject.transform.localRotation = UnityEngine.Quaternion.identity;
        
        gamePlay_PushBar = gameObject.GetComponent<GimmickPushBar>();
        gamePlay_PushBar.moveSpeed = 0.2f;
    }

    /// <summary>
    /// CreateDozerbar does not start the bar, so this swap starts the new one at once.
    /// </summary>
    public void ChangeDozerbar(string name) {
        CreateDozerbar(name);
        gamePlay_PushBar.PushStart();
    }

    private void SetUpInventory() {
        inventoryController.AddItemSlot<SlotGaugeFever>(ItemType.SlotGaugeFever, EItemNum.SlotGaugeFever);
        inventoryController.AddItemSlot<SlotMagnetBigBasket>(ItemType.MagnetBigBasket, EItemNum.MagnetBigBasket);
        inventoryController.AddItemSlot<SlotWallPush>(ItemType.WallPush, EItemNum.WallPush);
        inventoryController.AddItemSlot<SlotMagnetChoice>(ItemType.MagnetChoice, EItemNum.MagnetChoice);
        // Refreshes the slots once after all four have been added.
        inventoryController.UpdateItemSlot();
    }

    private IEnumerator GameStartProcess ()
    {
        AudioController.StopMusic();
        gamePlay_PushBar.PushStart();
        SetUpInventory();
        // Pause stays locked from here until UnlockPause at the end, so loading cannot be paused
        // halfway.
        GPBaseGamePause.LockPause(pauseLockName);
        SetupObjectPool();
        LoadGameState();
        dozerPlate.Pause();
        // Waits one frame with the plate paused before loading events run.
        yield return new WaitForEndOfFrame();
        RunLoadingEvent();
        IncreaseCoinManager.Instance.Resume();
        SceneManager.Instance.HideLoadingTip();
        gamePlay_2DAnimation.RefreshCharacterSetting();

        SoundDefine.PlayGameBGM();
        // Called after LoadGameState; StartSlotMachine branches on instanceSlotState.isPlaying to
        // decide between replaying a spin and spending a point.
        gamePlay_SlotControl.StartSlotMachine ();
        myCoinBox.SyncCoin();
		Debug.Log ("Step 1") ;
        gamePlay_GameCoinManager.SyncChip();
        
        // Started without waiting, so the pause unlock and plate resume happen now and the popup
        // appears about 1 s later.
        StartCoroutine(StartOpenGameCoroutine(1f));
        BlockButtonController.UnBlock();
        GPBaseGamePause.UnlockPause(pauseLockName);
        
        dozerPlate.Resume();
    }

    private IEnumerator StartOpenGameCoroutine(float time) {
        yield return new WaitForSeconds(time);
        StartOpenGamePopup();
    }

    /// <summary>
    /// Splits amount at 100. For example, 250 gives 100 shower coins plus 150 × multiplier added to
    /// the box, while 60 gives 60 shower coins and no extra. heads is used only for
    /// JackpotAlphabet; Jackpot is logged and not paid.
    /// </summary>
    public override void ProcessReward(RewardType rewardType, int amount, int secondAmount = 0) {
        int heads = amount - 100;
        int pointCoin = Mathf.Min(amount, 100);

        switch (rewardType) {
        case RewardType.JackpotAlphabet:
            GPBaseMain.Instance.gamePlay_CoinShower.StartJackpotCoinShower(pointCoin);
            GameSave.Instance.AddPutDownCoin(pointCoin);

            if (heads > 0) {
                heads *= myCoinBox.GetMultipleValue ();
                myCoinBox.AddCoin(heads);
            }
            break;
        case RewardType.Jackpot:
            OcDebug.LogError("Jackpot Reward Not Process!");
            break;
        case RewardType.StageOpenEventCoin:
            myCoinBox.AddCoin(amount);
            break;
        case RewardType.RareItemCoin:
            gamePlay_CoinShower.StartCoinShowerOnBar(amount);
            break;
        case RewardType.RareItemCoin100:
            gamePlay_CoinShower.StartCoinShowerOnPlate(amount);
            break;
        default:
            base.ProcessReward(rewardType, amount, secondAmount);
            break;
        }
    }

    /// <summary>
    /// Adds eight stage popups on top of the base set, each loaded from the asset bundle package by
    /// the path given.
    /// </summary>
    protected override void SetupPopups() {
        base.SetupPopups();
        
        LazyPopupManager popupManager = LazyPopupManager.Instance;
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.BrownContest,
                                  "Popup04/Popup (BrownSpecial_Contest)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.SlotMachineWinPopup,
                                  "Popup04/Popup (SlotMachineWin_BrownSpecial)",
                                  false,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.JackpotLetterGetPopup,
                                  "Popup04/Popup (JackpotLetterGet_BrownSpecial)",
                                  false,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.JackpotWinner,
                                  "Popup04/Popup (JackpotWin_BrownSpecial)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.BrownSpecialJackpotRecord,
                                  "Popup04/Popup (BrownSpecialJackpotRecord)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.TimeOut,
                                  "Popup04/Popup (TimeOut)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.SpecialGacha,
                                  "Popup04/Popup (SpecialGacha)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(
                                  SolreVel.PopupName.RareItem,
                                  "Popup04/Popup (RareItem_BrownSpecial)",
                                  true,
                                  LazyPopupManager.LazyMode.Always,
                                  LazyPopupManager.AssetStorage.AssetBundlePackage,
                                  false)
        );
    }

    protected override void SetupObjectPool() {
        base.SetupObjectPool();
        // Adds the crown coin prefab to the base object pool.
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_BrownSpecialCrown"), 1);
    }

    public override void SetStageAsset () {
        string gameId = GlobalService.Instance.CurrentGameId.ToString();
        int themeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.CurrentGameId);
        string[] resourcesNameArray = {
            "O_main_back_001",
            "O_Coin_Plane",
        };
        
        // The key joins the game id with a two-digit theme id; game "7" with theme 3 gives
        // "M_Main_Back_703".
        string materialNameHashKey = string.Format("M_Main_Back_{0}{1:00}", gameId, themeId);
        Material backGround = AssetBundlePatchManager.Instance.Load<Material>("Machine", materialNameHashKey);
        foreach(string backGroundResourcesName in resourcesNameArray) {
            // Objects missing from the scene are skipped.
            GameObject backGroundObj = GameObject.Find(backGroundResourcesName);
            if(null != backGroundObj) {
                backGroundObj.renderer.material = backGround;
            }
        }
        
        gamePlay_Wall.ChangeTheme();
        gamePlay_PushBar.ChangeTheme();
        gamePlay_SlotControl.ChangeTheme();
        
        GameObject basketObject = GameUtility.FindFast("Basket");
        GameObject dognutCoinBaskeObject = GameUtility.FindRecursively(basketObject.transform, "O_Coin_Basket");
        if(null != dognutCoinBaskeObject) {            
            // The basket textures use GameID.Brown rather than the current game id or theme.
            Texture2D themeTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("Coin_Basket_{0}", SolreVel.GameID.Brown));
            dognutCoinBaskeObject.renderer.material.mainTexture = themeTexture;
        }
        
        GameObject dognutDoubleCoinBasketObject = GameUtility.FindRecursively(basketObject.transform, "O_Coin_Basket_Double");
        if(null != dognutDoubleCoinBasketObject){
            Texture2D themeDoubleTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("Coin_Basket2_{0}", SolreVel.GameID.Brown));
            dognutDoubleCoinBasketObject.renderer.material.mainTexture = themeDoubleTexture;
        }

        GameObject contestButtonObject = GameUtility.FindFast("Button (BrownContest)");
        // Outside a contest event the button is hidden; during one, its active sprite shows only
        // on contest days.
        if (BrownSpecialStageService.Instance.IsContestEvent()) {
            GameObject activeSpriteObject = GameUtility.FindRecursively(contestButtonObject, "Sprite (Active)");
            activeSpriteObject.SetActive(BrownSpecialStageService.Instance.IsContestDay());
        }
        else {
            contestButtonObject.SetActive(false);
        }
    }

    public override void ArrangePopup (SolreVel.PopupName ignorePopupName) {
        base.ArrangePopup(ignorePopupName);

        // After the base arrangement, the jackpot-letter popups are rearranged too whenever a
        // jackpot effect popup is showing.
        if (AppEnvironment.Instance.IsShowAnyPopup(AppEnvironment.PopupType.JackpotEffectPopup)) {
            jackpotLetterGetController.ArrangePopup();
        }
    }

    private void OnFinishedByJackpotCoinShower() {
        jackpotLetterBoard.WinEffectOff();
    }

    public override void Pause() {
        base.Pause();

        // Resume below mirrors these two calls.
        timeOutController.Pause();
        magnetChoice.Pause();
    }

    public override void Resume() {
        base.Resume();

        timeOutController.Resume();
        magnetChoice.Resume();
    }
}

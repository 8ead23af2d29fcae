/*
 * Drives the Sally special stage scene on top of GPBaseMain. OnAwake puts the app in the special
 * game mode and publishes the static Instance. It then wires up the rail, rare item, turret,
 * status board, magnet choice and time-out helpers, registers gimmicks, builds the pusher bar, and
 * applies physics, theme and object pool before starting the event countdown. OnStart runs
 * GameStartProcess, which loads saved state under a pause lock and then hands control to the rail
 * system or the tutorial. Pause and Resume forward to the time-out and magnet choice helpers so
 * they stop and restart with the base game.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SallySpecialStageController : GPBaseMain
{
    /// <summary>
    /// Key for the pause lock taken and released around loading in GameStartProcess; both calls
    /// must use this same name.
    /// </summary>
    private const string pauseLockName = "Main";

    private static SallySpecialStageController _instance = null;
    /// <summary>
    /// Set in OnAwake, so it is null until this component has awakened; other stage scripts such as
    /// the tutorial reach the stage controllers through it.
    /// </summary>
    public static SallySpecialStageController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Scene references filled in by OnAwake; NonSerialized keeps Unity from saving them or showing
    /// them in the inspector.
    /// </summary>
    [NonSerialized]
    public SallySpecialRareItemController rareItemController;
    [NonSerialized]
    public SallySpecialRailController railController;

    [NonSerialized]
    public CoinTurretController turretController;

    [NonSerialized]
    public SallySpecialBuffController buffController;

    [NonSerialized]
    public SallySpecialStatusBoardController statusBoardController;

    [NonSerialized]
    public GimmickMagnetChoice magnetChoice;

    [NonSerialized]
    public TimeOutController timeOutController;

    protected override void OnAwake()
    {
        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.SpecialGame);

        base.OnAwake();

        _instance = this;

        // The popup handler is cast to the Sally-specific handler, whose ClickBtnGoSocial is
        // reused as the time-out callback at the end of this method.
        gamePlay_GamePopUp = GameObject.Find("StageButtonMessageHandler").GetComponent<SallySpecialButtonMessageHandler>();

        rareItemController = GameUtility.FindFast("RareItem", "FastFind").GetComponent<SallySpecialRareItemController>();

        railController = GameUtility.FindFast("RailSystem", "FastFind").GetComponent<SallySpecialRailController>();

        turretController = GameUtility.FindFast("CoinTurret", "FastFind").GetComponent<CoinTurretController>();

        // The buff and time-out controllers are added as new components on this object rather than
        // found in the scene.
        buffController = gameObject.AddComponent<SallySpecialBuffController>();

        statusBoardController = GameUtility.FindFast("StatusBoard", "FastFind").GetComponent<SallySpecialStatusBoardController>();

        timeOutController = gameObject.AddComponent<TimeOutController>();

        // Found before the gimmick registration below, because the same instance is registered as
        // the MagnetChoice gimmick and is later paused and resumed directly.
        magnetChoice = GameUtility.FindFast("MagnetChoice", "FastFind").GetComponent<GimmickMagnetChoice>();

        // Three gimmicks are registered: Magnet2 as a new component, and Choice and MagnetChoice
        // from scene objects.
        RegisteGimmick(SolreVel.GimmickType.Magnet2, gameObject.AddComponent<GimmickMagnet2>());
        RegisteGimmick(SolreVel.GimmickType.Choice, GameUtility.FindFast("Choice", "FastFind").GetComponent<GimmickChoice>());
        RegisteGimmick(SolreVel.GimmickType.MagnetChoice, magnetChoice);

        gameObject.AddComponent<SallySpecialCheatController>();

        // Must run before SetStageAsset, which rethemes the push bar that this call stores.
        CreateDozerbar("O_dozer_bar (Sally)");

        ApplyToPhysics();

        SetStageAsset();

        SetupObjectPool();

        // When the time-out notice finishes, the popup handler's ClickBtnGoSocial is invoked; the
        // countdown runs to the end date of the Sally special stage event.
        timeOutController.onTimeOutNoticeFinish = gamePlay_GamePopUp.ClickBtnGoSocial;
        timeOutController.StartTime(GlobalService.Instance.SaleBonusMgr.GetEventEndDate(UserEventType.SALLY_SPECIAL_STAGE_ACT));
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Start-up continues as a coroutine so that it can wait a frame after loading state.
        StartCoroutine(GameStartProcess());
    }

    /// <summary>
    /// Replaces the current pusher bar. It destroys the old one if there is one and loads the
    /// prefab at AssetBundle/Dozerbar/&lt;name&gt;, so "O_dozer_bar (Sally)" gives
    /// AssetBundle/Dozerbar/O_dozer_bar (Sally). It then parents the bar to the anchor at zero
    /// local position and rotation and stores its GimmickPushBar, but does not start it pushing.
    /// </summary>
    private void CreateDozerbar(string dozerName)
    {
        if (gamePlay_PushBar != null)
        {
            Destroy(gamePlay_PushBar.gameObject);
        }

        GameObject asset = GameUtility.LoadResources(string.Format("AssetBundle/Dozerbar/{0}", dozerName));
        GameObject dozerbar = Instantiate(asset) as GameObject;

        GameObject dozerAnchor = GameUtility.FindFast("Dozerbar (Anchor)", "FastFind");

        dozerbar.transform.parent = dozerAnchor.transform;
        dozerbar.transform.localPosition = Vector3.zero;
        dozerbar.transform.localRotation = Quaternion.identity;

        gamePlay_PushBar = dozerbar.GetComponent<GimmickPushBar>();
    }

    /// <summary>
    /// Swaps the pusher bar while the game runs; unlike CreateDozerbar, it starts the new bar
    /// pushing right away.
    /// </summary>
    public void ChangeDozerbar(string name)
    {
        CreateDozerbar(name);
        gamePlay_PushBar.PushStart();
    }

    /// <summary>
    /// Adds LazerGun, CancelSkill, WallPush and MagnetChoice slots with their item counts, then
    /// refreshes the slot display once after all four are added.
    /// </summary>
    private void SetUpInventory()
    {
        inventoryController.AddItemSlot<Inventory.SlotLazerGun>(SolreVel.ItemType.LazerGun, SolreVel.EItemNum.LazerGun);
        inventoryController.AddItemSlot<Inventory.SlotCancelSkill>(SolreVel.ItemType.CancelSkill, SolreVel.EItemNum.CancelSkill);
        inventoryController.AddItemSlot<Inventory.SlotWallPush>(SolreVel.ItemType.WallPush, SolreVel.EItemNum.WallPush);
        inventoryController.AddItemSlot<Inventory.SlotMagnetChoice>(SolreVel.ItemType.MagnetChoice, SolreVel.EItemNum.MagnetChoice);

        inventoryController.UpdateItemSlot();
    }

    /// <summary>
    /// Start-up sequence whose order matters. The pause lock is held while saved state loads, and
    /// the plate stays paused across one frame. Then the loading event runs, the loading tip is
    /// hidden, coins and chips are synced and taps are unblocked. Only after the lock is released
    /// and the plate resumed does the rail or tutorial start, and the stage service state is saved
    /// last.
    /// </summary>
    private IEnumerator GameStartProcess()
    {
        AudioController.StopMusic();

        gamePlay_PushBar.PushStart();

        // 初期配置
        SetUpInventory();

        GPBaseGamePause.LockPause(pauseLockName);

        // セーブデータからゲームステートを読み込む
        LoadGameState();

        dozerPlate.Pause();
        // Waits until the end of the frame, with the plate still paused, before the loading event
        // runs.
        yield return new WaitForEndOfFrame();

        RunLoadingEvent();

        // コイン演出稼働開始
        IncreaseCoinManager.Instance.Resume();

        // ローディング終了
        SceneManager.Instance.HideLoadingTip();

        // コインを同期
        myCoinBox.SyncCoin();
        Debug.Log("Step 1");
        gamePlay_GameCoinManager.SyncChip();

        // Started as its own coroutine so the open-game popup appears one second later without
        // holding up the rest of start-up.
        StartCoroutine(StartOpenGameCoroutine(1.0f));

        // 任意タップ許可
        BlockButtonController.UnBlock();

        GPBaseGamePause.UnlockPause(pauseLockName);

        dozerPlate.Resume();

        // レールシステムを稼働
        if (AppEnvironment.Instance.PlayerPref.SallyTutorial)
        {
            railController.StartRail();
        }
        else
        {
            gameObject.AddComponent<SallySpecialTutorial>();
        }

        SallySpecialStageService.Instance.Save();
    }

    private IEnumerator StartOpenGameCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        StartOpenGamePopup();
    }

    /// <summary>
    /// Handles three stage-specific reward types and passes every other type, together with
    /// secondAmount, to the base. Stage open coins go straight to the coin box, and rare item coins
    /// shower onto the plate. Slot machine coins are also recorded with AddPutDownCoin before the
    /// shower.
    /// </summary>
    public override void ProcessReward(SolreVel.RewardType rewardType, int amount, int secondAmount = 0)
    {
        switch (rewardType)
        {
            case SolreVel.RewardType.StageOpenEventCoin:
                myCoinBox.AddCoin(amount);
                break;

            case SolreVel.RewardType.RareItemCoin100:
                gamePlay_CoinShower.StartCoinShowerOnPlate(amount);
                break;

            case SolreVel.RewardType.SlotMachineCoin:
                GameSave.Instance.AddPutDownCoin(amount);
                gamePlay_CoinShower.StartCoinShowerOnPlate(amount);
                break;

            default:
                base.ProcessReward(rewardType, amount, secondAmount);
                break;
        }
    }

    /// <summary>
    /// Registers four Sally-stage popups with the lazy popup manager by name and resource path,
    /// after the base registrations.
    /// </summary>
    protected override void SetupPopups()
    {
        base.SetupPopups();

        LazyPopupManager lazyPopupManager = LazyPopupManager.Instance;

        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SlotMachineWinPopup, "Popup04/Popup (SlotMachineWin_SallySpecial)", false, LazyPopupManager.LazyMode.Once));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.RareItem, "Popup04/Popup (RareItem_SallySpecial)"));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.TimeOut, "Popup04/Popup (TimeOut)"));
        lazyPopupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SpecialGacha, "Popup04/Popup (SpecialGacha)"));
    }

    /// <summary>
    /// Preloads pooled instances; each entry pairs a loaded prefab with how many copies to pool,
    /// for example 10 each for the healing, hit and death effects.
    /// </summary>
    protected override void SetupObjectPool()
    {
        base.SetupObjectPool();

        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Guard01_circle"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Guard02_circle"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Guard_hit"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Healing01"), 10);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Healing02"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Hit"), 10);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Hit_Lazer"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Death"), 10);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_Jump"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_PowerUp"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Monster_SkillCancel"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_PointLabel_SallySpecial_BossReward"), 5);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_PointLabel_Ruby"), 5);

        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_GoldBar100"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_ChipBox"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_ChipBox100"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_BigCoin"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Burst"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_CoinShower25"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_CoinShower50"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_LongCoin"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Shake"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SpeedPush"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SallySpecial_BossReward"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SallySpecial_BossReward_Ruby"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SallySpecial_BossReward_BigCoin"), 1);

        // Adds one regular and one boss monster prefab per stage, from 1 through maxStage. The
        // format pads to two digits, so i = 3 loads Monster03 with 5 pooled and BossMonster03 with
        // 1.
        for (int i = 1; i <= SallySpecialStageService.maxStage; i++)
        {
            objectPool.AddEntity(AssetBundlePatchManager.Instance.LoadPrefab("Monster", string.Format("Monster{0:00}", i)), 5);
            objectPool.AddEntity(AssetBundlePatchManager.Instance.LoadPrefab("Monster", string.Format("BossMonster{0:00}", i)), 1);
        }
        objectPool.AddEntity(AssetBundlePatchManager.Instance.LoadPrefab("Monster", "MonsterSally"), 5);
    }

    /// <summary>
    /// Picks the background material from the current game id and selected theme id and puts it on
    /// each listed background object, then rethemes the wall and the pusher bar.
    /// </summary>
    public override void SetStageAsset()
    {
        string gameId = GlobalService.Instance.CurrentGameId.ToString();
        int themeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.CurrentGameId);

        string[] backgroundNames =
        {
            "O_main_back_001",
            "O_Coin_Plane",
        };

        // The theme id is padded to two digits, so a game id that prints as 5 with theme 3 gives
        // M_Main_Back_503.
        string materialName = string.Format("M_Main_Back_{0}{1:00}", gameId, themeId);

        Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", materialName);
        foreach (var t in backgroundNames)
        {
            GameObject obj = GameObject.Find(t);
            // Listed objects that are missing from the scene are skipped.
            if (null != obj)
            {
                obj.renderer.material = material;
            }
        }

        gamePlay_Wall.ChangeTheme();
        gamePlay_PushBar.ChangeTheme();
    }

    /// <summary>
    /// Chooses the boss track while the rail is in boss mode, and the normal Sally track otherwise.
    /// </summary>
    public void ChangeBGM()
    {
        if (railController.IsBossMode())
        {
            SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_SallySpecial_Boss);
        }
        else
        {
            SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_SallySpecial);
        }
    }

    /// <summary>
    /// Plate coin generation in this stage just delegates to GenerateCoinToPlate.
    /// </summary>
    public override void GenerateCoinsInPlate()
    {
        GenerateCoinToPlate();
    }

    /// <summary>
    /// Stops the event countdown and the magnet choice gimmick along with the base game; Resume
    /// restarts them in the same order.
    /// </summary>
    public override void Pause()
    {
        base.Pause();

        timeOutController.Pause();

        magnetChoice.Pause();
    }

    public override void Resume()
    {
        base.Resume();

        timeOutController.Resume();

        magnetChoice.Resume();
    }
}

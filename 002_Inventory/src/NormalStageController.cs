/*
 * Runs the normal coin stage. During Awake it sets the game mode, attaches or looks up the
 * gameplay components held in its fields, builds the dozer bar and applies the stage art. Start
 * then runs GameStartProcess, which sets up inventory slots, event buttons, the object pool and
 * saved state while pausing is locked and the dozer plate is paused, and then releases both.
 * ProcessReward sends jackpot, slot, spin, chain combo, chance and rare item rewards into coin
 * showers, the coin box or the put-down counters. Event features are shown or hidden by event
 * state and refreshed through short delayed coroutines: Sally gift exchange, Detective Sally, the
 * Moon gate-open bonus with its two-step server claim, the first obstacle drop and the story
 * album. The theme methods swap materials and textures loaded from asset bundles, keyed by base
 * game id and selected theme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolreVel;

/// <summary>
/// 이 클래스는 플레이 상태에 따른 제어를 한다.
/// 하부 모듈에 접근하기 쉽도록 구성되어야 한다.
/// 이 객체가 제어하는 항목
/// 1. Plate 위 Score (Coin, Chip) 처리
/// 2. Player Level Up
/// 3. CoinBox Multiple 
/// 4. Chance Time 상태
/// </summary>
public class NormalStageController : GPBaseMain
{
    /// <summary>
    /// GameStartProcess passes this name to LockPause near its start and to UnlockPause near its
    /// end, so both calls must use the same value for the lock to be released.
    /// </summary>
    private const string pauseLockName = "Main";

#region Sally Gift Exchange

    /// <summary>
    /// Holds the spawned Sally character only while the gift exchange event is active and is null
    /// otherwise; SallyGift_FlyState checks it before triggering the throw animation.
    /// </summary>
    UnityEngine.GameObject sallyCharacter;
    /// <summary>
    /// Called once from GameStartProcess. When the event is active, it shows the 2D button, spawns
    /// the character prefab chosen by character name under the 3D parent, sets the button
    /// background sprite from the drop item type, then syncs the obtained amount and refreshes the
    /// label and animation. When the event is inactive, it hides the button and clears
    /// sallyCharacter.
    /// </summary>
    void SetSallyGiftExchange()
    {

        var sallyGiftParent = GameUtility.FindFast("SallyGiftExchange3D", "FastFind");
        var sallyGiftButton = GameUtility.FindFast("SallyGiftExchange2D", "FastFind");
        
        // AND it MUST be sally gift event
        if (GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange())
        {
            sallyGiftButton.SetActive(true);
            var type = GlobalService.Instance.SallyGiftExchange.GetDropItemType();
            var name = GlobalService.Instance.SallyGiftExchange.GetSallyCharactername();
            sallyCharacter = GameUtility.InstantiateResources("AssetBundle/SallyGift/Character (" + name + ")");
            sallyCharacter.transform.SetParent(sallyGiftParent.transform);
            // Zeroing the local position after reparenting places the character exactly on the 3D
            // parent's anchor point.
            sallyCharacter.transform.localPosition = Vector3.zero;

            var background = GameUtility.FindRecursively<UISprite>(sallyGiftButton, "Button (SallyGiftExchange)/Background");
            GameUtility.SetSpriteProperty(background, string.Format("sally_exchange_button_{0}", type), true, null);

            // The amount is synced before SetSallyGiftEffect runs so the label shows the current
            // count rather than a stale one.
            GlobalService.Instance.SallyGiftExchange.SyncObtainGiftAmount();
            SetSallyGiftEffect();
        }
        else
        {
            sallyGiftButton.SetActive(false);
            sallyCharacter = null;
        }
    }

    /// <summary>
    /// Public entry point that refreshes the gift label and button animation after a 0.1 second
    /// delay instead of at once.
    /// </summary>
    public void PlaySallyGiftEffect()
    {
        StartCoroutine(SallyGiftEffect());
    }

    IEnumerator SallyGiftEffect()
    {
        yield return new WaitForSeconds(0.1f);
        SetSallyGiftEffect();
    }

    /// <summary>
    /// Returns without touching the UI when the event is off. Otherwise it writes the obtained
    /// amount into the label and turns the button's iTween on only while a reward can be claimed.
    /// </summary>
    public void SetSallyGiftEffect()
    {
        //not use sally gift event
        if (!GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange())
            return;

        var sallyGiftButton = GameUtility.FindFast("SallyGiftExchange2D", "FastFind");
        var labelAmount = GameUtility.FindRecursively<UILabel>(sallyGiftButton, "Amount/Label (Amount)");
        labelAmount.text = GlobalService.Instance.SallyGiftExchange.GetObtainAmount().ToString();

        var buttonObj = GameUtility.FindRecursively(sallyGiftButton, "Button (SallyGiftExchange)");
        var animation = buttonObj.GetComponent<iTween>();
        animation.enabled = GlobalService.Instance.SallyGiftExchange.IsAvalableRewardGet();
        if (!animation.enabled)
        {
            // When the animation is switched off, the scale is reset so the button is not left at
            // whatever size the tween had reached.
            buttonObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Does nothing for a null list or when the event is off. Otherwise it queues the items on the
    /// coin shower and starts the fly sequence that later plays them.
    /// </summary>
    public void PlaySallyGift(List<ItemData> list)
    {
        if (list == null || !GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange())
            return;

        // The list has to be queued before the coroutine starts, because SallyGift_FlyState ends
        // by calling gamePlay_CoinShower.PlaySallyGift, which plays whatever was queued here.
        gamePlay_CoinShower.AddSallyGiftList(list);
        StartCoroutine(SallyGift_FlyState());
    }

    /// <summary>
    /// Sequence: trigger the character's Action animation, wait 0.5 seconds, fly a recycled effect
    /// from the 3D parent to SallyGiftEffectPosition over 1 second, wait that same second, then
    /// release the queued gift drop.
    /// </summary>
    IEnumerator SallyGift_FlyState()
    {
        var sallyGiftButton = GameUtility.FindFast("SallyGiftExchange3D", "FastFind");

        // 샐리가 칼을 던지는 애니메이션
        if (sallyCharacter != null)
        {
            sallyCharacter.GetComponentInChildren<Animator>().SetTrigger("Action");
        }

        yield return new WaitForSeconds(0.5f);

        var targetObj = GameUtility.FindRecursively(sallyGiftButton, "SallyGiftEffectPosition");
        var targetPos = targetObj.transform.position;

        var flyEffect = gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_SallyGift_Fly, SolreVel.EffectParent.Parent3D);
        flyEffect.transform.position = sallyGiftButton.transform.position;
        flyEffect.GetComponent<EffectRecycleController>().Play(sallyGiftButton.transform.position, 1.0f, 0, false, 0.25f, 0.25f);
        // The 1.0 tween time matches the 1.0 second wait below, so the drop starts when the effect
        // arrives.
        iTween.MoveTo(flyEffect, iTween.Hash("position", targetPos, "time", 1.0f));

        yield return new WaitForSeconds(1.0f);
        gamePlay_CoinShower.PlaySallyGift();
    }

#endregion

#region Detective Sally

    /// <summary>
    /// Called once from GameStartProcess. It shows the Detective Sally group only during its event,
    /// and in the Christmas variant it switches the button background to the xmas sprite before
    /// refreshing the amount and animation.
    /// </summary>
    void SetDetectiveSally()
    {
        var detectiveSallyParent = GameUtility.FindFast("DetectiveSally", "FastFind");

        if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
        {
            detectiveSallyParent.SetActive(true);

            var isChristmasEvent = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent();
            if (isChristmasEvent)
            {
                var bgSpriteButton = GameUtility.FindRecursively<UISprite>(detectiveSallyParent, "Button (DetectiveSally)/Background");
                // Appends the suffix to whatever sprite name the background currently has.
                bgSpriteButton.spriteName = bgSpriteButton.spriteName + "_xmas";
            }

            SetSallyWantedEffect();
        }
        else
        {
            detectiveSallyParent.SetActive(false);
        }
    }

    /// <summary>
    /// Public entry point that refreshes the Detective Sally label and animation after a 0.1 second
    /// delay.
    /// </summary>
    public void PlaySallyWantedIconEffect()
    {
        StartCoroutine(SallyWantedIconEffect());
    }

    IEnumerator SallyWantedIconEffect()
    {
        yield return new WaitForSeconds(0.1f);
        SetSallyWantedEffect();
    }

    public void SetSallyWantedEffect()
    {
        // With no Detective Sally info loaded, the label and animation are left as they are.
        if (GlobalService.Instance.DetectiveSally.DetectiveSallyInfo == null)
            return;

        var detectiveSallyParent = GameUtility.FindFast("DetectiveSally", "FastFind");
        var labelAmount = GameUtility.FindRecursively<UILabel>(detectiveSallyParent, "Label (Amount)");
        labelAmount.text = GlobalService.Instance.DetectiveSally.GetAmountText();

        // The button is looked up through its own FastFind entry, not under the DetectiveSally
        // parent found above.
        var buttonObj = GameUtility.FindFast("Button (DetectiveSally)", "FastFind");
        var animation = buttonObj.GetComponent<iTween>();
        // The pulse animation runs only while a reward can be claimed; otherwise the scale is
        // reset to one below.
        animation.enabled = GlobalService.Instance.DetectiveSally.DetectiveSallyInfo.IsAvalableRewardGet();
        if (!animation.enabled)
        {
            buttonObj.transform.localScale = Vector3.one;
        }
    }

#endregion Detective Sally

    /// <summary>
    /// Static access to the running stage controller. It is assigned in OnAwake and stays null
    /// until an instance has awakened.
    /// </summary>
    public static NormalStageController ChildInstance { get { return childInstance; } }

    protected override void OnAwake()
    {
        // The game mode is set before base.OnAwake runs, so anything in the base setup that reads
        // the mode already sees NormalGame.
        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.NormalGame);

        base.OnAwake();

        childInstance = this;

        // These components are attached to this GameObject at runtime, and their references are
        // stored in the public fields declared further down for other code to use.
        gamePlay_CapsuleCollect = base.gameObject.AddComponent<GPBaseCapsuleCollect>();
        gamePlay_ChainCenterPopup = base.gameObject.AddComponent<GPBaseChainCenterPopup>();
        gamePlay_ChainComboPopup = base.gameObject.AddComponent<GPBaseChainComboPopup>();

        gamePlayChanceDirection = base.gameObject.AddComponent<GPBaseChanceDirection>();
        // Added without keeping a reference; it is only attached here.
        base.gameObject.AddComponent<GPBaseDemoButtons>();

        gamePlay_CoinInsertController = GameUtility.FindFast("CoinInserter", "FastFind").GetComponent<GPBaseCoinInsertController>();

        gamePlay_GamePopUp = UnityEngine.GameObject.Find("StageButtonMessageHandler").GetComponent<NormalButtonMessageHandler>();

        gamePlay_JackpotManager = base.gameObject.AddComponent<NormalJackpotLetterBoard>();
        jackpotLetterGetController = base.gameObject.AddComponent<NormalCoinJackpotGetController>();

        // Both direction objects are created as new root GameObjects, not as children of this
        // controller.
        GameObject spinDirectionObject = new GameObject("SpinDirection");
        gamePlay_SpinDirection = spinDirectionObject.AddComponent<GPBaseCoinChipSpinDirection>();

        GameObject jackpotDirectionObject = new GameObject("JackpotSpinDirection");
        jackpotSpinDirection = jackpotDirectionObject.AddComponent<GPBaseJackpotSpinDirection>();

        gamePlay_ChainCombo = UnityEngine.GameObject.Find("GPNormalChainCombo").GetComponent<GPBaseChainCombo>();
        gamePlay_SlotControl = GameUtility.FindFast("SlotMachine", "FastFind").GetComponent<NormalSlotMachine>();

        gamePlay_RareItemManager = base.gameObject.AddComponent<GPBaseRareItemManager>();

        gamePlay_Magnet = base.gameObject.AddComponent<GimmickMagnet>();
        gamePlay_Magnet2 = base.gameObject.AddComponent<GimmickMagnet2>();
        gamePlay_Choise = GameUtility.FindFast("Choice", "FastFind").GetComponent<GimmickChoice>();

        mSkyCloud = GameObject.Find("O_Cloud");
        mSkyStarsDefault = GameUtility.FindFast("O_Stars (Default)", "FastFind");
        mSkyStarsLeonard = GameUtility.FindFast("O_Stars (OnlyLeonard)", "FastFind");

        mJessicaGlitter = GameObject.Find("BG_jessica_glitter");

        storyAlbumBtn = GameUtility.FindFast("Button (StoryAlbum)", "FastFind");
        // Hands ChangeStateForStoryAlbum to the level manager as a callback, so the level-gated
        // visibility of the story album button is re-evaluated through the level manager as well
        // as at game start.
        gamePlay_LevelManager.RegisterBeforeLevelUp(ChangeStateForStoryAlbum);

        gamePlay_TrafficLight.SetTrafficLightMaxCount(30);

        // CreateDozerbar has to run before SetStageAsset, because SetStageAsset calls
        // gamePlay_PushBar.ChangeTheme and gamePlay_PushBar is assigned inside CreateDozerbar.
        CreateDozerbar();

        ApplyToPhysics();

        SetStageAsset();
    }

    /// <summary>
    /// Instantiates the dozer bar prefab under its anchor with a zeroed local pose, then stores its
    /// GimmickPushBar. GameStartProcess and the theme methods use that component later.
    /// </summary>
    void CreateDozerbar()
    {
        GameObject prefabDozerbar = GameUtility.LoadResources("AssetBundle/Dozerbar/O_dozer_bar");
        GameObject dozerbar = UnityEngine.Object.Instantiate(prefabDozerbar) as GameObject;

        GameObject dozerbarAnchor = GameUtility.FindFast("Dozerbar (Anchor)", "FastFind");
        dozerbar.transform.parent = dozerbarAnchor.transform;
        dozerbar.transform.localPosition = Vector3.zero;
        dozerbar.transform.localRotation = Quaternion.identity;

        gamePlay_PushBar = dozerbar.GetComponentInChildren<GimmickPushBar>();
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Paired with EndInGame in OnDestroy, and both calls pass the same coin insert controller.
        GlobalService.Instance.GameStateLog.StartInGame(gamePlay_CoinInsertController);

        // The rest of the start-up runs as a coroutine so it can wait for frame ends partway
        // through.
        StartCoroutine(GameStartProcess());
    }

    /// <summary>
    /// After each save, the Sally gift amount is synced again and the button is refreshed.
    /// </summary>
    public override void AfterSave()
    {
        SyncSallyGift();
    }

    /// <summary>
    /// Runs every frame, and DailyMissionTimeCheck decides when to invoke the callback that resets
    /// the character mission.
    /// </summary>
    void Update()
    {
        GlobalService.Instance.DailyMission.DailyMissionTimeCheck(() =>
        {
            LineMissionManager.Instance.GameResetCharacterMission();    // reward구하는 부분에서 reward시 lastplaytime이 올라가니까 reward하는 부분에서 호출로
        });
    }

    void OnDestroy()
    {
        GlobalService.Instance.GameStateLog.EndInGame(gamePlay_CoinInsertController);
    }

    /// <summary>
    /// Starts the first-obstacle flow for every stage except Brown.
    /// </summary>
    public void StartGiveToFirstObstacle()
    {
        // 브라운 제외
        if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.Brown)
            return;
        
        StartCoroutine(GiveToFirstObstacle());
    }
    
    /// <summary>
    /// Waits 2 seconds before asking the server about the gate-open bonus.
    /// </summary>
    IEnumerator ShowMoonGateOpenBonusCoroutine()
    {
        yield return new WaitForSeconds(2.0f);
        ShowMoonGateOpenBonus();
    }
    
    /// <summary>
    /// Public wrapper that runs MoveToCoinBoxCoroutine; onFinish is invoked when the move ends, or
    /// straight away if no CoinBox object exists.
    /// </summary>
    public void MoveToCoinBox(GameObject goMovingEffect, float duration, System.Action onFinish, bool punchScale = true)
    {
        StartCoroutine(MoveToCoinBoxCoroutine(goMovingEffect, duration, onFinish, punchScale));
    }
    
    /// <summary>
    /// The effect is reparented to Root2DUI and given its layer so that its local position is in
    /// the same space as the CoinBox position it flies to. After the flight it optionally punches
    /// its scale, spawns a post-get effect at its position and is destroyed.
    /// </summary>
    IEnumerator MoveToCoinBoxCoroutine(GameObject goMovingEffect, float duration, System.Action onFinish, bool punchScale = true)
    {
        // 성문열림 보너스 팝업을 닫는다.
        LazyPopupManager.Instance.Close(PopupName.GateOpenBonusPopup, true);
        
        GameObject coinBox = GameObject.Find("CoinBox");
        if( coinBox != null )
        {
            goMovingEffect.transform.parent = Root2DUI.transform;
            NGUITools.SetLayer(goMovingEffect, Root2DUI.layer);

            Vector3 coinBoxPos = coinBox.transform.localPosition;
            // CoinBox의 위치가 이동형이므로 Esper팝업의 CoinBox 보다 조금(20px) 위에 날아가서 닿게한다.
            coinBoxPos.y -= 20;
            // Moves the target slightly along z as well as y, so the effect lands just in front of
            // the coin box.
            coinBoxPos.z -= 5;
            
            // Both control points are set to the start and end positions, so the curve runs from
            // where the effect is now straight toward the coin box.
            TweenBezier bezier = TweenBezier.Begin (goMovingEffect, duration, coinBoxPos, true);
            bezier.control1 = goMovingEffect.transform.localPosition;
            bezier.control2 = coinBoxPos;
            
            yield return new WaitForSeconds (duration);

            // Stops any iTween still running on the object before the optional punch scale starts.
            iTween.Stop (goMovingEffect);

            if (punchScale)
            {
                iTween.PunchScale(goMovingEffect, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 1.0f, "looptype", iTween.LoopType.pingPong));
            }

            GameObject effect = gamePlay_CoinQueue.GetEffect(EffectType.E_PostGet, EffectParent.Parent2D);
            effect.GetComponent<EffectRecycleController>().Play(goMovingEffect.transform.position, 1.0f, 0, false, 0.25f, 0.25f);
            // The post-get effect is enlarged to 1.5 times on x and y.
            effect.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

            goMovingEffect.SetActive(false);

            GameObject.Destroy (goMovingEffect);
        }
        
        // onFinish runs whether or not CoinBox was found. When it was not found, the moving effect
        // is neither moved nor destroyed.
        if ( onFinish != null )
        {
            onFinish();
        }
        
        yield return null;
    }
    
    /// <summary>
    /// After 2 seconds it maps the stage's obstacle type to a full-popup content type. If that
    /// popup event has already occurred, it stops. If not, Moon stages with an active stage-open
    /// bonus go through the gate bonus first, and every other case drops the obstacle directly.
    /// </summary>
    IEnumerator GiveToFirstObstacle()
    {
        yield return new WaitForSeconds(2.0f);
        
        SolreVel.CoinType obstacleType = CoinBaseObstacle.ConvertGameIdToObstacleType(GlobalService.Instance.CurrentGameId);
        // The content type is ObstacleMoon shifted by the obstacle's offset from
        // O_Coin_Obstacle_Moon. For example, the Moon obstacle has offset 0 and maps to
        // ObstacleMoon itself. This relies on both enums listing the obstacles in the same order.
        GPBaseFullPopup.FullContentsType contentsType = (GPBaseFullPopup.FullContentsType)((int)GPBaseFullPopup.FullContentsType.ObstacleMoon + ((int)obstacleType - (int)CoinType.O_Coin_Obstacle_Moon));
        if (gamePlay_FullPopup.IsEventOccurred(contentsType, -1)) 
            // event is - first get obstacle, closing get obstacle
            yield break;
        
        // In Normal game moon, setting new Popup open.
        if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.Moon
            && GlobalService.Instance.SaleBonusMgr.IsStageOpenBonus(SolreVel.GameID.All)) // Moon의 경우는 성문열기 이번트에 해당될때 보상 여부를 서버에체크
        {
            // The gate bonus path only drops the obstacle after the reward has been claimed.
            StartCoroutine(ShowMoonGateOpenBonusCoroutine());
        }
        else
        {
            StartCoroutine(DropObstacle());
        }
    }
    
    // Moon 씬에서 성문열기 처리를 한다.
    // 조건 1. 성문열기 이벤트 기간이어야 한다.
    // 조건 2. 보상이 있어야 한다. 서버에서 값을 받아 제어하자.
    public void ShowMoonGateOpenBonus()
    {
        // 보상 여부를 물어 온다.
        DORTERIOGetReservedItemKey.Request(
            ReqGetReservedItemKey.ItemReservationType.MOON_STAGE_OPEN_BONUS_COIN,
            delegate(ResGetReservedItemKey res) {
				// A failed key request returns silently, so no popup opens and no obstacle is
				// dropped.
				if (res.dozerResult.IsError())
					return;

                // When the reward has already been taken, nothing further runs on this path,
                // including the obstacle drop.
                if(res.rewardYn == false)   // 1번도 받은 적이 없으면서
                {
                    GameObject popupObject = LazyPopupManager.Instance.Open(PopupName.GateOpenBonusPopup);

                    // The popup shows the server-sent amount.
                    popupObject.GetComponent<GateOpenBonus>().BonusCoin = res.amount;
                        SoundDefine.Play(SoundDefine.SoundId.UI_100Coin, 1.0f);

                    UIButtonMessage uibuttonAccept = GameUtility.FindRecursively<UIButtonMessage>(popupObject, "Button (accept)");
					uibuttonAccept.onAction = delegate
					{
                        // The claim request sends the key, item id and amount from the first
                        // response, so accepting is a second round trip that relies on the first
                        // one.
                        DORTERIOGetReservedItem.Request(res.itemKey, res.itemId, res.amount, 
                                                   delegate(ResGetReservedItem reserveRes)
						{
                            // An error in the claim response closes the popup with no reward.
                            if (reserveRes.dozerResult.IsError())
							{
								LazyPopupManager.Instance.Close (PopupName.GateOpenBonusPopup);
								return;
							}
                            
                            // 보상 처리
                            uibuttonAccept.gameObject.SetActive(false);
                            
                            // The Reward child of the popup is the object that flies into the coin
                            // box.
                            GameObject reward = GameUtility.FindRecursively(popupObject, "Reward");
                            
                            // After a 0.6 second flight the callback credits the coin reward,
                            // finishes the popup and finally drops the obstacle, in that order.
                            MoveToCoinBox(reward, 0.6f,
                                          delegate
                                          {
                                int reservedCoin = DataMap.GetInstance().GetIntData("GameInfo", "Value", 50);
                                // MoonClear 320을 Reserved Item으로 받기때문에 기본값에 320이 아닌 50을 넣어 준다.
                                ProcessReward(RewardType.StageOpenEventCoin, reservedCoin);
                                // 팝업을 닫는다.
                                LazyPopupManager.Instance.Finish(PopupName.GateOpenBonusPopup);
                                // Obstacle을 지급한다.
                                StartCoroutine(DropObstacle());
                            },
                                          true); // jump Scale을 수행한다.
                            
                        } // .. Callback
                        );// .. DORTERIOGetReservedItem
                    };
                }
            } // .. DORTERIOGetReservedItemKey Callback
         ); // .. DORTERIOGetReservedItemKey

    } // .. ShowMoonGateOpenBonus


    /// <summary>
    /// A key of 0 means no obstacle reward is pending, and nothing is spawned. Otherwise it spawns
    /// the stage's obstacle coin, attaches the key and stage id, and clears the key so the same
    /// reward cannot be handed out twice.
    /// </summary>
    IEnumerator DropObstacle()
    {
        if (UserDataManager.obstacleRewardItemKey == 0)
        {
            yield break;
        }
        
        SolreVel.CoinType obstacleType = CoinBaseObstacle.ConvertGameIdToObstacleType(GlobalService.Instance.CurrentGameId);
        GameObject obstacleObject = gamePlay_CoinQueue.MakeSpecialCoinObject(obstacleType, -1, 0);
        obstacleObject.GetComponent<CoinBaseObstacle>().SetRewardKey(UserDataManager.obstacleRewardItemKey, (int)GlobalService.Instance.CurrentGameId);
        UserDataManager.obstacleRewardItemKey = 0;
        yield return null;
    }
    
    /// <summary>
    /// Registers the Wall, LongPush, Choice and BigBasket slots, then refreshes the slots once
    /// after all four have been added.
    /// </summary>
    void SetUpInventory()
    {
        inventoryController.AddItemSlot<Inventory.SlotWall>(SolreVel.ItemType.Wall, SolreVel.EItemNum.Wall30);
        inventoryController.AddItemSlot<Inventory.SlotLongPush>(SolreVel.ItemType.LongPush, SolreVel.EItemNum.LongPush1);
        inventoryController.AddItemSlot<Inventory.SlotChoice>(SolreVel.ItemType.Choice, SolreVel.EItemNum.Choice);
        inventoryController.AddItemSlot<Inventory.SlotBigBasket>(SolreVel.ItemType.BigBasket, SolreVel.EItemNum.Basket);

        inventoryController.UpdateItemSlot();
    }

    /// <summary>
    /// Start-up order matters here. Music stops, the push bar starts, the inventory and event
    /// buttons are set up, pausing is locked, the pool and saved state load and the plate is
    /// paused. Obstacle and loading events then start across two frame ends, followed by music, the
    /// slot machine and the coin and chip sync. Only after all of that are buttons unblocked, the
    /// pause lock released and the plate resumed.
    /// </summary>
    IEnumerator GameStartProcess()
    {
        AudioController.StopMusic();

        gamePlay_PushBar.PushStart();
        SetUpInventory();

        SetDetectiveSally();
        SetSallyGiftExchange();

        GameObject gachaBtn = GameUtility.FindFast("Button (Gacha)", "FastFind");
        // The gacha button is visible only while gacha is active and at least one gacha has not
        // expired.
        if (GotchaManager.Instance.IsGotchaActive())
        {
            gachaBtn.SetActive(!GotchaManager.Instance.IsEveryGachaExpire());
            SetGachaIconEffect(gachaBtn);
        }
        else
            gachaBtn.SetActive(false);

        GameObject storyAlbumBtn = GameUtility.FindFast("Button (StoryAlbum)", "FastFind");
        // While gacha is active, the story album button is shifted 90 units down in local space.
        if (GotchaManager.Instance.IsGotchaActive())
            storyAlbumBtn.transform.AddLocalPos(0, -90, 0);

        GPBaseGamePause.LockPause(pauseLockName);

        SetupObjectPool();
        
        LoadGameState();
        
        // The plate is paused while state loads and first events run, and it is resumed by
        // dozerPlate.Resume further down.
        dozerPlate.Pause();
        
        // game scene ready
        yield return new WaitForEndOfFrame();
        // Obstacle Reward Routine Start
        StartGiveToFirstObstacle();
        yield return new WaitForEndOfFrame();

        RunLoadingEvent();

        IncreaseCoinManager.Instance.Resume();
        SceneManager.Instance.HideLoadingTip();

        gamePlay_2DAnimation.RefreshCharacterSetting();
        
        // Music
        // 최초 Entry이후 GameStart메시지에서 수행한다.
        SoundDefine.PlayGameBGM();
        
        gamePlay_SlotControl.StartSlotMachine();
        myCoinBox.SyncCoin();

        Debug.Log("Step 1");
        gamePlay_GameCoinManager.SyncChip();

        // The opening popup appears 1 second later, independently of the remaining steps.
        StartCoroutine(StartOpenGameCoroutine(1.0f));
        
        BlockButtonController.UnBlock();

        GPBaseGamePause.UnlockPause(pauseLockName);

        dozerPlate.Resume();

        // Collection 버튼 활성 플래그 갱신
        var stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp as NormalButtonMessageHandler;
        // The handler is the NormalButtonMessageHandler assigned in OnAwake, so the cast matches
        // it.
        stageBtnMsgHandler.RefreshCollectionButton();

        if (tutorialManager != null)
            tutorialManager.CheckBeginTutorial();

        // Sets the story album button state once at start; the level manager callback registered
        // in OnAwake also runs this method.
        ChangeStateForStoryAlbum();
	}
	
	/// <summary>
	/// Waits the given number of seconds, then opens the start popup.
	/// </summary>
	IEnumerator StartOpenGameCoroutine(float time)
	{
		yield return new WaitForSeconds (time);
		StartOpenGamePopup ();
	}

    /// <summary>
    /// Hides the button below level 5 and on the Leonard stage. Otherwise it shows the button and,
    /// when a story is in progress, pulses it while this stage's item is complete but its reward
    /// has not been taken.
    /// </summary>
    public void ChangeStateForStoryAlbum()
    {
        if (GlobalService.Instance.Player.Level < 5)    // 5레벨 이후로
        {
            storyAlbumBtn.SetActive(false);
            return;
        }
        else if (GlobalService.Instance.CurrentGameId == GameID.Leonard)
        {
            storyAlbumBtn.SetActive(false);
            OcDebug.Log("StoryAlbum disable! because Leonard Stage!");
            return;            
        }

        storyAlbumBtn.SetActive(true);

        UserStoryAlbum album = GlobalService.Instance.StoryAlbum.GetPlayingUserStory();
        if (album == null)
        {
            return;
        }

        // Stage index is the numeric game id minus one. For example, a game id with value 3 reads
        // entry 2, and only when the list has more than 2 entries.
        int stageIndex = ((int) GlobalService.Instance.CurrentGameId - 1);

        if (album.userStoryItemInfo.Count > stageIndex)
        {
            UserStoryAlbumItem item = album.userStoryItemInfo[stageIndex];
            if (item.completeYn == true && item.rewardYn == false)
            {
                // A looping punch keeps pulsing until the else branch stops it and resets the
                // scale.
                iTween.PunchScale(storyAlbumBtn, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 2, "looptype", iTween.LoopType.loop));
            }
            else
            {
                iTween.Stop(storyAlbumBtn);
                storyAlbumBtn.transform.localScale = Vector3.one;
            }
        }
    }


    /// <summary>
    /// Chooses the gacha background animation from the amount of item 20052. A nonzero multiple of
    /// 5 plays PunchScale, for example 10, and any other amount plays Swing, for example 0 or 7.
    /// </summary>
    void SetGachaIconEffect(GameObject gachaBtn)
    {
        var gachaBackground = GameUtility.FindRecursively(gachaBtn, "Background");

        int amount = GlobalService.Instance.Goods.GetItemAmount(20052);
        if (amount % 5 == 0 && amount != 0)
        {
            gachaBackground.animation.Play("PunchScale");
        }
        else
        {
            gachaBackground.animation.Play("Swing");
        }
    }   

    /// <summary>
    /// Public coroutine that callers must run with StartCoroutine. After 0.1 seconds it gives the
    /// gacha button a one-off punch and reapplies the amount-based background animation.
    /// </summary>
    public IEnumerator GotchaIconEffect()
    {
        yield return new WaitForSeconds(0.1f);

        GameObject gachaBtn = GameUtility.FindFast("Button (Gacha)", "FastFind");
        if (null != gachaBtn)
        {
            // 기존 Gacha버튼 두근댐 효과. Separation Gacha 2 possible만 유지 20150608
            iTween.PunchScale(gachaBtn, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.5f));
            SetGachaIconEffect(gachaBtn);
        }
        
        yield return null;
    }

    /// <summary>
    /// Refreshes the obtained Sally gift amount and then the button display; AfterSave calls it.
    /// </summary>
    public void SyncSallyGift()
    {
        GlobalService.Instance.SallyGiftExchange.SyncObtainGiftAmount();
        SetSallyGiftEffect();
    }
    
    /// <summary>
    /// Several cases split the amount at 100. under100Amount is min(amount, 100) and over100Amount
    /// is amount minus 100, which is used only when positive. Types not listed here fall through to
    /// the base class.
    /// </summary>
    public override void ProcessReward(RewardType rewardType, int amount, int secondAmount = 0)
    {
        int over100Amount = amount - 100;
        int under100Amount = Mathf.Min(amount, 100);
        
        switch(rewardType)
        {
        case RewardType.JackpotAlphabet:
        {
            // Example: a jackpot of 250 showers 100 coins and records 100 as put down, and the
            // other 150 is multiplied by the coin box multiple and added straight to the box. With
            // a multiple of 2, that adds 300.
            GPBaseMain.Instance.gamePlay_CoinShower.StartJackpotCoinShower(under100Amount);
            GameSave.Instance.AddPutDownCoin(under100Amount);    // +100은 하단바(refresh)에서 처리
            if (over100Amount > 0)
            {
                // Only the part over 100 is multiplied and counted toward the daily mission. For
                // amounts of 100 or less, over100Amount is zero or negative and this block is
                // skipped.
                over100Amount *= myCoinBox.GetMultipleValue();
                myCoinBox.AddCoin(over100Amount);  // 100 이상의 부분만 여기서 처리
                GlobalService.Instance.DailyMission.GetItem(CoinState.Normal, SolreVel.CoinType.O_Coin_1, over100Amount);
            }
            
            break;
        }
        case RewardType.Jackpot:
        {
            gamePlay_JackpotManager.ShowJackpot(amount, true);
            break;
        }
        case RewardType.SlotMachineCoin:
        {
            GameSave.Instance.AddPutDownCoin(amount);
            // More than 20 coins shower from the bar, while 20 or fewer drop in a single shot. For
            // example, 25 uses the bar and 20 uses one shot.
            if (amount > 20)
            {
                gamePlay_CoinShower.StartCoinShowerOnBar(amount);
            }
            else
            {
                gamePlay_CoinShower.StartCoinShowerOneShot(amount, CoinType.O_Coin_1);
            }
            break;
        }
        case RewardType.SlotMachineChip:
        {
            GameSave.Instance.AddPutDownChip(amount);
            if (amount > 20)
            {
                gamePlay_CoinShower.StartChipShowerOnBar(amount);
            }
            else
            {
                gamePlay_CoinShower.StartCoinShowerOneShot(amount, CoinType.O_Coin_Chip);
            }
            break;
        }
        case RewardType.SpinChip:
        {
            // Example: 130 chips adds 30 straight to the chip manager and showers 100 from the
            // bar.
            if (over100Amount > 0)
            {
                gamePlay_GameCoinManager.AddChip(over100Amount);
            }
            GameSave.Instance.AddPutDownChip(under100Amount);
            gamePlay_CoinShower.StartChipShowerOnBar(under100Amount);
            break;   
        }
        case RewardType.SpinCoin:
        {
            // The part above 100 goes to the coin box through its add animation, and the rest
            // showers from the bar.
            if (over100Amount > 0)
            {
                myCoinBox.StartCoinAddAni(over100Amount);
            }
            GameSave.Instance.AddPutDownCoin(under100Amount);
            gamePlay_CoinShower.StartCoinShowerOnBar(under100Amount);
            break;
        }
        case RewardType.ChainComboCoin:
            gamePlay_CoinShower.StartCoinShowerOnBar(amount);
            break;
        // secondAmount is used only in this case, for the ChipBox100 shower on the plate.
        case RewardType.ChainComboClear:
            gamePlay_CoinShower.StartChipShowerOnBar(amount);
            gamePlay_CoinShower.StartChipBox100ShowerOnPlate(secondAmount);
            break;
        case RewardType.ChainComboChip:
            gamePlay_CoinShower.StartChipShowerOnBar(amount);
            break;
        case RewardType.JackpotLost:
        {
            // Lost jackpot coins are multiplied by the coin box multiple, unlike
            // StageOpenEventCoin below, which adds the amount unchanged.
            amount *= myCoinBox.GetMultipleValue();
            myCoinBox.AddCoin(amount);
            break;
        }
        case RewardType.StageOpenEventCoin:
        {
            myCoinBox.AddCoin(amount);
            break;
        }
        case RewardType.ChanceCoin:
            gamePlay_CoinShower.StartCoinShowerOnBar(amount);
            break;
        case RewardType.ChanceChip:
            gamePlay_CoinShower.StartChipShowerOnBar(amount);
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
    /// Adds four normal-stage popups on top of the base popups; the asset paths and storage kinds
    /// differ per popup.
    /// </summary>
    protected override void SetupPopups()
    {
        base.SetupPopups();
        
        LazyPopupManager popupManager = LazyPopupManager.Instance;
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SlotMachineWinPopup, "Popup04/Popup (SlotMachineWin_Normal)", false, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, true));
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.JackpotLetterGetPopup, "Prefabs/Popup/Popup (JackpotLetterGet_Normal)", false, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, true));
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.RareItem, "Prefabs/Popup/Popup (RareItem)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
        popupManager.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.JackpotWinner, "Popup/Panel (Jackpot)", true, LazyPopupManager.LazyMode.Always,  LazyPopupManager.AssetStorage.AssetBundlePackage, false));
    }
    
    /// <summary>
    /// Adds the normal stage's coin, item and obstacle prefabs to the base pool, then one entry for
    /// the Sally gift exchange item.
    /// </summary>
    protected override void SetupObjectPool()
    {
        base.SetupObjectPool();

        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Capsule"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SpinJewely"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_ChipBox"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_ChipBox100"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Magnet"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Chain"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Obstacle_Moon"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Obstacle_Cony"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Obstacle_James"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Obstacle_Jessica"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Obstacle_Leonard"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_StoryAlbum"), 0);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_JackpotJuwel"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Ticket_20052"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_GoldBar100"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Item_BigBasket"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Item_Choice"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Item_LongPush"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Item_Wall"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Ruby2"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SallyWanted"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_SallyWanted_Xmas"), 1);
        objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_StoryAlbum"), 1);

        // 샐리 선물
        GameObject prefab = null;
        // The gift prefab is loaded by drop item type and renamed to one fixed name, so its pool
        // entry has the same name whatever type was loaded. When the event is off, prefab stays
        // null.
        if (GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange())
        {
            var type = GlobalService.Instance.SallyGiftExchange.GetDropItemType();
            prefab = GameUtility.LoadResources("AssetBundle/SallyGift/O_Coin_SallyGiftExchangeItem_" + type);
            prefab.name = "O_Coin_SallyGiftExchangeItem";
        }
        objectPool.AddEntity(prefab, 1);        
    }
    
    /// <summary>
    /// Restores the chain combo from the saved state; OnSaveGameState writes the same field.
    /// </summary>
    protected override void OnLoadGameState(SaveGameState gameState)
    {
        // load chain combo
        gamePlay_ChainCombo.LoadChainCombo(gameState.chainCombo);
    }

    /// <summary>
    /// Stores NextChainCombo in the save state, and OnLoadGameState reads it back through
    /// LoadChainCombo.
    /// </summary>
    protected override void OnSaveGameState(SaveGameState saveState)
    {
        // save chain combo
        saveState.chainCombo = this.gamePlay_ChainCombo.NextChainCombo;
    }
    
    /// <summary>
    /// Pauses the base systems, then the wall, jackpot board, shaker and choice gimmick; Resume
    /// undoes them in the same order.
    /// </summary>
    public override void Pause()
    {
        base.Pause();

        this.gamePlay_Wall.Pause();
        this.gamePlay_JackpotManager.Pause();
        this.gamePlay_Shaker.Pause();
        this.gamePlay_Choise.Pause();
    }
    
    public override void Resume()
    {
        base.Resume();
        
        this.gamePlay_Wall.Resume();
        this.gamePlay_JackpotManager.Resume();
        this.gamePlay_Shaker.Resume();
        this.gamePlay_Choise.Resume();
    }

    /// <summary>
    /// After the base arrangement, it re-arranges the jackpot letter popup and the chain center
    /// popup only while one of that kind is shown.
    /// </summary>
    public override void ArrangePopup(PopupName ignorePopupName)
    {
        base.ArrangePopup(ignorePopupName);
        
        if (AppEnvironment.Instance.IsShowAnyPopup(AppEnvironment.PopupType.JackpotEffectPopup))
        {
            jackpotLetterGetController.ArrangePopup();
        }
        
        if (AppEnvironment.Instance.IsShowAnyPopup(AppEnvironment.PopupType.ChainCenterPopup))
        {
            gamePlay_ChainCenterPopup.ArrangePopup();
        }
    }

    
    /// <summary>
    /// Backing field for ChildInstance, assigned in OnAwake.
    /// </summary>
    static NormalStageController childInstance;

    /// <summary>
    /// Found in OnAwake; SetSkyMaterial turns the cloud renderer and the two star groups on or off
    /// to match the sky texture.
    /// </summary>
    GameObject mSkyCloud;
    GameObject mSkyStarsDefault;
    GameObject mSkyStarsLeonard;

    /// <summary>
    /// Found in OnAwake and shown by SetStageAsset only on the Jessica base stage.
    /// </summary>
    GameObject mJessicaGlitter;

    #region InGame Variables

    /// <summary>
    /// These public component references are marked NonSerialized, so Unity neither saves nor shows
    /// them; all of them are filled in OnAwake at runtime.
    /// </summary>
    [System.NonSerialized]
    public GPBaseCoinInsertController gamePlay_CoinInsertController = null;
    [System.NonSerialized]
    public GPBaseCapsuleCollect gamePlay_CapsuleCollect = null;
    [System.NonSerialized]
    public GPBaseChainCombo gamePlay_ChainCombo = null;
    [System.NonSerialized]
    public GPBaseChanceDirection gamePlayChanceDirection = null;
    [System.NonSerialized]
    public NormalJackpotLetterBoard gamePlay_JackpotManager = null;
    [System.NonSerialized]
    public GPBaseCoinChipSpinDirection gamePlay_SpinDirection = null;
    [System.NonSerialized]
    public GPBaseJackpotSpinDirection jackpotSpinDirection = null;
    [System.NonSerialized]
    public GPBaseChainComboPopup gamePlay_ChainComboPopup = null;
    [System.NonSerialized]
    public GPBaseChainCenterPopup gamePlay_ChainCenterPopup = null;
    [System.NonSerialized]
    public GPBaseRareItemManager gamePlay_RareItemManager = null;
    [System.NonSerialized]
    public JackpotLetterGetController jackpotLetterGetController = null;
    [System.NonSerialized]
    public GimmickMagnet2 gamePlay_Magnet2 = null;
    [System.NonSerialized]
    public GimmickMagnet gamePlay_Magnet = null;
    [System.NonSerialized]
    public GimmickChoice gamePlay_Choise = null;

    #endregion InGame Variables

    #region Story Album

    /// <summary>
    /// Found in OnAwake and shown or hidden by ChangeStateForStoryAlbum. GameStartProcess shifts
    /// the button through a separate local lookup.
    /// </summary>
    GameObject storyAlbumBtn = null;

    #endregion

    #region theme / design

    /// <summary>
    /// Applies the selected theme's back material to five scene pieces, which is more than
    /// SetStageAsset covers. It then sets the sky and re-themes the push bar and the 2D characters.
    /// Pieces missing from the scene are skipped.
    /// </summary>
    public override void ChangeTheme()
    {
        string machineName = GlobalService.Instance.BaseGameId.ToString();
        int selectedThemeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.BaseGameId);

        string[] piecesName = new string[] { "O_main_back_001", "O_dozer_bar", "O_Coin_Plane", "wall_Left_01", "wall_Right_01" };

        // The theme id is zero-padded to two digits; for example, base game Moon with theme 3
        // gives the key M_Main_Back_Moon03.
        string libraryKey = string.Format("M_Main_Back_{0}{1:00}", machineName, selectedThemeId);
        Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", libraryKey );

        foreach (var name in piecesName)
        {
            var piece = GameObject.Find(name);
            if (null != piece)
                piece.renderer.material = material;
        }

        SetSkyMaterial(machineName, selectedThemeId);

        gamePlay_PushBar.ChangeTheme();
        gamePlay_2DAnimation.RefreshCharacterSetting();
    }

    /// <summary>
    /// Loads the sky material for the machine and theme. All sky extras are hidden first, and then
    /// at most one is re-enabled according to the material's texture name.
    /// </summary>
    void SetSkyMaterial(string machineName, int themeId)
    {
        var bg_sky = GameObject.Find("BG_Sky");
        string libraryKey = string.Format("BG_Sky_{0}_th{1:00}", machineName, themeId);
        var material = AssetBundlePatchManager.Instance.Load<Material>("Machine", libraryKey);
        bg_sky.renderer.material = material;

        ((MeshRenderer)mSkyCloud.GetComponent<MeshRenderer>()).enabled = false;
        mSkyStarsDefault.SetActive(false);
        mSkyStarsLeonard.SetActive(false);
        // Night shows no extras, and any texture name not listed here leaves all of them hidden.
        switch (material.mainTexture.name)
        {
            case "BG_Sky_Day":
                ((MeshRenderer)mSkyCloud.GetComponent<MeshRenderer>()).enabled = true;
                break;
            case "BG_Sky_Afternoon":
                mSkyStarsDefault.SetActive(true);
                break;

            case "BG_Sky_Night":
                break;
            case "BG_Sky_Leonard":
                mSkyStarsLeonard.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Called at the end of OnAwake. It applies the theme's back material to two pieces, re-themes
    /// the wall, push bar and slot machine, and sets the basket textures and the sky. It then
    /// restyles the collection button from the base game's atlas and toggles the Jessica glitter.
    /// </summary>
    public override void SetStageAsset()
    {
        base.SetStageAsset();

        string machineName = GlobalService.Instance.BaseGameId.ToString();
        int selectedThemeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.BaseGameId);
        string[] piecesName = new string[] { "O_main_back_001", "O_Coin_Plane" };

        string libraryKey = string.Format("M_Main_Back_{0}{1:00}", machineName, selectedThemeId);
        Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", libraryKey );

        foreach (var name in piecesName)
        {
            var piece = GameObject.Find(name);
            if (null != piece)
                piece.renderer.material = material;
        }

        // Gimmicks
        gamePlay_Wall.ChangeTheme();
        gamePlay_PushBar.ChangeTheme();
        gamePlay_SlotControl.ChangeTheme();

        // Basket
        GameObject basket = GameUtility.FindFast("Basket", "FastFind");
        
        // Each basket variant is re-textured only if it exists under Basket, and the double basket
        // uses the Coin_Basket2 texture.
        var basketPiece = GameUtility.FindRecursively(basket.transform, "O_Coin_Basket");
        if (null != basketPiece)
        {
            Texture2D texture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("Coin_Basket_{0}", machineName));
            basketPiece.renderer.material.mainTexture = texture;
        }
        
        var basketDoublePiece = GameUtility.FindRecursively(basket.transform, "O_Coin_Basket_Double");
        if (null != basketDoublePiece)
        {
            Texture2D texture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("Coin_Basket2_{0}", machineName));
            basketDoublePiece.renderer.material.mainTexture = texture;
        }

        // Sky
        SetSkyMaterial(machineName, selectedThemeId);

        GameObject buttonCollection = GameUtility.FindFast("Button (Collection)", "FastFind");
        if (null != buttonCollection)
        {
            // The background sprite, the belt sprite and the text sprite names all take the base
            // game id, and the text sprite's atlas is then set for localization.
            UISprite buttonSprite = buttonCollection.transform.FindChild("Background").GetComponent<UISprite>();
            GameObject prefab = AssetBundlePatchManager.Instance.LoadPrefab("Character", string.Format("Atlas_InGame_{0}", GlobalService.Instance.BaseGameId));
            buttonSprite.atlas = prefab.GetComponent<UIAtlas>();
            buttonSprite.spriteName = string.Format("CollectButton_{0}", GlobalService.Instance.BaseGameId);
            buttonSprite.MakePixelPerfect();

            UISprite spriteText = buttonCollection.transform.FindChild("SpriteText").GetComponent<UISprite>();
            spriteText.spriteName = string.Format("CollectButtonText_{0}", GlobalService.Instance.BaseGameId);
            SpriteLocalizationManager.Instance.SetLocalizationAtlas(spriteText);

            UISprite belt = GameUtility.FindRecursively<UISprite>(buttonCollection.transform, "Belt/Sprite (Belt)");
            GameUtility.SetSpriteProperty(belt, string.Format("belt_collection_{0}", GlobalService.Instance.BaseGameId), true, prefab.GetComponent<UIAtlas>());
        }

        // jessica 전용 라인
        if (GlobalService.Instance.BaseGameId == SolreVel.GameID.Jessica)
        {
            // The glitter object is active only on the Jessica base stage and inactive on every
            // other stage.
            mJessicaGlitter.SetActive(true);
        }
        else
        {
            mJessicaGlitter.SetActive(false);
        }
    }

    #endregion Theme

}

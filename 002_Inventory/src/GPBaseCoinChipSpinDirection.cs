/*
 * Runs one coin-or-chip spin round: a queued request flies gems upward, the wheel popup is loaded
 * as the camera heads to the top, a server roll turns the wheel to a result segment, and an
 * optional one-more spin turns it again for a multiplier. Camera callbacks registered in AddEvent
 * drive the popup's lifetime, so SpinJuwelMoveStartOnBottom must come before the camera trip, and
 * CameraArriveBottom unloads the popup, pays the reward and unregisters them. Buttons reach
 * StartSpinCoinChip, NoSpinCoinChip and StartSpinBetCoinChip by message name, and server replies
 * continue in coroutines started by name. The base value and bet multiplier sit in two encrypted
 * fields shared with the gem-fly effect, and the amount paid is their product.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GPBaseCoinChipSpinDirection : MonoBehaviour
{
    #region PrefabLinks
    private const string mSpinBoardPath = "Prefabs/GamePlay/O_SpinBoard";
    #endregion
    #region GPSomething
    //Spin 라이트 제어
    [System.NonSerialized]
    public GPBaseSpinLight gamePlay_SpinLight;
    //Spin 아랫부분
    [System.NonSerialized]
    public GPBaseCoinChipSpinUnderInfo gamePlay_SpinUnderInfo;
    //주얼 날리기 && 인카운터 비주얼
    [System.NonSerialized]
    public GPBaseJuwelFlyEffect gamePlay_JuwelFlyEffect;
    //CameraControl
    [System.NonSerialized]
    public GPBaseCameraControl gamePlay_CameraControl;
    #endregion
    /// <summary>
    /// Local position shared by the spin button and both one-more groups; SetUIInfo puts all three
    /// here, and UpBetButton's MoveFrom animates the groups up to it from y -750.
    /// </summary>
    private readonly Vector3 mBtnSpinPos = new Vector3( 0, -418, -30 );

    #region PrefabLinks
    /// <summary>
    /// Name of the popup prefab that GPBasePopupRoot.LoadLazy spawns each time the camera starts
    /// toward the top.
    /// </summary>
    private string mPrefabPath = "Panel (SpinPopup)";
    #endregion


    #region LocalVariables
    private readonly Vector3 spinSetPos = new Vector3(0f, 5000f, 200f);
    
    /// <summary>
    /// Reply of the first roll, kept for the one-more request (key, slot type, result type), for
    /// the prices shown in SlotChange and for the state log.
    /// </summary>
    private ResSlotMachineRun savedFirstSlotResult;

    private UISprite mSpinBoard;
    private UISprite mSpinCenterImage;

    private UILabel mSpinRubyAmount;
    private UILabel mSpinRubySaleAmount;
    private UISprite mSpinCenterBg;

    private UISprite[] mJackpotLetterSprite;

    private UnityEngine.GameObject rotateSet;
    private UnityEngine.GameObject mSpinSet;
    private UnityEngine.GameObject mFreeSpinObject;
    private UnityEngine.GameObject mSpinCircleEffect;

    private UnityEngine.GameObject mBtnSpin;
    private UnityEngine.GameObject mBtnNoSpin;
    private UnityEngine.GameObject mBtnSpinBet;

    private GameObject[] mJackpotLetterSet;
    private GameObject mNormalOneMore;
    private GameObject mEventOneMore;

    /// <summary>
    /// Table row parsed from the latest result name; it is reused for both the first roll
    /// (SpinRate) and the bet roll (SpinBetRate).
    /// </summary>
    private int mSpinResult;
    private List<JackpotLetter> mRewardLetters;

    private List<JackpotLetter> jacklotLetterList;

    /// <summary>
    /// Guards for UpBetButton: mIsButtonUpStarted blocks a second rise while one is animating and
    /// is cleared in UpBetButtonEnd and at each new spin; mIsSlotChanged is set once the first
    /// wheel has stopped.
    /// </summary>
    private bool mIsButtonUpStarted;
    private const float btnMoveTime = 1.0f;
    private bool mIsResponseArrived = true;
    private bool mIsSlotChanged;

    /// <summary>
    /// Set true only when the reserved-key check finds an unrewarded item; it selects the gold
    /// slot-machine types in GetSpinType and GetSpinBetType.
    /// </summary>
    private bool mUseGoldSpin;
    private bool mIsSpinBet;

    /// <summary>
    /// Wheel angle at the last tick sound, used as the reference by onUpdateSpinSound.
    /// </summary>
    private float oldSpinRotZ;
    private float spinSoundTime;

    /// <summary>
    /// Tween duration and the number of extra full turns for each wheel spin, read from the
    /// GameInfo table in Awake.
    /// </summary>
    private float mSpinRotateTime;
    private int mSpinRotateCount;
    /// <summary>
    /// Cumulative segment boundaries in degrees built by SetAccumulativeRateCoinChip: index 0 is 0,
    /// and each other index sums its own row and every higher row.
    /// </summary>
    private float[] mSpinAccumulativeDegree;
    private float[] mSpinBetAccumulativeDegree;
    private string mCenterSpriteName;

    /// <summary>
    /// Whether the first roll pays coins or chips; read from the SpinRate Type column and used for
    /// the centre sprites, the payout and the log.
    /// </summary>
    private SolreVel.SpinRewardType mCoinChipRewardType;

    /// <summary>
    /// Wheel sprite names; SlotChange switches the board to the second one for the bet roll, and
    /// SetUIInfo restores the first one by literal.
    /// </summary>
    private string[] spinPanelName = new string[]{"spin_inCircle", "spin_inCircle_multi"};

    /// <summary>
    /// Base reward value of the first roll; set to 1 when a round starts and to the SpinRate State
    /// value once the result arrives.
    /// </summary>
    private readonly EncryptInt encryptSpinResultValue = new EncryptInt();


    private bool isNoBetingSelected = false;

    
    /// <summary>
    /// Reply of the reserved first-spin key check; while its rewardYn is false, SlotChange and
    /// StartSpinBetCoinChip treat the one-more spin as free. It is cleared at each
    /// StartSpinCoinChip.
    /// </summary>
    private ResGetReservedItemKey freeSpinReservedItemKey;

    /// <summary>
    /// Rounds pushed and not yet finished; PushSpin starts a round only when the count becomes 1,
    /// and CameraArriveBottom takes one off.
    /// </summary>
    private int queueSpinCount;

    #endregion
    
    #region Initialize
    /// <summary>
    /// Adds the four helper components to this GameObject and hands the camera controller to the
    /// gem-fly effect, so both work from the same camera component.
    /// </summary>
    void Awake()
    {
        gamePlay_JuwelFlyEffect = gameObject.AddComponent<GPBaseJuwelFlyEffect>();
        gamePlay_SpinLight = gameObject.AddComponent<GPBaseSpinLight>();
        gamePlay_SpinUnderInfo = gameObject.AddComponent<GPBaseCoinChipSpinUnderInfo>();
        gamePlay_CameraControl = gameObject.AddComponent<GPBaseCameraControl>();
        gamePlay_JuwelFlyEffect.cameraController = gamePlay_CameraControl;

        mSpinRotateTime = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 29);
        mSpinRotateCount = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 30);
    }

    /// <summary>
    /// Bet multiplier: 0 at round start, 1 after the first wheel stops or when the bet is declined,
    /// and the SpinBetRate State times 0.1 after a bet roll.
    /// </summary>
    private readonly EncryptFloat encryptSpinBetResultValue = new EncryptFloat();

    /// <summary>
    /// Registers the four camera callbacks; called at the start of each round and paired with
    /// RemoveEvent in CameraArriveBottom.
    /// </summary>
    void AddEvent()
    {
        gamePlay_CameraControl.AddEventArriveTop(new GPBaseCameraControl.CameraState(CameraArriveTop));
        gamePlay_CameraControl.AddEventArriveBottom(new GPBaseCameraControl.CameraState(CameraArriveBottom));

        gamePlay_CameraControl.AddEventStartTop(new GPBaseCameraControl.CameraState(CameraStartTop));
        gamePlay_CameraControl.AddEventStartBottom(new GPBaseCameraControl.CameraState(CameraStartBottom));
    }

    void RemoveEvent()
    {
        gamePlay_CameraControl.RemoveArriveTop(new GPBaseCameraControl.CameraState(CameraArriveTop));
        gamePlay_CameraControl.RemoveArriveBottom(new GPBaseCameraControl.CameraState(CameraArriveBottom));
        gamePlay_CameraControl.RemoveStartTop(new GPBaseCameraControl.CameraState(CameraStartTop));
        gamePlay_CameraControl.RemoveStartBottom(new GPBaseCameraControl.CameraState(CameraStartBottom));
    }

    /// <summary>
    /// Loads and links the popup as the camera leaves for the top, so it exists before
    /// CameraArriveTop starts the light animation.
    /// </summary>
    public void CameraStartTop()
    {
        SetSpinUIActive(true);
    }

    public void CameraArriveTop()
    {
        PlaySpinLightAni();
    }

    public void CameraStartBottom()
    {

    }

    /// <summary>
    /// Ends a round: one queued spin is taken off, the popup is unloaded, the reward is paid and
    /// the camera callbacks are removed. The payout reads only the encrypted values and the reward
    /// type, so unloading the UI first does not affect it.
    /// </summary>
    public void CameraArriveBottom()
    {
        if (queueSpinCount > 0)
        {
            queueSpinCount--;
        }

        SetSpinUIActive(false);

        ArriveReward();

        RemoveEvent();
    }
    #endregion

    #region State 공통 Method
    /// <summary>
    /// Queues a spin. The count rises even while the Q_107 tutorial plays, but no round starts
    /// then; otherwise a round starts at once only for the first queued spin, and later ones wait
    /// for TryNextSpin.
    /// </summary>
    public void PushSpin()
    {
        queueSpinCount++;

        if (GPBaseMain.Instance.tutorialManager != null && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_107))
        {
            return;
        }

        if (queueSpinCount == 1)
        {
            SetSpinType();
            SpinJuwelMoveStartOnBottom();
        }
    }

    /// <summary>
    /// Starts the next queued round if any remain; the count itself is not changed here but in
    /// CameraArriveBottom.
    /// </summary>
    public bool TryNextSpin()
    {
        if (queueSpinCount > 0)
        {
            SetSpinType();
            SpinJuwelMoveStartOnBottom();
            return true;
        }
        return false;
    }

    void SetSpinType()
    {
        gamePlay_JuwelFlyEffect.SetSpinType(SolreVel.SpinType.CoinChipSpin);
    }


    /// <summary>
    /// Resets the reward to value 1 and multiplier 0, then hooks the camera callbacks before
    /// starting the gem flight, so this trip's camera events are caught.
    /// </summary>
    void SpinJuwelMoveStartOnBottom()
    {
        encryptSpinResultValue.Value = 1;
        encryptSpinBetResultValue.Value = 0;
        AddEvent();
        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnBottom();
    }
        
    /// <summary>
    /// Spawns the popup and reapplies shaders to its asset-bundle materials and to the spin atlas
    /// material. It then links the UI, resets it and builds the segment tables; SetUIInfo depends
    /// on the links set by SetUILink.
    /// </summary>
    void LoadLazy()
    {
        mSpinSet = GPBasePopupRoot.LoadLazy(mPrefabPath, spinSetPos, Vector3.one);

        GameUtility.ApplyShaderRecursivelyToAssetBundleMaterial(mSpinSet);
        GameObject atlasInstance = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", "M_Atals_Spin");
        GameUtility.ApplyShaderToAssetBundleMaterial(atlasInstance.GetComponent<UIAtlas>().spriteMaterial);
        
        SetUILink();
        SetUIInfo();
        SetAccumulativeRateCoinChip();
    }

    /// <summary>
    /// Finds the popup's widgets by name and wires the button messages. The event group's Stop and
    /// OneMore buttons get their handlers first; mBtnNoSpin and mBtnSpinBet are then reassigned, so
    /// afterwards they refer to the normal group, and the freeRuby marker is found under the normal
    /// OneMore.
    /// </summary>
    void SetUILink()
    {
        mSpinBoard = GameUtility.FindRecursively<UISprite>(mSpinSet.transform, "Sprite (spin_inCircle)", false );
        rotateSet = GameUtility.FindRecursively(mSpinSet, "RotateSet", false);
        mSpinCircleEffect = GameUtility.FindRecursively(mSpinBoard.transform, "E_Spin_effect", false);
        mSpinCenterImage = GameUtility.FindRecursively<UISprite>(mSpinSet, "Sprite (spin_center_coin_num)", false );
        mSpinCenterBg = GameUtility.FindRecursively<UISprite>(mSpinSet, "Sprite (spin_center_coin_bg)", false);

        mBtnSpin = GameUtility.FindRecursively(mSpinSet, "Button (Spin)", false );
        mNormalOneMore = GameUtility.FindRecursively(mSpinSet, "Normal Buttons", false);
        mEventOneMore = GameUtility.FindRecursively(mSpinSet, "Event Buttons", false);

        gamePlay_SpinLight.SetUILink(mSpinSet);
        gamePlay_SpinUnderInfo.SetUILink(mSpinSet);

        GameUtility.SetButtonMessage(mBtnSpin, gameObject, "StartSpinCoinChip");

        //리모트 버튼
        mBtnNoSpin = GameUtility.FindRecursively(mEventOneMore, "Button (Stop)", false );
        mBtnSpinBet = GameUtility.FindRecursively(mEventOneMore, "Button (OneMore)", false);
        GameUtility.SetButtonMessageOptional(mBtnNoSpin, gameObject, "NoSpinCoinChip");
        GameUtility.SetButtonMessageOptional(mBtnSpinBet, gameObject, "StartSpinBetCoinChip");

        //기본 버튼
        mBtnNoSpin = GameUtility.FindRecursively(mNormalOneMore, "Button (Stop)", false );
        mBtnSpinBet = GameUtility.FindRecursively(mNormalOneMore, "Button (OneMore)", false);

        mFreeSpinObject = GameUtility.FindRecursively(mBtnSpinBet, "freeRuby", false);
        mFreeSpinObject.SetActive(false);

        GameUtility.SetButtonMessageOptional(mBtnNoSpin, gameObject, "NoSpinCoinChip");
        GameUtility.SetButtonMessageOptional(mBtnSpinBet, gameObject, "StartSpinBetCoinChip");
    }

    /// <summary>
    /// Toggles the colliders of the Stop and OneMore buttons in both groups. It searches for them
    /// again on each call, because the fields hold only the normal group.
    /// </summary>
    void SetEnableButtonCollide(bool enable)
    {
        // 리모트 버튼
        GameObject mRemoteNoSpin = GameUtility.FindRecursively(mEventOneMore, "Button (Stop)", false);
        GameObject mRemoteSpinBet = GameUtility.FindRecursively(mEventOneMore, "Button (OneMore)", false);

        mRemoteNoSpin.collider.enabled = enable;
        mRemoteSpinBet.collider.enabled = enable;

        // 기본 버튼
        GameObject mNormalNoSpin = GameUtility.FindRecursively(mNormalOneMore, "Button (Stop)", false);
        GameObject mNormalSpinBet = GameUtility.FindRecursively(mNormalOneMore, "Button (OneMore)", false);

        mNormalNoSpin.collider.enabled = enable;
        mNormalSpinBet.collider.enabled = enable;
    }

    /// <summary>
    /// Puts a freshly loaded popup into its first-roll state: plain wheel sprite, default centre
    /// sprite, every button clickable, the spin button shown, and both one-more groups hidden at
    /// mBtnSpinPos.
    /// </summary>
    void SetUIInfo()
    {
        gamePlay_SpinUnderInfo.SetUIInfo();

        mSpinBoard.MakePixelPerfect();
        mSpinResult = 0;
        mIsSpinBet = false;
        
        mBtnSpin.collider.enabled = true;
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;

        mSpinBoard.spriteName = "spin_inCircle";
        
        mSpinCenterImage.spriteName = "spin_center_coin_bg_sally";
        mSpinCenterImage.MakePixelPerfect();
        
        mBtnSpin.transform.localPosition = mBtnSpinPos;
        mNormalOneMore.transform.localPosition = mBtnSpinPos;
        mEventOneMore.transform.localPosition = mBtnSpinPos;
        
        mNormalOneMore.SetActive(false);
        mEventOneMore.SetActive(false);
        mSpinSet.SetActive(false);

        mSpinCircleEffect.SetActive(false);
        mBtnSpin.SetActive(true);
        mSpinSet.SetActive(true);
    }


    /// <summary>
    /// Compares the player's total ruby with the price; an equal amount counts as enough.
    /// </summary>
    bool UserRubyCheck(int rubyPrice)
    {
        return GlobalService.Instance.Goods.GetAllRuby() >= rubyPrice ? true : false;
    }

    /// <summary>
    /// Shows the ruby-shortage popup. Its go button, which opens the ruby shop, and its close
    /// button both re-enable the Stop and OneMore colliders that StartSpinBet disabled.
    /// </summary>
    void SetRubyShortagePopup()
    {
        string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);

        GameObject popup = PopUpManager.SetPopUpOn(message);
        popup.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode();

        popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() => {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

            GlobalBtnManager.Instance.MoveToRubyShop();
            SetEnableButtonCollide(true);
        });

        //닫기 누르면 콜라이더 살림
        popup.GetComponent<PopUp_Text_OK>().SetExitEventFunctoion(() => {
            SetEnableButtonCollide(true);
        });
    }

    /// <summary>
    /// Clears the UI references and releases the popup; mSpinSet becomes null, which is what
    /// IsShowSpin reports.
    /// </summary>
    void UnloadLazy()
    {
        ArrangeUILink();
        GPBasePopupRoot.UnloadLazy(mSpinSet);
        mSpinSet = null;
    }

    void ArrangeUILink()
    {
        mSpinBoard = null;
        mSpinCenterImage = null;

        mBtnSpin = null;
        mBtnNoSpin = null;
        mBtnSpinBet = null;

        gamePlay_SpinLight.ArrangeUILink();
    }

    public void PlaySpinLightAni()
    {
        StartCoroutine(gamePlay_SpinLight.PlaySpinLightAni());
    }

    public void SetSpinUIActive(bool isActive)
    {
        if (isActive)
        {
            LoadLazy();
        }
        else
        {
            UnloadLazy();
        }
    }

    public bool IsShowSpin()
    {
        return null != mSpinSet;
    }

    /// <summary>
    /// Gold types are used only after the reserved-key check found an unrewarded item in this
    /// round; see RequestSpinBetKeyCheck.
    /// </summary>
    SlotMachineType GetSpinType()
    {
        return mUseGoldSpin ? SlotMachineType.SPIN_GOLD : SlotMachineType.SPIN_DEFAULT;
    }

    SlotMachineType GetSpinBetType()
    {
        return mUseGoldSpin ? SlotMachineType.SPIN_GOLD_BET : SlotMachineType.SPIN_BET;
    }

    /// <summary>
    /// Turns a result enum into a table row by dropping the prefix from its name and parsing the
    /// rest; a name SPIN_3 with prefix SPIN_ gives 3. When parsing fails, the error is logged and
    /// int.TryParse has already set the result to 0, so 0 is returned. A name shorter than the
    /// prefix makes Substring throw.
    /// </summary>
    int SetSpinResultValue(SlotMachineResultType resultType, string resultCommonStr)
    {
        int result = -1;
        if (!int.TryParse(resultType.ToString().Substring(resultCommonStr.Length), out result))
            OcDebug.LogError("int.TryParse error");

        return result;
    }

    /// <summary>
    /// Records the wheel's current z angle for the tick sound, then tweens to z = -(360 × turns +
    /// resultDegree) with cubic ease-out; 5 turns and 120 degrees give -1920. At the end, iTween
    /// calls rotateCompFunc by name on this GameObject, and it runs onUpdateSpinSound on each
    /// update.
    /// </summary>
    void StartRotate(GameObject rotateObject, float resultDegree, string rotateCompFunc)
    {
        oldSpinRotZ = rotateObject.gameObject.transform.rotation.eulerAngles.z;
        iTween.RotateTo(rotateObject.gameObject, iTween.Hash("z", -(360 * mSpinRotateCount + resultDegree), "time", mSpinRotateTime, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", rotateCompFunc, "oncompletetarget", this.gameObject, "onupdatetarget", this.gameObject, "onupdate", "onUpdateSpinSound"));
    }

    /// <summary>
    /// Re-enables the normal group's Stop and OneMore colliders before leaving for the ruby shop.
    /// </summary>
    void OnGotoRuby()
    {
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;
        GlobalBtnManager.Instance.MoveToRubyShop();
    }
    
    /// <summary>
    /// Completion handler of the bet-roll tween: stops the wheel effect, plays the result sound,
    /// starts the gem flight with the SpinBet state using both encrypted values, and shows the
    /// multiplier in the under-panel.
    /// </summary>
    public void SpinEnd()
    {
        mSpinCircleEffect.SetActive(false);
        
        SoundDefine.StopMusic();
        SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Result);
        
        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyCoinChip(GPBaseJuwelFlyEffect.JuwelMentState.SpinBet, mCoinChipRewardType, encryptSpinResultValue, encryptSpinBetResultValue);

        gamePlay_SpinUnderInfo.SetSpinBetEndInfo(encryptSpinBetResultValue.Value);
    }

    /// <summary>
    /// Completion handler of the first-roll tween. It resets the wheel to 0 degrees for the bet
    /// roll, shows the won value in the centre and swaps to the multiplier board. It then sets the
    /// multiplier to 1, so a round ended without a bet pays the base value unchanged.
    /// </summary>
    void SlotChange()
    {
        rotateSet.transform.rotation = Quaternion.Euler(Vector3.zero);
        mSpinCenterImage.spriteName = mCenterSpriteName;
        mSpinCenterImage.MakePixelPerfect();
        mSpinCenterBg.spriteName = (mCoinChipRewardType == SolreVel.SpinRewardType.CoinShower) ? "spin_center_coin_bg" : "spin_center_chip_bg";

        
        mSpinBoard.spriteName = spinPanelName[1];
        

        // A free-time one-more or an unrewarded reserved key shows price 0. During a spin event,
        // an original price of 1 keeps the normal button, and any other original price shows the
        // event button with original and sale prices. Otherwise the normal button shows the
        // reply's price.
        if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_SPIN_ONE_MORE))
        {
            AdjustRubyButton(0);
            SetActiveNormalBetButton();
        }
        else if(freeSpinReservedItemKey != null && !freeSpinReservedItemKey.rewardYn)
        {
            AdjustRubyButton(0);
            SetActiveNormalBetButton();
        }
        else if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.CoinChipSpin, GlobalService.Instance.CurrentGameId))
        {
            if (savedFirstSlotResult.orgSpinRubyPrice == 1)
            {
                AdjustRubyButton(savedFirstSlotResult.spinRubyPrice);
                SetActiveNormalBetButton();
            }
            else
            {
                AdjustSaleRubyButton(savedFirstSlotResult.orgSpinRubyPrice, savedFirstSlotResult.spinRubyPrice);
                SetActiveEventBetButton();
            }
        }
        else
        {
            AdjustRubyButton(savedFirstSlotResult.spinRubyPrice);
            SetActiveNormalBetButton();
        }

        mSpinCircleEffect.SetActive(false);

        SoundDefine.StopMusic();
        SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Result);

        //처음 저장템 기준으로 뢸렛 설정 - 배팅 안 했을 때 위해
        gamePlay_SpinUnderInfo.SetSpinEndInfo(mCoinChipRewardType, encryptSpinResultValue.Value);

        gamePlay_SpinLight.SpinChangeLightProcess();
        encryptSpinBetResultValue.Value = 1;

        mBtnSpin.collider.enabled = true;
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;

        // Marks the bet phase, which switches the gizmo table, and allows UpBetButton to raise the
        // one-more buttons.
        mIsSpinBet = true;
        mIsSlotChanged = true;
        UpBetButton();

        StartCoroutine(gamePlay_SpinLight.PlaySpinLightAni());
    }

    private void SetActiveNormalBetButton()
    {
        mNormalOneMore.SetActive(true);
        mEventOneMore.SetActive(false);
    }

    private void SetActiveEventBetButton()
    {
        mNormalOneMore.SetActive(false);
        mEventOneMore.SetActive(true);
    }

    /// <summary>
    /// Picks the discounted product id while a coin-chip spin event runs for the current game, and
    /// the regular one otherwise.
    /// </summary>
    void SetProductId(out string productId)
    {
        if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.CoinChipSpin, GlobalService.Instance.CurrentGameId))
        {
            productId = "JACKPOT_LETTER_SPIN_SECOND_DISCOUNT";
        }
        else
        {
            productId = "JACKPOT_LETTER_SPIN_SECOND";
        }
    }

    /// <summary>
    /// Writes the price on the normal group's label. The freeRuby tween is stopped first so that
    /// repeated calls do not stack; at 0 the marker is shown and pulses in a ping-pong loop after a
    /// 3 second delay.
    /// </summary>
    void AdjustRubyButton(int rubyAmount)
    {
        mSpinRubyAmount = GameUtility.FindRecursively<UILabel>(mNormalOneMore, "Label (Amount)", false);

        mSpinRubyAmount.text = rubyAmount.ToString();

        iTween.Stop(mFreeSpinObject);
        if (rubyAmount == 0)
        {
            mFreeSpinObject.SetActive(true);
            iTween.PunchScale(mFreeSpinObject, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 2.0f, "delay", 3.0f, "looptype", iTween.LoopType.pingPong));
        }
        else
        {
            mFreeSpinObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the event group's two labels: the first argument goes in Label (Amount), the second in
    /// Label (SaleAmount).
    /// </summary>
    void AdjustSaleRubyButton(int rubyAmount, int rubySaleAmount)
    {
        mSpinRubyAmount = GameUtility.FindRecursively<UILabel>(mEventOneMore, "Label (Amount)", false);
        mSpinRubySaleAmount = GameUtility.FindRecursively<UILabel>(mEventOneMore, "Label (SaleAmount)", false);

        mSpinRubyAmount.text = rubyAmount.ToString();
        mSpinRubySaleAmount.text = rubySaleAmount.ToString();
    }

    void ArriveReward()
    {
        ArriveRewardCoinChip();
    }

    //코인 칩
    void SetAccumulativeRateCoinChip()
    {
        // Builds the table from the last row down: the last index gets its own Degree, index 0 is
        // set to 0, and every other index adds its Degree to the next one. Rows 1 to 3 of 30, 40
        // and 50 degrees give [0, 120, 90, 50], so the gap between index i and i+1 is row i's
        // width.
        int dataLength = DontDestroy_Set.GetDataMap().GetDataLength("SpinRate");
        mSpinAccumulativeDegree = new float[dataLength + 1];

        //인덱스가 큰 계이지부터 내림차순으로 값 채움
        for (int i = dataLength; i >= 0; --i)
        {
            if (i == dataLength)
            {
                mSpinAccumulativeDegree[i] = DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "Degree", i);
                continue;
            }
            else if (i == 0)
            {
                mSpinAccumulativeDegree[i] = 0;
                continue;
            }
            mSpinAccumulativeDegree[i] = mSpinAccumulativeDegree[i + 1] + DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "Degree", i);
        }

        // Same construction for the bet-roll table, from SpinBetRate.
        int betDataLength = DontDestroy_Set.GetDataMap().GetDataLength("SpinBetRate");
        mSpinBetAccumulativeDegree = new float[betDataLength + 1];

        for (int i = betDataLength; i >= 0; --i)
        {
            if (i == betDataLength)
            {
                mSpinBetAccumulativeDegree[i] = DontDestroy_Set.GetDataMap().GetIntData("SpinBetRate", "Degree", i);
                continue;
            }
            else if (i == 0)
            {
                mSpinBetAccumulativeDegree[i] = 0;
                continue;
            }
            mSpinBetAccumulativeDegree[i] = mSpinBetAccumulativeDegree[i + 1] + DontDestroy_Set.GetDataMap().GetIntData("SpinBetRate", "Degree", i);
        }
    }

    //코인 칩
    void ArriveRewardCoinChip()
    {
        // Pays the base value times the multiplier, truncated to int, as coins or chips: 500 with
        // a 2.0 multiplier pays 1000, and with the bet declined (multiplier 1) it pays 500. Any
        // other reward type only logs a warning.
        switch(mCoinChipRewardType)
        {
        case SolreVel.SpinRewardType.CoinShower:
            GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SpinCoin, (int)(encryptSpinResultValue.Value * encryptSpinBetResultValue.Value), 0);
            break;

        case SolreVel.SpinRewardType.Chip :
            GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SpinChip, (int)(encryptSpinResultValue.Value * encryptSpinBetResultValue.Value), 0);
            break;

        default:
            OcDebug.LogWarning("Undefined SpinRewardType: " + mCoinChipRewardType);
            break;
        }
    }
    #endregion



    /// <summary>
    /// Common start of the first roll: blocks the spin button, stops the light loop, plays the
    /// voice and slides the button off screen.
    /// </summary>
    void StartSpin()
    {
        mBtnSpin.collider.enabled = false;
        gamePlay_SpinLight.LightRoundAniOff();
        SoundDefine.PlayVoice(SoundDefine.VoiceType.Spin);
        DownSpinButton();
    }

    /// <summary>
    /// Handler of the spin button. The gold flag and the reserved key are reset after StartSpin and
    /// before any request, so only this round's key check can set them. The key check runs while
    /// the stored preference says the reserved item is unused; otherwise the roll is requested
    /// directly.
    /// </summary>
    void StartSpinCoinChip()
    {
        StartSpin();
        mUseGoldSpin = false;
        mIsButtonUpStarted = false;
        freeSpinReservedItemKey = null;

        if (!AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_SPIN))
        {
            RequestSpinBetKeyCheck(() =>
            {
                RequestSlotMachineRun();
            });
        }
        else
        {
            RequestSlotMachineRun();
        }

    }

    /// <summary>
    /// Requests the first roll for the current game. On an error result, the network popup ends the
    /// round through AfterCoinChipBetError. On success, preferences are saved, the reply is stored
    /// for the one-more request, and the animation continues in AfterSpinCallBack, started by name.
    /// </summary>
    void RequestSlotMachineRun()
    {
        DORTERIOSlotMachineRun.Request(GlobalService.Instance.CurrentGameId, GetSpinType(), (ResSlotMachineRun res) => {
            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup(AfterCoinChipBetError, ServerStatus.Domain.NetworkProcessFailError);
                ErrorReporter.Instance.SendReport("SlotMachineRun.Request is fail", res.dozerResult.Text, LogType.Warning);
                return;
            }

            if (GameUtility.IsNull(res))
            {
                PopUpManager.ShowNetworkErrorPopup(AfterCoinChipBetError, ServerStatus.Domain.NetworkProcessFailError);
                ErrorReporter.Instance.SendReport("SlotMachineRun.Response is null", res.dozerResult.Text, LogType.Warning);
                return;
            }

            AppEnvironment.Instance.SavePlayerPerference();

            savedFirstSlotResult = res;
            StartCoroutine("AfterSpinCallBack", res.resultType);
        });
    }

    /// <summary>
    /// Shared part of declining the bet: blocks both groups' buttons, sets the multiplier to 1 and
    /// slides the groups away.
    /// </summary>
    void NoSpin()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        gamePlay_SpinLight.LightRoundAniOff();
        SetEnableButtonCollide(false);
        
        encryptSpinBetResultValue.Value = 1;
        DownBetButton();
    }

    /// <summary>
    /// Stop button handler: ends the round with the base reward, logs the state without a bet, and
    /// sends the reward request for the first roll's key; the reply is ignored.
    /// </summary>
    void NoSpinCoinChip(GameObject button)
    {
        NoSpin();

        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyCoinChip(GPBaseJuwelFlyEffect.JuwelMentState.SpinNoBet, mCoinChipRewardType, encryptSpinResultValue, encryptSpinBetResultValue);
        gamePlay_SpinUnderInfo.SetNoSpinInfo();
        gamePlay_SpinUnderInfo.SetNoSpinInfo();
        
        AddGameStateLog(savedFirstSlotResult);

        DORTERIOSlotMachineReward.Request(savedFirstSlotResult.key, (ResSlotMachineReward res) => {
        });
    }

    /// <summary>
    /// Shared start of the bet roll: blocks both groups' buttons while the roll is prepared and
    /// requested.
    /// </summary>
    void StartSpinBet()
    {
        SetEnableButtonCollide(false);
        gamePlay_SpinLight.LightRoundAniOff();
        SoundDefine.PlayVoice(SoundDefine.VoiceType.Spin);
    }

    /// <summary>
    /// OneMore button handler. A free one-more skips the ruby check. Otherwise, too little ruby
    /// shows the shortage popup, which later re-enables the buttons, and no request is sent.
    /// </summary>
    void StartSpinBetCoinChip(GameObject goButton)
    {
        StartSpinBet();

        bool isFreeSpin = GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_SPIN_ONE_MORE)
            || (freeSpinReservedItemKey != null && !freeSpinReservedItemKey.rewardYn);
        if (!isFreeSpin && !UserRubyCheck(savedFirstSlotResult.spinRubyPrice))
        {
            SetRubyShortagePopup();
            return;
        }

        RequestSlotMahcineSecondaryRun();
        DownBetButton();
    }

    /// <summary>
    /// Sends the bet roll tied to the first roll's key, slot type and result. A ruby shortage or an
    /// event failure shows the ruby popup and ends the round unmultiplied; other errors show the
    /// network popup. On success, the bet is logged and AfterSpinBetCallBack turns the wheel.
    /// </summary>
    void RequestSlotMahcineSecondaryRun()
    {
        SlotMachineType secondaryRunSpinType = GetSpinBetType();

        DORTERIOSlotMachineSecondaryRun.Request(
            savedFirstSlotResult.key,
            savedFirstSlotResult.slotType,
            savedFirstSlotResult.resultType,
            secondaryRunSpinType,
            (ResSlotMachineSecondaryRun res) => {
                if (res.dozerResult.IsInsufficientRuby() || res.dozerResult.IsEventOneMoreFail())
                {
                    GlobalBtnManager.Instance.PopupRubyNeedMore(true);
                    AfterCoinChipBetError();
                    return;
                }

                if (res.dozerResult.IsError())
                {
                    PopUpManager.ShowNetworkErrorPopup(AfterCoinChipBetError, ServerStatus.Domain.NetworkProcessFailError);

                    ErrorReporter.Instance.SendReport("SlotMachineSecondaryRun.Request is fail", res.dozerResult.Text, LogType.Warning);
                    return;
                }

                if (GameUtility.IsNull(res))
                {
                    PopUpManager.ShowNetworkErrorPopup(AfterCoinChipBetError, ServerStatus.Domain.NetworkProcessFailError);
                    ErrorReporter.Instance.SendReport("SlotMachineSecondaryRun.Response is null", res.dozerResult.Text, LogType.Warning);
                    return;
                }

                AddGameStateLog(savedFirstSlotResult, (int)res.resultType);

                StartCoroutine("AfterSpinBetCallBack", res.resultType);
            }
        );
    }

    /// <summary>
    /// Slides the spin button to local y -750 over btnMoveTime; DownSpinButtonEnd then stops the
    /// tween and hides the button.
    /// </summary>
    void DownSpinButton()
    {
        mBtnSpin.collider.enabled = false;
        iTween.MoveTo(mBtnSpin, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime, "easetype", iTween.EaseType.linear,
                "oncomplete", "DownSpinButtonEnd", "oncompletetarget", this.gameObject));
    }

    void DownSpinButtonEnd()
    {
        iTween.Stop(mBtnSpin);
        mBtnSpin.SetActive(false);
    }

    /// <summary>
    /// Raises both one-more groups from y -750 to their current position, but only after the first
    /// wheel stopped and while no rise is running. UpBetButtonEnd, called by the event group's
    /// tween, clears the flag and starts the spin music and lights.
    /// </summary>
    void UpBetButton()
    {
        if(mIsResponseArrived
            && !mIsButtonUpStarted
            && mIsSlotChanged)
        {
            mIsButtonUpStarted = true;
            iTween.MoveFrom(mNormalOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime, "easetype", iTween.EaseType.linear));
            iTween.MoveFrom(mEventOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime, "easetype", iTween.EaseType.linear, 
                "oncomplete", "UpBetButtonEnd", "oncompletetarget", this.gameObject));
        }

    }

    void UpBetButtonEnd()
    {
        mIsButtonUpStarted = false;
        SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Spin_2);
        StartCoroutine(gamePlay_SpinLight.PlaySpinLightAni());
    }

    /// <summary>
    /// Slides both groups to y -750; the event group's completion handler hides both.
    /// </summary>
    void DownBetButton()
    {
        iTween.MoveTo(mNormalOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime, "easetype", iTween.EaseType.linear ));
        iTween.MoveTo(mEventOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime, "easetype", iTween.EaseType.linear,
            "oncomplete", "DownBetButtonEnd", "oncompletetarget", this.gameObject));
    }

    void DownBetButtonEnd()
    {
        iTween.Stop(mBtnSpin);
        mNormalOneMore.SetActive(false);
        mEventOneMore.SetActive(false);
    }

    /// <summary>
    /// Checks the reserved first-spin item behind a loading screen. On error, the reply's
    /// ProcessError gets RequestSlotMachineRun as its callback instead of onComplete. On success,
    /// the item is marked used in preferences and kept. If it is not yet rewarded, the gold spin is
    /// chosen and the item claimed before onComplete; otherwise onComplete runs at once.
    /// </summary>
    void RequestSpinBetKeyCheck(System.Action onComplete)
    {
        ReqGetReservedItemKey.ItemReservationType reservedItemType = ReqGetReservedItemKey.ItemReservationType.FIRST_SPIN;
        SceneManager.Instance.SetSallyLoading(true);
        DORTERIOGetReservedItemKey.Request(reservedItemType, (ResGetReservedItemKey res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                res.ProcessError(reservedItemType, () =>
                {
                    RequestSlotMachineRun();
                });
                return;
            }

            AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);

            freeSpinReservedItemKey = res;
            mUseGoldSpin = false;

            if (!res.rewardYn)
            {
                mUseGoldSpin = true;
                DORTERIOGetReservedItem.Request(freeSpinReservedItemKey.itemKey, freeSpinReservedItemKey.itemId, freeSpinReservedItemKey.amount, (ResGetReservedItem itemRes) =>
                {
                    if (itemRes.dozerResult.IsError())
                    {
                        PopUpManager.ShowNetworkErrorPopup(AfterCoinChipBetError, ServerStatus.Domain.NetworkProcessFailError);
                        ErrorReporter.Instance.SendReport("SlotMachineSecondaryRun.Request is fail", res.dozerResult.Text, LogType.Warning);
                        return;
                    }

                    GameUtility.CallSafeDelegate(onComplete);
                });
            }
            else
            {
                GameUtility.CallSafeDelegate(onComplete);
            }
        });
    }
    
    #region Coroutine Method
    /// <summary>
    /// Turns the first roll into a wheel angle. The SpinRate row gives the base value (State) and
    /// the coin or chip type (Type), which also picks the centre sprite name.
    /// </summary>
    IEnumerator AfterSpinCallBack(SlotMachineResultType resultType)
    {
        yield return new WaitForSeconds(0);

        string resultCommonStr = "SPIN_";
        mSpinResult = SetSpinResultValue(resultType, resultCommonStr);
        encryptSpinResultValue.Value = DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "State", mSpinResult);

        mCoinChipRewardType = (SolreVel.SpinRewardType)DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "Type", mSpinResult);

        switch(mCoinChipRewardType)
        {
        case SolreVel.SpinRewardType.Chip :
            mCenterSpriteName = "spin_center_chip_" + encryptSpinResultValue.Value;
            break;
        case SolreVel.SpinRewardType.CoinShower :
            mCenterSpriteName = "spin_center_coin_" + encryptSpinResultValue.Value;
            break;
        }

        // The next row wraps to 0 at 10. Half the gap to the next boundary is subtracted so the
        // wheel lands mid-segment, plus a fixed 15 degrees: boundaries 120 and 90 give 120 - 15 +
        // 15 = 120.
        int nextSpinResult = mSpinResult + 1;
        if (nextSpinResult >= 10)
            nextSpinResult = 0;

        float rangeMax = (mSpinAccumulativeDegree[mSpinResult] - mSpinAccumulativeDegree[nextSpinResult]) / 2f;
        float resultDegree = mSpinAccumulativeDegree[mSpinResult] - rangeMax + 15;

        StartRotate(rotateSet, resultDegree, "SlotChange");

        mSpinCircleEffect.SetActive(true);
    }


    /// <summary>
    /// Turns the bet roll into a wheel angle. The ruby count is refreshed from the server in
    /// parallel, and the SpinBetRate State times 0.1 becomes the multiplier, so 20 gives 2.0.
    /// </summary>
    IEnumerator AfterSpinBetCallBack(SlotMachineResultType resultType)
    {
        yield return new WaitForSeconds(0);

        DORTERIOGetItemList.Request((ResGetItemList itemRes) => {
            if (itemRes.dozerResult.IsError()) return;

            GlobalService.Instance.Goods.SetRuby(itemRes.itemList);
        });

        string resultCommonStr = "SPIN_BET_";
        mSpinResult = SetSpinResultValue(resultType, resultCommonStr);
        encryptSpinBetResultValue.Value = DontDestroy_Set.GetDataMap().GetIntData("SpinBetRate", "State", mSpinResult) * 0.1f;

        // Same mid-segment placement as the first roll, but the next row wraps at 11 and the fixed
        // offset is 6 degrees.
        int nextSpinResult = mSpinResult + 1;
        if (nextSpinResult >= 11)
            nextSpinResult = 0;

        float rangeMax = (mSpinBetAccumulativeDegree[mSpinResult] - mSpinBetAccumulativeDegree[nextSpinResult]) / 2f;
        float resultDegree = mSpinBetAccumulativeDegree[mSpinResult] - rangeMax + 6;

        StartRotate(rotateSet, resultDegree, "SpinEnd");

        mSpinCircleEffect.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Editor gizmo: draws a short line along each boundary of the active table, turned by the
    /// board's current angle plus the same 15 or 6 degree offset used for the landing angle.
    /// </summary>
    void OnDrawGizmos()
    {
        if (mSpinAccumulativeDegree == null)
            return;

        if (null == mSpinBoard)
            return;

        Vector3 pos = mSpinBoard.gameObject.transform.position;
        float diffRolation = mSpinBoard.gameObject.transform.eulerAngles.z;

        float[] accumulativeDegree = mIsSpinBet ? mSpinBetAccumulativeDegree : mSpinAccumulativeDegree;
        float offset = mIsSpinBet ? 6f : 15f;
       
        foreach (float val in accumulativeDegree)
        {
            int degree = (int)val;
            Vector3 vDegree = Quaternion.AngleAxis(degree + diffRolation + offset, Vector3.forward) * Vector3.up;
            vDegree.Normalize();
            Gizmos.DrawLine(pos, pos + vDegree * 0.5f);
        }
    }

    /// <summary>
    /// Plays a tick each time the board has turned more than 40 degrees past the reference angle
    /// and at least 0.12 s have passed. The wheel turns toward lower z, so a reading above the
    /// reference means it wrapped past 0, and 360 is subtracted: reference 10 and reading 350
    /// become -10, a 20 degree turn.
    /// </summary>
    void onUpdateSpinSound()
    {
        float newRot = mSpinBoard.gameObject.transform.rotation.eulerAngles.z;

        if (newRot > oldSpinRotZ)
            newRot -= 360;

        float diff = Mathf.Abs(oldSpinRotZ - newRot);

        if (diff > 40 && Time.realtimeSinceStartup - spinSoundTime > 0.12f)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Turn);

            // The overshoot beyond 40 is carried into the new reference: reference 100 and reading
            // 50 give diff 50, a tick, and a new reference of 60.
            diff -= 40;
            oldSpinRotZ = mSpinBoard.gameObject.transform.rotation.eulerAngles.z + diff;
            spinSoundTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Ends a round after a failed request with the no-bet gem flight, using whatever values the
    /// encrypted fields hold at that moment.
    /// </summary>
    private void AfterCoinChipBetError()
    {
        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyCoinChip(GPBaseJuwelFlyEffect.JuwelMentState.SpinNoBet, mCoinChipRewardType, encryptSpinResultValue, encryptSpinBetResultValue);
    }

    /**
     * Slot Game State 로깅 처리
     * result: ResSlotMachineRun
     * bet: int
     **/
    void AddGameStateLog(ResSlotMachineRun result, int bet = 0)
    {
        // Logs the first roll's reward kind and its State value as spead. When bet is a nonzero
        // result-type value, it also logs the bet multiplier and the ruby price; without a bet,
        // the multiplier is 0 and the price -1.
        string resultCommonStr = "SPIN_";
        int slotResult = SetSpinResultValue(result.resultType, resultCommonStr);
        int spead = DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "State", slotResult);
        SolreVel.SpinRewardType slotReward = (SolreVel.SpinRewardType)DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "Type", slotResult);

        string beating = string.Empty;
        switch (slotReward)
        {
            case SolreVel.SpinRewardType.Chip :
                beating = "Chip";
                break;
            case SolreVel.SpinRewardType.CoinShower :
                beating = "Coin";
                break;
        }

        float beatMultiplier = 0;

        if (bet > 0)
        {
            string resultBeatCommonStr = "SPIN_BET_";
            int  slotBeatingResult = SetSpinResultValue((SlotMachineResultType)bet, resultBeatCommonStr);
            beatMultiplier = DontDestroy_Set.GetDataMap().GetIntData("SpinBetRate", "State", slotBeatingResult) * 0.1f;
            GlobalService.Instance.GameStateLog.AddNormalSpin(beating, spead, beatMultiplier, result.spinRubyPrice);
        }
        else
        {
            GlobalService.Instance.GameStateLog.AddNormalSpin(beating, spead, 0, -1);
        }
    }
}

/*
 * Runs a two-stage jackpot letter wheel: queued requests raise the camera, load a spin popup, spin
 * a wheel of letters to the letter a server returns, then offer a paid or free second spin on a
 * reduced wheel. PushSpin and TryNextSpin start a run, and the camera callbacks registered in
 * AddEvent load the popup on the way up and, at the bottom, dequeue the finished entry, unload the
 * popup and grant the collected letters. Server responses drive the steps in order:
 * RequestJackpotLetterSpin, then SlotChange when the first rotation ends, then CunsumeRuby and
 * JackpotSpinBetCallBack, then SpinEnd. mSpinOrder, jacklotLetterList, the accumulated-degree
 * arrays and mRewardLetters carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Helper components are added to this same GameObject in Awake, and button clicks arrive as Unity
/// messages by method name, so handler methods such as StartSpinJackpot must keep their exact
/// names.
/// </summary>
public class GPBaseJackpotSpinDirection : MonoBehaviour {
    /// <summary>
    /// Local start position shared by the spin button and both bet-button groups; they slide down
    /// to local y -750 when hidden and are reset here when shown again.
    /// </summary>
    readonly Vector3 mBtnSpinPos = new Vector3(0, -418, -30);
    /// <summary>
    /// World position at which the popup prefab is loaded in LoadLazy.
    /// </summary>
    readonly Vector3 spinSetPos = new Vector3(0, 5000f, 200f);
    private GPBaseSpinLight gamePlay_SpinLight;
    private GPBaseJuwelFlyEffect gamePlay_JuwelFlyEffect;
    private GPBaseCameraControl gamePlay_CameraControl;
    private GPBaseJackpotSpinUnderInfo gamePlay_SpinUnderInfo;

    /// <summary>
    /// Kept after the first spin because the second wheel and the second-spin request both read
    /// letters[0] from it to know which letter to exclude.
    /// </summary>
    private ResJackpotLetterSpin savedFirstJackpotSpinResult;
    private ResJackpotLetterSecondSpin savedSecondJackpotSpinResult;

    private UISprite mSpinBoard;
    private UILabel mSpinRubyAmount;
    private UILabel mSpinRubySaleAmount;
    private UISprite[] mJackpotLetterSprite;

    private GameObject rotateSet;
    private GameObject mSpinSet;
    private GameObject mFreeSpinObject;
    private GameObject mSpinCircleEffect;
    private GameObject mBtnSpin;
    private GameObject mBtnNoSpin;
    private GameObject mBtnSpinBet;
    private GameObject[] mJackpotLetterSet;
    private GameObject mNormalOneMore;
    private GameObject mEventOneMore;

    /// <summary>
    /// Letters granted when the camera arrives at the bottom; it is the same List object as the
    /// first spin's response letters, so the Add in JackpotSpinBetCallBack also appends to
    /// savedFirstJackpotSpinResult.letters.
    /// </summary>
    private List<JackpotLetter> mRewardLetters;
    /// <summary>
    /// Letters on the wheel currently shown, in shuffled order; the index of a letter here is its
    /// slot on the wheel and drives the result angle.
    /// </summary>
    private List<JackpotLetter> jacklotLetterList;

    /// <summary>
    /// Starts true so UpBetButton is not blocked when no reserved-key request is made; set false
    /// only while RequestJackpotSpinBetKeyCheck waits.
    /// </summary>
    private bool mIsResponseArrived = true;
    /// <summary>
    /// Stops UpBetButton from starting the rising tween twice, because both SlotChange and the
    /// key-check response call it.
    /// </summary>
    private bool mIsButtonUpStarted = false;

    /// <summary>
    /// Set only when the first rotation has finished (SlotChange), so the bet buttons cannot rise
    /// while the wheel is still turning.
    /// </summary>
    private bool mIsSlotChanged = false;
    private bool mUseGoldSpin = false;

    /// <summary>
    /// Last board angle at which a tick sound played; onUpdateSpinSound compares the live angle
    /// against it.
    /// </summary>
    private float oldSpinRotZ = 0;
    private float spinSoundTime = 0;

    private readonly EncryptInt encryptSpinResultValue = new EncryptInt();
    private readonly EncryptFloat encryptSpinBetResultValue = new EncryptFloat();

    /// <summary>
    /// Expected wheel sizes, indexed by mSpinOrder cast to int: a list from PushSpin is used only
    /// when its count matches, otherwise one is built from a string.
    /// </summary>
    private int[] mJackpotLetterCount = new int[]{15,10};
    private float mSpinRotateTime;
    private int mSpinRotateCount = 0;
    /// <summary>
    /// Result angles per slot for the first and second wheels; see SpinAccumulativeDegree for how
    /// they are filled.
    /// </summary>
    private float[] mSpinAccumulativeDegree;
    private float[] mSpinBetAccumulativeDegree;
    private readonly float btnMoveTime = 1.0f;
    private long mUniqueKey;
    private SolreVel.SpinRewardType mCoinChipRewardType;
    private SolreVel.SpinOrder mSpinOrder;
    string mPrefabPath = "Panel (JackpotSpinPopup)";

    private bool isNoBetingSelected = false;
    private ResGetReservedItemKey freeSpinReservedItemKey;
    /// <summary>
    /// Pending spin requests; the front entry is the spin in progress and is removed only in
    /// CameraArriveBottom.
    /// </summary>
    Queue<QueueInfo> queueSpin = new Queue<QueueInfo>();

    /// <summary>
    /// Component references must exist before Start and before any PushSpin, so they are created
    /// here; rotate time and turn count come from the GameInfo table and feed StartRotate.
    /// </summary>
    void Awake()
    {
        gamePlay_JuwelFlyEffect = this.gameObject.AddComponent<GPBaseJuwelFlyEffect>();
        gamePlay_SpinLight = this.gameObject.AddComponent<GPBaseSpinLight>();
        gamePlay_SpinUnderInfo = this.gameObject.AddComponent<GPBaseJackpotSpinUnderInfo>();
        gamePlay_CameraControl = this.gameObject.AddComponent<GPBaseCameraControl>();
        gamePlay_JuwelFlyEffect.cameraController = gamePlay_CameraControl;

        // The int table value is stored as seconds for the whole rotation tween.
        mSpinRotateTime = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 29);
        // Number of extra full turns the wheel makes before stopping on the result.
        mSpinRotateCount = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 30);
    }

    void Start()
    {
        gamePlay_JuwelFlyEffect.SetSpinType(SolreVel.SpinType.JackpotSpin);
    }

    /// <summary>
    /// Called once per run from SpinJuwelMoveStartOnBottom and undone in CameraArriveBottom, so
    /// handlers are not registered twice across queued spins.
    /// </summary>
    void AddEvent()
    {
        gamePlay_CameraControl.AddEventArriveTop(CameraArriveTop);
        gamePlay_CameraControl.AddEventArriveBottom(CameraArriveBottom);

        gamePlay_CameraControl.AddEventStartTop(CameraStartTop);
        gamePlay_CameraControl.AddEventStartBottom(CameraStartBottom);
    }

    void RemoveEvent()
    {
        gamePlay_CameraControl.RemoveArriveTop(CameraArriveTop);
        gamePlay_CameraControl.RemoveArriveBottom(CameraArriveBottom);

        gamePlay_CameraControl.RemoveStartTop(CameraStartTop);
        gamePlay_CameraControl.RemoveStartBottom(CameraStartBottom);
    }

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
    /// Ends a run: drops the finished queue entry, unloads the popup, spawns a coin object for each
    /// reward letter and unsubscribes the camera events; the next queued spin starts only when
    /// TryNextSpin is called.
    /// </summary>
    public void CameraArriveBottom()
    {
        if(queueSpin.Count > 0)
        {
            queueSpin.Dequeue();
        }

        SetSpinUIActive(false);
        ArriveReward();
        RemoveEvent();
    }

    /// <summary>
    /// Queues a run and starts it at once only if it is the sole entry; later entries wait for
    /// TryNextSpin. During the Q_108 tutorial the entry is queued but not started.
    /// </summary>
    public void PushSpin(long uniqueKey = -1, List<JackpotLetter> jackpotList = null)
    {
        queueSpin.Enqueue(new QueueInfo
        {
            UniqueKey = uniqueKey,
            JacklotLetterList = jackpotList
        });

        if(null != GPBaseMain.Instance.tutorialManager && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_108))
            return;

        // A count of 1 means no other run is in progress, since entries stay queued until the
        // camera returns to the bottom.
        if(queueSpin.Count == 1)
        {
            mUniqueKey = uniqueKey;
            jacklotLetterList = jackpotList;
            SpinJuwelMoveStartOnBottom();
        }
    }

    /// <summary>
    /// Peeks rather than dequeues, because CameraArriveBottom removes the entry once this run
    /// finishes; returns false when nothing is waiting.
    /// </summary>
    public bool TryNextSpin()
    {
        if(queueSpin.Count > 0)
        {
            QueueInfo audioInfo = queueSpin.Peek();
            mUniqueKey = audioInfo.UniqueKey;
            jacklotLetterList = audioInfo.JacklotLetterList;
            SpinJuwelMoveStartOnBottom();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets the result values, hooks the camera callbacks and starts the fly effect, whose camera
    /// movement then triggers CameraStartTop and the rest of the run.
    /// </summary>
    private void SpinJuwelMoveStartOnBottom()
    {
        encryptSpinResultValue.Value = 1;
        encryptSpinBetResultValue.Value = 0;

        AddEvent();

        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnBottom();
    }

    /// <summary>
    /// Instantiates the popup and prepares the first wheel; mSpinOrder must be set to First before
    /// SetJackpotLetter, which uses it to pick the letter set and expected count.
    /// </summary>
    private void LoadLazy()
    {
        mSpinSet = GPBasePopupRoot.LoadLazy(mPrefabPath, spinSetPos, Vector3.one);
        GameUtility.ApplyShaderRecursivelyToAssetBundleMaterial(mSpinSet);

        var atlas = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", "M_Atals_Spin");
        GameUtility.ApplyShaderToAssetBundleMaterial(atlas.GetComponent<UIAtlas>().spriteMaterial);

        mSpinOrder = SolreVel.SpinOrder.First;
        SetUILink();
        SetUIInfo();
        SetJackpotLetter();

        // Rebuilds the first-wheel angle table from the final list length; SetJackpotLetter has
        // already filled it the same way.
        SpinAccumulativeDegree(ref mSpinAccumulativeDegree, jacklotLetterList.Count, (360 / jacklotLetterList.Count));
    }

    /// <summary>
    /// Caches popup objects by name; a renamed prefab child makes FindRecursively miss it and later
    /// lines use the result directly.
    /// </summary>
    private void SetUILink()
    {
        mSpinBoard = GameUtility.FindRecursively<UISprite>(mSpinSet.transform, "Sprite (spin_inCircle)");
        rotateSet = GameUtility.FindRecursively(mSpinSet, "RotateSet");
        mSpinCircleEffect = GameUtility.FindRecursively(mSpinBoard.transform, "E_Spin_effect");
        mBtnSpin = GameUtility.FindRecursively(mSpinSet, "Button (Spin)");
        mNormalOneMore = GameUtility.FindRecursively(mSpinSet, "Normal Buttons");
        mEventOneMore = GameUtility.FindRecursively(mSpinSet, "Event Buttons");

        gamePlay_SpinLight.SetUILink(mSpinSet);
        gamePlay_SpinUnderInfo.SetUILink(mSpinSet);

        GameUtility.SetButtonMessage(mBtnSpin, this.gameObject, "StartSpinJackpot");

        // mBtnNoSpin and mBtnSpinBet first point to the event group so its buttons get handlers,
        // then are reassigned to the normal group below, so the fields end up referring to the
        // normal buttons.
        mBtnNoSpin = GameUtility.FindRecursively(mEventOneMore, "Button (Stop)");
        mBtnSpinBet = GameUtility.FindRecursively(mEventOneMore, "Button (OneMore)");

        GameUtility.SetButtonMessageOptional(mBtnNoSpin, this.gameObject, "NoSpinJackpot");
        GameUtility.SetButtonMessageOptional(mBtnSpinBet, this.gameObject, "StartSpinBetJackpot");

        mBtnNoSpin = GameUtility.FindRecursively(mNormalOneMore, "Button (Stop)");
        mBtnSpinBet = GameUtility.FindRecursively(mNormalOneMore, "Button (OneMore)");
        mFreeSpinObject = GameUtility.FindRecursively(mBtnSpinBet, "freeRuby");
        mFreeSpinObject.SetActive(false);

        GameUtility.SetButtonMessageOptional(mBtnNoSpin, this.gameObject, "NoSpinJackpot");
        GameUtility.SetButtonMessageOptional(mBtnSpinBet, this.gameObject, "StartSpinBetJackpot");

         // Two letter sets, one per spin order; AdjustJackpotLetterSet shows only the one for
         // mSpinOrder.
         mJackpotLetterSet = new GameObject[2];
         mJackpotLetterSet[0] = GameUtility.FindRecursively(mSpinSet.transform, "letterSet0");
         mJackpotLetterSet[1] = GameUtility.FindRecursively(mSpinSet.transform, "letterSet1");
    }

    /// <summary>
    /// Looks up both button groups on every call, so the buttons of whichever group is visible get
    /// toggled.
    /// </summary>
    private void SetEnableButtonCollide(bool enable)
    {
        GameObject mEventStop = GameUtility.FindRecursively(mEventOneMore, "Button (Stop)");
        GameObject mEventBet =  GameUtility.FindRecursively(mEventOneMore, "Button (OneMore)");
        mEventStop.collider.enabled = enable;
        mEventBet.collider.enabled = enable;

        GameObject mNormalStop =  GameUtility.FindRecursively(mNormalOneMore, "Button (Stop)");
        GameObject mNormalBet =  GameUtility.FindRecursively(mNormalOneMore, "Button (OneMore)");
        mNormalStop.collider.enabled = enable;
        mNormalBet.collider.enabled = enable;
    }

    /// <summary>
    /// Returns the popup to its pre-spin state: first-wheel board sprite, enabled colliders,
    /// buttons at their start position, bet groups hidden and only the spin button shown.
    /// </summary>
    private void SetUIInfo()
    {
        gamePlay_SpinUnderInfo.SetUIInfo();
        
        GameUtility.SetSpriteProperty(mSpinBoard, "jackpotspin_circle1");
        mBtnSpin.collider.enabled = true;
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;

        mBtnSpin.transform.localPosition = mBtnSpinPos;
        mNormalOneMore.transform.localPosition = mBtnSpinPos;
        mEventOneMore.transform.localPosition = mBtnSpinPos;

        mNormalOneMore.SetActive(false);
        mEventOneMore.SetActive(false);
        // Switching the set off and back on makes Unity run OnDisable and OnEnable on its active
        // components.
        mSpinSet.SetActive(false);
        mSpinCircleEffect.SetActive(false);
        mBtnSpin.SetActive(true);
        mSpinSet.SetActive(true);
    }

    /// <summary>
    /// A price of 0 always passes, because the ruby count is compared with less-than.
    /// </summary>
    private bool UserRubyCheck(int rubyPrice)
    {
        if (GlobalService.Instance.Goods.GetAllRuby() < rubyPrice)
            return false;

        return true;
    }

    /// <summary>
    /// Both popup callbacks re-enable the bet buttons that StartSpinBet disabled, so the player can
    /// act again whether they go to the shop or close the popup.
    /// </summary>
    private void SetRubyShortagePopup()
    {
        var strText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
        var popupObject = PopUpManager.SetPopUpOn(strText);
        popupObject.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode();
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() =>
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
            GlobalBtnManager.Instance.MoveToRubyShop();
            SetEnableButtonCollide(true);
            return;
        });
        popupObject.GetComponent<PopUp_Text_OK>().SetExitEventFunctoion(() =>
        {
            SetEnableButtonCollide(true);
            return;
        });
    }

    /// <summary>
    /// Drops cached references before the popup is unloaded; IsShowSpin reports false once mSpinSet
    /// is null.
    /// </summary>
    private void UnloadLazy()
    {
        ArrangeUILink();
        GPBasePopupRoot.UnloadLazy(mSpinSet);
        mSpinSet = null;
    }

    private void ArrangeUILink()
    {
        mSpinBoard = null;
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
            LoadLazy();
        else
            UnloadLazy();
    }

    public bool IsShowSpin()
    {
        return (null != mSpinSet) ? true : false;
    }

    /// <summary>
    /// Takes the enum's name, cuts off the prefix and parses the rest as an int: a name such as
    /// SPIN_3 with prefix SPIN_ gives 3.
    /// </summary>
    private int SetSpinResultValue(SlotMachineResultType resultType, string resultCommonStr)
    {
        int tempInt = -1;
        // On a failed parse TryParse sets tempInt to 0, so 0 is returned, not the initial -1, and
        // only an error is logged.
        if (!int.TryParse(resultType.ToString().Substring(resultCommonStr.Length), out tempInt))
            OcDebug.LogError("int.TryParse error");

        return tempInt;
    }

    /// <summary>
    /// Rotates to an absolute negative z angle, so the wheel turns clockwise mSpinRotateCount full
    /// turns plus resultDegree; the named method runs on completion and onUpdateSpinSound runs each
    /// frame.
    /// </summary>
    private void StartRotate(GameObject rotateObject, float resultDegree, string rotateCompFunc)
    {
        // Seeds the tick-sound tracking with the angle at the start of the rotation.
        oldSpinRotZ = rotateObject.gameObject.transform.rotation.eulerAngles.z;
        iTween.RotateTo(rotateObject.gameObject, iTween.Hash("z", -(360 * mSpinRotateCount + resultDegree), "time", mSpinRotateTime,
            "easetype", iTween.EaseType.easeOutCubic, "oncomplete", rotateCompFunc, "oncompletetarget", this.gameObject, "onupdatetarget", this.gameObject, "onupdate", "onUpdateSpinSound"));
    }

    private void OnGotoRuby()
    {
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;
        GlobalBtnManager.Instance.MoveToRubyShop();
    }

    /// <summary>
    /// Rotation-complete handler of the second spin: plays the result sound, sends all reward
    /// letters (both spins) up with the SpinBet state and shows the won letter.
    /// </summary>
    public void SpinEnd()
    {
        mSpinCircleEffect.SetActive(false);

        SoundDefine.StopMusic();
        SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Result, 1.0f);

        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyJackpot(GPBaseJuwelFlyEffect.JuwelMentState.SpinBet, mCoinChipRewardType, mRewardLetters);
        gamePlay_SpinUnderInfo.SetSpinBetEndInfo(savedSecondJackpotSpinResult.letters[0].letterId);
    }

    /// <summary>
    /// Rotation-complete handler of the first spin: switches to the second wheel, prices the
    /// one-more button and raises the bet buttons.
    /// </summary>
    private void SlotChange()
    {
        GameUtility.SetSpriteProperty(mSpinBoard, "jackpotspin_circle2");
        // Must be set before SetJackpotLetter below, which uses it to pick letterSet1 and the
        // expected count of 10.
        mSpinOrder = SolreVel.SpinOrder.Second;
        // The second spin rotates from zero, so the angle table lines up with the rebuilt letter
        // positions.
        rotateSet.transform.rotation = Quaternion.Euler(Vector3.zero);
        mCoinChipRewardType = SolreVel.SpinRewardType.JackpotLetter;

        // Price order: free-time window, then an unused reserved key, then the event sale price,
        // then the normal table price; a price of 0 shows the free badge that StartSpinBetJackpot
        // later reads.
        int spinPrice = DataMap.GetInstance().GetIntData("GameInfo", "Value", 49);
        if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_JACKPOT_SPIN_ONE_MORE))
        {
            AdjustRubyButton(0);
            SetActiveNormalBetButton();
        }
        else if (freeSpinReservedItemKey != null && !freeSpinReservedItemKey.rewardYn)
        {
            AdjustRubyButton(0);
            SetActiveNormalBetButton();
        }
        else if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
        {
            int salePrice = GlobalService.Instance.SaleBonusMgr.GetJackpotSpinSalePrice(GlobalService.Instance.CurrentGameId);
            AdjustSaleRubyButton(spinPrice, salePrice);
            SetActiveEventBetButton();
        }
        else
        {
            AdjustRubyButton(spinPrice);
            SetActiveNormalBetButton();
        }
        
        // Clearing the list forces CreateJackPotLetterList to build the second wheel without the
        // letter won in the first spin.
        jacklotLetterList = null;
        SetJackpotLetter();
        mSpinCircleEffect.SetActive(false);

        SoundDefine.StopMusic();
        SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Result, 1.0f);

        gamePlay_SpinUnderInfo.SetSpinEndInfo(mCoinChipRewardType, encryptSpinResultValue.Value);

        gamePlay_SpinLight.SpinChangeLightProcess();

        encryptSpinBetResultValue.Value = 1.0f;

        mBtnSpin.collider.enabled = true;
        mBtnNoSpin.collider.enabled = true;
        mBtnSpinBet.collider.enabled = true;

        // Raises the buttons only if the reserved-key response has also arrived; otherwise that
        // response's callback raises them.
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
    /// The discounted product id is sent while the jackpot spin event runs; CunsumeRuby passes it
    /// to the second-spin request.
    /// </summary>
    private void SetProductId(out string productId)
    {
        if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
            productId = "JACKPOT_LETTER_SPIN_SECOND_DISCOUNT";
        else
            productId = "JACKPOT_LETTER_SPIN_SECOND";
    }

    /// <summary>
    /// A price of 0 turns on the free badge with a looping pulse after a 3 s delay; any earlier
    /// tween on the badge is stopped first so pulses do not stack.
    /// </summary>
    private void AdjustRubyButton(int rubyAmount)
    {
        mSpinRubyAmount = GameUtility.FindRecursively<UILabel>(mNormalOneMore, "Label (Amount)");
        mSpinRubyAmount.text = rubyAmount.ToString();
        iTween.Stop(mFreeSpinObject);
        if (rubyAmount == 0)
        {
            mFreeSpinObject.SetActive(true);
            iTween.PunchScale(mFreeSpinObject, iTween.Hash(
             "x", 0.2f,
             "y", 0.2f,
             "time", 2f,
             "delay", 3f,
             "looptype", iTween.LoopType.pingPong));
        }
        else
        {
            mFreeSpinObject.SetActive(false);
        }
    }

    /// <summary>
    /// Event group shows both the regular price and the sale price.
    /// </summary>
    private void AdjustSaleRubyButton(int rubyAmount, int rubySaleAmount)
    {
        mSpinRubyAmount = GameUtility.FindRecursively<UILabel>(mEventOneMore, "Label (Amount)");
        mSpinRubySaleAmount = GameUtility.FindRecursively<UILabel>(mEventOneMore, "Label (SaleAmount)");

        mSpinRubyAmount.text = rubyAmount.ToString();
        mSpinRubySaleAmount.text = rubySaleAmount.ToString();
    }

    private void ArriveReward()
    {
        ArriveRewardJackpot(mRewardLetters);
    }

    private void SetAccumulativeRateJackpot()
    {
        float roomCount = 360 / jacklotLetterList.Count;
        float roomBetCount = 360 / jacklotLetterList.Count;
        SpinAccumulativeDegree(ref mSpinAccumulativeDegree, jacklotLetterList.Count, roomCount);
        SpinAccumulativeDegree(ref mSpinBetAccumulativeDegree, jacklotLetterList.Count, roomBetCount);
    }

    /// <summary>
    /// Fills spinAccumulativeRate with roomCount + 1 entries, from the end downward: the last is
    /// dgree, each earlier one adds dgree, and entry 0 is 0. For 10 slots of 36 degrees: [10]=36,
    /// [9]=72, down to [1]=360. Slot r then uses entry r+1, which equals (10 - r) * 36; for r = 3
    /// that is 252, and turning letter 3 (placed at -108) by -252 brings it to -360, the top.
    /// </summary>
    private void SpinAccumulativeDegree(ref float[] spinAccumulativeRate, int roomCount, float dgree)
    {
        spinAccumulativeRate = new float[roomCount + 1];
        for (int index = roomCount; index >= 0; --index)
        {
            if(index == roomCount)
            {
                spinAccumulativeRate[index] = dgree;
            }
            else if(index == 0)
            {
                spinAccumulativeRate[index] = 0;
            }
            else
            {
                spinAccumulativeRate[index] = spinAccumulativeRate[index + 1] + dgree;
            }
        }
    }

    /// <summary>
    /// Picks the visible letter set, keeps the given list only if its size matches the wheel,
    /// shuffles it, rebuilds both angle tables and lays the letters out around the board.
    /// </summary>
    private void SetJackpotLetter()
    {
        AdjustJackpotLetterSet();
        if (!JackpotLetterListSafeCheck(jacklotLetterList))
            CreateJackPotLetterList(ref jacklotLetterList);
        SuffleList(ref jacklotLetterList);
        // Integer division: 360 / 10 = 36 and 360 / 15 = 24, matching the float interval used for
        // placement below.
        SpinAccumulativeDegree(ref mSpinAccumulativeDegree, jacklotLetterList.Count, 360 / jacklotLetterList.Count);
        SpinAccumulativeDegree(ref mSpinBetAccumulativeDegree, jacklotLetterList.Count, 360 / jacklotLetterList.Count);

        UISprite[] jackpotSprites = new UISprite[jacklotLetterList.Count];
        // Hides every child first so sprites from a longer previous list do not stay visible.
        for (int i = 0; i < mJackpotLetterSet[(int)mSpinOrder].transform.childCount; ++i)
            mJackpotLetterSet[(int)mSpinOrder].transform.GetChild(i).gameObject.SetActive(false);

        float anlgeInterval = 360.0f / jacklotLetterList.Count;
        float z, x, y;
        float radius = 135.0f;
			
        for (int i = 0; i < jacklotLetterList.Count; ++i)
        {
            string letterSprite = "Sprite (jackpotspin_type)_" + i.ToString();
            jackpotSprites[i] = GameUtility.FindRecursively<UISprite>(mJackpotLetterSet[(int)mSpinOrder].transform, letterSprite);
            // Each sprite is looked up by index-suffixed name, so the set must hold a child for
            // each index up to Count - 1.
            jackpotSprites[i].spriteName = string.Format("jackpotspin_type_{0}", GameUtility.ConvertJackpotLetter((SolreVel.JackpotAlphabetType)jacklotLetterList[i].letterId).ToUpper());
                
            jackpotSprites[i].MakePixelPerfect();
            jackpotSprites[i].gameObject.SetActive (true);
            // z좌표 계산
            z = -(anlgeInterval * i);
            jackpotSprites[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
            // Converts back to a positive radian angle; sine for x and cosine for y place slot 0
            // at the top (0, 135) and go clockwise, e.g. with 10 letters slot 1 sits near (79.4,
            // 109.2).
            double tempRotate = System.Math.PI * -z / 180f;
            x = radius * (float)(System.Math.Sin(tempRotate));
            y = radius * (float)(System.Math.Cos(tempRotate));
            jackpotSprites[i].transform.localPosition = new Vector3(x, y, 0);
        }
    }

    /// <summary>
    /// Exactly one of the two letter sets stays active, the one indexed by mSpinOrder.
    /// </summary>
    private void AdjustJackpotLetterSet()
    {
        for(int i = 0; i < 2; i++)
        {
            mJackpotLetterSet[i].SetActive(false);
        }
        mJackpotLetterSet[(int)mSpinOrder].SetActive(true);
    }

    /// <summary>
    /// Moves random elements into a new list until the source is empty, so the list passed in is
    /// emptied and the ref is replaced with the shuffled one.
    /// </summary>
    private void SuffleList(ref List<JackpotLetter> letterList)
    {
        List<JackpotLetter> tempList = new List<JackpotLetter>();
        System.Random rnd = new System.Random();

        while (letterList.Count > 0)
        {
            int randomNum = rnd.Next(letterList.Count);
            tempList.Add(letterList[randomNum]);
            letterList.RemoveAt(randomNum);
        }
        letterList = tempList;
    }

    /// <summary>
    /// A null list or a count different from the expected size for the current spin order fails,
    /// causing a rebuilt list.
    /// </summary>
    private bool JackpotLetterListSafeCheck(List<JackpotLetter> jacklotLetterList)
    {
        if (null == jacklotLetterList)
            return false;

        if (mJackpotLetterCount[(int)mSpinOrder] != jacklotLetterList.Count)
            return false;

        return true;
    }

    /// <summary>
    /// Builds one letter per character of the string with itemKey 0; for the second spin the first
    /// spin's letter is removed once, leaving 10 of the 11 characters.
    /// </summary>
    private void CreateJackPotLetterList(ref List<JackpotLetter> jackpotLetters)
    {
        var jackpotString = "";
        if (mSpinOrder == SolreVel.SpinOrder.First)
        {
            jackpotString = "LINEJACKPOT";
        }
        else
        {
            jackpotString = "LINEJACKPOT";
            string removeString = GameUtility.ConvertJackpotLetter(savedFirstJackpotSpinResult.letters[0].letterId).ToUpper();
            int removeIndex = jackpotString.IndexOf(removeString);
            jackpotString = jackpotString.Remove(removeIndex, 1);
        }

        jackpotLetters = new List<JackpotLetter>();
        for (int i = 0; i < jackpotString.Length; i++)
        {
            JackpotLetter letter = new JackpotLetter();
            letter.itemKey = 0;
            letter.letterId = GameUtility.ConvertJackpotNumber(jackpotString[i]);
            jackpotLetters.Add(letter);
        }
    }

    /// <summary>
    /// If the reserved item is already marked used, the price is shown at once; otherwise a key is
    /// requested, and a successful key later makes SlotChange offer a free second spin.
    /// </summary>
    private void SetSpinBetRubyJackpot()
    {
        ReqGetReservedItemKey.ItemReservationType jackpotSpinType = ReqGetReservedItemKey.ItemReservationType.JACKPOT_LETTER_SPIN;
        if (AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(jackpotSpinType))
        {
            int spinPrice = DataMap.GetInstance().GetIntData("GameInfo", "Value", 49);
            if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
            {
                int salePrice = GlobalService.Instance.SaleBonusMgr.GetJackpotSpinSalePrice(GlobalService.Instance.CurrentGameId);
                AdjustSaleRubyButton(spinPrice, salePrice);
            }
            else
                AdjustRubyButton(spinPrice);
        }
        else
        {
            RequestJackpotSpinBetKeyCheck(jackpotSpinType);
        }
    }

    /// <summary>
    /// Each letter becomes a coin object carrying its item key and id, and a drop is logged with
    /// the JackpotSpin source.
    /// </summary>
    private void ArriveRewardJackpot(List<JackpotLetter> jackpotLetterList) // 알파벳 보상.
    {
        if (null == jackpotLetterList) return;
        foreach (var jackpotLetter in jackpotLetterList)
        {
            var coinObject = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_JackpotLetter).GetComponent<CoinJackpotLetter>();
            coinObject.SetLetter(jackpotLetter.itemKey, jackpotLetter.letterId);
            GlobalService.Instance.GameStateLog.AddGameStateDropJackpotLetter((SolreVel.JackpotAlphabetType) jackpotLetter.letterId, "JackpotSpin");
        }
    }

    /// <summary>
    /// Refreshes the ruby count from the server list only on success.
    /// </summary>
    private void GetItemListCallBack(ResGetItemList res)
    {
        if (!res.dozerResult.IsError())
            GlobalService.Instance.Goods.SetRuby(res.itemList);
    }

    void StartSpin()
    {
        mBtnSpin.collider.enabled = false;
        gamePlay_SpinLight.LightRoundAniOff();
        SoundDefine.PlayVoice(SoundDefine.VoiceType.Spin);
        DownSpinButton();
    }

    /// <summary>
    /// Clears state left by a previous run before asking the server for the first result.
    /// </summary>
    private void StartSpinJackpot()
    {
        freeSpinReservedItemKey = null;
        mRewardLetters = null;
        mIsButtonUpStarted = false;
        StartSpin();
        RequestJackpotLetterSpin();
    }

    /// <summary>
    /// On error or a null response a network popup is shown whose callback sends mRewardLetters up
    /// with the no-bet state. On success the result is stored, the rotation is scheduled, and
    /// pricing for the second spin is set up while the wheel turns.
    /// </summary>
    private void RequestJackpotLetterSpin()
    {
        DORTERIOJackpotLetterSpin.Request(mUniqueKey, (int)GlobalService.Instance.CurrentGameId, (res) =>
        {
            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup(AfterJackpotBetError, ServerStatus.Domain.NetworkProcessFailError);
                ErrorReporter.Instance.SendReport("JackpotLetterSpin.Request is fail", res.dozerResult.Text, LogType.Warning);
            }
            else if (GameUtility.IsNull(res))
            {
                PopUpManager.ShowNetworkErrorPopup(AfterJackpotBetError, ServerStatus.Domain.NetworkProcessFailError);
                ErrorReporter.Instance.SendReport("JackpotLetterSpin.Response is null", res.dozerResult.Text, LogType.Warning);
            }
            else
            {
                savedFirstJackpotSpinResult = res;
                mRewardLetters = savedFirstJackpotSpinResult.letters;
                StartCoroutine(AfterJackpotSpinCallBack(res.letters));
                SetSpinBetRubyJackpot();
            }
        });
    }

    /// <summary>
    /// Disables all bet buttons before they slide down so the choice cannot be made twice.
    /// </summary>
    void NoSpin()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
        gamePlay_SpinLight.LightRoundAniOff();
        SetEnableButtonCollide(false);
        encryptSpinBetResultValue.Value = 1.0f;
        DownBetButton();
    }

    /// <summary>
    /// Declines the second spin: only the first spin's letters are sent up.
    /// </summary>
    private void NoSpinJackpot()
    {
        NoSpin();
        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyJackpot(GPBaseJuwelFlyEffect.JuwelMentState.SpinNoBet, mCoinChipRewardType, mRewardLetters);
        gamePlay_SpinUnderInfo.SetNoSpinInfo();
    }

    void StartSpinBet()
    {
        SetEnableButtonCollide(false);
        gamePlay_SpinLight.LightRoundAniOff();
        SoundDefine.PlayVoice(SoundDefine.VoiceType.Spin);
    }

    /// <summary>
    /// Same price order as SlotChange, except that the free-badge state replaces the reserved-key
    /// check; if rubies suffice, the request is sent and the buttons slide away without waiting for
    /// the response.
    /// </summary>
    public void StartSpinBetJackpot()
    {
        StartSpinBet();
        int spinPrice = 0;

        if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_JACKPOT_SPIN_ONE_MORE))
        {
            spinPrice = 0;
        }
        else if (mFreeSpinObject.activeSelf)
        {
            spinPrice = 0;
        }
        else if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
        {
            spinPrice = GlobalService.Instance.SaleBonusMgr.GetJackpotSpinSalePrice(GlobalService.Instance.CurrentGameId);
        }
        else
        {
            spinPrice = DataMap.GetInstance().GetIntData("GameInfo", "Value", 49);
        }

        if (!UserRubyCheck(spinPrice))
        {
            SetRubyShortagePopup();
        }
        else
        {
            CunsumeRuby();
            DownBetButton();
        }
    }

    /// <summary>
    /// Disables the collider first so the button cannot be pressed again while it moves.
    /// </summary>
    void DownSpinButton()
    {
        mBtnSpin.collider.enabled = false;
        iTween.MoveTo(mBtnSpin, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime,
            "easetype", iTween.EaseType.linear, "oncomplete", "DownSpinButtonEnd", "oncompletetarget", this.gameObject));
    }

    void DownSpinButtonEnd()
    {
        iTween.Stop(mBtnSpin);
        mBtnSpin.SetActive(false);
    }

    /// <summary>
    /// Runs only when three conditions hold together: no pending key response, no rise already
    /// running, and the first rotation done. It slides both groups up from y -750; only the event
    /// group's tween has a completion callback.
    /// </summary>
    void UpBetButton()
    {
        if (mIsResponseArrived && !mIsButtonUpStarted && mIsSlotChanged)
        {
            mIsButtonUpStarted = true;
            iTween.MoveFrom(mNormalOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime,
                "easetype", iTween.EaseType.linear));
            iTween.MoveFrom(mEventOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime,
                "easetype", iTween.EaseType.linear, "oncomplete", "UpBetButtonEnd", "oncompletetarget", this.gameObject));
        }
    }

    /// <summary>
    /// Clears the guard and starts the second-spin music and lights once the buttons are up.
    /// </summary>
    void UpBetButtonEnd()
    {
        mIsButtonUpStarted = false;
        SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Spin_2);
        StartCoroutine(gamePlay_SpinLight.PlaySpinLightAni());
    }

    /// <summary>
    /// Only the event group's tween reports completion, which then hides both groups.
    /// </summary>
    void DownBetButton()
    {
        iTween.MoveTo(mNormalOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(mEventOneMore, iTween.Hash("y", -750, "islocal", true, "time", btnMoveTime,
            "easetype", iTween.EaseType.linear, "oncomplete", "DownBetButtonEnd", "oncompletetarget", this.gameObject));
    }

    void DownBetButtonEnd()
    {
        iTween.Stop(mBtnSpin);
        mNormalOneMore.SetActive(false);
        mEventOneMore.SetActive(false);
    }

    /// <summary>
    /// Sends the first spin's letter with the product id so the server can draw the second letter
    /// from the reduced set.
    /// </summary>
    void CunsumeRuby()
    {
        string productId;
        SetProductId(out productId);
        DORTERIOJackpotLetterSecondSpin.Request(productId,
                                           (int)GlobalService.Instance.CurrentGameId,
                                           savedFirstJackpotSpinResult.letters[0].letterId,
                                           ReqGetReservedItemKey.ItemReservationType.JACKPOT_LETTER_SPIN,
                                           JackpotSpinBetCallBack
                                           );
    }

    /// <summary>
    /// Shows a loading overlay and blocks UpBetButton until the response; on error the callback
    /// from ProcessError shows the paid price, and on success the key is stored and marked used in
    /// player prefs.
    /// </summary>
    void RequestJackpotSpinBetKeyCheck(ReqGetReservedItemKey.ItemReservationType reservedItemType)
    {
        SceneManager.Instance.SetSallyLoading(true, false);
        mIsResponseArrived = false;

        DORTERIOGetReservedItemKey.Request(reservedItemType, (res) =>
        {
            SceneManager.Instance.SetSallyLoading(false, false);
            mIsResponseArrived = true;
            UpBetButton();

            if (res.dozerResult.IsError())
            {
                res.ProcessError(reservedItemType, () =>
                {
                    int price = DataMap.GetInstance().GetIntData("GameInfo", "Value", 49);
                    if (GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
                    {
                        int salePrice = GlobalService.Instance.SaleBonusMgr.GetJackpotSpinSalePrice(GlobalService.Instance.CurrentGameId);
                        AdjustSaleRubyButton(price, salePrice);
                    }
                    else
                        AdjustRubyButton(price);
                });
            }
            else
            {
                AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);
                freeSpinReservedItemKey = res;
            }
        });
    }

    /// <summary>
    /// On success the second letter is added to the rewards and the wheel spins to it; any other
    /// error shows the network popup, whose callback ends the run with the first letter only.
    /// </summary>
    void JackpotSpinBetCallBack(ResJackpotLetterSecondSpin res)
    {
        // Both a ruby shortage and a failed event second spin show the buy-more-ruby popup and
        // bring the bet buttons back, so the player can stop or try again.
        if (res.dozerResult.IsInsufficientRuby() || res.dozerResult.IsEventOneMoreFail())
        {
            // The buttons were already sliding down in StartSpinBetJackpot, so the tweens are
            // stopped and positions reset before showing the right group again.
            iTween.Stop(mNormalOneMore);
            iTween.Stop(mEventOneMore);
            mNormalOneMore.transform.localPosition = mBtnSpinPos;
            mEventOneMore.transform.localPosition = mBtnSpinPos;
            if (!GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_JACKPOT_SPIN_ONE_MORE) && !mFreeSpinObject.activeSelf
                && GlobalService.Instance.SaleBonusMgr.IsSpinEvent(SolreVel.SpinType.JackpotSpin, GlobalService.Instance.CurrentGameId))
                SetActiveEventBetButton();
            else
                SetActiveNormalBetButton();
            SetEnableButtonCollide(true);
            GlobalBtnManager.Instance.PopupRubyNeedMore();
        }
        else if (res.dozerResult.IsError())
        {
            PopUpManager.ShowNetworkErrorPopup(AfterJackpotBetError, ServerStatus.Domain.NetworkProcessFailError);
        }
        else
        {
            savedSecondJackpotSpinResult = res;
            mRewardLetters.Add(savedSecondJackpotSpinResult.letters[0]);
            StartCoroutine(AfterJackpotSpinBetCallBack(res.letters));
        }
    }

    /// <summary>
    /// Finds the slot of the returned letter in the shuffled list and spins to it; if the letter is
    /// not found, FindIndex gives -1, entry 0 is 0 and the wheel makes only full turns.
    /// </summary>
    private IEnumerator AfterJackpotSpinCallBack(List<JackpotLetter> letters)
    {
        // Defers the rest by at least one frame.
        yield return new WaitForSeconds(0f);

        encryptSpinResultValue.Value = letters[0].letterId;

        int resultRoomNum = jacklotLetterList.FindIndex(obj => obj.letterId == encryptSpinResultValue.Value);
        float resultDegree = mSpinAccumulativeDegree[resultRoomNum + 1];

        // Cleared so UpBetButton cannot raise the bet buttons until SlotChange runs at the end of
        // this rotation.
        mIsSlotChanged = false;
        StartRotate(rotateSet, resultDegree, "SlotChange");
        mSpinCircleEffect.SetActive(true);
    }

    /// <summary>
    /// Saves game state and then refreshes rubies from the server, while the wheel spins to the
    /// second letter using the second-wheel angle table.
    /// </summary>
    private IEnumerator AfterJackpotSpinBetCallBack(List<JackpotLetter> letters)
    {
        yield return new WaitForSeconds(0f);

        GameSave.Instance.Save((saveState, saveRes) =>
        {
            DORTERIOGetItemList.Request(res => GetItemListCallBack(res));
        }
        );

        encryptSpinResultValue.Value = letters[0].letterId;

        int resultRoomNum = jacklotLetterList.FindIndex(obj => obj.letterId == encryptSpinResultValue.Value);
        float resultDegree = mSpinBetAccumulativeDegree[resultRoomNum + 1];

        StartRotate(rotateSet, resultDegree, "SpinEnd");
        mSpinCircleEffect.SetActive(true);
    }

    /// <summary>
    /// Editor-only aid: draws a short line from the board centre along each slot boundary, offset
    /// half a slot from the letter centres.
    /// </summary>
    void OnDrawGizmos()
    {
        if (GameUtility.IsNull(jacklotLetterList) || GameUtility.IsNull(mSpinBoard))
            return;

        var iconPosition = mSpinBoard.gameObject.transform.position;
        float anlgeInterval = 360.0f / jacklotLetterList.Count;
        for (int i = 0; i < jacklotLetterList.Count; ++i)
        {
            float rotateAngle = -(anlgeInterval * i - anlgeInterval / 2.0f);
            Vector3 pos = Quaternion.AngleAxis(rotateAngle, Vector3.forward) * Vector3.up;
            pos.Normalize();
            Gizmos.DrawLine(iconPosition, iconPosition + pos * 0.5f);
        }
    }

    /// <summary>
    /// Plays a tick about every 40 degrees of clockwise travel. Angles read from eulerAngles lie in
    /// 0 to 360, so a jump from 5 to 355 is treated as -5, a travel of 10. At most one tick plays
    /// per 0.12 s of real time.
    /// </summary>
    private void onUpdateSpinSound()
    {
        float rotZ = mSpinBoard.gameObject.transform.rotation.eulerAngles.z;
        if(rotZ > oldSpinRotZ)
            rotZ -= 360;
        float temp = Mathf.Abs(oldSpinRotZ - rotZ);

        if (temp > 40 && Time.realtimeSinceStartup - spinSoundTime > 0.12f)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_Spin_Turn);
            temp = temp - 40.0f;
            // Carries the excess over 40 degrees into the next interval: with a previous angle of
            // 100 and a current angle of 50, the travel is 50, a tick plays and the reference
            // becomes 60.
            oldSpinRotZ = mSpinBoard.gameObject.transform.rotation.eulerAngles.z + temp;
            spinSoundTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Ends the run after a failed request: whatever letters are in mRewardLetters are sent up as
    /// if the second spin were declined.
    /// </summary>
    private void AfterJackpotBetError()
    {
        gamePlay_JuwelFlyEffect.SpinJuwelMoveStartOnSkyJackpot(GPBaseJuwelFlyEffect.JuwelMentState.SpinNoBet, mCoinChipRewardType, mRewardLetters);
    }

    /// <summary>
    /// Reads rate and reward type for a slot result from the SpinRate table and logs a normal spin;
    /// with a positive bet it also reads the SpinBetRate state scaled by 0.1 and the spin's ruby
    /// price.
    /// </summary>
    private void AddGameStateLog(ResSlotMachineRun result, int bet = 0)
    {
        string commonStr = "SPIN_";
        var spinValue = SetSpinResultValue(result.resultType, commonStr);

        int rate = DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "State", spinValue);
        SolreVel.SpinRewardType type = (SolreVel.SpinRewardType)DontDestroy_Set.GetDataMap().GetIntData("SpinRate", "Type", spinValue);

        string typeStr = string.Empty;
        switch (type)
        {
            case SolreVel.SpinRewardType.Chip:
                typeStr = "Chip";
                break;
            case SolreVel.SpinRewardType.CoinShower:
                typeStr = "Coin";
                break;
            default:
                break;
        }

        float rate2 = 0;
        if (bet > 0)
        {
            string commonStr2 = "SPIN_BET_";
            var spinValue2 = SetSpinResultValue((SlotMachineResultType)bet, commonStr2);
            rate2 = DontDestroy_Set.GetDataMap().GetIntData("SpinBetRate", "State", spinValue2) * 0.1f;

            GlobalService.Instance.GameStateLog.AddNormalSpin(typeStr, rate, rate2, result.spinRubyPrice);
        }
        else
        {
            GlobalService.Instance.GameStateLog.AddNormalSpin(typeStr, rate, 0, -1);
        }
    }

    /// <summary>
    /// Parameters of one queued run, kept until TryNextSpin starts it.
    /// </summary>
    private struct QueueInfo
    {
        public long UniqueKey;
        public List<JackpotLetter> JacklotLetterList;
    }

}

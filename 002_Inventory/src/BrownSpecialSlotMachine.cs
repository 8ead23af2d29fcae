/*
 * Runs the Brown special stage's slot machine: a spin is started by spending a gauge point, or
 * directly when a point arrives while idle. Each spin asks the server for a result, shows it on
 * the reels, then pays it out on the plate. Control passes StartSpin → server callback →
 * ProcessSlotMachineRun → PlayReelAnimation → OnFinishedReelAnimation → Finish → CheckSlotPoint →
 * GiveResult, and _isWorking stays true across that chain so no second spin starts.
 * instanceSlotState carries the pending result and letter list between these steps and through
 * save and load. While Slot100 mode is active, winReelIndex is fixed at 0 and the third reel is
 * set without spinning.
 */
using System.Collections;
using System.Collections.Generic;
using SolreVel;
using Inventory;
using UnityEngine;

public class BrownSpecialSlotMachine : BaseSlotMachine
{
    /// <summary>
    /// Maps each server result to the reel symbol shown; results missing from it fall back to
    /// SlotLosing in ProcessSlotMachineRun.
    /// </summary>
    private Dictionary<SlotMachineResultType, SolreVel.SlotType> slotSymbolCSTable;
    
    /// <summary>
    /// Letter handed out by the server for ChangeJackpotLetter to use when no letter coin is on the
    /// plate. It is filled only while null and cleared once used, and whether it is held is sent
    /// with every spin request.
    /// </summary>
    private BrownStageJackpotLetterInfo spareLetterInfo = null;
    
    private bool activedSlot100;
    /// <summary>
    /// Spins left in Slot100 mode; written into instanceSlotState by Save and restored through
    /// SetSlot100 by Load.
    /// </summary>
    private int remainderCountForSlot100;
    private GameObject slot100UI;
    
    protected override void OnAwake() {
        base.OnAwake();
        slotSymbolCSTable = new Dictionary<SlotMachineResultType, SlotType>();
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_J, SlotType.Symbol_Letter_J);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_A, SlotType.Symbol_Letter_A);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_C, SlotType.Symbol_Letter_C);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_K, SlotType.Symbol_Letter_K);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_P, SlotType.Symbol_Letter_P);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_O, SlotType.Symbol_Letter_O);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_T, SlotType.Symbol_Letter_T);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_BROWN, SlotType.Symbol_Crown);
        slotSymbolCSTable.Add(SlotMachineResultType.SP_SLOT_LETTER_CHANGE, SlotType.Symbol_Letter_Change);
        slotSymbolCSTable.Add(SlotMachineResultType.LOSE, SlotType.SlotLosing);
        
        // The Slot100 UI stays hidden until SetSlot100 receives a positive count.
        slot100UI = GameUtility.FindRecursively(transform, "Slot100");
        slot100UI.SetActive(false);
    }

    public override void StartSlotMachine() {
        base.StartSlotMachine();

        // A spin left unfinished in the loaded state is replayed from its stored values without a
        // new request and without spending a point.
        if (instanceSlotState.isPlaying) {
            _isWorking = true;
            AfterSlotMachineRunCallback(instanceSlotState.slotType
                                      , instanceSlotState.resultType
                                      , instanceSlotState.prizeId
                                      , instanceSlotState.itemKey
                                      , instanceSlotState.key);
        }
        else if (slotGauge.Point > 0) {
            // With zero points nothing starts here; Update picks up later points.
            slotGauge.Decrease();
            StartSpin();
        }
    }

    protected override void Finish() {
        base.Finish();
        StartCoroutine(CheckSlotPoint());
    }
    
    public override void AddSlotPoint() {
        base.AddSlotPoint();
        // When idle and unpaused, the new point is used at once and never reaches the gauge;
        // otherwise it is stored for Update to spend.
        if (_isWorking == false && GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == false) {
            StartSpin();
        }
        else {
            slotGauge.Increase();
        }
    }

    void Update() {
        // Polled every frame, so a spin starts one frame after GiveResult clears _isWorking if the
        // gauge still reports points.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
            return;
        }
        
        if (_isWorking) {
            return;
        }
        
        if (slotGauge.IsEmpty()) {
            return;
        }
        
        slotGauge.Decrease();
        StartSpin();
    }

    public override void Save(SaveGameState state) {
        // Copied in before base.Save, which writes instanceSlotState out.
        instanceSlotState.remainderSlot100Count = remainderCountForSlot100;
        base.Save(state);
    }

    public override void Load(int slotPoint, SaveSlotState state) {
        base.Load(slotPoint, state);
        // base.Load fills instanceSlotState first, so the restored count is read after it; a count
        // of zero or less leaves Slot100 off.
        SetSlot100(instanceSlotState.remainderSlot100Count);
    }

    public void SetSlot100(int count) {
        if (count <= 0) {
            return;
        }
        
        slot100UI.SetActive(true);
        PlaySlot100Animation("Slot100_Active");
        activedSlot100 = true;
        remainderCountForSlot100 = count;
    }

    public bool IsSlot100() {
        return activedSlot100;
    }
    
    private void PlaySlot100Animation(string name) {
        Animation ani = GameUtility.FindRecursively<Animation>(slot100UI, "Light");
        ani.Play(name);
    }

    private void UpdateSlot100Count() {
        if (activedSlot100) {
            // Pre-decrement: a count of 3 becomes 2 and stays active, while a count of 1 becomes 0
            // and turns the mode and its UI off. Runs once per finished spin, win or lose.
            activedSlot100 = (--remainderCountForSlot100 > 0);
            if (!activedSlot100) {
                slot100UI.SetActive(false);
            }
        }
    }
    
    protected override void StartSpin() {
        base.StartSpin();
        _isWorking = true;

        // _isWorking is set before the request, so no other spin starts while the response is
        // pending.
        DORTERIOSlotMachineRunBySpecialStage.Request (
            GlobalService.Instance.CurrentGameId,
            spareLetterInfo != null,
            activedSlot100,
            delegate(ResSlotMachineRunBySpecialStage res) {
                // A server error is treated as a loss rather than aborting the spin.
                if (res.dozerResult.IsError ()) {
                    res.resultType = SlotMachineResultType.LOSE;
                }

                // In debug mode, results other than mDebugResultType are discarded and a fresh
                // request is sent, repeating until the wanted result arrives.
                if (mIsSlotDebugMode && res.resultType != mDebugResultType) {
                    StartSpin();
                    return;
                }
                
                if (spareLetterInfo == null) {
                    spareLetterInfo = res.prepareBrownLetter;
                }
    
                ProcessSlotMachineRun(res);
            });
    }
    
    private bool IsExistFieldLetter() {
        return GPBaseMain.Instance.dozerPlate.IsExistTypeOfCoin(CoinType.O_Coin_JackpotLetter);
    }

    private void ProcessSlotMachineRun(ResSlotMachineRunBySpecialStage res) {
        instanceSlotState.resultType = res.resultType;
        instanceSlotState.brownLetterList = res.brownLetterList;
        
        GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation(GPBase2DAnimation.AniType.SlotGo);

        // Result types missing from the table are logged and shown as a loss.
        if (slotSymbolCSTable.ContainsKey(res.resultType)) {
            selectedSlotType = slotSymbolCSTable[res.resultType];
        }
        else {
            OcDebug.LogWarning("BrownSpecial-SlotMachine ResultType Undefine : " + res.resultType.ToString());
            selectedSlotType = SlotType.SlotLosing;
        }

        GlobalService.Instance.GameStateLog.AddGameStateSlotmachineResult(selectedSlotType);
        PlayReelAnimation();
    }

    protected override void PlayReelAnimation() {
        float reelTerm = 0.5f;
        // With Next's exclusive upper bound this picks 0 or 1; 1 makes isLosing true, which is
        // passed only to the third reel.
        int winReelIndex = activedSlot100 ? 0 : (int)DzWell512Random.Next(0, 2);
        bool isLosing = (winReelIndex != 0);
        SolreVel.SlotType[] reelSlotTypes = null;
        
        if (selectedSlotType == SlotType.SlotLosing) {
            reelSlotTypes = SetLosingValue (winReelIndex);
        }
        else {
            reelSlotTypes = new SlotType[] { selectedSlotType, selectedSlotType, selectedSlotType };
        }

        int len = slotReels.Length;
        // Reel i gets 0.5·i as its first argument (0, 0.5 and 1.0 for three reels). reelSlotTypes
        // has three entries, so this relies on there being at most three reels.
        for (int i = 0; i < len; i++) {
            if (activedSlot100 && i == 2) {
                slotReels[i].SetMainSprite(reelSlotTypes[i]);
            }
            else {
                slotReels[i].Play((float)i * reelTerm, reelSlotTypes[i], (i == 2 && isLosing));
            }
        }
    }
    
    protected override void OnFinishedReelAnimation() {
        // In Slot100 mode the third reel never plays, so Finish fires after two finished reels
        // instead of all of them.
        int len = activedSlot100 ? 2 : slotReels.Length;
        if (++finishedCount >= len) {
            finishedCount = 0;
            Finish();
        }
    }

    private void GiveResult(SlotType slotType) {
        _isWorking = false;

        // Compares enum integer values, so every SlotType whose value lies between Symbol_Letter_J
        // and Symbol_Letter_T counts as a letter.
        if (((int)SlotType.Symbol_Letter_J) <= (int)slotType && (int)slotType <= ((int)SlotType.Symbol_Letter_T)) {
            foreach(var letterInfo in instanceSlotState.brownLetterList) {
                CoinJackpotLetter item = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject<CoinJackpotLetter>(CoinType.O_Coin_JackpotLetter);
                item.SetLetter(letterInfo.itemKey, letterInfo.letterIdFirst, letterInfo.letterIdSecond);
            }
        }
        else if (slotType == SlotType.Symbol_Crown) {
            foreach(var letterInfo in instanceSlotState.brownLetterList) {
                BrownSpecialCoinCrown item = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject<BrownSpecialCoinCrown>(CoinType.O_Coin_BrownSpecialCrown);
                item.SetLetter(letterInfo.itemKey, letterInfo.letterIdFirst, letterInfo.letterIdSecond);
            }
        }
        else if (slotType == SlotType.Symbol_Letter_Change) {
            ChangeJackpotLetter();
        }

        // Runs on every path, so the stored result is not replayed after the next load.
        instanceSlotState.Clear();
    }

    /// <summary>
    /// Converts every letter coin already on the plate. With none there, it needs more than one
    /// regular coin and a held spare letter; it then puts a letter coin just above the first
    /// regular coin, removes that coin and consumes the spare.
    /// </summary>
    private void ChangeJackpotLetter() {
        List<GameObject> letters = GPBaseMain.Instance.dozerPlate.GetTypeOfCoin(CoinType.O_Coin_JackpotLetter);
        if (letters.Count > 0) {
            letters.ForEach(item => item.GetComponent<CoinJackpotLetter>().Change());
        }
        else {
            List<GameObject> regularCoins = GPBaseMain.Instance.dozerPlate.GetTypeOfCoin(CoinType.O_Coin_1);
            if (regularCoins.Count > 1 && GameUtility.IsNotNull(spareLetterInfo)) {
                GameObject fromItem = regularCoins[0];
                CoinJackpotLetter toItem = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject<CoinJackpotLetter>(CoinType.O_Coin_JackpotLetter);
                toItem.SetLetter(spareLetterInfo.itemKey, spareLetterInfo.letterIdFirst, spareLetterInfo.letterIdSecond);
                toItem.transform.position = fromItem.transform.position + new UnityEngine.Vector3(0f, 0.01f, 0f);
                toItem.ScaleUp();
                GPBaseMain.Instance.dozerPlate.MoveDozerToPlane(toItem.gameObject);
                fromItem.GetComponent<CoinBase>().RemoveCoin();
                spareLetterInfo = null;
            }
        }
    }

    /// <summary>
    /// Runs after the reels stop. A win plays its effects and waits for WinEffect; a loss clears
    /// the state, waits 2.5 s and then waits out any pause. Both paths end by counting down Slot100
    /// and paying out.
    /// </summary>
    public IEnumerator CheckSlotPoint() {
        if (selectedSlotType != SlotType.SlotLosing) {
            if (activedSlot100) {
                PlaySlot100Animation("Slot100_Win");
            }
            
            SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Perfect);

            GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation ((selectedSlotType == SlotType.SlotEvent) ? GPBase2DAnimation.AniType.Win_Jackpot : GPBase2DAnimation.AniType.Win);
   
            if (selectedSlotType == SlotType.Symbol_Letter_Change) {
                // Only the letter-change win opens this popup.
                BrownSpecialSlotMachineWinPopup winPopup = LazyPopupManager.Instance.Open<BrownSpecialSlotMachineWinPopup>(PopupName.SlotMachineWinPopup);
                winPopup.OpenManual(selectedSlotType);
            }
            
            yield return StartCoroutine("WinEffect", selectedSlotType);
        }
        else {    
            GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle ();
            instanceSlotState.Clear ();
            yield return new WaitForSeconds(2.5f);
            while (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Counted down before GiveResult, which sets _isWorking to false and so lets Update start
        // the next spin.
        UpdateSlot100Count();
        GiveResult (selectedSlotType);
    }

    public UnityEngine.Vector3 GetGaugePosition() {
        return slotGauge.transform.position;
    }

    public void PlayFever(int maxCount) {
        var gauge = slotGauge as BrownSpecialSlotMachineGauge;
        gauge.PlayFever(maxCount);
    }

    public void LoadFever(int maxCount, float loadRatio) {
        var gauge = slotGauge as BrownSpecialSlotMachineGauge;
        // The loaded count is truncated: maxCount 10 with loadRatio 0.35 gives (int)3.5 = 3.
        gauge.LoadFever(maxCount, (int)(maxCount * loadRatio));
    }

    public void RegisteFeverUpdate(System.Action<float> action) {
        var gauge = slotGauge as BrownSpecialSlotMachineGauge;
        gauge.onUpdate = action;
    }

    private void AfterSlotMachineRunCallback(
        SlotMachineType slotType,
        SlotMachineResultType slotResultType,
        int itemId,
        long itemKey,
        long historyKey) {
        instanceSlotState.isPlaying = true;
        instanceSlotState.slotType = slotType;
        instanceSlotState.resultType = slotResultType;
        instanceSlotState.prizeId = itemId;
        instanceSlotState.itemKey = itemKey;
        instanceSlotState.key = historyKey;

        GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation(GPBase2DAnimation.AniType.SlotGo);
        
        // Both switch branches set SlotLosing, so a replayed spin always shows a loss; any type
        // other than LOSE is also logged as a warning.
        selectedSlotType = SlotType.SlotLosing;
        switch(slotResultType) {
        case SlotMachineResultType.LOSE:
            selectedSlotType = SlotType.SlotLosing;
            break;
        default:
            OcDebug.LogWarning("SlotMachineResultType Undefine : " + slotResultType.ToString());
            selectedSlotType = SlotType.SlotLosing;
            break;
        }
        
        GlobalService.Instance.GameStateLog.AddGameStateSlotmachineResult(selectedSlotType);
        PlayReelAnimation();
    }
}

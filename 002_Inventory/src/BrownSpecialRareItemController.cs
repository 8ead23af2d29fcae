/*
 * Shows a timed rare-item button during the stage and applies the item once it is bought. Update,
 * while the game is not paused, shows the button once the cool time passes: first 60 seconds after
 * Start, then 120 seconds after each show. The button picks a weighted random item, pulses through
 * a countdown and shrinks away. A click opens BrownSpecialRareItemPopup, after first asking the
 * server for a one-time reserved item key if this reservation type is not marked used yet. When
 * the popup finishes a purchase it calls UseItem, which applies the item and pushes the next show
 * 120 seconds out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrownSpecialRareItemController : MonoBehaviour
{
    /// <summary>
    /// Seconds from a show or an item use until the next automatic show.
    /// </summary>
    private const float nextShowButtonTimeSeconds = 120f;

    /// <summary>
    /// Number of one-second countdown ticks. Start replaces this default with the value in GameInfo
    /// row 45.
    /// </summary>
    private float waitButtonTime = 4f;
    /// <summary>
    /// The moment at which Update next shows the button.
    /// </summary>
    private System.DateTime rareItemCoolTime;

    private GameObject rareItemButton;
    private GameObject rareItemSet;

    /// <summary>
    /// Chosen in ShowButton and read by OnClickRare, so a click opens the item the button displays.
    /// </summary>
    private BrownSpecialRareItemController.RareItemType currentItemType;

    /// <summary>
    /// Links each real item to its server reservation type. Null and Max have no entry.
    /// </summary>
    private Dictionary<BrownSpecialRareItemController.RareItemType, ReqGetReservedItemKey.ItemReservationType> itemReservationMap;

    private GameObject _thunderShakerEffectObject;

    /// <summary>
    /// Jackpot letters queued from purchases and drained by JackpotShowerCoroutine.
    /// </summary>
    private List<BrownStageJackpotLetterInfo> jackpotLetters;

    /// <summary>
    /// The numeric values are row keys into the BrownSpecialRareItemInfo table, and the range from
    /// Slot100 up to Max bounds the random pick.
    /// </summary>
    public enum RareItemType
    {
        Null = 0,
        Slot100 = 1,     // 슬롯 100배
        JackpotShower = 2,
        ThunderShake = 3,
        Max = 4,
    }

    private void Awake()
    {
        this.itemReservationMap = new Dictionary<BrownSpecialRareItemController.RareItemType, ReqGetReservedItemKey.ItemReservationType>(); 
        this.itemReservationMap.Add(BrownSpecialRareItemController.RareItemType.Slot100, ReqGetReservedItemKey.ItemReservationType.BROWN_SLOT_100);
        this.itemReservationMap.Add(BrownSpecialRareItemController.RareItemType.JackpotShower, ReqGetReservedItemKey.ItemReservationType.BROWN_JACKPOT_SHOWER);
        this.itemReservationMap.Add(BrownSpecialRareItemController.RareItemType.ThunderShake, ReqGetReservedItemKey.ItemReservationType.BROWN_THUNDER_SHAKE);

        this.jackpotLetters = new List<BrownStageJackpotLetterInfo>();
    }

    private void Start()
    {
        SetUILink();

        // This int becomes the number of countdown ticks, e.g. 5 gives five punches before the
        // button hides.
        this.waitButtonTime = DataMap.GetInstance().GetIntData("GameInfo", "Value", 45);
        this.rareItemCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(60.0);
    }

    private void Update()
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            return;

        // 다음 보여줘야하는 시간이 됐을 경우
        var nowTime = AppEnvironment.Instance.GetNowTime();
        // A negative remaining time means the cool time has passed. SetNextTime runs first, so the
        // next frame does not show the button again.
        if ((this.rareItemCoolTime - nowTime).TotalSeconds < 0.0)
        {
            SetNextTime();
            ShowButton();
        }
    }

    private void SetUILink()
    {
        this.rareItemButton = GameUtility.FindRecursively(gameObject, "Button (RareItem)", false);
        this.rareItemSet = GameUtility.FindRecursively(this.gameObject, "Button (RareItem)/Item", false);

        var fastFind = GameUtility.FindFast("Panel (OnlyEffect)", "FastFind");
        this._thunderShakerEffectObject = GameUtility.FindRecursively(fastFind.transform, "Effect_LightningFx_00", false);
        this._thunderShakerEffectObject.SetActive(false);
    }

    private void SetNextTime()
    {
        this.rareItemCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(BrownSpecialRareItemController.nextShowButtonTimeSeconds);
    }

    private void HideButton()
    {
        ResetButton();

        this.rareItemButton.SetActive(false);
    }

    public void ShowButton(RareItemType itemType = RareItemType.Null)
    {
        this.rareItemButton.SetActive(true);

        var brownSpecial = BrownSpecialStageController.Instance.gamePlay_SlotControl as BrownSpecialSlotMachine; 

        // Rerolls while Slot100 is picked and the slot machine already has it active, so Slot100
        // is not offered again while it is running.
        do
        {
            this.currentItemType = itemType == RareItemType.Null ? GetNextRareItemType() : itemType;
        } 
        while (this.currentItemType == BrownSpecialRareItemController.RareItemType.Slot100 && brownSpecial.IsSlot100());

        SetupButton(this.currentItemType);
        ResetButton();
        // The countdown runs on this object, and ResetButton above has already stopped any earlier
        // run.
        StartCoroutine("CountdownButtonAnimation");
    }

    private BrownSpecialRareItemController.RareItemType GetNextRareItemType()
    {
        // Cumulative pick: each type's table Probability is added in enum order, and the first
        // type whose running sum reaches the roll wins. For example, probabilities 50, 30, 20 with
        // roll 60 give JackpotShower (60 > 50, 60 <= 80).
        var randValue = DzWell512Random.Next(100);
        var sumOfProbability = 0;
        for (var type = BrownSpecialRareItemController.RareItemType.Slot100; type < BrownSpecialRareItemController.RareItemType.Max; ++type)
        {
            var probability = DataMap.GetInstance().GetIntData("BrownSpecialRareItemInfo", "Probability", (int)type);
            sumOfProbability += probability;
            if (randValue <= sumOfProbability)
            {
                return type;
            }
        }

        // Reached only when the roll is above the sum of all probabilities.
        return BrownSpecialRareItemController.RareItemType.Null;
    }

    private void SetupButton(BrownSpecialRareItemController.RareItemType rareItemType)
    {
        // 이벤트 세일 여부
        if (GlobalService.Instance.SaleBonusMgr.IsRareItemSale(GlobalService.Instance.CurrentGameId) == true)
        {
            // The EventSet badge follows the current game's sale state each time the button is set
            // up.
            GameUtility.FindRecursively(this.rareItemButton, "EventSet", false).SetActive(true);
        }
        else
        {
            GameUtility.FindRecursively(this.rareItemButton, "EventSet", false).SetActive(false);
        }
        
        // 그림 설정
        var itemSprite = GameUtility.FindRecursively<UISprite>(this.rareItemButton, "ScaleUp/Sprite (Item)", false);
        // Uses the popup's naming rule, e.g. JackpotShower maps to
        // "Special_rare_popup_jackpotshower".
        GameUtility.SetSpriteProperty(itemSprite, BrownSpecialRareItemPopup.GetItemSpriteName(rareItemType));
    }

    private void ResetButton()
    {
        // Scales this controller's own object, which is the object the iTween animations drive.
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        StopCoroutine("CountdownButtonAnimation");
        // Stops any running tween, so a reset button does not keep shrinking or punching.
        iTween.Stop(this.gameObject);
    }

    private IEnumerator CountdownButtonAnimation()
    {
        var showTime = 1.0f;
        var hideTime = 1.5f;

        // 뿅!!
        this.UpdateButtonDraw(false, 0);
        // ScaleFrom animates from nearly zero up to the current scale, which makes the button pop
        // in over showTime.
        iTween.ScaleFrom(this.gameObject, iTween.Hash(
            "scale", new Vector3(0.01f, 0.01f, 0.01f),
            "time", showTime,
            "delay", 0.1f,
            "looptype", iTween.LoopType.none));

        yield return new WaitForSeconds(showTime);

        // Each tick lasts one second plus any paused time, so the button stays up for about 1 +
        // waitButtonTime + 1.6 seconds of unpaused time.
        var waitTime = (int)this.waitButtonTime;
        while (waitTime > 0)
        {
            // Holds here while the game is paused, so the countdown does not run down during a
            // pause.
            yield return StartCoroutine(AppEnvironment.Instance.WaitForPause());

            SoundDefine.Play(SoundDefine.SoundId.UI_BT_RareItem, 1.0f);

            iTween.PunchScale(gameObject, iTween.Hash(
                "x", 1.0f, "y", 1.0f,
                "time", 1.0f));
            yield return new WaitForSeconds(1.0f);
            --waitTime;
        }

        // Reset
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // 아웃!!!
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "scale", new Vector3(0.1f, 0.1f, 0.1f),
            "time", hideTime,
            "delay", 0.1f,
            "looptype", iTween.LoopType.none,
            "oncomplete", "HideButton",
            "oncompletetarget", this.gameObject));
    }

    private void UpdateButtonDraw(bool showCountdown, int countdown)
    {
        // Only the item picture follows the flag, and the countdown value is not drawn here.
        this.rareItemSet.SetActive(!showCountdown);
    }

    private void OnClickRare()
    {
        // Clicks during a pause are ignored, as in Update.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            return;

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        OpenPopup(this.currentItemType);
    }

    private void OpenPopup(RareItemType rareItemType)
    {
        // Hiding first stops the countdown, so the button cannot expire behind the popup.
        HideButton();

        var reservedItemType = ReqGetReservedItemKey.ItemReservationType.NULL;
        // Types with no map entry keep the NULL reservation type.
        if (this.itemReservationMap.ContainsKey(rareItemType) == true)
        {
            reservedItemType = this.itemReservationMap[rareItemType];
        }

        // Once the reservation type is marked used, the popup opens with key -1, which means a
        // paid purchase.
        if (AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(reservedItemType) == true)
        {
            SceneManager.Instance.SetSallyLoading(true);
            GameSave.Instance.SaveAndGetItemList((itemList)=>
            {
                SceneManager.Instance.SetSallyLoading(false);

                var popup = LazyPopupManager.Instance.Open<BrownSpecialRareItemPopup>(SolreVel.PopupName.RareItem);
                popup.OpenManual(rareItemType, ()=>{

                    this.UseItem(rareItemType);
                },
                -1);
            });
        }
        else
        {
            RequestRareItemReservedItemKey(rareItemType, reservedItemType);
        }
    }

    private void RequestRareItemReservedItemKey(RareItemType rareItemType, ReqGetReservedItemKey.ItemReservationType reservedItemType)
    {
        SceneManager.Instance.SetSallyLoading(true);
        DORTERIOGetReservedItemKey.Request(reservedItemType, (res)=>{

            SceneManager.Instance.SetSallyLoading(false);

            // On error the loading overlay is cleared and no popup opens.
            if (res.dozerResult.IsError())
                return;
            
            // Marked used before the popup opens, so later clicks for this type skip the key
            // request.
            AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);

            SceneManager.Instance.SetSallyLoading(true);
            GameSave.Instance.SaveAndGetItemList((itemList)=>
                {
                    SceneManager.Instance.SetSallyLoading(false);

                    var popup = LazyPopupManager.Instance.Open<BrownSpecialRareItemPopup>(SolreVel.PopupName.RareItem);

                    // A rewardYn result is opened as a paid purchase by setting the key to -1.
                    if (res.rewardYn == true)
                        res.itemKey = -1;

                    popup.OpenManual(rareItemType, ()=>{

                        this.UseItem(rareItemType);
                    }, res.itemKey);
            });
        });
    }

    #region RareItemFunction

    /// <summary>
    /// Called by the popup after a purchase. The Slot100 multiplier comes from the FunctionValue in
    /// table row 1, and the thunder coin amount from row 3.
    /// </summary>
    public void UseItem(RareItemType rareItemType)
    {
        switch (rareItemType)
        {
            case BrownSpecialRareItemController.RareItemType.Slot100:
            {
                var brownSpecial = BrownSpecialStageController.Instance.gamePlay_SlotControl as BrownSpecialSlotMachine;
                brownSpecial.SetSlot100(DataMap.GetInstance().GetIntData("BrownSpecialRareItemInfo", "FunctionValue", 1));
            }
            break;
            
            case RareItemType.ThunderShake:
            {
                this.StartCoroutine(ThunderShakeCoroutine());
            }
            break;

            case RareItemType.JackpotShower:
            {
                this.StartCoroutine(JackpotShowerCoroutine());
            }
            break;

            default:
                OcDebug.LogWarning("Invalid rareItemType: " + rareItemType.ToString());
                break;
        }

        // Restarts the 120-second wait from the moment of use, replacing the time Update had set.
        SetNextTime();
    }

    private IEnumerator ThunderShakeCoroutine()
    {
        this._thunderShakerEffectObject.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(this._thunderShakerEffectObject.transform);

        SoundDefine.Play(SoundDefine.SoundId.UI_Thunder_Shake);
        
        // The shake and the coins start only after the 1.7-second lightning effect ends.
        yield return new WaitForSeconds(1.7f);

        GameUtility.StopParticleSystemRecursively(this._thunderShakerEffectObject.transform);
        _thunderShakerEffectObject.SetActive(false);

        var coinAmount = DataMap.GetInstance().GetIntData("BrownSpecialRareItemInfo", "FunctionValue", 3);
        GPBaseMain.Instance.gamePlay_Shaker.Shake(98.0f);
        GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnPlate(coinAmount);
    }

    /// <summary>
    /// The popup calls this with the letters from the purchase response before it calls UseItem, so
    /// the shower has letters to drop.
    /// </summary>
    public void AddJackpotShowerList(List<BrownStageJackpotLetterInfo> letterList)
    {
        if (letterList == null)
            return;

        this.jackpotLetters.AddRange(letterList);
    }

    private IEnumerator JackpotShowerCoroutine()
    {
        GPBaseMain.Instance.gamePlay_CoinShower.SetEffectJackpot(true);

        // Drains the queue front first, one coin every 0.2 s. An empty queue only switches the
        // jackpot effect on and then off.
        while (this.jackpotLetters.Count > 0)
        {
            var letter = this.jackpotLetters[0];
            this.jackpotLetters.Remove(letter);

            // The value 111 selects the crown coin type, and every other id makes a regular letter
            // coin.
            if (letter.letterIdFirst == 111)
            {
                var jackpotCoin = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject<BrownSpecialCoinCrown>(SolreVel.CoinType.O_Coin_BrownSpecialCrown, -1, 0);
                jackpotCoin.SetLetter(letter.itemKey, letter.letterIdFirst, letter.letterIdSecond);
            }
            else
            {
                var jackpotCoin = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject<CoinJackpotLetter>(SolreVel.CoinType.O_Coin_JackpotLetter, -1, 0);
                jackpotCoin.SetLetter(letter.itemKey, letter.letterIdFirst, letter.letterIdSecond);
            }

            yield return new WaitForSeconds(0.2f);
        }

        GPBaseMain.Instance.gamePlay_CoinShower.SetEffectJackpot(false);

    }


    #endregion
}

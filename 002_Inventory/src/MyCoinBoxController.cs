/*
 * Drives the coin box on screen: the player's coin total, the refill countdown, a fill-level image
 * and a bonus-event marker, and it changes the coin total kept in the shared goods store. Awake
 * caches the box's child objects and the starting total. Start polls the bonus-event state every
 * second and subscribes SetLabelText to IncreaseCoinManager's refill ticks; OnDestroy removes that
 * handler. Coin changes are written through CurrentCoinCount, and SyncCoin compares the result
 * with LastCoinCount and redraws only on a difference. CheckOutOfCoin leads either to a server
 * request for a first-refill item or to an out-of-coin popup.
 */
using UnityEngine;
using System;
using System.Collections;

public class MyCoinBoxController : MonoBehaviour
{
    private const int mBedCoinCount = 0;

    private UILabel CoinAmountLabel;
    private UILabel CoinRefillCoolTimeLabel;

    private UISprite coinBoxSprite;
    private UISprite coinBundleSprite;
    private GameObject coinCaptionObj;

    private EventObjectController eventCtrl;

    /// <summary>
    /// Coin total last drawn on screen. SyncCoin compares it with the stored total and redraws only
    /// when the two differ.
    /// </summary>
    private int LastCoinCount = -1;
    /// <summary>
    /// Bonus-event state applied by the last TrySetEvent. It starts false, so TrySetEvent does
    /// nothing until an event becomes active.
    /// </summary>
    private bool prevEventState = false;
    private IncreaseCoinManager increaseCoinManager;

    /// <summary>
    /// Set when the Bad animation starts so that it plays only once. It is cleared when coins rise
    /// above zero and the idle animation resumes.
    /// </summary>
    private bool mBedAniStarted = false;

    /// <summary>
    /// There is no backing field: every get and set goes to the shared goods store. A set changes
    /// the stored total at once, but the screen only follows through SyncCoin.
    /// </summary>
    public int CurrentCoinCount
    {
        get { return GlobalService.Instance.Goods.GetCoinAmount(); }
        set { GlobalService.Instance.Goods.SetCoinAmount(value); }
    }

    void Awake()
    {
        LastCoinCount = GlobalService.Instance.Goods.GetCoinAmount();
        var coinBoxObj = GameUtility.FindFast("CoinBox", "FastFind");
        coinBoxSprite = GameUtility.FindRecursively<UISprite>(coinBoxObj.transform, "Sprite (Box)", false);
        coinBundleSprite = GameUtility.FindRecursively<UISprite>(coinBoxObj.transform, "Sprite (Bundle)", false);
        coinCaptionObj = GameUtility.FindRecursively(coinBoxObj.transform, "Sprite (Coin)", false);
        CoinAmountLabel = GameUtility.FindRecursively<UILabel>(coinBoxObj.transform, "Amount/Label (Amount)", false);
        CoinRefillCoolTimeLabel = GameUtility.FindRecursively<UILabel>(coinBoxObj.transform, "Label (RefillCoolTime)", false);
    }

    void Start()
    {
        // Polls the bonus-event state once a second, starting immediately.
        InvokeRepeating("TrySetEvent", 0f, 1f);
        CoinRefillCoolTimeLabel.gameObject.SetActive(false);

        increaseCoinManager = GameObject.Find("IncreaseCoinManager").GetComponent<IncreaseCoinManager>();
        // Refill ticks call SetLabelText with seconds left, or with a negative value that hides
        // the countdown. OnDestroy removes this handler again.
        increaseCoinManager.AddNotifyEvent(SetLabelText);

        // Starts the refill timer when the starting total is below the maximum, then draws that
        // total.
        CheckChargeCooltime(LastCoinCount);
        RefreshLabelText(LastCoinCount);

        ApplyBrownCollectionReward();
        ApplyMoonCollectionReward();
    }

    void OnDestroy()
    {
        increaseCoinManager.RemoveNotifyEvent(SetLabelText);
    }

    public void DecreaseCoin()
    {
        // Clamped at zero. SyncCoin is not called here, so the label and bucket image keep their
        // old look until the next SyncCoin.
        CurrentCoinCount = Mathf.Max(CurrentCoinCount - 1, 0);
    }

    protected void CheckCharacterAniToBed()
    {
        // Only SetCoinBucketImage's lowest tier calls this. mBedAniStarted blocks repeats until
        // CheckCharacterAniToIdle clears it.
        if (mBedAniStarted == false && CurrentCoinCount <= 0)
        {
            mBedAniStarted = true;

            GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation(GPBase2DAnimation.AniType.Bad);
        }
    }

    protected void CheckCharacterAniToIdle()
    {
        // Only undoes a Bad animation that this class started. SyncCoin calls it after every
        // change it detects.
        if (mBedAniStarted == true && CurrentCoinCount > 0)
        {
            mBedAniStarted = false;

            GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
        }
    }

    public void CheckChargeCooltime(int coinCount)
    {
        // The IsNull check covers calls that arrive before Start has looked up the manager.
        if (coinCount < IncreaseCoinManager.MaxCoin && !GameUtility.IsNull(increaseCoinManager))
        {
            increaseCoinManager.TimeStart();
        }
    }

    private void TrySetEvent()
    {
        var isBonusEvent = GlobalService.Instance.SaleBonusMgr.IsCoinGetBonus(GlobalService.Instance.CurrentGameId);
        // The object lookups below run only when the event state flips, not on every one-second
        // poll.
        if (isBonusEvent == prevEventState) return;
        prevEventState = isBonusEvent;

        var parentObj = GameUtility.FindRecursively(coinBoxSprite.transform.parent, "EventSet", false);
        // eventCtrl is assigned only here, after a state change, and ShowEventLabel relies on it.
        eventCtrl = GameUtility.FindRecursively<EventObjectController>(parentObj.transform, "EventLabelSet", false);
        // The event set and the plain coin caption are shown in turn, so exactly one of them is
        // visible.
        parentObj.SetActive(isBonusEvent);
        coinCaptionObj.SetActive(!isBonusEvent);
    }

    /// <summary>
    /// As a coroutine, it shows the effect object, plays its default clip, waits for the clip's
    /// length and then hides the object again.
    /// </summary>
    private IEnumerator EffecAniStart(GameObject effectObj)
    {
        effectObj.SetActive(true);
        effectObj.animation.Play();
        float animTime = effectObj.animation.clip.length;
        yield return new WaitForSeconds(animTime);
        effectObj.SetActive(false);
    }

    public void RefreshLabelText(int coinCount)
    {
        // N0 adds group separators for the current culture and no decimals. For example, 1234567
        // becomes 1,234,567 where the separator is a comma.
        CoinAmountLabel.lineWidth = 95;
        CoinAmountLabel.text = coinCount.ToString("N0");
    }

    protected void SetLabelText(int refillTime)
    {
        // A value of 0 or more is a countdown in seconds. For example, 125 gives min 2, sec 5 and
        // the label 02:05.
        if (refillTime > -1)
        {
            var min = refillTime / 60;
            var sec = refillTime % 60;

            SyncCoin();

            CoinRefillCoolTimeLabel.gameObject.SetActive(true);
            CoinRefillCoolTimeLabel.text = string.Format("{0:00}:{1:00}", min, sec);

            // While the countdown runs, both the caption and the event set are hidden, so the
            // timer takes their place.
            var parentObj = GameUtility.FindRecursively(coinBoxSprite.transform.parent, "EventSet", false);
            coinCaptionObj.SetActive(false);
            parentObj.SetActive(false);
        }
        else
        {
            coinCaptionObj.SetActive(true);

            CoinRefillCoolTimeLabel.gameObject.SetActive(false);

            SyncCoin();

            // If the event state has not changed since the last poll, flipping the saved state
            // makes TrySetEvent see a change. It then re-applies the event set or caption hidden
            // during the countdown.
            prevEventState = !prevEventState;
            TrySetEvent();
        }
    }

    public void SetCoinBucketImage(int coinCount)
    {
        // There are three tiers, with thresholds read from the GameInfo table: at or below the
        // first the bundle is hidden, below the second it shows CoinBundle01, and otherwise
        // CoinBundle02. Each branch acts only when its look is not already set, so repeated syncs
        // do not restart animations.
        if (coinCount <= DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 21))
        {
            if (coinBundleSprite.gameObject.activeSelf)
            {
                coinBundleSprite.gameObject.SetActive(false);
                // Clearing the name makes the next tier's name check fail, so rising above the
                // threshold shows the bundle again.
                coinBundleSprite.spriteName = string.Empty;
                // The box animation runs only in this lowest tier; the other two tiers stop it.
                coinBoxSprite.gameObject.animation.Play();
                CheckCharacterAniToBed();
            }
        }
        else if (coinCount < DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 22))
        {
            if (!coinBundleSprite.spriteName.Equals("CoinBundle01"))
            {
                coinBundleSprite.gameObject.SetActive(true);
                GameUtility.SetSpriteProperty(coinBundleSprite, "CoinBundle01");
                coinBoxSprite.gameObject.animation.Stop();
            }
        }
        else
        { 
            if (!coinBundleSprite.spriteName.Equals("CoinBundle02"))
            {
                coinBundleSprite.gameObject.SetActive(true);
                GameUtility.SetSpriteProperty(coinBundleSprite, "CoinBundle02");
                coinBoxSprite.gameObject.animation.Stop();
            }
        }
    }

    public void ApplyBrownCollectionReward()
    {
        // The reward sprite is shown only once the first stamp card of that machine is rewarded;
        // otherwise nothing changes. ApplyMoonCollectionReward does the same for the Moon machine.
        var stampCard = GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Brown].GetStampCard(0);
        if (stampCard.IsRewarded == false) return;
        var coinBoxObj = GameUtility.FindFast("CoinBox", "FastFind");
        GameUtility.FindRecursively(coinBoxObj.transform, "Sprite (BrownReward)").SetActive(true);
    }

    public void ApplyMoonCollectionReward()
    {
        var stampCard = GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Moon].GetStampCard(0);
        if (stampCard.IsRewarded == false) return;
        var coinBoxObj = GameUtility.FindFast("CoinBox", "FastFind");
        GameUtility.FindRecursively(coinBoxObj.transform, "Sprite (MoonReward)").SetActive(true);
    }

    public void StartCoinAddAni(long addCoinCount)
    {
        // The label is written directly, not through SyncCoin. LastCoinCount therefore stays
        // behind, and the next SyncCoin still sees a change and runs the punch and bucket update.
        CurrentCoinCount += (int)addCoinCount;
        CoinAmountLabel.text = CurrentCoinCount.ToString("N0");
    }

    public void PlayDropBot(bool isZigzag)
    {
        var dropCoinCount = 5;

        // Needs at least 5 coins; with fewer, nothing is taken or dropped. For example, a total of
        // 7 becomes 2.
        if (CurrentCoinCount < dropCoinCount) return;

        CurrentCoinCount = CurrentCoinCount - dropCoinCount;
        GPBaseMain.Instance.gamePlay_CoinShower.StartOneShotBot(dropCoinCount, isZigzag);
        // Both put-down counters record the same 5 coins.
        GameSave.Instance.AddPutDownCoin(dropCoinCount);
        GameSave.Instance.AddUserPutDownCoin(dropCoinCount);
        SyncCoin();
    }

    public int AddCoin(int count)
    {
        CurrentCoinCount += count;
        SyncCoin();
        // Returns the amount added, which is the input count unchanged.
        return count;
    }

    public int AddCoinOnlyObtain(int count)
    {
        // For example, count 3 during a bonus with a multiple of 2 adds and returns 6. Outside a
        // bonus the multiple is 1.
        count = count * GetMultipleValue();
        return AddCoin(count);
    }

    public void SyncCoin()
    {
        Debug.Log("Last Coin = " + LastCoinCount + "  ,,, Current Coin = " + CurrentCoinCount);
        // With no change since the last draw, nothing below runs, so repeated calls have no
        // visible effect.
        if (LastCoinCount == CurrentCoinCount) return;
        LastCoinCount = CurrentCoinCount;
        // Punches the label's scale by 5 on x and y over one second.
        iTween.PunchScale(CoinAmountLabel.gameObject, iTween.Hash("x", 5f, "y", 5f, "time", 1f));
        // The bucket image is updated before the idle check. At zero coins the former can start
        // the Bad animation, and the latter leaves it running because it needs a total above zero.
        SetCoinBucketImage(LastCoinCount);
        RefreshLabelText(LastCoinCount);

        CheckCharacterAniToIdle();
    }

    public void ShowEventLabel()
    {
        var isBonusEvent = GlobalService.Instance.SaleBonusMgr.IsCoinGetBonus(GlobalService.Instance.CurrentGameId);
        if (isBonusEvent == true)
        {
            // Checks the event live instead of using prevEventState, so it matches the current
            // state even between polls.
            var durationTime = 0.4f;
            eventCtrl.ShowEventObject(durationTime);
        }
    }

    public int GetMultipleValue()
    {
        if (GlobalService.Instance.SaleBonusMgr.IsCoinGetBonus(GlobalService.Instance.CurrentGameId) == true)
        {
            return GlobalService.Instance.SaleBonusMgr.GetCoinMultipleValue(GlobalService.Instance.CurrentGameId);
        }
        else
        {
            return 1;
        }
    }

    public void CheckOutOfCoin(int coinCount)
    {
        // The threshold comes from the GameInfo table. One of the two paths below runs only at or
        // below it.
        var paidCoinCount = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 1);
        if (coinCount <= paidCoinCount)
        {
            // Until the first-refill reserved item is marked used, the server is asked first.
            // After that the out-of-coin popup opens, but only when no other popup is open.
            if (AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL) == false)
            {
                RequestGetOhMyCoinReservedItemKey();
            }
            else if (LazyPopupManager.Instance.IsClosedAll())
            {
                var popup = LazyPopupManager.Instance.Open<OutOfCoinPopup>(SolreVel.PopupName.OutOfCoinPopup);
                popup.OpenManual(CoinRefillCoolTimeLabel);
            }
        }
    }

    private void RequestGetOhMyCoinReservedItemKey()
    {
        // The loading overlay is shown for the request and hidden first thing in the callback,
        // including on error.
        SceneManager.Instance.SetSallyLoading(true);
        DORTERIOGetReservedItemKey.Request(
            ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL,
            delegate (ResGetReservedItemKey res)
            {
                SceneManager.Instance.SetSallyLoading(false);

                // On error the item is not marked used, so the next CheckOutOfCoin sends the
                // request again.
                if (res.dozerResult.IsError()) return;

                AppEnvironment.Instance.PlayerPref.UseReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL);

                // rewardYn true opens the out-of-coin popup if no popup is open. False plays a
                // sound and opens the first-refill popup with the returned item id, key and
                // amount.
                if (res.rewardYn == true)
                {
                    if (LazyPopupManager.Instance.IsClosedAll())
                    {
                        var popup = LazyPopupManager.Instance.Open<OutOfCoinPopup>(SolreVel.PopupName.OutOfCoinPopup);
                        popup.OpenManual(CoinRefillCoolTimeLabel);
                    }
                }
                else
                {
                    SoundDefine.Play(SoundDefine.SoundId.UI_100Coin);
                    GPBaseMain.Instance.gamePlay_FullPopup.OpenFirstRefillPopup(res.itemId, res.itemKey, res.amount);
                }
            });
    }
}

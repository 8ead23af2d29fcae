/*
 * Times and offers the special stage's rare item. Update compares a wall-clock deadline with
 * AppEnvironment's current time and, once it passes, sets the next deadline and shows a button
 * whose item type is rolled by boss or normal mode. The button pulses once a second in a
 * coroutine, then shrinks and hides itself through an iTween completion message. A click hides it
 * and opens the purchase popup, first asking the server for a reserved item key when that
 * reservation is not yet used; the popup's finish callback runs UseItem, which applies the effect
 * and restarts the timer. Wall and push bar events drive spark effects through two flags set by
 * WallPush.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SallySpecialRareItemController : MonoBehaviour
{
    /// <summary>
    /// Null and Max are never rolled by GetNextRareItemType; they have no reservation entry, so
    /// OpenPopup falls back to the NULL reservation type for them.
    /// </summary>
    public enum RareItemType
    {
        Null,
        ThunderShake,
        WallPower,
        Freezing,
        PowerUp,
        Max
    }

    /// <summary>
    /// Seconds between button appearances, chosen in SetNextTime by boss mode; the first appearance
    /// instead uses a fixed 60 seconds from Start.
    /// </summary>
    private const float nextShowButtonTimeSecondsForNormal = 120f;
    private const float nextShowButtonTimeSecondsForBoss = 60f;

    /// <summary>
    /// First argument to SetBuffCoinPower: 2 when WallPush runs, 3 for PowerUp in UseItem.
    /// </summary>
    private const int _wallPowerCoinPower = 2; // 고정값이니 상수 처리
    private const int _powerUpCoinPower = 3;

    private delegate void ItemUseDelegate();

    /// <summary>
    /// Default only: Start overwrites it from the data table, and CountdownButtonAnimation
    /// truncates it to the number of one-second pulses.
    /// </summary>
    private float waitButtonTime = 4.0f;

    /// <summary>
    /// Absolute deadline for the next ShowButton, measured on AppEnvironment's clock, so a pause
    /// does not move it later.
    /// </summary>
    private DateTime rareItemCoolTime;
    /// <summary>
    /// Set by WallPush and cleared by the wall's item-use-end event; while it is set, each wall
    /// arrival blinks wallEffect.
    /// </summary>
    private bool isRareWallUsing = false;
    /// <summary>
    /// Set by WallPush and cleared by the first pull event after it, which blinks the dozer bar
    /// effect once.
    /// </summary>
    private bool isRarePushUsing = false;
    private GameObject dozerBarEffect; // 레어아이템은 연출을 해야 한다
    private GameObject wallEffect;

    private GameObject rareItemButton;
    private GameObject rareItemSet;

    /// <summary>
    /// Type rolled by the latest ShowButton; OnClickRare opens the popup for this value.
    /// </summary>
    private RareItemType currentItemType;

    /// <summary>
    /// Maps each rollable type to its server reservation type; built in Awake so it exists before
    /// Start or any click.
    /// </summary>
    private Dictionary<RareItemType, ReqGetReservedItemKey.ItemReservationType> itemReservationMap;

    private GameObject freezingWarningObject;
    private GameObject _thunderShakerEffectObject;

    private bool _isPause = false;

    private void Awake()
    {
        itemReservationMap = new Dictionary<RareItemType, ReqGetReservedItemKey.ItemReservationType>();
        itemReservationMap.Add(RareItemType.ThunderShake, ReqGetReservedItemKey.ItemReservationType.THUNDER_SHAKE);
        itemReservationMap.Add(RareItemType.WallPower, ReqGetReservedItemKey.ItemReservationType.WALL_POWER);
        itemReservationMap.Add(RareItemType.Freezing, ReqGetReservedItemKey.ItemReservationType.FREEZING);
        itemReservationMap.Add(RareItemType.PowerUp, ReqGetReservedItemKey.ItemReservationType.POWER_UP);
    }

    // Use this for initialization
    private void Start()
    {
        SetUILink();
        AddItemEvent();
        
        // Replaces the 4.0 default with an integer from the data table; its integer part becomes
        // the pulse count in CountdownButtonAnimation.
        waitButtonTime = DataMap.GetInstance().GetIntData("GameInfo", "Value", 45);

        // The first button appears 60 seconds after Start in both modes; later intervals come from
        // SetNextTime.
        rareItemCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(60);
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Start so the push bar and wall stop calling into this
        // destroyed component.
        RemoveItemEvent();
    }

    // Update is called once per frame
    private void Update()
    {
        // While either pause is on no button is shown, but the deadline keeps its wall-clock
        // value, so a deadline passed during a pause fires on the first frame after both pauses
        // end.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
        {
            return;
        }

        if (_isPause)
            return;

        DateTime nowTIme = AppEnvironment.Instance.GetNowTime();

        // A negative difference means the deadline has passed; SetNextTime runs first so later
        // frames no longer match, and HideButton later moves the deadline again from the moment
        // the button goes away.
        if ((rareItemCoolTime - nowTIme).TotalSeconds < 0)
        {
            SetNextTime();
            ShowButton();
        }
    }

    /// <summary>
    /// Gates only the timer check in Update; the countdown coroutine keeps running while it is set.
    /// </summary>
    public void SetPause(bool pause)
    {
        _isPause = pause;
    }

    private void SetUILink()
    {
        // Needs a scene object named GamePlayScene; the effect objects are searched under it,
        // while the button objects are searched under this component's own object.
        GameObject root = UnityEngine.GameObject.Find("GamePlayScene");

        dozerBarEffect = GameUtility.FindRecursively(root.transform, "RareItemDozerbar");
        wallEffect = GameUtility.FindRecursively(root.transform, "RareItemThreeSetWall");
        rareItemButton = GameUtility.FindRecursively(gameObject, "Button (RareItem)");
        rareItemSet = GameUtility.FindRecursively(gameObject, "Button (RareItem)/Item");

        GameObject warningPanel = GameUtility.FindFast("Warning Panel", "FastFind");
        freezingWarningObject = GameUtility.FindRecursively(warningPanel, "Sprite (Freezing Warning)");
        // Both effect objects start hidden; ThunderShakeCoroutine shows the lightning only while
        // it plays.
        freezingWarningObject.SetActive(false);

        GameObject subRoot = GameUtility.FindFast("Panel (OnlyEffect)", "FastFind");
        _thunderShakerEffectObject = GameUtility.FindRecursively(subRoot.transform, "Effect_LightningFx_00");
        _thunderShakerEffectObject.SetActive(false);
    }

    private void SetNextTime()
    {
        // Boss mode shortens the interval to 60 seconds instead of 120, counted from the moment of
        // this call.
        float spawnTime = SallySpecialStageController.Instance.railController.IsBossMode() ? nextShowButtonTimeSecondsForBoss : nextShowButtonTimeSecondsForNormal;
        rareItemCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(spawnTime);
    }

    public void HideButton()
    {
        // Returns early when the button is already hidden, so a second call, for example after
        // OpenPopup hid it, does not push the deadline again.
        if (!rareItemButton.activeSelf)
            return;

        SetNextTime();
        ResetButton();
        rareItemButton.SetActive(false);
        // The string form stops only coroutines started by name, which is how ShowButton starts
        // this one.
        StopCoroutine("CountdownButtonAnimation");
    }

    public void ShowButton()
    {
        rareItemButton.SetActive(true);

        // Roll and icon are set before the countdown starts; ResetButton then clears any earlier
        // countdown or tween and restores full scale, so the scale-in starts from a known state.
        currentItemType = GetNextRareItemType();
        SetupButton(currentItemType);

        ResetButton();

        StartCoroutine("CountdownButtonAnimation");
    }

    private RareItemType GetNextRareItemType()
    {
        RareItemType nextRareItemType = RareItemType.Null;
        // Compared with <= below, so a table value of 10 makes every roll up to 10 pick the rarer
        // item (Freezing in boss mode, ThunderShake otherwise) and any larger roll pick the other
        // one.
        uint randolNum = DzWell512Random.Next(100);

        if (SallySpecialStageController.Instance.railController.IsBossMode())
        {
            // Boss mode only offers Freezing or PowerUp and normal mode only ThunderShake or
            // WallPower, so Null is never returned.
            int bossProb = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "Probability", 3);

           nextRareItemType = (randolNum <= bossProb) ? RareItemType.Freezing : RareItemType.PowerUp;
        }
        else
        {
            int normalProb = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "Probability", 1);
            nextRareItemType = (randolNum <= normalProb) ? RareItemType.ThunderShake : RareItemType.WallPower;
        }

        return nextRareItemType;
    }

    private void SetupButton(RareItemType rareItemType)
    {
        // The EventSet child is shown only while a rare item sale runs for the current game.
        if (GlobalService.Instance.SaleBonusMgr.IsRareItemSale(GlobalService.Instance.CurrentGameId))
        {
            GameUtility.FindRecursively(rareItemButton, "EventSet").SetActive(true);
        }
        else
        {
            GameUtility.FindRecursively(rareItemButton, "EventSet").SetActive(false);
        }

        UISprite itemIconSprite = GameUtility.FindRecursively<UISprite>(rareItemButton, "ScaleUp/Sprite (Item)");
        GameUtility.SetSpriteProperty(itemIconSprite, SallySpecialRareItemPopup.GetItemSpriteName(rareItemType));
    }

    private void ResetButton()
    {
        // Scale and tweens are reset on this component's object, which is the one the countdown
        // animates, not on rareItemButton itself.
        transform.localScale = new Vector3(1f, 1f, 1f);
        StopCoroutine("CountdownButtonAnimation");
        iTween.Stop(gameObject);
    }

    private IEnumerator CountdownButtonAnimation()
    {
        float showTime = 1f;
        float hideTime = 1.5f;

        // With false the item set is made active; this is the only call.
        UpdateButtonDraw(false);
        // Grows from 0.01 to the current scale, 1 after ResetButton, over one second after a 0.1
        // second delay; the wait below is showTime, so pulses begin 0.1 seconds before the growth
        // ends.
        iTween.ScaleFrom(gameObject,
                         iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f),
                                     "time", showTime,
                                     "delay", 0.1f,
                                     "looptype", iTween.LoopType.none));

        yield return new WaitForSeconds(showTime);

        // With the default 4.0 there are four pulses of about one second each, plus any time spent
        // in WaitForPause before each one.
        int waitTime = (int)waitButtonTime;
        while (waitTime > 0)
        {
            yield return StartCoroutine(AppEnvironment.Instance.WaitForPause());

            SoundDefine.Play(SoundDefine.SoundId.UI_BT_RareItem);
            iTween.PunchScale(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
            yield return new WaitForSeconds(1f);
            waitTime--;
        }

        // Restores full scale so leftover punch offsets do not skew the shrink.
        transform.localScale = new Vector3(1f, 1f, 1f);

        // Shrinks to 0.1 over 1.5 seconds; on completion iTween sends a HideButton message to this
        // object, which hides the button and schedules the next deadline.
        iTween.ScaleTo(gameObject,
                       iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f),
                                   "time", hideTime,
                                   "delay", 0.1f,
                                   "looptype", iTween.LoopType.none,
                                   "oncomplete", "HideButton",
                                   "oncompletetarget", gameObject));
    }

    private void UpdateButtonDraw(bool showCountdown)
    {
        rareItemSet.SetActive(!showCountdown);
    }

    /// <summary>
    /// Ignored while the game is paused; otherwise opens the popup for the type rolled by the
    /// latest ShowButton.
    /// </summary>
    private void OnClickRare()
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
        {
            return;
        }
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        OpenPopup(currentItemType);
    }

    private void OpenPopup(RareItemType rareItemType)
    {
        // Hiding first stops the countdown coroutine and this object's tweens, so the shrink does
        // not send HideButton again, and starts the next interval.
        HideButton();

        // Types without a map entry (Null, Max) keep the NULL reservation type.
        ReqGetReservedItemKey.ItemReservationType key = ReqGetReservedItemKey.ItemReservationType.NULL;
        if (itemReservationMap.ContainsKey(rareItemType))
        {
            key = itemReservationMap[rareItemType];
        }

        // A reservation type already used, or the enum's zero value, skips the server and opens a
        // regular purchase with key -1; otherwise a reserved key is requested first.
        if (AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(key) || key == 0)
        {
            SallySpecialRareItemPopup popup = LazyPopupManager.Instance.Open<SallySpecialRareItemPopup>(SolreVel.PopupName.RareItem);
            popup.OpenManual(rareItemType, () => { UseItem(rareItemType); }, -1);
        }
        else
        {
            RequestRareItemReservedItemKey(rareItemType, key);
        }
    }

    private void RequestRareItemReservedItemKey(RareItemType rareItemType, ReqGetReservedItemKey.ItemReservationType reservedItemType)
    {
        // The loading indicator stays up until the response and is cleared before the error check,
        // on both paths.
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOGetReservedItemKey.Request(reservedItemType, (res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                // On error no popup opens and the reservation is not marked used, so the next
                // click on this type asks the server again.
                return;
            }

            // Marked used before the popup opens, so later offers of this type go straight to the
            // regular purchase.
            AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);

            SallySpecialRareItemPopup popup = LazyPopupManager.Instance.Open<SallySpecialRareItemPopup>(SolreVel.PopupName.RareItem);

            if (res.rewardYn)
            {
                // A rewardYn response is shown as a paid item, because the popup treats only -1 as
                // not free.
                res.itemKey = -1;
            }

            popup.OpenManual(rareItemType, () => { UseItem(rareItemType); }, res.itemKey);
        });
    }
    
    public void UseItem(RareItemType rareItemType)
    {
        // Applies the effect at once, except WallPower, which waits one second of unpaused time
        // through WhileRunAfter.
        switch (rareItemType)
        {
            case RareItemType.ThunderShake:
                StartCoroutine(ThunderShakeCoroutine());
                break;
            case RareItemType.WallPower:
                StartCoroutine(WhileRunAfter(1f, WallPush));
                break;
            case RareItemType.Freezing:
                // Freezing and PowerUp pass a FunctionValue table entry straight to the regen and
                // turret controllers.
                int randomValueForFreeze = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "FunctionValue", 3);
                SallySpecialStageController.Instance.railController.RegenController.SetFreezing(randomValueForFreeze);
                break;
            case RareItemType.PowerUp:
                int randomValueForPower = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "FunctionValue", 4);
                SallySpecialStageController.Instance.turretController.SetBuffCoinPower(_powerUpCoinPower, randomValueForPower);
                break;
            default:
                OcDebug.LogWarning("Invalid rareItemType: " + rareItemType.ToString());
                break;
        }


        // Runs for every type, including the warning case, restarting the interval from the moment
        // of use.
        SetNextTime();
    }

    private void WallPush()
    {
        // The same table value is passed to the wall, the push bar and the coin power buff.
        int buffTime = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "FunctionValue", 2);
        isRareWallUsing = true;
        SallySpecialStageController.Instance.gamePlay_Wall.Play(buffTime);

        // Both flags are set before the calls, so wall arrival and pull events raised afterwards
        // see them.
        isRarePushUsing = true;
        float pullScale = 1f;
        GPBaseMain.Instance.gamePlay_PushBar.SetLongPushSallySpecial(pullScale, buffTime);
        SallySpecialStageController.Instance.turretController.SetBuffCoinPower(_wallPowerCoinPower, buffTime);

    }

    private IEnumerator ThunderShakeCoroutine()
    {
        _thunderShakerEffectObject.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(_thunderShakerEffectObject.transform);
        SoundDefine.Play(SoundDefine.SoundId.UI_Thunder_Shake);

        // The shake and coin shower start only after the 1.7 second lightning has stopped and been
        // hidden.
        yield return new WaitForSeconds(1.7f);
        GameUtility.StopParticleSystemRecursively(_thunderShakerEffectObject.transform);
        _thunderShakerEffectObject.SetActive(false);

        int coinAmount = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "FunctionValue", 1);
        GPBaseMain.Instance.gamePlay_Shaker.Shake(98f);
        GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnPlate(coinAmount);
    }

    private IEnumerator WhileRunAfter(float waitTime, ItemUseDelegate itemUseDelegate)
    {
        float elaspedTime = 0.0f;
        // Elapsed time grows only on unpaused frames, and <= means the delegate runs on the first
        // frame after the total exceeds waitTime; at 60 frames per second a 1 second wait takes
        // about 61 unpaused frames.
        while (elaspedTime <= waitTime)
        {
            if (!GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            {
                elaspedTime += Time.deltaTime;
            }
            yield return null;
        }

        if (itemUseDelegate != null)
        {
            itemUseDelegate();
        }
    }

    private void AddItemEvent()
    {
        // Each Add is paired with a Remove in RemoveItemEvent, which OnDestroy calls with the same
        // methods.
        GPBaseMain.Instance.gamePlay_PushBar.AddEventPull(PullUseStartEvent);
        SallySpecialStageController.Instance.gamePlay_Wall.AddEventItemUseEnd(WallEndEvent);
        SallySpecialStageController.Instance.gamePlay_Wall.AddEventWallArrive(WallArriveEvent);
    }

    private void RemoveItemEvent()
    {
        GPBaseMain.Instance.gamePlay_PushBar.RemoveEventPull(PullUseStartEvent);
        SallySpecialStageController.Instance.gamePlay_Wall.RemoveEventItemUseEnd(WallEndEvent);
        SallySpecialStageController.Instance.gamePlay_Wall.RemoveEventWallArrive(WallArriveEvent);
    }

    private void WallEndEvent()
    {
        isRareWallUsing = false;
    }

    private void WallArriveEvent()
    {
        if (isRareWallUsing)
        {
            StartCoroutine("WallSparkBlink");
        }
    }

    private IEnumerator WallSparkBlink()
    {
        // One blink: the effect is on for 1 second, then off for 1 second.
        float blinkTime = 1f;
        int blinkCount = 1;
        for (int i = 0; i < blinkCount; i++)
        {
            wallEffect.SetActive(true);
            yield return new WaitForSeconds(blinkTime);
            wallEffect.SetActive(false);
            yield return new WaitForSeconds(blinkTime);
        }
    }

    private IEnumerator DozerBarSparkBlink()
    {
        float blinkTime = 0.1f;
        int blinkCount = 2;
        // The <= bound gives three blinks for a blinkCount of 2, each 0.1 seconds on and 0.1 off,
        // 0.6 seconds in total.
        for (int i = 0; i <= blinkCount; i++)
        {
            dozerBarEffect.SetActive(true);
            yield return new WaitForSeconds(blinkTime);
            dozerBarEffect.SetActive(false);
            yield return new WaitForSeconds(blinkTime);
        }
    }

    private void PullUseStartEvent()
    {
        // Only the first pull after WallPush blinks; clearing the flag makes later pulls do
        // nothing here.
        if (isRarePushUsing)
        {
            StartCoroutine("DozerBarSparkBlink");
            isRarePushUsing = false;
        }
    }
}

/*
 * Drives the pull button of the currently selected gacha machine. It picks one of five play modes
 * for each machine and shows only the matching button under the set for the machine's gacha type,
 * along with its price, daily limit and ticket labels. RefreshInfo reads the selected machine from
 * GotchaManager and runs SetPalyType to decide the mode into mGotchaPlayType; the label setters
 * then read that same field, so the mode must be decided before they run. The one-time free play
 * is tracked per machine in mGotchaFreeOnceInfoDictionary, filled from local player prefs or from
 * a server request whose callback calls RefreshInfo again. A click dispatches on the stored mode
 * to one of three run requests, each of which plays the machine shake and capsule popup on success
 * and updates the shared reward part status.
 */
using System.Collections.Generic;
using UnityEngine;

public class GotchaButtonInfo : MonoBehaviour
{
    /// <summary>
    /// One set root per gacha type, found by the GachaType name; only indices 0 and 1 exist, so a
    /// gachaType cast to an index must stay below 2.
    /// </summary>
    GameObject[] mGoButtonSet;
    /// <summary>
    /// Buttons are indexed [gacha type][play type], and each row has Max (5) slots for FreeOnce
    /// through Expired, so GotchaPlayType.Null (-1) can never be used as an index.
    /// </summary>
    GameObject[][] mGoButtons;
    GameObject mGoButtonBG;

    UILabel mUILabelDayMax;
    UILabel mUILabelDayUser;

    UILabel mUILabelprice;
    UILabel mUILabelpriceSale;

    UILabel mUILabelTicketUser;

    UISprite mUISpriteCancleBar;

    Dictionary<int, GotchaFreeOnceInfo> mGotchaFreeOnceInfoDictionary;

    /// <summary>
    /// Null means no mode is decided; it stays Null after ResetButtonType until SetPalyType assigns
    /// a mode, including while the first free-play request for a machine is pending.
    /// </summary>
    GotchaPlayType mGotchaPlayType = GotchaPlayType.Null;

    class GotchaFreeOnceInfo
    {
        public int freeItemId;
        public long freeItemKey;
        /// <summary>
        /// True once the free play is used, per player prefs or the server; while false, FreeOnce
        /// is offered and freeItemId and freeItemKey are sent with the run request.
        /// </summary>
        public bool rewardYn;
    }

    /// <summary>
    /// Values 0 to 4 double as indices into each row of mGoButtons and their names as child object
    /// names, so reordering or renaming members changes which buttons are found.
    /// </summary>
    enum GotchaPlayType
    {
        Null = -1,
        FreeOnce = 0,
        FreePointUse,
        Normal,
        Sale,
        Expired,
        Max
    }

    public void ResetButtonType()
    {
        // With the mode cleared, the daily limit pass that RefreshInfo runs before SetPalyType
        // changes nothing, and no button is shown if SetPalyType leaves the mode unset.
        mGotchaPlayType = GotchaPlayType.Null;
    }

    void Awake()
    {
        UIButtonMessageOptional buttonMessage = GameUtility.FindRecursively<UIButtonMessageOptional>(transform, "Button (Gotcha)", false);

        // Bound only here, so the SetUIInfo call that OnEnable may make adds no second binding.
        buttonMessage.onAction = OnClickPullTheLever;

		SetUIInfo ();
    }

    void SetUIInfo()
    {
        mGoButtonBG = GameUtility.FindRecursively(transform, "ButtonBG");

        // Both arrays are sized 2 to hold the two gacha type sets expected under this object.
        mGoButtonSet = new GameObject[2];
        mGoButtons = new GameObject[2][];

        mGotchaFreeOnceInfoDictionary = new Dictionary<int, GotchaFreeOnceInfo>();

        for (int i = 0; i < mGoButtons.Length; i++)
        {
            // Lookups go by enum names: a GachaType name finds the set, then each play type name
            // from FreeOnce to Expired is searched under it.
            mGoButtonSet[i] = GameUtility.FindRecursively(transform, ((GachaType)i).ToString());
            mGoButtons[i] = new GameObject[(int)GotchaPlayType.Max];

            for (int j = 0; j < (int)GotchaPlayType.Max; j++)
            {
                mGoButtons[i][j] = GameUtility.FindRecursively(mGoButtonSet[i], ((GotchaPlayType)j).ToString());
                // Every button starts hidden; RefreshInfo activates at most one per set.
                mGoButtons[i][j].SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        // Rebuilds the lookups if they are missing, since RefreshInfo returns early when
        // mGoButtons is null.
        if (null == mGoButtons)
        {
            SetUIInfo();
        }

        RefreshInfo();
    }

    void SetPalyType(GachaMachineInfo info)
    {
        // Entries are cached per machine id, so the server is asked about the one free play at
        // most once per machine while this component lives, unless that request fails.
        int machineID = info.machineId;
        int machineMaxCount = info.freeTicketRunCount;
        int userMachineCount = GlobalService.Instance.Goods.GetGotchaTicketAmount(info.payInfoList[1].payItemId);
        // Ids 1 to 3 map to a reservation type; any other id gives NULL.
        ReqGetReservedItemKey.ItemReservationType itemReservationType = SetReservedKey(machineID);
        // A fresh entry is built on every call but stored only when the machine has none yet.
        GotchaFreeOnceInfo gotchaFreeOnceInfo = new GotchaFreeOnceInfo();

        if (!info.IsGotchaAvalable())
        {
            // Returns before anything is cached, so an expired machine never gets a free-play
            // entry or request.
            mGotchaPlayType = GotchaPlayType.Expired;
            return;
        }

        if (!mGotchaFreeOnceInfoDictionary.ContainsKey(machineID))
        {
            //key없을때 처음 호출
            mGotchaFreeOnceInfoDictionary.Add(machineID, gotchaFreeOnceInfo);
            // Local prefs are checked first; only a machine not marked as used there leads to a
            // server request.
            mGotchaFreeOnceInfoDictionary[machineID].rewardYn = AppEnvironment.Instance
                .PlayerPref.IsUsedReservedItem(itemReservationType);

            if (mGotchaFreeOnceInfoDictionary[machineID].rewardYn) //true이미 사용한 경우
            {
                SetOnceFreeUsedType(info, machineID, machineMaxCount, userMachineCount);
            }
            else //fals사용하지 않은경우
            {
                // While the request is pending, mGotchaPlayType keeps its previous value; the
                // callback's RefreshInfo re-enters this method, which then takes the cached-entry
                // branch.
                SceneManager.Instance.SetSallyLoading(true);
                //처음 플레이시  1회무료 인형뽑기 true대리 false 1회 진행 전 tru이미 1회를 진행한 경우
                DORTERIOGetReservedItemKey.Request(itemReservationType, delegate(ResGetReservedItemKey res)
                {
                    SceneManager.Instance.SetSallyLoading(false);

                    if (res.dozerResult.IsError())
                    {
                        // Dropping the entry makes the next refresh send the request again.
                        mGotchaFreeOnceInfoDictionary.Remove(machineID);
                        return;
                    }

                    mGotchaFreeOnceInfoDictionary[machineID].rewardYn = res.rewardYn;

                    if (!res.rewardYn)
                    {
                        // The item id and key are kept for RequestGachaFreeOnceRun, which sends
                        // them with the free run.
                        mGotchaFreeOnceInfoDictionary[machineID].freeItemId = res.itemId;
                        mGotchaFreeOnceInfoDictionary[machineID].freeItemKey = res.itemKey;
                        mGotchaPlayType = GotchaPlayType.FreeOnce;
                        RefreshInfo();
                    }
                    else
                    {
                        // Re-entering with the cached rewardYn set to true routes this machine to
                        // SetOnceFreeUsedType.
                        RefreshInfo();
                    }                    
                });

            }
        }
        else //key 잇으면 이전 호출
        {
            if (mGotchaFreeOnceInfoDictionary[machineID].rewardYn) //true이미 1회를 진행한 경우 
            {
                SetOnceFreeUsedType(info, machineID, machineMaxCount, userMachineCount);
            }
            else //false 1회 진행 전
            {
                mGotchaPlayType = GotchaPlayType.FreeOnce;
            }
        }
    }

    /// <summary>
    /// Used once the free play is gone: FreePointUse if the machine's free point is full or
    /// userCount has reached freeMaxCount, otherwise Sale or Normal by machineSaleYn. Example:
    /// freeMaxCount 10 and userCount 10 give FreePointUse; userCount 3 on a sale machine gives
    /// Sale.
    /// </summary>
    void SetOnceFreeUsedType(GachaMachineInfo info, int machineID, int freeMaxCount, int userCount)
    {
        if (info.IsFullFreePoint())
        {
            mGotchaPlayType = GotchaPlayType.FreePointUse;
        }
        else
        {
            if (info.machineSaleYn)
            {
                if (freeMaxCount <= userCount)
                {
                    mGotchaPlayType = GotchaPlayType.FreePointUse;
                }
                else
                {
                    mGotchaPlayType = GotchaPlayType.Sale;
                }
            }
            else
            {
                if (freeMaxCount <= userCount)
                {
                    mGotchaPlayType = GotchaPlayType.FreePointUse;
                }
                else
                {
                    mGotchaPlayType = GotchaPlayType.Normal;
                }
            }
        }
    }

    /// <summary>
    /// Only maps an id to a type and writes no state; ids 2 and 3 map to C and B in that order, and
    /// any other id logs and returns NULL.
    /// </summary>
    ReqGetReservedItemKey.ItemReservationType SetReservedKey(int machineID)
    {
        ReqGetReservedItemKey.ItemReservationType itemReservationType = ReqGetReservedItemKey.ItemReservationType.NULL;

        switch (machineID)
        {
            case 1:
                itemReservationType = ReqGetReservedItemKey.ItemReservationType.GACHA_ONCE_A_FREE;
            break;
            case 2:
                itemReservationType = ReqGetReservedItemKey.ItemReservationType.GACHA_ONCE_C_FREE;
            break;
            case 3:
                itemReservationType = ReqGetReservedItemKey.ItemReservationType.GACHA_ONCE_B_FREE;
            break;
            default:
                OcDebug.LogInfomation("Undefined gacha machineID" + machineID.ToString());
            break;
        }

        return itemReservationType;
    }

    /// <summary>
    /// With refleshBubbleOnly true, buttons are neither hidden nor activated; only the mode and
    /// labels are recomputed, though the set for the machine's gacha type is still activated.
    /// </summary>
    public void RefreshInfo(bool refleshBubbleOnly = false)
    {
        if (!refleshBubbleOnly)
        {
            if (null == mGoButtons)
                return;

            for (int i = 0; i < mGoButtons.Length; i++)
            {

                // A missing set stops the whole loop, so the sets after it are not hidden.
                if (null == mGoButtonSet[i])
                    return;

                mGoButtonSet[i].SetActive(false);

                for (int j = 0; j < (int)GotchaPlayType.Max; j++)
                {
                    mGoButtons[i][j].SetActive(false);
                }
            }
        }

        // The first SetDailyLimitInfo pass runs with the mode left from the previous refresh
        // (nothing happens if it is Null); the pass after SetPalyType uses the new mode.
        GachaMachineInfo info = GotchaManager.Instance.GetSelectedGotchaMachine();

        //미리 한번씩 셋 리미트를 체크했다.
        SetDailyLimitInfo(ref info);

        // With no selected machine, no set is activated, so after a full refresh every set stays
        // hidden.
        if (info != null)
        {
            SetPalyType(info);

            mGoButtonSet[(int)info.gachaType].SetActive(true);

            if (!refleshBubbleOnly)
            {
                //해당 가챠타입 버튼를 셋 해준다.
                if (mGotchaPlayType != GotchaPlayType.Null)
                {
                    mGoButtons[(int)info.gachaType][(int)mGotchaPlayType].SetActive(true);
                }

                if (mGotchaPlayType == GotchaPlayType.Expired)
                {
                    // The background is hidden only for expired machines.
                    mGoButtonBG.SetActive(false);
                }
                else
                {
                    mGoButtonBG.SetActive(true);
                }

                if (mGotchaPlayType != GotchaPlayType.FreePointUse)
                {
                    // Any iTween on this object, such as the punch from StartFreeButtonPunch, is
                    // stopped unless the mode is FreePointUse.
                    iTween.Stop(gameObject);
                }
            }

            //가격표 갱신
            SetPriceInfo(ref info);

            //일일제한 갱신
            SetDailyLimitInfo(ref info);

            //티켓의 경우 가진 수량 셋
            SetTicketCount(ref info);

        }
    }

    public void StartFreeButtonPunch()
    {
        // A 0.2 punch on x and y over 0.5 seconds, played once.
        iTween.PunchScale(gameObject, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.5f, "looptype", iTween.LoopType.none));
    }

    /// <summary>
    /// Labels are looked up inside the active button each time, so they follow whichever of Normal
    /// or Sale is shown; other modes show no daily limit.
    /// </summary>
    public void SetDailyLimitInfo(ref GachaMachineInfo info)
    {
        if (info == null)
            return;

        if (info.runLimitedYn)
        {
            if (mGotchaPlayType == GotchaPlayType.Normal || mGotchaPlayType == GotchaPlayType.Sale)
            {
                mUILabelDayMax = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (DayMax)");
                mUILabelDayUser = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (DayUser)");

                //맥스수치
                mUILabelDayMax.text = info.runCount.ToString();

                //회차 * 버튼마다 다를 수 있음
                int limitCount = info.runCount - info.curRunCount;

                // Example: runCount 5 and curRunCount 2 show 3 left; curRunCount 7 gives -2, which
                // is clamped to 0.
                limitCount = Mathf.Clamp(limitCount, 0, info.runCount);

                mUILabelDayUser.text = limitCount.ToString();
            }
        }
    }

    /// <summary>
    /// Unlike SetDailyLimitInfo it has no null check; RefreshInfo calls it only with a non-null
    /// info.
    /// </summary>
    public void SetTicketCount(ref GachaMachineInfo info)
    {
        //티켓 소유수 표시
        if (info.gachaType == GachaType.TICKET_GACHA)
        {
            if (mGotchaPlayType == GotchaPlayType.Normal || mGotchaPlayType == GotchaPlayType.Sale)
            {
                mUILabelTicketUser = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (TicketUser)");
                mUILabelTicketUser.text = GlobalService.Instance.Goods.GetGotchaTicketAmount(info.payInfoList[0].payItemId).ToString();
            }
            else if (mGotchaPlayType == GotchaPlayType.FreePointUse)
            {
                // In FreePointUse the count is written into both the Normal and Sale buttons,
                // which stay hidden in that mode, so the value is already current when either is
                // shown again.
                mUILabelTicketUser = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)GotchaPlayType.Normal], "Label (TicketUser)");
                mUILabelTicketUser.text = GlobalService.Instance.Goods.GetGotchaTicketAmount(info.payInfoList[0].payItemId).ToString();

                mUILabelTicketUser = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)GotchaPlayType.Sale], "Label (TicketUser)");
                mUILabelTicketUser.text = GlobalService.Instance.Goods.GetGotchaTicketAmount(info.payInfoList[0].payItemId).ToString();
            }
        }
    }

    public void SetPriceInfo(ref GachaMachineInfo info)
    {
        // Only Normal and Sale set price labels; other modes leave them as they are.
        if (mGotchaPlayType == GotchaPlayType.Normal)
        {
            mUILabelprice = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (price)");
            mUILabelprice.text = info.payInfoList[0].price.ToString();
        }
        else if (mGotchaPlayType == GotchaPlayType.Sale)
        {
            mUILabelprice = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (price)");
            mUILabelpriceSale = GameUtility.FindRecursively<UILabel>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Label (priceSale)");

            mUISpriteCancleBar = GameUtility.FindRecursively<UISprite>(mGoButtons[(int)info.gachaType][(int)mGotchaPlayType], "Sprite (item_buy_popup_bar)");

            // Sale shows the list price from payInfoList[0] next to the sale price from
            // machineSaleInfo[0].
            mUILabelprice.text = info.payInfoList[0].price.ToString();
            mUILabelpriceSale.text = info.machineSaleInfo[0].price.ToString();

            // The cancel bar sprite is sized from the list price, not the sale price.
            GameUtility.AdjustCancleBarSize(mUISpriteCancleBar, 
                info.payInfoList[0].price, 28, 16);
        }
    }

    void OnClickPullTheLever()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        GachaMachineInfo info = GotchaManager.Instance.GetSelectedGotchaMachine();

        // Checked before the mode, so it applies to every mode; a Null mode passes this check,
        // then matches no case, and the click does nothing.
        if (!info.IsEventTime())
        {
            GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
            return;
        }

        //인형뽑기 진행
        switch (mGotchaPlayType)
        {
            case GotchaPlayType.FreeOnce:
                RequestGachaFreeOnceRun(info);
                break;
            case GotchaPlayType.FreePointUse:
                RequestGachaFreePointRun(info);
                break;
            case GotchaPlayType.Expired:
                GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
                RefreshInfo();
                break;
            case GotchaPlayType.Normal:
            case GotchaPlayType.Sale:

                if (info.runLimitedYn)
                {
                    // Compares the locally counted curRunCount, which RequestGachaRun increments
                    // after each successful limited run.
                    if (info.curRunCount >= info.runCount)
                    {
                        //일일제한 도달 오픈
                        GotchaExceptionPopup.Instance.OpenOverPlayAlarm();
                        return;
                    }
                }

                RequestGachaRun(info);

                break;
        }        
    }

    void RequestGachaFreePointRun(GachaMachineInfo info)
    {
        // The capsule popup is opened and its atlas loaded before the availability check, so it is
        // already open when the expired path returns.
        GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect).GetComponent<GotchaCapsulePopup>();

        popup.LoadCapsuleAtlas(info);

        SceneManager.Instance.SetSallyLoading(true);

        if (!info.IsGotchaAvalable())
        {
            mGotchaPlayType = GotchaPlayType.Expired;
            SceneManager.Instance.SetSallyLoading(false);
            GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
            return;
        }

        // Only two error kinds show a popup; any other error simply returns with the loading
        // indicator cleared.
        DORTERIOGachaRunByPoint.Request(info.machineId, delegate(ResGachaRun res)
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                if (res.dozerResult.IsEmptyGachaRewardCount())
                {
                    GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
                    GotchaManager.Instance.SetTotalSoldOut(info);
                }
                else if (res.dozerResult.IsAllCompleteRewardGacha())
                {
                    GotchaExceptionPopup.Instance.OpenCantUseAlarm();
                }
                return;
            }

            GameObject goMachine = GotchaPopup.Instance.GetCurrentGotchaMachine();

            if (null != goMachine)
            {
                // The capsule popup starts only after the machine's shake finishes and closes from
                // its own completion callback; without a current machine neither plays, but the
                // data below is still updated.
                goMachine.GetComponent<GotchaMachine>().PlayShake(delegate()
                {
                    popup.StartPopupCapsule(res, info, delegate()
                    {
                        popup.ClosePopup();
                    });
                });
            }

            if (null != res.itemList)
            {
                UserDataManager.LoadDataWithCMD(res);
            }

            // Replaces the manager's reward part status for this machine with the server's list
            // before the manager reloads it.
            GotchaManager.Instance.GachaRewardpartsDictionary[info.machineId] = res.rewardPartStatusList;
            GotchaManager.Instance.ReloadGachaRewardPartStatus(info.machineId);

            GotchaPopup.Instance.RefreshButtonInfo();
            GotchaPopup.Instance.EmptySlider();
        });
    }

    void RequestGachaFreeOnceRun(GachaMachineInfo info)
    {
        GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect).GetComponent<GotchaCapsulePopup>();

        popup.LoadCapsuleAtlas(info);

        // Indexes the dictionary directly, so the machine must have an entry; the FreeOnce mode is
        // only set once an entry exists.
        int itemId = mGotchaFreeOnceInfoDictionary[info.machineId].freeItemId;
        long itemKey = mGotchaFreeOnceInfoDictionary[info.machineId].freeItemKey;

        SceneManager.Instance.SetSallyLoading(true);

        if (!info.IsGotchaAvalable())
        {
            mGotchaPlayType = GotchaPlayType.Expired;

            SceneManager.Instance.SetSallyLoading(false);

            GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
            return;
        }

        // The specific result checks come before the generic IsError, so those two kinds get their
        // popups before any other error returns.
        DORTERIOGachaFreeOnceRun.Request(itemId, 1, itemKey, delegate(ResGachaRun res)
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsEmptyGachaRewardCount())
            {
                GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
                GotchaManager.Instance.SetTotalSoldOut(info);
                return;
            }
            else if (res.dozerResult.IsAllCompleteRewardGacha())
            {
                GotchaExceptionPopup.Instance.OpenCantUseAlarm();
                return;
            }

            if (res.dozerResult.IsError())
            {
                return;
            }

            GameObject goMachine = GotchaPopup.Instance.GetCurrentGotchaMachine();

            if (null != goMachine)
            {
                goMachine.GetComponent<GotchaMachine>().PlayShake(delegate()
                {
                    popup.StartPopupCapsule(res, info, delegate()
                    {
                        popup.ClosePopup();
                    });
                });
            }

            if (null != res.itemList)
            {
                UserDataManager.LoadDataWithCMD(res);
            }

            GotchaManager.Instance.GachaRewardpartsDictionary[info.machineId] = res.rewardPartStatusList;
            GotchaManager.Instance.ReloadGachaRewardPartStatus(info.machineId);

            // Marks the free play as used in both player prefs and the cached entry, so later
            // SetPalyType calls go straight to SetOnceFreeUsedType without a server request.
            AppEnvironment.Instance.PlayerPref.UseReservedItem(SetReservedKey(info.machineId));

            mGotchaFreeOnceInfoDictionary[info.machineId].rewardYn = true;
            
            GotchaPopup.Instance.RefreshButtonInfo();
            GotchaPopup.Instance.EmptySlider();
        });
    }

    void RequestGachaRun(GachaMachineInfo info)
    {
        int usePrice = 0;

        // The price is used only for the sufficiency check below: sale info in Sale mode, the
        // first pay entry otherwise.
        if(mGotchaPlayType == GotchaPlayType.Sale)
        {
            usePrice = info.machineSaleInfo[0].price;
        }
        else
        {
            usePrice = info.payInfoList[0].price;
        }

        //보유수량이 있을 때만

        GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect).GetComponent<GotchaCapsulePopup>();

        popup.LoadCapsuleAtlas(info);

        if (!info.IsGotchaAvalable())
        {
            mGotchaPlayType = GotchaPlayType.Expired;
            
            SceneManager.Instance.SetSallyLoading(false);
            
            GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
            return;
        }

        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOGachaRunByChipOrTicket.Request(info.machineId, delegate(ResGachaRun res)
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsEmptyGachaRewardCount())
            {
                GotchaExceptionPopup.Instance.OpenExpireAlarm(info);
                GotchaManager.Instance.SetTotalSoldOut(info);
                return;
            }
            else if (res.dozerResult.IsAllCompleteRewardGacha())
            {
                GotchaExceptionPopup.Instance.OpenCantUseAlarm();
                return;
            }

            // The sufficiency check runs after the server response, and a false result returns
            // before the error check, data updates and animation.
            var methodResult = SufficientCheck.Instance.IsSufficient(
                (SolreVel.EItemNum)info.payInfoList[0].payItemId,
                usePrice, true,
                info.payInfoList[0].payItemId);

            if (!methodResult)
            {
                return;
            }
            else
            {
                if (res.dozerResult.IsError())
                {
                    return;
                }

                if (info.runLimitedYn)
                {
                    // Keeping the count locally keeps the daily limit label and the click check
                    // current without reloading machine data.
                    info.curRunCount++;
                }

                GameObject goMachine = GotchaPopup.Instance.GetCurrentGotchaMachine();

                if (null != goMachine)
                {
                    goMachine.GetComponent<GotchaMachine>().PlayShake(delegate()
                    {
                        popup.StartPopupCapsule(res, info, delegate()
                        {
                            popup.ClosePopup();
                        });
                    });
                }                

                if (null != res.itemList)
                {
                    UserDataManager.LoadDataWithCMD(res);
                    GlobalBtnManager.Instance.ResetNum();
                }

                GotchaManager.Instance.GachaRewardpartsDictionary[info.machineId] = res.rewardPartStatusList;
                GotchaManager.Instance.ReloadGachaRewardPartStatus(info.machineId);

                GotchaPopup.Instance.RefreshButtonInfo(true);
            }
        });
    }

    /// <summary>
    /// Chains chip or ticket runs, each callback calling this method again, until the amount of the
    /// second pay item reaches freeTicketRunCount, then performs a free point run; each pass turns
    /// loading on, and only the final free point run's callback turns it off.
    /// </summary>
    public void FreePointRunDemo()
    {
        SceneManager.Instance.SetSallyLoading(true);

        GachaMachineInfo info = GotchaManager.Instance.GetSelectedGotchaMachine();
        int machineMaxCount = info.freeTicketRunCount;
        int userMachineCount = GlobalService.Instance.Goods.GetGotchaTicketAmount(info.payInfoList[1].payItemId);

        if (machineMaxCount <= userMachineCount)
        {
            RequestGachaFreePointRun(info);
        }
        else
        {
            DORTERIOGachaRunByChipOrTicket.Request(info.machineId, delegate(ResGachaRun res)
            {
                if (null != res.itemList)
                {
                    UserDataManager.LoadDataWithCMD(res);
                    GlobalBtnManager.Instance.ResetNum();
                }

                FreePointRunDemo();
            });
        }
    }

    /// <summary>
    /// Repeats chip or ticket runs until a response has both completeRewardYn and bNewPart, then
    /// plays and applies only that final result; loading stays on through the earlier runs, and
    /// curRunCount grows on every response for a limited machine.
    /// </summary>
    public void Complete1PrizeRunDemo()
    {
        SceneManager.Instance.SetSallyLoading(true);

        GachaMachineInfo info = GotchaManager.Instance.GetSelectedGotchaMachine();

        DORTERIOGachaRunByChipOrTicket.Request(info.machineId, delegate(ResGachaRun res)
        {
            if (info.runLimitedYn)
            {
                info.curRunCount++;
            }

            if (res.completeRewardYn && res.bNewPart)
            {
                GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect).GetComponent<GotchaCapsulePopup>();
                popup.LoadCapsuleAtlas(info);

                SceneManager.Instance.SetSallyLoading(false);

                GameObject goMachine = GotchaPopup.Instance.GetCurrentGotchaMachine();

                if (null != goMachine)
                {
                    goMachine.GetComponent<GotchaMachine>().PlayShake(delegate()
                    {
                        popup.StartPopupCapsule(res, info, delegate()
                        {
                            popup.ClosePopup();
                        });
                    });
                }

                if (null != res.itemList)
                {
                    UserDataManager.LoadDataWithCMD(res);
                    GlobalBtnManager.Instance.ResetNum();
                }

                GotchaManager.Instance.GachaRewardpartsDictionary[info.machineId] = res.rewardPartStatusList;
                GotchaManager.Instance.ReloadGachaRewardPartStatus(info.machineId);

                GotchaPopup.Instance.RefreshButtonInfo(true);
            }
            else
            {
                Complete1PrizeRunDemo();
            }
        });
    }
}

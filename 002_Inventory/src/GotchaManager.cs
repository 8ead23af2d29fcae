/*
 * Caches the gacha machine, ticket and reward-part data fetched from the server, and drives the
 * coin counter and the popups built on that data. Each Request method turns the loading indicator
 * on, replaces one cached collection from the response and then runs its callback; a server error
 * disconnects the app and skips the callback. CreateGotcahTicketPref and AddCoin carry the machine
 * list into the stored ticket preferences, so the machine list should be fetched first.
 * GotchaHookingProcess uses the cached machines and the stored per-machine logs to choose at most
 * one popup to open. The ticket, coin and popup routines return at once unless the player language
 * is Japanese.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GotchaManager
{
    private static GotchaManager instance = null;
    /// <summary>
    /// Cleared by RequestMachineList when the server returns no machines, and read by
    /// IsGotchaActive. Nothing in this class sets it back to true.
    /// </summary>
    public static bool isGachaOn = true;
    
    /// <summary>
    /// Index 0 holds the normal prize atlas and index 1 the premium one. SetAtlasPrizeInfo fills
    /// both this array and the disabled variant below.
    /// </summary>
    public static UIAtlas[] AtlasPrize = null;
    public static UIAtlas[] AtlasPrizeDisable = null;

    /// <summary>
    /// Created on first access. Every method here reaches shared state through this single instance
    /// or through the static fields.
    /// </summary>
    public static GotchaManager Instance
    {
        get 
        {
            if (instance == null)
            {
                instance = new GotchaManager();
            }

            return instance;
        }
    }

    public GachaType mCenterGachaType;	//센터쪽 기계가 뭔지
    public DateTime getInfoTime;
    public GachaType CenterGachaType
    {
        get { return mCenterGachaType; }
        set { mCenterGachaType = value; }
    }

    private List<GachaMachineInfo> mGotchaMachineInfoList = null;
    
    /// <summary>
    /// The getter swaps a null list for an empty one. Assigning null, as RequestMachineList does
    /// when the response has no list, still leaves callers a list they can iterate.
    /// </summary>
    public List<GachaMachineInfo> GotchaMachineInfoList
    {
        get 
        {
            if(mGotchaMachineInfoList == null)
            {
                mGotchaMachineInfoList = new List<GachaMachineInfo>();
            }
            
            return mGotchaMachineInfoList;
        }
        set { mGotchaMachineInfoList = value; }
    }

    /// <summary>
    /// 획득하지 못한 아이템의 남은 횟수를 구함.
    /// </summary>
    /// <param name="machineID"></param>
    /// <param name="rewardID"></param>
    /// <returns></returns>
    public int GetPrizeRemainCount(int machineID, GachaRewardId rewardID)
    {
        // Both IDs must be present in the loaded lists, because the member access on the next line
        // needs a found machine.
        GachaMachineInfo machineInfo = GotchaMachineInfoList.Find(item => item.machineId == machineID);
        GachaRewardInfo rewardInfo = machineInfo.rewardList.Find(reward => reward.rewardId == rewardID);
        
        // The stored currentAmount is clamped in place, not only in the result. For example, with
        // total 10 and current 12 the current becomes 10 and the method returns 0.
        if(rewardInfo.currentAmount > rewardInfo.totalAmount)
        {
            rewardInfo.currentAmount = rewardInfo.totalAmount;
        }
        
        return rewardInfo.totalAmount - rewardInfo.currentAmount;
    }
    
    /// <summary>
    /// currentCount에 count를 더하고
    /// currentCount > totalCount이면
    /// currentCount를 totalCount로 맞춤
    /// </summary>
    /// <param name="info">가챠 기계 정보</param>
    /// <param name="rewardID">획득한 보상 ID</param>
    /// <param name="count">획득 개수</param>
    public void DecreaseTotalCount(GachaMachineInfo info, GachaRewardId rewardID, int count = 1)
    {
        // Despite its name, this method raises currentAmount, the taken count, and the remaining
        // count is derived from it later. With total 5, current 4 and count 3, current becomes 7
        // and is then clamped to 5.
        GachaRewardInfo rewardInf = info.rewardList.Find(reward => reward.rewardId == rewardID);
        rewardInf.currentAmount += count;

        if (rewardInf.currentAmount > rewardInf.totalAmount)
        {
            rewardInf.currentAmount = rewardInf.totalAmount;
        }
    }

    public void SetTotalSoldOut(GachaMachineInfo info)
    {
        // After this loop every reward's taken count equals its total, so GetPrizeRemainCount
        // returns 0 for each of them. The popup is then reset so its list and buttons show the
        // sold-out state.
        foreach(GachaRewardInfo rewardInfo in info.rewardList)
        {
            if (rewardInfo.currentAmount != rewardInfo.totalAmount)
            {
                rewardInfo.currentAmount = rewardInfo.totalAmount;
            }
        }

        GotchaPopup.Instance.OnReleaseListObject();
        GotchaPopup.Instance.RefreshButtonInfo(false);
    }

    public int GetGachaAvalableTime(GachaMachineInfo info)
    {
        // Only the first pay entry is used. The balance of that item, divided by its price with
        // integer division, gives the number of affordable runs.
        int thirdCurrencyBalance = GlobalService.Instance.Goods.GetItemAmount(info.payInfoList[0].payItemId);        
        int SendPayTypeID = thirdCurrencyBalance / info.payInfoList[0].price;

        // For run-limited machines, the result is also capped by the runs left. Balance 250 and
        // price 100 give 2; with runCount 5 and curRunCount 4 only 1 run is left, so the method
        // returns 1.
        if (info.runLimitedYn)
        {
            int remainRunCount = info.runCount - info.curRunCount;
            if(SendPayTypeID > remainRunCount)
            {
                SendPayTypeID = remainRunCount;
            }
        }
        return SendPayTypeID;
    }

    /// <summary>
    /// Set by SetGoToGotcha and consumed once by GotchaHookingProcess, which then refreshes the
    /// machines and opens the gacha popup directly.
    /// </summary>
    private bool mGotchaReadyMode= false;
    /// <summary>
    /// Holds the server-reported put-down count. AddCoin adds it to its own counter on the next
    /// call and resets it to 0.
    /// </summary>
    private int mGotchaPutDownRemainCount;

    public int GotchaPutDownRemainCount
    {
        get { return mGotchaPutDownRemainCount; }
        set { mGotchaPutDownRemainCount = value; }
    }

    public void SetGoToGotcha()
    {
        mGotchaReadyMode = true ;
    }

    private List<GachaTicket> mGachaTicketList = null;
    public List<GachaTicket> GachaTicketList
    {
        get 
        {
            if (mGachaTicketList == null)
            {
                mGachaTicketList = new List<GachaTicket>();
            }

            return mGachaTicketList;
        }

        set 
        {
            mGachaTicketList = value;
        }
    }

    /// <summary>
    /// A single counter shared by every ticket entry in AddCoin. It resets to 0 each time a ticket
    /// coin is spawned.
    /// </summary>
    private int mGotchaPutDownCount = 0;
    public GachaType GotchaHookingType = GachaType.GachaNormal;

    /// <summary>
    /// Keyed by machine ID. Each value is replaced as a whole by RequestRewardPartList.
    /// </summary>
    private Dictionary<int, List<GachaRewardpartStatus>> mGachaRewardPartsDictionary = null;
    public Dictionary<int, List<GachaRewardpartStatus>> GachaRewardpartsDictionary
    {
        get
        {
            if (mGachaRewardPartsDictionary == null)
            {
                mGachaRewardPartsDictionary = new Dictionary<int, List<GachaRewardpartStatus>>();
            }

            return mGachaRewardPartsDictionary;
        }

        set {
            mGachaRewardPartsDictionary = value;
        }
    }

    /// <summary>
    /// The machine ID must already be in the dictionary, filled by RequestRewardPartList; otherwise
    /// the indexer throws KeyNotFoundException.
    /// </summary>
    public void ReloadGachaRewardPartStatus(int machineID)
    {
        foreach (GachaRewardpartStatus data in GachaRewardpartsDictionary[machineID])
        {
            data.SetExtraInfo(machineID);
        }
    }

    public void RequestMachineList(Action onFinish)
    {
        SceneManager.Instance.SetSallyLoading(true);
        // The loading indicator is turned off before the result is checked, so it is also cleared
        // when the request fails.
        DORTERIOGetGotchaMachineList.Request(delegate(ResGetGotchaMachineList res)
            {
                SceneManager.Instance.SetSallyLoading(false);
                if (res.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                //모든 가챠가 실행되지 않았을 때
                if (res.infoList == null || res.infoList.Count == 0)
                {
                    isGachaOn = false;
                }
                GotchaMachineInfoList = res.infoList;
                // Records the client time at which this machine list arrived.
                getInfoTime = AppEnvironment.Instance.GetNowTime();
                foreach (GachaMachineInfo info in GotchaMachineInfoList)
                {
                    // Each machine is prepared and its rewards are sorted by reward ID before any
                    // caller sees the list through onFinish.
                    info.SetExtraInfo();
                    info.SortRewardListByRewardID();
                }
                GotchaPutDownRemainCount = res.putdownCoinRemainCount;
               
                if (onFinish != null)
                {
                    onFinish();
                }
            });
    }
    
    public void RequestTicketList(Action onFinish)
    {
        SceneManager.Instance.SetSallyLoading(true);
        DORTERIOGetGotchaStampList.Request(delegate(ResGetGotchaStampList res)
            {
                SceneManager.Instance.SetSallyLoading(false);
                if (res.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                GachaTicketList = res.ticketList;
                
                if (onFinish != null)
                {
                    onFinish();
                }
            });
    }
    
    public void RequestRewardPartList(Action onFinish)
    {
        SceneManager.Instance.SetSallyLoading(true);
        // The leading 0 argument is passed to the request unchanged.
        DORTERIOGachaGetRewardPartList.Request(0,
             delegate(ResGachaRewardPart res)
            {
                SceneManager.Instance.SetSallyLoading(false);
                if (res.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                if (res.gachaMachineRewardPartStatus != null)
                {
                    foreach (GachaMachineRewardPartStatus parts in res.gachaMachineRewardPartStatus)
                    {
                        // Machines in the response replace their cached part list. Machines
                        // missing from the response keep their earlier entries.
                        if (GachaRewardpartsDictionary.ContainsKey(parts.machineId))
                        {
                            GachaRewardpartsDictionary[parts.machineId] = parts.gachaRewardPartStatus;
                        }
                        else
                        {
                            GachaRewardpartsDictionary.Add(parts.machineId, parts.gachaRewardPartStatus);
                        }
                    }
                }

                if (onFinish != null)
                {
                    onFinish();
                }
            });
    }
    
    //ticketCoinCountDictionary의 Key : TicketID
    public void CreateGotcahTicketPref()
    {
        if (AppEnvironment.Instance.PlayerPref.Language != OCLocalization.Language.Jp)
        {
            return;
        }

        // Collects the data rows of the GachaTicket table whose HowToGet column equals ObtainCoin;
        // these are the tickets earned by dropping coins.
        List<int> ticketIDList = DataMap.GetInstance().GetIDListByCondition(
            DataMap.TABLE.GachaTicket.ToString(),
            DataMap.GachaTicket.HowToGet.ToString(), GachaTicketHowToGet.ObtainCoin.ToString());

        int ticketID;
        foreach (int dataID in ticketIDList)
        {
            ticketID = DataMap.GetInstance().GetIntData(
                DataMap.TABLE.GachaTicket.ToString(),
                DataMap.GachaTicket.TicketID.ToString(), dataID);

            // An entry is created only when the ticket ID is not stored yet. Existing entries keep
            // their saved needCount and hookingCount even if the table has changed.
            if (!AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary.ContainsKey(ticketID.ToString()))
            {
                GotchaTicketLog log = new GotchaTicketLog();
                log.needCount = DataMap.GetInstance().GetIntData(
                    DataMap.TABLE.GachaTicket.ToString(),
                    DataMap.GachaTicket.Amount.ToString(), dataID);
                log.hookingCount = DataMap.GetInstance().GetIntData(
                    DataMap.TABLE.GachaTicket.ToString(),
                    DataMap.GachaTicket.HookingCount.ToString(), dataID);
                AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary.Add(ticketID.ToString(), log);
            }

            // The on/off flag follows the availability of each machine that pays with this ticket.
            // When several machines use it, the last one in the list decides. With an empty
            // machine list the flag is left as stored.
            foreach (GachaMachineInfo machineInfo in GotchaMachineInfoList)
            {
                foreach (GachaPayInfo payInfo in machineInfo.payInfoList)
                {
                    if (payInfo.payItemId == ticketID)
                    {
                        AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary[ticketID.ToString()].isGotchaOn
                            = machineInfo.IsGotchaAvalable();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true for an empty machine list, as well as when no machine passes its own
    /// availability check.
    /// </summary>
    public bool IsEveryGachaExpire()
    {
        foreach (GachaMachineInfo machine in GotchaMachineInfoList)
        {
            if (machine.IsGotchaAvalable())
            {
                return false;
            }
        }
        return true;
    }

    public void AddCoin()
    {
        if (AppEnvironment.Instance.PlayerPref.Language != OCLocalization.Language.Jp)
        {
            return;
        }
        //게임모드가 아닐때는 리턴
        if (!AppEnvironment.Instance.IsGameMode())
        {
            return;
        }

        int needCount = 0;
        int ticketID = 0;

        Dictionary<string, GotchaTicketLog> ticketDictionary = AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary;
        // The first ticket entry that is switched off ends the whole call, so later entries are
        // skipped and the preference save at the end does not run.
        foreach (KeyValuePair<string, GotchaTicketLog> data in ticketDictionary)
        {
            if (!data.Value.isGotchaOn)
            {
                return;
            }
            needCount = data.Value.needCount;

            if (Int32.TryParse(data.Key, out ticketID))
            {
                // The server-reported remainder is added only once, because it is zeroed right
                // after. With remainder 3 and needCount 5, the first call brings the counter to 4
                // and the second reaches 5, resets it and spawns a ticket coin.
                mGotchaPutDownCount += mGotchaPutDownRemainCount;
                mGotchaPutDownRemainCount = 0;

                mGotchaPutDownCount++;
                // This runs once for each ticket entry whose key parses as an integer, so each
                // coin is recorded once per such entry.
                GameSave.Instance.AddUserPutDownCoin(1);

                if (mGotchaPutDownCount >= needCount)
                {
                    mGotchaPutDownCount = 0;

                    GameObject coinObj = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Ticket_20052);
                    coinObj.GetComponent<CoinGachaTicket>().GenerateKey();
                }
            }
        }

        AppEnvironment.Instance.SaveGotchaPreference();
    }

    public void SetAtlasPrizeInfo()
    {
        // Both arrays are recreated on every call, so the null checks below always pass and all
        // four atlases are reloaded each time.
        AtlasPrize = new UIAtlas[2];
        AtlasPrizeDisable = new UIAtlas[2];
        if (null == AtlasPrize[0])
        {
            AtlasPrize[0] = GameUtility.LoadResources<UIAtlas>("AssetBundle/GotchaPrize/Atlas_GotchaPrizeNormal");
        }

        if (null == AtlasPrize[1])
        {
            AtlasPrize[1] = GameUtility.LoadResources<UIAtlas>("AssetBundle/GotchaPrize/Atlas_GotchaPrizePremium");
        }

        if (null == AtlasPrizeDisable[0])
        {
            AtlasPrizeDisable[0] = GameUtility.LoadResources<UIAtlas>("AssetBundle/GotchaPrize/Atlas_GotchaPrizeNormal_Disable");
        }

        if (null == AtlasPrizeDisable[1])
        {
            AtlasPrizeDisable[1] = GameUtility.LoadResources<UIAtlas>("AssetBundle/GotchaPrize/Atlas_GotchaPrizePremium_Disable");
        }
    }

    public void GotchaHookingProcess()
    {
        if (AppEnvironment.Instance.PlayerPref.Language != OCLocalization.Language.Jp)
        {
            return;
        }

        SetAtlasPrizeInfo();

        //지역 광장에서 가챠가 강제로 실행되는 문제 해결
        if (GameLobbyButton.sceneSocialMode == true)
        {
            return;
        }

        // The ready mode is cleared before the request, so one SetGoToGotcha call opens the popup
        // at most once. The log processing below is skipped in this path.
        if (mGotchaReadyMode)
        {
            mGotchaReadyMode = false;
            Instance.RequestMachineList(() =>
            {
                GameObject obj = LazyPopupManager.Instance.Open(SolreVel.PopupName.Gotcha);
                obj.GetComponent<PopupTransition>().OnOpenFinished += () =>
                {
                    GotchaPopup.Instance.StartOpenAni();
                };
            });
            return;
        }
        bool isFirstLogin = false;

        // Flags every stored log whose machine ID matches no machine in the current list, and
        // clears the flag on logs that do match. The comparison uses the ID's string form, which
        // is also the dictionary key.
        foreach (KeyValuePair<string, GotchaLog> logData in AppEnvironment.Instance.GotchaPref.gotchaLog)
        {
            isFirstLogin = true;
            foreach (GachaMachineInfo machine in Instance.GotchaMachineInfoList)
            {
                if (machine.machineId.ToString() == logData.Key)
                {
                    isFirstLogin = false;
                    break;
                }
            }
            logData.Value.isFirstLoginAfterGotchaStart = isFirstLogin;
        }

        SolreVel.PopupName popupName = SolreVel.PopupName.Null;

        foreach (GachaMachineInfo item in Instance.GotchaMachineInfoList)
        {
            // Machines with no remaining rewards neither pick a popup nor get their log updated.
            if (item.CheckRemainReward() <= 0)
            {
                continue;
            }

            if (AppEnvironment.Instance.GotchaPref.gotchaLog.ContainsKey(item.machineId.ToString()) == true)
            {
                // The gacha popup always wins. The hooking popup is chosen only while nothing has
                // been picked yet, so a later machine can still replace it with the gacha popup
                // but not the reverse.
                if (AppEnvironment.Instance.GotchaPref.gotchaLog[item.machineId.ToString()].isFirstLoginAfterGotchaStart)
                {
                    popupName = SolreVel.PopupName.Gotcha;
                }
                else if (AppEnvironment.Instance.GotchaPref.gotchaLog[item.machineId.ToString()].IsFirstLoginAfterGotchaDayTime()
                    && IsGotchaAvalable(item) && popupName == SolreVel.PopupName.Null)
                { 
                    popupName = SolreVel.PopupName.GotchaHookingPopup; 
                }

                // The login time is stamped and the first-login flag is cleared whichever popup
                // was chosen, so the next IsFirstLoginAfterGotchaDayTime check starts from now.
                AppEnvironment.Instance.GotchaPref.gotchaLog[item.machineId.ToString()].preLoginTime = AppEnvironment.Instance.GetNowTime();
                AppEnvironment.Instance.GotchaPref.gotchaLog[item.machineId.ToString()].isFirstLoginAfterGotchaStart = false;
            }
            else
            {
                // A machine with no log yet counts as new, so the full gacha popup is opened for
                // it.
                GotchaLog newlog = new GotchaLog();
                newlog.isFirstLoginAfterGotchaStart = false;
                newlog.preLoginTime = AppEnvironment.Instance.GetNowTime();
                AppEnvironment.Instance.GotchaPref.gotchaLog.Add(item.machineId.ToString(), newlog);

                popupName = SolreVel.PopupName.Gotcha;
            }
        }
        
        // Returning here also skips the save, so the logs created or updated above stay only in
        // memory until a later save.
        if (popupName == SolreVel.PopupName.Null)
        { 
            //팝업 보여줄 가챠기계가 없는 상태
            return; 
        }

        switch (popupName)
        {
            case SolreVel.PopupName.Gotcha:
                GameObject gotchaPopup = LazyPopupManager.Instance.Open(popupName);
                // The opening animation starts only after the popup transition reports that
                // opening has finished.
                gotchaPopup.GetComponent<PopupTransition>().OnOpenFinished += () =>
                {
                    GotchaPopup.Instance.StartOpenAni();
                };                
                break;
            case SolreVel.PopupName.GotchaHookingPopup:
                LazyPopupManager.Instance.Open(popupName, null);
                break;
            default:
                OcDebug.LogWarning("Undefined popupName: " + popupName);
                break;
        }

        // The updated logs are written out only after a popup has been opened.
        AppEnvironment.Instance.SaveGotchaPreference();
    }

    /// <summary>
    //코인 화분에 가챠코인 투입시 표시할 팝업은 선택된 프리미엄 파츠팝업
    /// </summary>
    /// <returns></returns>
    public GachaRewardpartStatus GetSelectedPartsStatus()
    {
        // The selected prize depends on a live object named Gotcha that holds a GotchaPopup.
        // Without that object there is no selection, and the method returns null.
        if (null == GameObject.Find("Gotcha"))
        {
            return null;
        }
        GameObject currentPrize = GameObject.Find("Gotcha").GetComponent<GotchaPopup>().GetCurrentPrize();
        string tmpString = "ListItem (";
        int machineId = GetSelectedGotchaMachine().machineId;
        // The item key is read from the prize object's name. Removing the 10-character prefix
        // turns "ListItem (abc)" into "abc)", and the first ')' is then removed to leave "abc".
        string key = currentPrize.name.Remove(0, tmpString.Length);
        int lastIndex = key.IndexOfAny(new char[] { ')' });
        key = key.Remove(lastIndex, 1);

        // This reads the backing dictionary directly, so the selected machine's part list must
        // already be loaded by RequestRewardPartList.
        foreach (GachaRewardpartStatus data in mGachaRewardPartsDictionary[machineId])
        {
            if (data.itemKey == key)
            {
                return data;
            }
        }

        return null;
    }

    public GachaMachineInfo GetSelectedGotchaMachine()
    {
        if (null == GameObject.Find("Gotcha"))
        {
            return null;
        }

        GameObject currentGotchaMachine = GameObject.Find("Gotcha").GetComponent<GotchaPopup>().GetCurrentGotchaMachine();
        string tmpString = "ListIten (GotchaMachine)_";
        // Everything after the fixed-length prefix is taken as the machine ID text. A name made of
        // that prefix followed by "105" gives the key "105", which is compared with each machine's
        // ID as a string.
        string key = currentGotchaMachine.name.Remove(0, tmpString.Length);

        foreach (GachaMachineInfo data in Instance.GotchaMachineInfoList)
        {
            if (data.machineId.ToString() == key)
            {
                return data;
            }
        }
        OcDebug.LogInfomation("gachaMachineInfo null :" + key.ToString());
        return null;
    }

    //Gotcha Machine 종료 시간이 됐는가
    public bool IsGotchaAvalable(GachaMachineInfo gachaMachineInfo)
    {
        // Only the first pay entry is checked. The player must afford one run, must have runs left
        // if the machine is run-limited, and must be within the event time.
        if (GlobalService.Instance.Goods.GetItemAmount(gachaMachineInfo.payInfoList[0].payItemId) < gachaMachineInfo.payInfoList[0].price)
        {
            return false;
        }

        if (gachaMachineInfo.runLimitedYn && (gachaMachineInfo.runCount <= gachaMachineInfo.curRunCount))
        {
            return false;
        }

        if (!gachaMachineInfo.IsEventTime())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the ticket preference setup, which needs the machine list already loaded to set each
    /// ticket's on/off flag.
    /// </summary>
    public void GotchaInitialize()
    {
        CreateGotcahTicketPref();
    }

    public bool IsGotchaActive()
    {
        // Both conditions are required: the server must have returned at least one machine since
        // startup, and the player language must be Japanese.
        if (!isGachaOn)
        {
            return false;
        }

        return (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp);
    }
}

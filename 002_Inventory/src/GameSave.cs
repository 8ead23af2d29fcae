/*
 * Batches gameplay changes into a shared SaveGameProtocol and sends them to the server through
 * DORTERIOGameSave. A send happens every 60 seconds of unpaused play from Update, on application
 * quit, or on demand through Save. The Add and Set methods write into refSaveGameProtocol, and
 * SendGameData takes a deep-copied snapshot, resets the accumulator and posts the snapshot.
 * Callers' callbacks wait in standByQueue, move to saveQueue when a request goes out, and are
 * invoked with its response; Save calls made while a request is pending go out in a follow-up
 * request. Successful responses refresh the item list and may spawn jackpot letter coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolreVel;

public class GameSave : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so Instance returns the last GameSave to have awakened.
    /// </summary>
    private static GameSave instance;
    /// <summary>
    /// Seconds of counted play time between automatic saves in Update.
    /// </summary>
    private readonly float saveInterval = 60.0f;
    private readonly int maxComboNotSet;
    /// <summary>
    /// Number of GetFriendList calls between two friend list requests.
    /// </summary>
    private readonly int getFriendInterval = 60;


    private bool started = false;
    /// <summary>
    /// Unpaused time since the last send; SendGameData and StopSync set it back to zero, so a
    /// manual save also restarts the 60 second wait.
    /// </summary>
    private float elapsedTimeSync = 0.0f;
    private int getFriendIndex = 0;
    /// <summary>
    /// protocolLock is held for the snapshot-and-reset in GetSaveGameProtocol; changeLock is held
    /// while IsChanged reads the snapshot's lists.
    /// </summary>
    private object protocolLock = new object();
    private object changeLock = new object();
    /// <summary>
    /// Accumulator that every Add and Set method writes into; it is cleared after each snapshot.
    /// </summary>
    private SaveGameProtocol refSaveGameProtocol = new SaveGameProtocol();
    /// <summary>
    /// Copy of the last snapshot that was sent; while it is null, IsChanged reports a change so the
    /// first save always goes out.
    /// </summary>
    private SaveGameProtocol oldProtocol = null;
    /// <summary>
    /// unSavedMaxCombo is the highest combo reported through SetMaxChainCombo; SavedMaxCombo is the
    /// value written back after the last save response.
    /// </summary>
    private int unSavedMaxCombo = 0;
    private int SavedMaxCombo = 0;

    public enum RequestQueueState
    {
        Fail = 0,
        Success,
        SuccessInNoChange, // 변동사항이 없음
		SuccessInNoGame, // 게임중이 아님
    }
    /// <summary>
    /// saveQueue holds the callbacks bound to the pending request and is non-empty while one is
    /// pending, because Save enqueues even a null callback; standByQueue holds callbacks for the
    /// next send.
    /// </summary>
    private Queue<Action<RequestQueueState, ResGameSave>> saveQueue = new Queue<Action<RequestQueueState, ResGameSave>>();
    private Queue<Action<RequestQueueState, ResGameSave>> standByQueue = new Queue<Action<RequestQueueState, ResGameSave>>();

    public static int accumulatedCount;

    public static GameSave Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Seeds both combo fields from the player's stored MaxCombo so a save never sends a value
    /// below it, then turns the timer on.
    /// </summary>
    void Awake()
    {
        instance = this;
        SavedMaxCombo = GlobalService.Instance.Player.MaxCombo;
        SetMaxChainCombo(GlobalService.Instance.Player.MaxCombo);
        started = true;
    }


    /// <summary>
    /// Counts time only while sync is started, no UI event is active and the game is not paused.
    /// Once 60 seconds accumulate it saves, calls the mission manager's LoadNewlineCharacterMission
    /// and advances the friend list counter.
    /// </summary>
    void Update()
    {
        if (!started)
        {
            return;
        }
        if (LD_HSPController.Instance.IsUiEvent())
        {
            return;
        }
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
        {
            return;
        }
        elapsedTimeSync += Time.deltaTime;
        if (elapsedTimeSync >= saveInterval)
        {
            elapsedTimeSync = 0.0f;
            Save();
            DontDestroy_Set.Instance.MissionManager.LoadNewlineCharacterMission();
            GetFriendList();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }

    public void StartSync()
    {
        started = true;
    }

    /// <summary>
    /// Also clears the timer, so after StartSync the next automatic save waits a full interval.
    /// </summary>
    public void StopSync()
    {
        started = false;
        elapsedTimeSync = 0.0f;
    }

    /// <summary>
    /// Queues the callback, stores local game state and preferences, then sends unless saveQueue
    /// shows a request already pending. In that case the callback stays in standByQueue and the
    /// follow-up send in the pending request's response handler picks it up.
    /// </summary>
    public void Save(Action<RequestQueueState, ResGameSave> callback = null)
    {
        lock (standByQueue)
        {
            standByQueue.Enqueue(callback);
        }
        GPBaseMain.Instance.SaveGameState();

		// 변경 사항이 있으면 저장해 준다
		AppEnvironment.Instance.SaveDailyMissionPreference();
		AppEnvironment.Instance.SaveGotchaPreference();
        
		lock (saveQueue)
        {
            if (saveQueue.Count > 0)
            {
                return;
            }
        }
        SendGameData();
    }

	/// <summary>
	/// Saves, then passes the current item list to the callback, or null on a server error. A
	/// no-change save has no response, so the list is fetched separately with DORTERIOGetItemList;
	/// otherwise it comes from the save response's haveItemList. Each branch unlocks the pause with
	/// the same key given to LockPause.
	/// </summary>
	public void SaveAndGetItemList(Action<List<ItemData>> callback)
    {
        SceneManager.Instance.SetSallyLoading(true);
        GPBaseGamePause.LockPause("SaveAndGetItemList");
        Save((RequestQueueState saveState, ResGameSave saveRes) => {
            if (saveState == RequestQueueState.SuccessInNoChange)
            {
                DORTERIOGetItemList.Request(itemRes => {
                    GPBaseGamePause.UnlockPause("SaveAndGetItemList");

                    if (itemRes.dozerResult.IsError())
                    {
                        callback(null);
                        return;
                    }
                    GlobalService.Instance.Goods.SetItemList(itemRes.itemList);
                    GPBaseMain.Instance.AfterSave();
                    callback(itemRes.itemList);
                });
            }
            else
            {
                GPBaseGamePause.UnlockPause("SaveAndGetItemList");

                if (saveRes.dozerResult.IsError())
                {
                    callback(null);
                    return;
                }
                callback(saveRes.haveItemList);
            }
        });
    }

    /// <summary>
    /// Reports a change on the first send, when any of the six item and drop lists in the snapshot
    /// has entries, or when the snapshot's MaxCombo differs from unSavedMaxCombo.
    /// </summary>
    private bool IsChanged(SaveGameProtocol protocol)
    {
        if(null == oldProtocol)
            return true;

        lock (changeLock)
        {
            if (protocol.PutdownItemList.Count > 0)
            {
                return true;
            }
            if (protocol.ObtainItemList.Count > 0)
            {
                return true;
            }
            if (protocol.CooltimeItemList.Count > 0)
            {
                return true;
            }
            if (protocol.DropItemList.Count > 0)
            {
                return true;
            }
            if (protocol.DropJackpotLetterList.Count > 0)
            {
                return true;
            }
            if (protocol.UserPutdownItemList.Count > 0)
            {
                return true;
            }
            if (protocol.MaxCombo != unSavedMaxCombo)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Merges by itemId. It adds to the first entry with the same id and returns the new total, or
    /// else appends refItem itself and returns its amount. Example: an entry of 5 plus a refItem of
    /// 3 becomes 8.
    /// </summary>
    private int AddItem(List<ItemData> list , ItemData refItem)
    {
        foreach (ItemData item in list)
        {
            if (item.itemId == refItem.itemId)
            {
                item.AddAmount(refItem.GetAmount());
                return item.GetAmount();
            }
        }

        list.Add(refItem);
        return refItem.GetAmount();
    }

	/// <summary>
	/// UserPutdownItemList and PutdownItemList are separate lists, and only AddPutDownCoin also
	/// records the amount in the game state log.
	/// </summary>
	public void AddUserPutDownCoin(int amount = 1)
	{
		ItemData source = new ItemData(10003, amount);
		AddItem(refSaveGameProtocol.UserPutdownItemList, source);
	}

	public void AddPutDownCoin(int amount = 1)
	{
        ItemData source = new ItemData(10003, amount);
		AddItem(refSaveGameProtocol.PutdownItemList, source);
		GlobalService.Instance.GameStateLog.AddUsedCoin(amount);
	}

	public void AddPutDownChip(int amount = 1)
	{
        ItemData source = new ItemData(10002, amount);
		AddItem(refSaveGameProtocol.PutdownItemList, source);
	}

	/// <summary>
	/// Also adds the amount as line mission points and records it in the game state log.
	/// </summary>
	public void AddObtainCoin(int amount)
    {
		LineMissionManager.Instance.AddPoint(amount);

		ItemData source = new ItemData(10003, amount);
		AddItem(refSaveGameProtocol.ObtainItemList, source);
		GlobalService.Instance.GameStateLog.AddObtainCoin(amount);
	}

	public void AddCoolTimeCoin(int amount)
	{
        ItemData source = new ItemData(10003, amount);
		AddItem(refSaveGameProtocol.CooltimeItemList, source);
	}

	public void AddObtainChip(int amount)
	{
        ItemData source = new ItemData(10002, amount);
		AddItem(refSaveGameProtocol.ObtainItemList, source);
	}

    /// <summary>
    /// Drop, jackpot letter and ticket entries are appended without merging, so repeated keys
    /// produce repeated entries.
    /// </summary>
    public void AddDropItem(long key, int id)
    {
        refSaveGameProtocol.DropItemList.Add(new DropItem(key, id));
    }

    public void AddDropJackpotLetter(long key, int id)
    {
        refSaveGameProtocol.DropJackpotLetterList.Add(new DropItem(key, id));
    }

    public void AddDropTicketItemList(string key)
    {
        refSaveGameProtocol.DropTicketItemList.Add(new GachaTicketItem(key));
    }

    public void AddObtainTicketItemList(string key)
    {
        refSaveGameProtocol.ObtainTicketItemList.Add(new GachaTicketItem(key));
    }

    /// <summary>
    /// Each gift is recorded with amount 1 and its own itemKey.
    /// </summary>
    public void AddDropSallyGiftItemList(int itemId, long itemKey)
    {
        ItemData data = new ItemData(itemId, 1);
        data.itemKey = itemKey;
        refSaveGameProtocol.DropSallyGiftList.Add(data);
    }

    /// <summary>
    /// These values overwrite the previous ones and Reset leaves them alone, so every later
    /// snapshot carries them until they are set again.
    /// </summary>
    public void SetSallySpecialStageInfo(int stageLevel, int monsterKillCount, int bossLife=0)
    {
        refSaveGameProtocol.sallyDifficulty = stageLevel;
        refSaveGameProtocol.sallyMobCnt = monsterKillCount;
        refSaveGameProtocol.bossLeftCnt = bossLife;
    }

    void PrintDebug()
    {
        int obtainCoin = refSaveGameProtocol.GetAmount(refSaveGameProtocol.ObtainItemList, 10003);
        int obtainChip = refSaveGameProtocol.GetAmount(refSaveGameProtocol.ObtainItemList, 10002);

        int putDownCoin = refSaveGameProtocol.GetAmount(refSaveGameProtocol.PutdownItemList, 10003);
        int putDownChip = refSaveGameProtocol.GetAmount(refSaveGameProtocol.PutdownItemList, 10002);

        int cooltimeCoin = refSaveGameProtocol.GetAmount(refSaveGameProtocol.CooltimeItemList, 10003);

        OcDebug.LogDebug(string.Format("GameSave Obtain Coin = {0}, Chip = {1}, Cooltime = {2}", obtainCoin, obtainChip, cooltimeCoin));
        OcDebug.LogDebug(string.Format("GameSave Putdown Coin = {0}, Chip = {1}", putDownCoin, putDownChip));
    }

    public void AddExp(int i)
    {
        refSaveGameProtocol.AddExp(i);
    }

    /// <summary>
    /// Returns a copy of the accumulator and clears it, so changes added afterwards go into the
    /// next send. Reset also advances SaveKey, so consecutive snapshots carry consecutive keys.
    /// </summary>
    private SaveGameProtocol GetSaveGameProtocol()
    {
        SaveGameProtocol protocol;
        lock (protocolLock)
        {
            protocol = refSaveGameProtocol.Clone();
            refSaveGameProtocol.Reset();
        }
        return protocol;
    }

    /// <summary>
    /// When nothing changed, every waiting callback gets SuccessInNoChange and a null response.
    /// Otherwise the snapshot is sent, and the callbacks get Success and the response whatever the
    /// server's result, so they must check dozerResult themselves.
    /// </summary>
    private void SendGameData()
    {
        SaveGameProtocol protocol = GetSaveGameProtocol();
        if (!IsChanged(protocol))
        {
            OcDebug.LogDebug("SaveData not Changed!");
            while (standByQueue.Count > 0)
            {
                Action<RequestQueueState, ResGameSave> value;
                value = standByQueue.Dequeue();
                if (null != value)
                {
                    value(RequestQueueState.SuccessInNoChange, null);
                }
            }
            return;
        }


        // Any actual send restarts the automatic save timer.
        elapsedTimeSync = 0.0f;
        oldProtocol = protocol.Clone();

        // Sends the larger of the locally seen combo and the last saved one. Example: saved 12 and
        // seen 9 sends 12.
        int maxCombo = Mathf.Max(unSavedMaxCombo, SavedMaxCombo);
        protocol.MaxCombo =  maxCombo;

        // 저장할 값들은 queue로 옮겨 놓는다.
        lock (standByQueue)
        {
            while (standByQueue.Count > 0)
            {
                saveQueue.Enqueue(standByQueue.Dequeue());
            }
        }

        DORTERIOGameSave.Request(protocol, res => {
            if (res.dozerResult.IsSuccess())
            {
                GlobalService.Instance.Goods.SetItemList(res.haveItemList);
                GPBaseMain.Instance.AfterSave();
            }

			// Callbacks run after the item list has been applied, so they see the updated goods.
			while (saveQueue.Count > 0)
			{
				Action<RequestQueueState, ResGameSave> value;
				value = saveQueue.Dequeue();
				if (null != value)
				{
					value(RequestQueueState.Success, res);
				}
			}

			if (maxCombo != maxComboNotSet)
            {
                SavedMaxCombo = maxCombo;
                GlobalService.Instance.Player.MaxCombo = maxCombo;
            }

			if (res.dozerResult.IsSuccess() && GameUtility.IsNotNull(res, res.jackpotLetterList))
			{
				this.StartSafeCoroutine(PutDownJackPotLetter(res.jackpotLetterList));
			}

			// 저장되었을 때 큐에 들어와있는 것들이 있다면 다시 저장해 준다
			if (standByQueue.Count > 0)
			{
				// The recursion ends once a response arrives with no new Save call queued.
				SendGameData();
			}
        });
    }

    /// <summary>
    /// Waits two seconds, then spawns one jackpot letter coin for each returned letter. Leaving
    /// game mode ends the whole loop, while an out-of-range letter id skips only that letter.
    /// </summary>
    IEnumerator PutDownJackPotLetter(List<JackpotLetter> jackpotLetterList)
    {
        yield return new WaitForSeconds(2.0f);
        foreach (var jackpotLetter in jackpotLetterList)
        {
            if (!AppEnvironment.Instance.IsGameMode())
            {
                OcDebug.LogWarning("Jackpot letter Can't be created! because not Classic-Mode");
                break;
            }

            SolreVel.JackpotAlphabetType letterId = (SolreVel.JackpotAlphabetType)jackpotLetter.letterId;
            // Only Coin_JackpotLetter_L through Coin_JackpotLetter_T have a letter coin; other ids are
            // logged and skipped.
            if (letterId < JackpotAlphabetType.Coin_JackpotLetter_L || letterId > JackpotAlphabetType.Coin_JackpotLetter_T)
            {
                OcDebug.LogWarning(string.Format("Wrong letter Id({0})", letterId));
                continue;
            }

            CoinJackpotLetter jackpotCoin = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(CoinType.O_Coin_JackpotLetter, -1).GetComponent<CoinJackpotLetter>();
            jackpotCoin.SetLetter(jackpotLetter.itemKey, jackpotLetter.letterId, -1);

            GlobalService.Instance.GameStateLog.AddGameStateDropJackpotLetter((SolreVel.JackpotAlphabetType)jackpotLetter.letterId, "100Coin");
        }
        yield return true;
    }


    /// <summary>
    /// Keeps the highest combo seen, and inputs below 1 count as 1. Example: with 7 stored, input 3
    /// leaves 7 and input 9 stores 9.
    /// </summary>
    public void SetMaxChainCombo(int currentChainCombo)
    {
        int tempCombo = Mathf.Max(currentChainCombo, 1);
        if (unSavedMaxCombo < tempCombo)
        {
            unSavedMaxCombo = tempCombo;
        }
    }

    /// <summary>
    /// Counts calls and requests the friend list on every 60th one; driven by Update alone, that is
    /// once per 60 × 60 = 3600 seconds of counted play.
    /// </summary>
    public void GetFriendList()
    {
        getFriendIndex++;
        if (getFriendIndex >= getFriendInterval)
        {
            getFriendIndex = 0;
            DORTERIOGetFriendList.Request(GetFriendListCallBack);
        }
    }

    /// <summary>
    /// On error it shows the network popup and stops; otherwise it stores the friend data and
    /// starts loading friend images.
    /// </summary>
    private void GetFriendListCallBack(ResGetFriendList res)
    {
        if(res.dozerResult.IsError())
        {
            PopUpManager.ShowNetworkErrorPopup();
            return;
        }

        UserDataManager.LoadDataWithCMD(res);
        StartCoroutine(ImageLoad(res.friendList));
    }

    /// <summary>
    /// Yields once, then looks up the ImageURLManager object by name and starts its asynchronous
    /// load for the friend list.
    /// </summary>
    IEnumerator ImageLoad(List<FriendDataBase> list)
    {
        yield return new WaitForSeconds(0.0f);

        ImageURLManager imageUrlManager = GameObject.Find("ImageURLManager").GetComponent<ImageURLManager>();
        imageUrlManager.StartASync( list, null );
    }
}

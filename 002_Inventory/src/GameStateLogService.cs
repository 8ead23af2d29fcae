/*
 * Records a play session as text log lines plus counters. Gameplay code calls the Add methods,
 * which append formatted lines through AddGameStateLog and raise counters in GameStateInfo.
 * Per-level coin and capsule totals collect in PlayStateInfo until AddGameStateLevelup writes them
 * out and resets them. Save and Load keep the whole GameStateInfo in a file and carry play time
 * across runs, and SendGameStateToMail puts the logs and totals on the clipboard. Nearly every
 * public method first checks IsDisable and does nothing in the real launching zone; Delete and
 * Clear skip that check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using UnityEngine;
using UnityStarFish;
using System.Linq;

public class GameStateLogService
{
    const string FileName = "GameStateLog";

    [JsonName("GameStateInfo")]
    public class GameStateInfo
    {
        public List<string> logs = new List<string>();
        public int previousChainComboCoinId;
        public int usedCoinCount;
        public int previousUsedCoinCountForChangeChainCombo;
        public Dictionary<string, int> letterDroppedCountDic;
        public Dictionary<string, int> letterObtainedCountDic;
        public Dictionary<string, int> slotResultCountDic;
        public int levelUpCount;
        public int chainComboCount;
        public int wowJackpotCount;
        /// <summary>
        /// Accumulated seconds across runs, written by Save as the loaded total plus
        /// Time.realtimeSinceStartup.
        /// </summary>
        public float playTime = 0f;

        /// <summary>
        /// Drops counted during the current big basket period; StartBigBasket resets it and
        /// EndBigBasket adds it to totalDroppedInBigBasket.
        /// </summary>
        public int droppedInBigBasket;
        public int totalDroppedInBigBasket;
        public bool isBigBasket = false;

        public PlayState PlayStateInfo;

        public GameStateInfo()
        {
            letterDroppedCountDic = new Dictionary<string, int>();
            letterObtainedCountDic = new Dictionary<string, int>();
            slotResultCountDic = new Dictionary<string, int>();
            previousChainComboCoinId = -1;
            PlayStateInfo = new PlayState();
        }

        /// <summary>
        /// Resets the logs and the counters below but leaves PlayStateInfo and the big basket
        /// fields as they are. previousChainComboCoinId ends at 0 here, while the constructor
        /// starts it at -1.
        /// </summary>
        public void Clear()
        {
            logs.Clear();
            letterDroppedCountDic.Clear();
            letterObtainedCountDic.Clear();
            slotResultCountDic.Clear();
            previousChainComboCoinId = -1;
            levelUpCount = 0;
            chainComboCount = 0;
            wowJackpotCount = 0;
            playTime = 0;
            previousChainComboCoinId = 0;
            usedCoinCount = 0;
            previousUsedCoinCountForChangeChainCombo = 0;
        }
    }


    /// <summary>
    /// Per-level tallies of coins and capsules, emptied by AddGameStateLevelup after each level-up
    /// summary; the capsule dictionaries use prize ids as string keys.
    /// </summary>
    public class PlayState
    {
        public int usedCoinAmount;
        public int obtainCoinAmount;
        public Dictionary<string, int> dropCapsuleDic;
        public Dictionary<string, int> obtainCapsuleDic;
        public PlayState()
        {
            dropCapsuleDic = new Dictionary<string, int>();
            obtainCapsuleDic = new Dictionary<string, int>();
        }

        public void Clear()
        {
            dropCapsuleDic.Clear();
            obtainCapsuleDic.Clear();
            usedCoinAmount = 0;
            obtainCoinAmount = 0;
        }
    }

    private GameStateInfo stateInfo;

    /// <summary>
    /// Play time taken from the file by Load; it stays 0 until a load succeeds, and Save never
    /// changes it, so repeated saves in one run do not count the same seconds twice.
    /// </summary>
    private float prevPlayTime = 0f;

    public GameStateInfo StateInfo
    {
        get { return stateInfo; }
    }

    public GameStateLogService()
    {
        stateInfo = new GameStateInfo();
    }

    public void Clear()
    {
        stateInfo.Clear();
    }

    /// <summary>
    /// Attaches CallbackDropCoin to the inserter's drop event so each dropped coin raises
    /// usedCoinCount; pair it with EndInGame on the same inserter to detach the handler.
    /// </summary>
    public void StartInGame(GPBaseCoinInsertController inserter)
    {
        if (IsDisable()) return;

        if (inserter != null)
            inserter.AddEventDropCoin(CallbackDropCoin);
    }

    public void EndInGame(GPBaseCoinInsertController inserter)
    {
        if (IsDisable()) return;

        if (inserter != null)
            inserter.RemoveEventDropCoin(CallbackDropCoin);
    }

    private void CallbackDropCoin()
    {
        stateInfo.usedCoinCount++;
    }

    /// <summary>
    /// True in the real launching zone, which turns all gated logging off.
    /// </summary>
    private bool IsDisable()
    {
        return LD_HSPController.Instance.IsRealLaunchingZone();
    }

    public void Save()
    {
        if (IsDisable()) return;

        // Example: 100 seconds loaded from the file plus 30 seconds since startup saves 130.
        stateInfo.playTime = prevPlayTime + Time.realtimeSinceStartup;

        GameUtility.SaveFile(stateInfo, FileName, false);
    }

    public void Load()
    {
        if (IsDisable()) return;

        // prevPlayTime is updated only when LoadFile reports success.
        if (GameUtility.LoadFile<GameStateInfo>(ref stateInfo, FileName, false))
            prevPlayTime = stateInfo.playTime;
    }

    public void Delete()
    {
        GameUtility.DeleteFile(FileName);
    }

    /// <summary>
    /// Every Add method that logs text goes through here, so lines keep their call order.
    /// </summary>
    public void AddGameStateLog(string log)
    {
        if (IsDisable()) return;

        stateInfo.logs.Add(log);
        OcDebug.LogVerbose("|GameState|" + log);
    }

    /// <summary>
    /// Logs how many coins dropped since the previous chain change, then starts a new count.
    /// Example: 12 drops followed by chain 3 logs Used Coin : 12, ChainId : 3, keeps 12 as the
    /// previous count and resets usedCoinCount to 0.
    /// </summary>
    public void AddGameStateChangeChainCombo(int chainId)
    {
        if (IsDisable()) return;

        AddGameStateLog(string.Format("Used Coin : {0}, ChainId : {1}", stateInfo.usedCoinCount, chainId));
        stateInfo.previousUsedCoinCountForChangeChainCombo = stateInfo.usedCoinCount;
        stateInfo.usedCoinCount = 0;
        stateInfo.previousChainComboCoinId = chainId;
        stateInfo.chainComboCount++;
    }

    /// <summary>
    /// The mailto URL sets only an address and a subject, with no body, so the report is available
    /// only through the clipboard.
    /// </summary>
    public void SendGameStateToMail()
    {
        if (IsDisable()) return;

        StringBuilder sb = new StringBuilder();
        foreach (string item in stateInfo.logs)
            sb.AppendLine(item);

        AddGameStateTotal(sb);

        DeviceClipboard.Text = sb.ToString();

        StringBuilder mail = new StringBuilder();
        mail.AppendFormat("mailto:{0}", "qa-team@studio.example");
        mail.AppendFormat("?subject={0}", "TalnoVan_GameState");
        Application.OpenURL(mail.ToString());
    }

    /// <summary>
    /// Dictionary sections list keys in the dictionaries' enumeration order, unsorted. Slot lines
    /// look each type up by its enum name, and Total PlayTime uses the same formula as Save.
    /// </summary>
    private void AddGameStateTotal(StringBuilder sb)
    {
        if (IsDisable()) return;

        sb.AppendLine("### Dropped Letter Total Count ###");
        foreach (KeyValuePair<string, int> item in stateInfo.letterDroppedCountDic)
            sb.AppendLine(string.Format("# {0} = {1}", item.Key, item.Value));
        sb.AppendLine("##################################");

        sb.AppendLine();

        sb.AppendLine("### Obtain Letter Total Count ###");
        foreach (KeyValuePair<string, int> item in stateInfo.letterObtainedCountDic)
            sb.AppendLine(string.Format("# {0} = {1}", item.Key, item.Value));
        sb.AppendLine("##################################");

        sb.AppendLine();

        sb.AppendLine("### Slotmachine Total Count ###");
        sb.AppendLine(string.Format("Losing = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotLosing)));
        sb.AppendLine(string.Format("ChipBox = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotBox)));
        sb.AppendLine(string.Format("15Chip Shower = {0}", GetSlotWinAmount(SolreVel.SlotType.Slot15)));
        sb.AppendLine(string.Format("Chance = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotChance)));
        sb.AppendLine(string.Format("BigCoin = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotBig)));
        sb.AppendLine(string.Format("25Coin Shower = {0}", GetSlotWinAmount(SolreVel.SlotType.Slot25)));
        sb.AppendLine(string.Format("LongCoin = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotLong)));
        sb.AppendLine(string.Format("Magnet = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotMagnet)));
        sb.AppendLine(string.Format("Capsule = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotCapsule)));
        sb.AppendLine(string.Format("Shake = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotShake)));

        sb.AppendLine(string.Format("Jackpot Spin = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotJackpotJuwel)));
        sb.AppendLine(string.Format("Normal Spin = {0}", GetSlotWinAmount(SolreVel.SlotType.SlotJuwel)));
        sb.AppendLine("##################################");

        sb.AppendLine();
        sb.AppendLine(string.Format("Levelup Count = {0}", stateInfo.levelUpCount));
        sb.AppendLine(string.Format("ChainCombo Count = {0}", stateInfo.chainComboCount));
        sb.AppendLine(string.Format("Jackpot Count = {0}", stateInfo.wowJackpotCount));

        sb.AppendLine(string.Format("Total BigBasketTime Get = {0}", stateInfo.totalDroppedInBigBasket));

        sb.AppendLine(string.Format("Total PlayTime = {0}", Time.realtimeSinceStartup + prevPlayTime));
    }

    /// <summary>
    /// Keys are enum names as stored by AddGameStateSlotmachineResult; a type never recorded reads
    /// as 0.
    /// </summary>
    private int GetSlotWinAmount(SolreVel.SlotType type)
    {
        if (stateInfo.slotResultCountDic.ContainsKey(type.ToString()))
            return stateInfo.slotResultCountDic[type.ToString()];

        return 0;
    }

    public void AddGameStateDropJackpotLetter(SolreVel.JackpotAlphabetType type, string space)
    {
        if (IsDisable()) return;

        AddGameStateLog(string.Format("Dropped Letter({0}) at {1}", type, space));

        string key = type.ToString();
        // A missing key is inserted at 0 before the increment, so the first drop of a letter gives
        // 1. Obtained letters, slot results and capsules are counted the same way.
        if (!stateInfo.letterDroppedCountDic.ContainsKey(key))
            stateInfo.letterDroppedCountDic.Add(key, 0);

        stateInfo.letterDroppedCountDic[key]++;
    }

    public void AddGameStateObtainJackpotLetter(SolreVel.JackpotAlphabetType type)
    {
        if (IsDisable()) return;

        AddGameStateLog(string.Format("Obtain Letter({0})", type));

        string key = type.ToString();
        if(!stateInfo.letterObtainedCountDic.ContainsKey(key))
            stateInfo.letterObtainedCountDic.Add(key, 0);

        stateInfo.letterObtainedCountDic[key]++;
    }

    public void AddGameStateWowJackpot(int amount, List<SolreVel.JackpotAlphabetType> list)
    {
        if (IsDisable()) return;

        // With a null list the text is just the word Letters; otherwise each letter is followed by
        // a space.
        StringBuilder sb = new StringBuilder("Letters ");
        if (list != null)
            foreach (var item in list)
                sb.Append(item + " ");

        AddGameStateLog(string.Format("Wow Jackpot! Get {0} coin, {1}", amount, sb.ToString()));
        stateInfo.wowJackpotCount++;
    }

    public void AddGameStateSlotmachineResult(SolreVel.SlotType type)
    {
        if (IsDisable()) return;

        AddGameStateLog(string.Format("{0}", type));

        string key = type.ToString();
        if (!stateInfo.slotResultCountDic.ContainsKey(key))
            stateInfo.slotResultCountDic.Add(key, 0);

        stateInfo.slotResultCountDic[key]++;
    }

    public void AddGameStateLevelup(int level, int coin, int chip, int ruby)
    {
        if (IsDisable()) return;

        AddGameStateLog("\n##################################");

        // Writes level + 1, so a call with level 4 logs LevelUp 5. Time is seconds since this run
        // started, not the saved total.
        AddGameStateLog(string.Format("LevelUp {0}, Time = {1}", level + 1, Time.realtimeSinceStartup));
        AddGameStateLog(string.Format("Have Goods : Coin = {0}, Chip = {1}, Ruby = {2}", coin, chip, ruby));
        stateInfo.levelUpCount++;

        AddGameStateLog(string.Format(" - Changed Coins / get {0} / consume {1}", stateInfo.PlayStateInfo.obtainCoinAmount, stateInfo.PlayStateInfo.usedCoinAmount));


        if (stateInfo.PlayStateInfo.dropCapsuleDic.Count > 0)
        {
            AddGameStateLog(string.Format(" - Dropped Capsule List"));
            List<string> keyList = stateInfo.PlayStateInfo.dropCapsuleDic.Keys.ToList<string>();
            // Keys are prize ids as strings, so the sort is textual and 10 comes before 9.
            keyList.Sort(); 
            foreach (string key in keyList)
            {
               AddGameStateLog(string.Format("\t{0} = {1}", key, stateInfo.PlayStateInfo.dropCapsuleDic[key]));
            }
        }
        if (stateInfo.PlayStateInfo.obtainCapsuleDic.Count > 0)
        {
            AddGameStateLog(string.Format(" - Obtain Capsule List"));
            List<string> keyList = stateInfo.PlayStateInfo.obtainCapsuleDic.Keys.ToList<string>();
            keyList.Sort();
            foreach (string key in keyList)
            {
                AddGameStateLog(string.Format("\t{0} = {1}", key, stateInfo.PlayStateInfo.obtainCapsuleDic[key]));
            }
        }


        AddGameStateLog("\n\n");

        // Emptying PlayStateInfo here makes the next summary cover only the level that follows.
        stateInfo.PlayStateInfo.Clear();

    }

    public void AddNormalSpin(string item, int amount , float bet = 0 , int payAmount = -1)
    {
        if (IsDisable()) return;
        // A payAmount of -1, the default, prints dashes for bet and pay; any other value, 0
        // included, prints both.
        if (payAmount == -1)
        {
            AddGameStateLog(string.Format("Spin\t{0}\t{1}\t-\t-", item, amount));
        }
        else
        {
            AddGameStateLog(string.Format("Spin\t{0}\t{1}\t{2}\t{3}", item, amount, bet, payAmount));
        }

    }

    public void AddUsedCoin(int amount)
    {
        if (IsDisable()) return;
        stateInfo.PlayStateInfo.usedCoinAmount += amount;
    }

    public void AddObtainCoin(int amount)
    {
        if (IsDisable()) return;
        stateInfo.PlayStateInfo.obtainCoinAmount += amount;
    }

    public void AddDropCapsule(int level, int prizeId)
    {
        if (IsDisable()) return;
        AddGameStateLog(string.Format("Drop Capsule {0} / {1}", level, prizeId));
        if (!stateInfo.PlayStateInfo.dropCapsuleDic.ContainsKey(prizeId.ToString()))
        {
            stateInfo.PlayStateInfo.dropCapsuleDic.Add(prizeId.ToString(),0);
        }
        stateInfo.PlayStateInfo.dropCapsuleDic[prizeId.ToString()] ++;
    }

    public void AddObtainCapsule(int level, int prizeId)
    {
        if (IsDisable()) return;
        AddGameStateLog(string.Format("Obtain Capsule {0} / {1}", level, prizeId));
        if (!stateInfo.PlayStateInfo.obtainCapsuleDic.ContainsKey(prizeId.ToString()))
        {
            stateInfo.PlayStateInfo.obtainCapsuleDic.Add(prizeId.ToString(), 0);
        }
        stateInfo.PlayStateInfo.obtainCapsuleDic[prizeId.ToString()]++;
    }


    public void AddChance(string type, int amount,int payAmount = 0)
    {
        if (IsDisable()) return;

        // A payAmount of 0, the default, logs the plain Chance line; any other value logs the
        // OnMore form with the paid amount.
        if(payAmount == 0)
        {
            AddGameStateLog(string.Format("Chance \t{0}\t{1}\t-", type,amount));
        }
        else
        {
            AddGameStateLog(string.Format("Chance(OnMore) \t{0}\t{1}\t{2}", type, amount, payAmount));
        }

    }

    public void AddUseItem(string type)
    {
        if (IsDisable()) return;

        AddGameStateLog(string.Format("Used {0}", type));
    }

    public void StartBigBasket()
    {
        if (IsDisable()) return;

        stateInfo.isBigBasket = true;
        stateInfo.droppedInBigBasket = 0;
    }
    /// <summary>
    /// Adds this period's drop count to the running total and logs it.
    /// </summary>
    public void EndBigBasket()
    {
        if (IsDisable()) return;

        stateInfo.isBigBasket = false;
        stateInfo.totalDroppedInBigBasket += stateInfo.droppedInBigBasket;
        AddGameStateLog(string.Format("BigBasketTime!! Get {0}", stateInfo.droppedInBigBasket));
    }

    /// <summary>
    /// Drops made before StartBigBasket or after EndBigBasket are not counted, because this checks
    /// isBigBasket.
    /// </summary>
    public void AddDropInBasket()
    {
        if (IsDisable()) return;

        if (stateInfo.isBigBasket)
            stateInfo.droppedInBigBasket++;
    }
}

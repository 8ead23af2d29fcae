/*
 * Builds and queries the stage unlock conditions for each game. SetInit must run first. It fills a
 * dictionary for game ids from 2 up to the stage count, with one condition per type that has a
 * positive value in the StateUnlock table, adjusted where a sale applies. It also records the
 * current chip and ruby totals. Queries compare each UnlockValue with the player's live value for
 * that type. They skip games whose appearance item is already owned and use StageOpenPopup's
 * records to prefer conditions whose popup has not been shown. Chip and ruby checks also keep a
 * previous value, so a threshold counts only when it is crossed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// ステージ開放条件検査用DataBase
/// </summary>
public class StageUnlockDataBase : MonoBehaviour
{
    /// <summary>
    /// One unlock rule: the game it opens, the kind of condition and the value needed.
    /// OpenConditionCheck passes it when the player's value is at least UnlockValue.
    /// </summary>
    public class StageUnlockCondition
    {
        public int UnlockValue;
        public SolreVel.GameID UnlockGameID;
        public StageOpenPopup.OpenCondition OpenCondition;
    }

    /// <summary>
    /// Null until SetInit runs, so GetUnlockValue and both GetOpenConditionGame overloads need
    /// SetInit called first. A game with no positive condition has no key.
    /// </summary>
    private Dictionary<SolreVel.GameID, List<StageUnlockCondition>> mStageUnlockDictionary;

    /// <summary>
    /// Highest game id that is scanned; taken from the DataMap stage count when the dictionary is
    /// built.
    /// </summary>
    private int maxOpenGame;

    /// <summary>
    /// 前回のやつと比較して今回の値を引いた時にPrevValue < targetValue < CurrentValue */
    /// になっていたら True*/
    /// (1 -> 10 targetValue5)
    /// (0 ->  5  targetValue5)
    /// </summary>
    private int prevChip = 0;

    /// <summary>
    /// Same role as prevChip, for ruby totals.
    /// </summary>
    private int prevRuby = 0;

    /// <summary>
    /// 開放条件などの情報をセットする
    /// </summary>
    public void SetInit()
    {
        // The previous totals are read from current goods, so a chip or ruby threshold the player
        // already meets at this point does not count as newly crossed.
        SetStageUnlockDictionary();
        PrevRubyInit();
        PrevChipInit();
    }

    /// <summary>
    /// 指定されたゲームの指定された開放条件を開放する時に必要な値
    /// </summary>
    /// <param name="openCondition">開放条件</param>
    /// <param name="gameid">開放条件に紐づいたゲームのID</param>
    /// <returns>開放条件</returns>
    public int GetUnlockValue(SolreVel.GameID gameid, StageOpenPopup.OpenCondition openCondition)
    {
        // Returns -1 when the game has no entry or no condition of that type. Otherwise it returns
        // the first matching UnlockValue, which already includes any sale adjustment.
        if(!mStageUnlockDictionary.ContainsKey(gameid))
        {
            return -1;
        }

        List<StageUnlockCondition> list = null;
        if (mStageUnlockDictionary.ContainsKey(gameid))
        {
            list = mStageUnlockDictionary[gameid];
        }

        if(null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].OpenCondition == openCondition)
                {
                    return list[i].UnlockValue;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 指定された開放条件を開放するかどうか調べたりゲームを探したりする
    /// </summary>
    /// <param name="openCondition">複数の条件からどれか一つが開放出来たかを調べる</param>
    /// <returns></returns>
    public StageUnlockCondition GetOpenConditionGame(StageOpenPopup.OpenCondition openCondition)
    {
        // Collects every game's condition of this type in id order from 2 up, but only the first
        // candidate, the lowest game id, is checked. If that one fails, the result is null even if
        // a later game would qualify.
        StageUnlockCondition ret = null;

        //  機種の一間オープンはBrownから
        const int brownGameId = 2;

        List<StageUnlockCondition> list = null;
        SolreVel.GameID zoneGameId;

        var candidateList = new List<StageUnlockCondition>();
        for (int i = brownGameId; i <= maxOpenGame; i++)
        {
            ret = null;
            list = null;
            zoneGameId = (SolreVel.GameID)i;
            if (mStageUnlockDictionary.ContainsKey(zoneGameId))
            {
                list = mStageUnlockDictionary[zoneGameId];
            }

            //  あるゲームが持つ複数の開放条件の中から引数とマッチする内容があれば入れる
            if (null == list) continue;

            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].OpenCondition == openCondition)
                {
                    candidateList.Add(list[j]);
                }
            }
        }

        if (candidateList.Count > 0) ret = candidateList[0];

        if (null == ret) return null;

        //  登場しているキャラクターは飛ばす
        if (CheckOpenGameItem(ret.UnlockGameID)) return null;

        // ゲームの登場時イベントの表示確認
        bool isShowingCharaPopup = UserDataManager.GetCharGameOpenInfo(ret.UnlockGameID);
        // 登録されている条件と達しているか
        bool isUnlockCondition = OpenConditionCheck(ret);

        // Both the open-info flag for the game and the value check must hold for the condition to
        // be returned.
        if(isShowingCharaPopup && isUnlockCondition)
        {
            //  ゲーム開放に合わせて行われる演出を行わせる
            return ret;
        }
        return null;
    }

    /// <summary>
    /// 指定された開放条件を開放するかどうか調べたりゲームを探したりする
    /// </summary>
    /// <param name="openCondition">複数の条件からどれか一つが開放出来たかを調べる</param>
    /// <returns></returns>
    public StageUnlockCondition GetOpenConditionGame(StageOpenPopup.OpenCondition openCondition, SolreVel.GameID gameId)
    {
        // Same checks as the overload above, but only for gameId, using the first of its
        // conditions with this type.
        StageUnlockCondition ret = null;

        if (!mStageUnlockDictionary.ContainsKey(gameId)) return null;

        //  あるゲームが持つ複数の開放条件の中から引数とマッチする内容があれば入れる
        ret = mStageUnlockDictionary[gameId].Find(item => item.OpenCondition == openCondition);

        if (null == ret) return null;

        //  登場しているキャラクターは飛ばす
        if (CheckOpenGameItem(ret.UnlockGameID)) return null;

        // ゲームの登場時イベントの表示確認
        bool isShowingCharaPopup = UserDataManager.GetCharGameOpenInfo(ret.UnlockGameID);
        // 登録されている条件と達しているか
        bool isUnlockCondition = OpenConditionCheck(ret);

        if (isShowingCharaPopup && isUnlockCondition)
        {
            //  ゲーム開放に合わせて行われる演出を行わせる
            return ret;
        }
        return null;
    }

    /// <summary>
    /// ステージ開放とオープン条件の確認
    /// </summary>
    /// <param name="targetValue">現在の値：ポップアップが出るかの確認に使用</param>
    /// <param name="openCondition">ポップアップが出る可能性のあるオープン条件</param>
    /// <returns></returns>
    public StageUnlockCondition GetStageUnlockConditionAndPopupCheck(int targetValue, StageOpenPopup.OpenCondition openCondition)
    {
        //  チェイン用に最大値を記録
        if (openCondition == StageOpenPopup.OpenCondition.ChainCombo)
        {
            // Combo is kept as a running maximum before the check, because OpenConditionCheck
            // reads MaxCombo rather than targetValue.
            if (GlobalService.Instance.Player.MaxCombo < targetValue) GlobalService.Instance.Player.MaxCombo = targetValue;
        }

        // Returns only a condition whose live value already meets UnlockValue; the switch below
        // adds a per-type crossing test.
        StageUnlockCondition ret = GetOpenConditionGame(openCondition);

        if (null == ret) return null;

        bool flag = false;
        switch (ret.OpenCondition)
        {
            case StageOpenPopup.OpenCondition.ChainCombo:
                flag = (ret.UnlockValue <= targetValue);
                break;
            case StageOpenPopup.OpenCondition.Chip:
                // Example: prevChip 900, UnlockValue 1000, targetValue 1200 gives true and sets
                // prevChip to 1200, so a later call with 1300 gives false. prevChip moves only
                // when a Chip condition reaches this point.
                flag = (ret.UnlockValue > prevChip && ret.UnlockValue <= targetValue);
                prevChip = targetValue;
                break;
            case StageOpenPopup.OpenCondition.Level:
            case StageOpenPopup.OpenCondition.Invite:
            case StageOpenPopup.OpenCondition.Collection:
            case StageOpenPopup.OpenCondition.TotalJackpot:
                // ret is non-null here, so these types pass as soon as GetOpenConditionGame
                // returns them.
                flag = (ret != null);
                break;
            case StageOpenPopup.OpenCondition.Ruby:
                // Same crossing rule as Chip, using prevRuby.
                flag = (ret.UnlockValue > prevRuby && ret.UnlockValue <= targetValue);
                prevRuby = targetValue;
                break;
            default:
                break;
        }

        if (flag) return ret;

        return null;
    }

    /// <summary>
    /// まだ開放表示をしていないゲームがないかを探す
    /// </summary>
    /// <returns></returns>
    public StageUnlockCondition GetNotAlreadyOpenPopupStage()
    {

        SolreVel.GameID gameId = SolreVel.GameID.NormalAll;
        StageUnlockCondition stageUnlockCondition = null;

        if (null == mStageUnlockDictionary || mStageUnlockDictionary.Count == 0)
        {
            return null;
        }

        //  機種の一間オープンはBrownから
        const int brownGameId = 2;
        // Walks game ids from 2 up and stops at the first game that meets all of these: its
        // open-info flag is set, it has conditions, it has a met condition, and that condition's
        // popup has not been shown.
        for (int i = brownGameId; i <= maxOpenGame; i++)
        {
            gameId = (SolreVel.GameID)i;

            //ゲーム表示出来ない時は除く
            if (!UserDataManager.GetCharGameOpenInfo(gameId))
            {
                continue;
            }

            if (!mStageUnlockDictionary.ContainsKey(gameId))
            {
                continue;
            }

            // With no type given, any met condition of the game may be chosen, as described in the
            // two-argument overload.
            stageUnlockCondition = GetUnlockStageUnlockConditionForGameId(gameId);
            if (null == stageUnlockCondition)
            {
                continue;
            }

            //すでに開放表示している場合は除く
            if (StageOpenPopup.CheckAlreadyOpenPopup(stageUnlockCondition))
            {
                continue;
            }

            break;
        }

        return stageUnlockCondition;
    }


    public StageUnlockCondition GetUnlockStageUnlockConditionForGameId(SolreVel.GameID gameId)
    {
        // OpenCondition.Max stands for any condition type.
        return GetUnlockStageUnlockConditionForGameId(gameId, StageOpenPopup.OpenCondition.Max);
    }

    public StageUnlockCondition GetUnlockStageUnlockConditionForGameId(SolreVel.GameID gameId, StageOpenPopup.OpenCondition openCondition)
    {
        // Returns null before SetInit, for GameID.Null, and when the game's appearance item is
        // already owned.
        if (null == mStageUnlockDictionary || gameId == SolreVel.GameID.Null)
        {
            return null;
        }

        // キャラクターの登場表示確認
        if (CheckOpenGameItem(gameId)) return null;

        List<StageUnlockCondition> list = null;
        if (mStageUnlockDictionary.ContainsKey(gameId))
        {
            list = mStageUnlockDictionary[gameId];
        }

        if (null == list)
        {
            return null;
        }

        List<StageUnlockCondition> unlockConditionList = new List<StageUnlockCondition>();

        // Keeps the met conditions: all types when Max is given, otherwise only the requested
        // type. OpenConditionCheck may also save James progress as a side effect.
        foreach (var condition in list)
        {
            if (!OpenConditionCheck(condition)) continue;

            if (openCondition == StageOpenPopup.OpenCondition.Max)
            {
                unlockConditionList.Add(condition);
            }
            else if (condition.OpenCondition == openCondition)
            {
                unlockConditionList.Add(condition);
            }            
        }

        // With two or more met conditions, those whose popup was already shown are dropped, unless
        // every one was shown. Example: Level shown and Chip not returns Chip. Both shown returns
        // Level. Neither shown calls IsEventOccurred on the later entries and returns the first.
        if (unlockConditionList.Count >= 2)
        {
            bool noOverlapFlag = true;
            StageUnlockCondition multipleConditionsInstead = null;

            var notOpenCharaList = new List<StageUnlockCondition>();
            //オープンしたことのない条件ごとの判定
            foreach (var conditionItem in unlockConditionList)
            {
                // Despite its name, notOpenCharaList collects the conditions whose popup was
                // already shown.
                if (StageOpenPopup.CheckAlreadyOpenPopup(conditionItem))
                {
                    noOverlapFlag = false;
                    notOpenCharaList.Add(conditionItem);
                }
            }

            //登場前の条件と条件違いがあった。
            if(notOpenCharaList.Count != unlockConditionList.Count)
            {
                foreach (var removeCharaData in notOpenCharaList)
                {
                    unlockConditionList.Remove(removeCharaData);
                }
            }

            if(unlockConditionList.Count > 0)
            {
                multipleConditionsInstead = unlockConditionList[0];
            }
            

            if (!noOverlapFlag)
            {
                return multipleConditionsInstead;
            }
            //登場済みであればイベント表示はない
            for (int i = 1; i < unlockConditionList.Count; i++)
            {
                StageOpenPopup.IsEventOccurred(unlockConditionList[i]);
            }

            return unlockConditionList[0];

        }
        else if (unlockConditionList.Count == 1)
        {
            // 登録されている条件と達しているか
            return unlockConditionList[0];
        }
        return null;
    }

    /// <summary>
    /// 引数指定ゲームの開放判定
    /// </summary>
    /// <returns>開かれていれば True</returns>
    public bool OpenConditionCheck(SolreVel.GameID gameId)
    {
        // True when the selection above finds a met condition for a game whose item is not owned.
        // Like that selection, it may call IsEventOccurred and save James progress.
        bool isOpen = true;

        if(GetUnlockStageUnlockConditionForGameId(gameId) == null)
        {
            isOpen = false;
        }

        return isOpen;
    }

    /// <summary>
    /// ステージ開放とオープン条件の確認
    /// </summary>
    public bool OpenConditionCheck(SolreVel.GameID gameId, StageOpenPopup.OpenCondition openCondition)
    {
        // Same as the one-argument check, limited to one condition type.
        bool isOpen = true;

        StageUnlockCondition stageUnlockCondition = GetUnlockStageUnlockConditionForGameId(gameId, openCondition);
        if(stageUnlockCondition == null)
        {
            isOpen = false;
        }

        return isOpen;
    }

    /// <summary>
    /// プレイヤー所持ルビーの前回値を初期化
    /// </summary>
    private void PrevRubyInit()
    {
        prevRuby = GlobalService.Instance.Goods.GetAllRuby();
    }

    /// <summary>
    /// プレイヤー所持チップの前回値を初期化
    /// </summary>
    private void PrevChipInit()
    {
        prevChip = GlobalService.Instance.Goods.GetChipAmount();
    }

    /// <summary>
    /// クラス内変数に機種開放条件を記録する
    /// </summary>
    private void SetStageUnlockDictionary()
    {
        // Rebuilt from scratch on each call, so calling SetInit again drops old entries and
        // re-reads sale amounts.
        mStageUnlockDictionary = new Dictionary<SolreVel.GameID, List<StageUnlockCondition>>();

        //StageMap内にあるアーケードのカウント分回して見つけた機種IDで開放条件を探す
        maxOpenGame = DataMap.GetInstance().GetStageCount();

        //  機種の一間オープンはBrownから
        const int brownGameId = 2;
        for (int i = brownGameId; i <= maxOpenGame; i++)
        {
            SetUnlockClass(i);

        }
    }

    /// <summary>
    /// 開放条件内容の作成
    /// </summary>
    /// <param name="gameId"></param>
    private void SetUnlockClass(int gameId)
    {
        // Each game reads one row, the StateUnlock row whose Stage equals the game id, and one
        // column per condition type.
        List<StageUnlockCondition> stageUnlockconditionList = new List<StageUnlockCondition>();
        string unlockTypeKey = string.Empty;
        StageOpenPopup.OpenCondition openCondition;
        int openValue = 0;
        int arcadeid;

        //オープン条件は7通りの為まわす
        for (int i = (int)StageOpenPopup.OpenCondition.Level; i <= (int)StageOpenPopup.OpenCondition.Ruby; i++)
        {
            openCondition = (StageOpenPopup.OpenCondition)i;
            unlockTypeKey = openCondition.ToString();
            //アーケードゲームに当てはめるStageIDを探す
            arcadeid = GetStageIDForGameId(gameId);
            if (arcadeid <= 0)
            {
                continue;
            }

            //　その機種のオープン条件は記入されているか？
            openValue = DontDestroy_Set.GetDataMap().GetIntData("StateUnlock", unlockTypeKey, arcadeid);
            // Only a positive value creates a condition; 0 or less means that type does not open
            // this game.
            if (openValue > 0)
            {
                //クラス準備
                StageUnlockCondition data = new StageUnlockCondition();
                data.UnlockGameID = (SolreVel.GameID)gameId;

                //チェインオープンに当てはめる機種
                data.OpenCondition = openCondition;
                data.UnlockValue = openValue;
                //セール中なら開放条件から引く
                if (data.UnlockGameID == SolreVel.GameID.James)
                {
                    if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(data.UnlockGameID)
                        && data.OpenCondition == StageOpenPopup.OpenCondition.ChainCombo)
                    {
                        data.UnlockValue = 15;
                    }
                }
                else if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(data.UnlockGameID))
                {
                    PayType payType = ConvertPayType(data.OpenCondition);
                    if (payType != PayType.NULL)
                    {
                        data.UnlockValue = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(payType, data.UnlockGameID);
                    }
                    else
                    {
                        data.UnlockValue = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(data.UnlockGameID);
                    }
                }

                stageUnlockconditionList.Add(data);
            }
        }

        // Each id is visited once per rebuild, so Add never meets a duplicate key. A game with no
        // conditions gets no key.
        if (null != mStageUnlockDictionary && stageUnlockconditionList.Count > 0)
        {
            mStageUnlockDictionary.Add((SolreVel.GameID)gameId, stageUnlockconditionList);
        }
    }

    /// <summary>
    /// 変換：ステージオープンの条件 -> セール用支払い種別
    /// </summary>
    /// <param name="condition"></param>
    /// <returns></returns>
    private PayType ConvertPayType(StageOpenPopup.OpenCondition condition)
    {
        // Only Chip, Level and Ruby map to a sale pay type. Any other type gives PayType.NULL,
        // which selects the per-game sale amount.
        switch (condition)
        {
            case StageOpenPopup.OpenCondition.Chip:
                return PayType.GAME_MONEY;
            case StageOpenPopup.OpenCondition.Level:
                return PayType.LEVEL_LIMIT;
            case StageOpenPopup.OpenCondition.Ruby:
                return PayType.RUBY;
            default:
                return PayType.NULL;
        }
    }


    //変換）gameid -> stateid
    private int GetStageIDForGameId(int gameid)
    {
        int search;
        // Scans Stage rows 1 through the stage count and returns the row whose Stage is the game
        // id.
        for (int i = 1; i <= DataMap.GetInstance().GetStageCount(); i++)
        {
            //i番目の指定されているゲームIDを読み取る
            search = DataMap.GetInstance().GetIntData("StateUnlock", "Stage", i);

            if (gameid == search)
            {
                return i;
            }
        }

        //見つからなかったので　0
        return 0;
    }

    /// <summary>
    /// コードによる開放条件判定
    /// </summary>
    /// <param name="stageUnlockCondition">開放条件</param>
    /// <returns>開放条件を満たしていれば True</returns>
    private bool OpenConditionCheck(StageUnlockCondition stageUnlockCondition)
    {
        // Takes the player's live value for the condition type, then compares it with UnlockValue.
        // An unlisted type leaves targetValue at 0.
        bool isOpen = false;
        int targetValue = 0;
        switch(stageUnlockCondition.OpenCondition)
        {
            case StageOpenPopup.OpenCondition.ChainCombo:
                targetValue = GlobalService.Instance.Player.MaxCombo;
                break;
            case StageOpenPopup.OpenCondition.Chip:
                targetValue = GlobalService.Instance.Goods.GetChipAmount();
                break;
            case StageOpenPopup.OpenCondition.Collection:
                //  今プレイヤーが揃えているコレクションの数
                int collectionCount = 0;
                // Counts games from Brown up to NormalMax for which IsCompleteCollection(i, 0) is true.
                // E.g. 3 such games with a MaxStampCount of 10 give 30.
                for (SolreVel.GameID i = SolreVel.GameID.Brown; i < SolreVel.GameID.NormalMax; i++)
                {
                    if (GlobalService.Instance.Collection.IsCompleteCollection(i, 0) == true)
                    {
                        collectionCount += 1;
                    }
                }
                targetValue = collectionCount * CollectionInfo.MaxStampCount; //揃えたコレクション数 * 一つに積まれるスタンプ数
                break;
            case StageOpenPopup.OpenCondition.Invite:
                // 招待しているかどうか
                targetValue = GlobalService.Instance.InviteFriend.GetInviteQuestComplete() == true ? DataMap.GetInstance().GetIntData("StateUnlock", "Invite", 4) : 0;
                break;
            case StageOpenPopup.OpenCondition.Level:
                targetValue = GlobalService.Instance.Player.Level;
                break;
            case StageOpenPopup.OpenCondition.Ruby:
                targetValue = GlobalService.Instance.Goods.GetAllRuby();
                break;
            case StageOpenPopup.OpenCondition.TotalJackpot:
                targetValue = JackpotManager.Instance.WinJackpotCount;
                break;
            default:
                break;
        }

        // Example: a Level condition with UnlockValue 10 and player level 12 passes. An
        // UnlockValue of -1 never passes.
        if (targetValue >= stageUnlockCondition.UnlockValue && stageUnlockCondition.UnlockValue != -1) isOpen = true;

        //  ジェームス判定
        if (isOpen && stageUnlockCondition.UnlockGameID == SolreVel.GameID.James)
        {
            //  ジェームスの開放に関する条件の達成情報を保持しておく
            if (AppEnvironment.Instance.PlayerPref.SaveJamesOpen == 0)
            {
                // The first James pass through Invite or ChainCombo stores 1 or 2 and saves
                // preferences. Once the value is non-zero it is left alone, so only the first of
                // the two is kept.
                if (stageUnlockCondition.OpenCondition == StageOpenPopup.OpenCondition.Invite)
                {
                    AppEnvironment.Instance.PlayerPref.SaveJamesOpen = 1;
                    AppEnvironment.Instance.SavePlayerPerference();
                }
                else if (stageUnlockCondition.OpenCondition == StageOpenPopup.OpenCondition.ChainCombo)
                {
                    AppEnvironment.Instance.PlayerPref.SaveJamesOpen = 2;
                    AppEnvironment.Instance.SavePlayerPerference();
                }
            }
        }
        return isOpen;
    }

    /// <summary>
    /// ステージアイテム登場判定（キャラクターが登場しているか）
    /// </summary>
    /// <param name="gameId">ゾーンで指定するGameId</param>
    /// <returns>登場アイテムを持っていれば True</returns>
    public static bool CheckOpenGameItem(SolreVel.GameID gameId)
    {
        // The game counts as already out when the player owns at least one of its appearance item.
        // An unmapped game passes -1 to GetItemAmount.
        int openItemId = GetOpenStageItemIdForGameId(gameId);
        int itemNum = GlobalService.Instance.Goods.GetItemAmount(openItemId);
        return (itemNum > 0);
    }

    /// <summary>
    /// ゲームIDから登場アイテムIDを取得
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public static int GetOpenStageItemIdForGameId(SolreVel.GameID gameId)
    {
        // Only the six listed games have an appearance item id; every other id gives -1.
        switch (gameId)
        {
            case SolreVel.GameID.Moon:
                return 10020;
            case SolreVel.GameID.Cony:
                return 10021;
            case SolreVel.GameID.James:
                return 10022;
            case SolreVel.GameID.Jessica:
                return 10023;
            case SolreVel.GameID.Brown:
                return 10024;
            case SolreVel.GameID.Leonard:
                return 10031;
            default:
                return -1;
        }
    }
}

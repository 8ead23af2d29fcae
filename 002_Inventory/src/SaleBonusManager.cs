/*
 * Keeps the client's copy of server-sent event and sale data, and answers whether each promotion
 * is running and what it costs or pays. The SetEventList overloads, SetEventStageOpenList and
 * SetSpecialGachaSaleList replace list contents from response objects; every other method only
 * reads those lists. Most "is running" checks go through IsEventOn: it filters EventList by event
 * type, matches the game id with IsEqualEventStage, then tests the time window with CheckEventTime
 * against AppEnvironment's clock. Price and bonus lookups turn a 0-based index or an item type
 * into a product id from DataMap tables, then search the matching list. Lookups that find no
 * product return a sentinel such as -1 or 0.
 */
using System;
using System.Collections.Generic;

public class SaleBonusManager {
    /// <summary>
    /// Schedule of all events, with type, game id, time window and mark. IsEventOn, IsOpenEvent,
    /// GetMachineEventMark and the screen checks all scan it in list order, so where a method
    /// returns early, the first matching in-window entry decides the result.
    /// </summary>
    public List<EventInfo> EventList = new List<EventInfo>();
    /// <summary>
    /// Coin purchase bonuses, matched by productId against the "productId" column of the CoinPrice
    /// table.
    /// </summary>
    public List<CoinEventReward> CoinEventList = new List<CoinEventReward>();
    /// <summary>
    /// Ruby purchase bonuses, matched by productId against the platform-suffixed ProductId column
    /// of the RubyPrice table.
    /// </summary>
    public List<RubyEventReward> RubyEventList = new List<RubyEventReward>();
    /// <summary>
    /// Invite reward items. Two fixed item ids are read as the coin and chip amounts, and any other
    /// id counts as the additional item.
    /// </summary>
    public List<ItemData> InviteEventList = new List<ItemData>();
    public List<SaleProduct> ItemEventList = new List<SaleProduct>();
    /// <summary>
    /// Rare item sale products. They are looked up by the fixed product ids from
    /// GetRareItemProductText or by a caller-supplied id.
    /// </summary>
    public List<SaleProduct> RareItemEventList = new List<SaleProduct>();
    /// <summary>
    /// Coin sale products, keyed by the same CoinPrice product ids as CoinEventList.
    /// </summary>
    public List<SaleProduct> CoinSaleList = new List<SaleProduct>();
    public List<SaleProduct> ChanceEventList = new List<SaleProduct>();
    /// <summary>
    /// Stamp sale products. Unlike the other sale lists, they are matched by itemId rather than
    /// productId.
    /// </summary>
    public List<SaleProduct> StampSaleEventList = new List<SaleProduct>();
    public List<SaleProduct> SpecialGachaSaleList = new List<SaleProduct>();
    /// <summary>
    /// Per-game stage-open sale products. SetEventStageOpenList creates a list the first time a
    /// game id appears and reuses it afterwards.
    /// </summary>
    public Dictionary<SolreVel.GameID, List<SaleProduct>> StageOpenEventMap = new Dictionary<SolreVel.GameID, List<SaleProduct>>();
    public List<ChainComboFeverEventRewardInfo> ChainEventInfoList = new List<ChainComboFeverEventRewardInfo>();
    /// <summary>
    /// セールイベントの商品情報集合体 Key=セールタイプ,Value=産物情報
    /// </summary>
    public Dictionary<UserEventType, List<SaleProduct>> SaleProducts = new Dictionary<UserEventType, List<SaleProduct>>();

    public ResDailyMissionBonusEventInfo DailyMissionEventInfo;
    /// <summary>
    /// Has no initializer here, so it must be assigned before IsFreeTimeForItem reaches its Find
    /// call while a free-time event is on.
    /// </summary>
    public List<FreeTimeEventInfo> FreeTimeEventInfos;

    /// <summary>
    /// 復活報酬イベント１回目の報酬情報
    /// </summary>
    public SocialRewardInfo WakeUp1stReward = new SocialRewardInfo();

    /// <summary>
    /// 復活報酬イベント２回目の報酬情報
    /// </summary>
    public SocialRewardInfo WakeUp2ndReward = new SocialRewardInfo();

    /// <summary>
    /// おかえりなさい報酬イベントの報酬情報
    /// </summary>
    public SocialRewardInfo ComebackReward = new SocialRewardInfo();

    /// <summary>
    /// イベント時間が有効か
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public bool CheckEventTime(DateTime startTime, DateTime endTime) {
        // Both bounds are exclusive. For a 10:00–12:00 window, 10:00 and 12:00 give false and
        // 11:00 gives true.
        DateTime now = AppEnvironment.Instance.GetNowTime();
        TimeSpan start = now - startTime;
        TimeSpan end = now - endTime;
        return start.TotalSeconds > 0.0d && end.TotalSeconds < 0.0d;
    }

    /// <summary>
    /// イベント終了時間が過ぎているか
    /// </summary>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public bool CheckEventEndTime(DateTime endTime) {
        // True only strictly after endTime. At exactly endTime the result is still false.
        return (AppEnvironment.Instance.GetNowTime() - endTime).TotalSeconds > 0.0d;
    }

    public void Clear() {
        // Empties only the item sale list. Every other list and map keeps its contents until its
        // own setter replaces it.
        ItemEventList.Clear();
    }

    public bool IsInviteBonus() {
        // The function-status switch overrides the event schedule. When invites are disabled, the
        // method returns false even if an INVITE_FRIEND event is in its window.
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend()) return false;

        return IsEventOn(UserEventType.INVITE_FRIEND, GlobalService.Instance.CurrentGameId);
    }

    public bool IsInviteAdditionBonus() {
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend()) return false;

        // Shares the same disable switch as IsInviteBonus and checks only the current game.
        return IsEventOn(UserEventType.INVITE_SUB_REWARD, GlobalService.Instance.CurrentGameId);
    }

    public int GetInviteBonusCoinAmount() {
        // Takes the first entry with this fixed id. It returns 0 when no entry has the id, so "no
        // reward" and "zero reward" look the same.
        ItemData item = InviteEventList.Find(data => data.itemId == 10003);
        if (item != null) {
            return item.amount;
        }
        return 0;
    }

    public int GetInviteBonusChipAmount() {
        ItemData item = InviteEventList.Find(data => data.itemId == 10002);
        if (item != null) {
            return item.amount;
        }
        return 0;
    }

    public bool GetInviteBonusAdditionItem(ref int itemId, ref int amount) {
        // Picks the first entry whose id is neither of the two fixed ids used by the coin and chip
        // getters. When it returns false, the ref arguments are left as they were.
        ItemData item = InviteEventList.Find(data => data.itemId != 10002 && data.itemId != 10003);
        if (item != null) {
            itemId = item.itemId;
            amount = item.amount;
            return true;
        }
        return false;
    }

    public bool IsRubyBonus() {
        return IsOpenEvent(UserEventType.RUBY);
    }

    public bool IsRubyBonus(int index) {
        // The ruby bonus event must be running before any per-product match counts.
        if (!IsRubyBonus())
            return false;

        // Maps the 0-based shop index to the product id on table row index + 1. That id must equal
        // a reward's productId exactly.
        string productText = GetRubyProductText(index);
        return RubyEventList.Exists(delegate(RubyEventReward rubyEvent) {
            return (rubyEvent.productId.Equals(productText));
        });
    }

    public int GetRubyBonusAmount(int index) {
        RubyEventReward eventInfo = GetRubyEventReward(index);
        if (eventInfo != null) {
            return eventInfo.amount;
        }

        // Returns -1 rather than 0, so a missing reward can be told apart from a zero amount.
        return -1;
    }

    /// <summary>
    /// ルビーの値から商品テキストを取得する
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string GetRubyProductText(int index) {
        // Table rows are 1-based while the caller's index is 0-based, so index 0 reads row 1. The
        // column name comes from GameUtility.SuffixPlaform, so it differs by platform.
        return DontDestroy_Set.GetDataMap().GetStrData("RubyPrice", GameUtility.SuffixPlaform("ProductId"), index + 1);
    }

    public int GetRubyBonusPercentage(int index) {
        // Integer percentage of the base ruby amount: a bonus of 55 on an OriginRuby of 500 gives
        // 5500 / 500 = 11. A matching reward and a nonzero OriginRuby are required, because
        // neither is checked here.
        int rowid = index + 1;
        int rubyAmount = DataMap.GetInstance().GetIntData("RubyPrice", "OriginRuby", rowid);
        int bonusRubyAmount = GetRubyEventReward(index).amount;

        return (bonusRubyAmount * 100) / rubyAmount;
    }

    public RubyEventReward GetRubyEventReward(int index) {
        string productText = GetRubyProductText(index);
        return RubyEventList.Find(delegate(RubyEventReward rubyEvent) {
            return (rubyEvent.productId.Equals(productText));
        });
    }

    public bool IsCoinBonus() {
        // Uses IsOpenEvent, which ignores game ids, so a COIN event for any game turns this on.
        return IsOpenEvent(UserEventType.COIN);
    }

    public bool IsCoinBonus(int index) {
        if (!IsCoinBonus())
            return false;

        // Both the event and a coin reward for this index's product id are needed for a true
        // result.
        string productText = GetCoinProductText(index);
        return CoinEventList.Exists(delegate(CoinEventReward coinEvent) {
            return (coinEvent.productId.Equals(productText));
        });
    }

    public int GetCoinBonusPercentage(int index) {
        int rowid = index + 1;
        // Same formula as the ruby version: a bonus of 30 on an OriginCoin of 200 gives 3000 / 200
        // = 15. It requires a matching reward and a nonzero OriginCoin.
        int coinAmount = DataMap.GetInstance().GetIntData("CoinPrice", "OriginCoin", rowid);
        int bonusCoinAmount = GetCoinEventReward(index).amount;

        return (bonusCoinAmount * 100) / coinAmount;
    }

    public int GetCoinBonusAmount(int index) {
        CoinEventReward eventInfo = GetCoinEventReward(index);
        if (eventInfo != null) {
            return eventInfo.amount;
        }

        // Returns -1 when no reward exists for the index.
        return -1;
    }

    public CoinEventReward GetCoinEventReward(int index) {
        string productText = GetCoinProductText(index);
        return CoinEventList.Find(delegate(CoinEventReward coinEvent) {
            return (coinEvent.productId.Equals(productText));
        });
    }

    public bool IsCoinSale() {
        // Unlike IsCoinBonus, this is scoped to the current game through IsEqualEventStage.
        return IsEventOn(UserEventType.COIN_SALE, GlobalService.Instance.CurrentGameId);
    }


    public bool IsCoinSale(int index) {
        if (!IsCoinSale())
            return false;

        string productText = GetCoinProductText(index);
        return CoinSaleList.Exists(delegate(SaleProduct coinSale) {
            return (coinSale.productId.Equals(productText));
        });
    }

    public int GetCoinSalePrice(int index) {
        SaleProduct eventInfo = GetCoinSaleProduct(index);
        if (eventInfo != null) {
            return eventInfo.price;
        }

        // Returns 0 when no product exists, unlike the -1 sentinel used by the bonus and rare item
        // getters.
        return 0;
    }

    private SaleProduct GetCoinSaleProduct(int index) {
        string productText = GetCoinProductText(index);
        return CoinSaleList.Find(delegate(SaleProduct coinSale) {
            return (coinSale.productId.Equals(productText));
        });
    }

    /// <summary>
    /// コインの値から商品テキストを取得する
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string GetCoinProductText(int index) {
        string productId = string.Empty;
        // Reads the plain "productId" column with no platform suffix, unlike GetRubyProductText.
        // The row is index + 1.
        productId = DontDestroy_Set.GetDataMap().GetStrData(
            "CoinPrice",
            "productId",
            index + 1);
        return productId;
    }

    public bool IsRareItemSale(SolreVel.GameID gameId = SolreVel.GameID.All) {
        // With the default GameID.All, IsEqualEventStage matches only events whose own gameId is
        // All or identical.
        return IsEventOn(UserEventType.RARE_ITEM_SALE, gameId);
    }

    public bool IsRareItemSale(GPBaseRareItemManager.RareItemType itemType, SolreVel.GameID gameId = SolreVel.GameID.All) {
        if (!IsRareItemSale(gameId))
            return false;

        // The product id comes from a fixed per-type string, not from a DataMap table.
        string productText = GetRareItemProductText(itemType);
        return RareItemEventList.Exists(delegate(SaleProduct itemEvent) {
            return (itemEvent.productId.Equals(productText));
        });
    }

    public int GetRareItemSalePrice(string productId) {
        // Matches the raw product id with no pay-type check. It returns -1 when nothing matches.
        SaleProduct eventInfo = RareItemEventList.Find(delegate(SaleProduct itemEvent) {
            return (itemEvent.productId.Equals(productId));
        });
        if (eventInfo != null) {
            return eventInfo.price;
        }

        return -1;
    }

    public int GetRareItemSaleRubyPrice(GPBaseRareItemManager.RareItemType rareItemType) {
        // Resolves the type to its fixed product id, then returns that product's price, or -1 if
        // no product matches.
        SaleProduct itemEvent = GetRareItemEvent(rareItemType);
        if (itemEvent != null) {
            return itemEvent.price;
        }

        return -1;
    }

    private string GetRareItemProductText(GPBaseRareItemManager.RareItemType itemType) {
        // Four rare item types have fixed product ids. Any other type gets an empty string.
        switch (itemType) {
            case GPBaseRareItemManager.RareItemType.Shower:
                return "COIN_SHOWER_100";
            case GPBaseRareItemManager.RareItemType.ThreeSet:
                return "WALL_LONG_PUSH_COIN_SHOWER_50";
            case GPBaseRareItemManager.RareItemType.Shake:
                return "SHAKE_COIN_SHOWER_40";
            case GPBaseRareItemManager.RareItemType.LetterShower:
                return "LETTER_SHOWER_7";
        }

        return string.Empty;
    }

    private SaleProduct GetRareItemEvent(GPBaseRareItemManager.RareItemType itemType) {
        string productText = GetRareItemProductText(itemType);
        return RareItemEventList.Find(delegate(SaleProduct itemEvent) {
            return (itemEvent.productId.Equals(productText));
        });
    }

    public bool IsItemSale(SolreVel.GameID gameId) {
        return IsEventOn(UserEventType.ITEM_SALE, gameId);
    }

    public bool IsItemSale(SolreVel.ItemType itemType, SolreVel.GameID gameId) {
        // GameID.Null means "use the game currently being played".
        if (gameId == SolreVel.GameID.Null) {
            gameId = GlobalService.Instance.CurrentGameId;
        }

        if (!IsItemSale(gameId))
            return false;

        // Checks the game-money product first and then the ruby product. Either one with eventType
        // ITEM_SALE makes the item count as on sale.
        string productText = GetItemProductText(itemType, PayType.GAME_MONEY);
        if (ItemEventList.Exists(delegate(SaleProduct itemEvent) {
            return (itemEvent.productId.Equals(productText) && (itemEvent.eventType == UserEventType.ITEM_SALE));
        })) {
            return true;
        }

        productText = GetItemProductText(itemType, PayType.RUBY);
        if (ItemEventList.Exists(delegate(SaleProduct itemEvent) {
            return (itemEvent.productId.Equals(productText) && (itemEvent.eventType == UserEventType.ITEM_SALE));
        })) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// アイテムのセールイベントが存在するかを取得する
    /// </summary>
    /// <remarks>
    /// ルビーとコインのセールイベントを判定する
    /// </remarks>
    /// <param name="itemType"></param>
    /// <param name="payType"></param>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsItemSale(SolreVel.ItemType itemType, PayType payType, SolreVel.GameID gameId) {
        if (gameId == SolreVel.GameID.Null) {
            gameId = GlobalService.Instance.CurrentGameId;
        }

        if (!IsItemSale(gameId)) {
            return false;
        }

        // Checks only the product id for the requested pay type, still requiring eventType
        // ITEM_SALE.
        var productText = GetItemProductText(itemType, payType);
        if (ItemEventList.Exists(delegate(SaleProduct itemEvent) {
            return itemEvent.productId.Equals(productText) && (itemEvent.eventType == UserEventType.ITEM_SALE);
        })) {
            return true;
        }

        return false;
    }

    public int GetItemSaleRubyPrice(SolreVel.ItemType itemType) {
        // GetItemEvent matches on product id and payType but not on eventType, unlike the
        // IsItemSale checks. It returns -1 when nothing matches.
        SaleProduct itemEvent = GetItemEvent(itemType, PayType.RUBY);
        if (itemEvent != null) {
            return itemEvent.price;
        }

        return -1;
    }

    public int GetItemSaleChipPrice(SolreVel.ItemType itemType) {
        // Same lookup for the game-money product id from the ProductId2 column. It returns -1 when
        // nothing matches.
        SaleProduct itemEvent = GetItemEvent(itemType, PayType.GAME_MONEY);
        if (itemEvent != null) {
            return itemEvent.price;
        }

        return -1;
    }

    /// <summary>
    /// アイテムの商品テキストを取得する
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    private string GetItemProductText(SolreVel.ItemType itemType, PayType payType) {
        // Finds the ItemPrice row whose Item column equals the enum name, so table text and enum
        // names must stay in step.
        int rowid = DataMap.GetInstance().GetRowId("ItemPrice", "Item", itemType.ToString());
        string productId = string.Empty;

        // Ruby prices use ProductId and game money uses ProductId2. Any other pay type leaves the
        // empty string.
        if (payType == PayType.RUBY) {
            productId = DontDestroy_Set.GetDataMap().GetStrData(
                "ItemPrice",
                "ProductId",
                rowid);
        } else if (payType == PayType.GAME_MONEY) {
            productId = DontDestroy_Set.GetDataMap().GetStrData(
                "ItemPrice",
                "ProductId2",
                rowid);
        }

        return productId;
    }

    private SaleProduct GetItemEvent(SolreVel.ItemType itemType, PayType payType) {
        string productText = GetItemProductText(itemType, payType);
        return ItemEventList.Find(delegate(SaleProduct itemEvent) {
            // The pay type must match as well as the id, so two products can share an id across
            // pay types.
            return (itemEvent.productId.Equals(productText)) && (itemEvent.payType == payType);
        });
    }

    public bool IsMachineOpenSale(SolreVel.GameID gameId) {
        UserEventType eventType;

        // Only four games have their own stage-open event type. Every other game id returns false
        // without scanning events.
        switch (gameId) {
            case SolreVel.GameID.Cony:
                eventType = UserEventType.CONY_STAGE_OPEN;
                break;
            case SolreVel.GameID.James:
                eventType = UserEventType.JAMES_STAGE_OPEN;
                break;
            case SolreVel.GameID.Jessica:
                eventType = UserEventType.JESSICA_STAGE_OPEN;
                break;
            case SolreVel.GameID.Leonard:
                eventType = UserEventType.LEONARD_STAGE_OPEN;
                break;
            default:
                return false;
        }

        // Passes the same game id, so the event must be tagged for that game or match it through
        // IsEqualEventStage.
        return IsEventOn(eventType, gameId);
    }

    /// <summary>
    /// ゲーム開放セールの金額を取得する
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public int GetMachineOpenSaleAmount(SolreVel.GameID gameId) {

        // Returns the first product's price whatever its pay type. It returns -1 when the game has
        // no entry or an empty list.
        if (StageOpenEventMap.ContainsKey(gameId)) {
            List<SaleProduct> info = StageOpenEventMap[gameId];
            if (info.Count > 0) {
                return info[0].price;
            }
        }

        return -1;
    }

    /// <summary>
    /// ゲーム解放セールの価格を取得する
    /// </summary>
    /// <param name="payType"></param>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public int GetMachineOpenSaleAmount(PayType payType, SolreVel.GameID gameId) {
        if (StageOpenEventMap.ContainsKey(gameId)) {
            // Picks the first product of the requested pay type. It returns -1 when the game or
            // the pay type is absent.
            SaleProduct item = StageOpenEventMap[gameId].Find(product => product.payType == payType);
            if (item != null) {
                return item.price;
            }
        }

        return -1;
    }

    /// <summary>
    /// チャンス１回セール開催中か
    /// </summary>
    /// <returns></returns>
    public bool IsChanceSale(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.CHANCE_CARD_ONE_MORE_SALE, gameId);
    }

    /// <summary>
    /// チャンス１回セールのルビー金額を取得する
    /// </summary>
    /// <returns></returns>
    public int GetChanceSalePrice() {
        // Only the ruby-priced product counts, and the method returns 0 when there is none.
        SaleProduct item = ChanceEventList.Find(saleProduct => saleProduct.payType == PayType.RUBY);
        if (item != null) {
            return item.price;
        }
        return 0;
    }

    //イベント新着マーク
    public EventStageMark GetMachineEventMark(SolreVel.GameID gameId) {
        // Holds the first non-NONE mark from an event tagged with exactly this game. It wins over
        // resultMarkOther at the end.
        EventStageMark resultMarkNewOrOpen = EventStageMark.NONE;
        // 同じスロットで複数個のマークがある場合に
        // どれが表示されるかは状況に応じて変わる
        EventStageMark resultMarkOther = EventStageMark.NONE;
        // Only in-window events count. For example, with an All event marked X followed by an
        // exact-game NEW event whose gate is unlocked, X goes to resultMarkOther, NEW goes to
        // resultMarkNewOrOpen, and NEW is returned.
        foreach (EventInfo eventInfo in EventList) {
            // 期間内なら
            if (CheckEventTime(eventInfo.startDate, eventInfo.endDate) == true) {
                // チップIIはNEWマークを表示しない
                if (gameId == SolreVel.GameID.BrownSpecial
                    && eventInfo.mEventType == UserEventType.CHIP_DOUBLE_OBTAIN) {
                    continue;
                }

                // NEWならNEWを採用
                if (gameId == eventInfo.gameId) {
                    // 解放されていないならNewマーク
                    if (eventInfo.mMarkId == EventStageMark.NEW && MachineManager.Instance.IsUnlockGameGate(gameId) == false) {
                        // A NEW mark on a game whose gate is still locked returns immediately,
                        // ahead of all later events.
                        return EventStageMark.NEW;
                    }

                    // チップ獲得ボーナスの"解放"は逆に解放済みだとNONE
                    if (eventInfo.mMarkId == EventStageMark.OPEN) {
                        // An unlocked gate skips the event entirely, including the
                        // IsEqualEventStage step below, so it cannot feed resultMarkOther either.
                        if (MachineManager.Instance.IsUnlockGameGate(gameId)) {
                            continue;
                        }
                        return EventStageMark.OPEN;

                    } else {
                        // Reached for exact-game marks other than OPEN, including a NEW mark on an
                        // unlocked gate. Only the first one is kept.
                        if (eventInfo.mMarkId != EventStageMark.NONE) {
                            if (resultMarkNewOrOpen == EventStageMark.NONE) {
                                resultMarkNewOrOpen = eventInfo.mMarkId;
                            }
                        }
                    }
                }

                // Also true for exact-game events, so their marks can land here too. The broader
                // tags All, NormalAll and SpecialAll contribute only here.
                if (IsEqualEventStage(gameId, eventInfo)) {
                    if (resultMarkOther == EventStageMark.NONE && eventInfo.mMarkId != EventStageMark.NONE) {
                        resultMarkOther = eventInfo.mMarkId;
                    }
                }
            }
        }

        if (resultMarkNewOrOpen != EventStageMark.NONE) {
            return resultMarkNewOrOpen;
        }

        return resultMarkOther;
    }

    /// <summary>
    /// スピンイベント開催中か
    /// </summary>
    /// <returns></returns>
    public bool IsSpinEvent(SolreVel.SpinType spinType, SolreVel.GameID gameId = SolreVel.GameID.All) {
        if (spinType == SolreVel.SpinType.CoinChipSpin) {
            return IsEventOn(UserEventType.SPIN_ONE_MORE_SALE, gameId);
        } else {
            return IsEventOn(UserEventType.SPIN_ONE_MORE_SALE_JACKPOT, gameId);
        }
    }

    public int GetJackpotSpinSalePrice(SolreVel.GameID gameId = SolreVel.GameID.All) {
        // Ignores gameId and always reads a fixed GameInfo row.
        return DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 51);
    }

    /// <summary>
    /// フィーバー演出強制発生かどうか
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsJackpotFeverEvent(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.FEVER_JACKPOT, gameId);
    }

    /// <summary>
    /// 2倍イベント
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsExpEvent(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.EXP, gameId);
    }

    /// <summary>
    /// 経験値倍率取得
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public int GetExpMultipleValue(SolreVel.GameID gameId = SolreVel.GameID.All) {
        // The multiplier is either 1 or 2. No other factor is applied.
        int mul = 1;
        if (IsExpEvent(gameId)) {
            mul = 2;
        }
        return mul;
    }

    /// <summary>
    /// コイン2倍イベント
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsCoinGetBonus(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.COIN_DOUBLE_OBTAIN, gameId);
    }

    public int GetCoinMultipleValue(SolreVel.GameID gameId = SolreVel.GameID.All) {
        int mul = 1;
        if (IsCoinGetBonus(gameId)) {
            mul = 2;
        }
        return mul;
    }

    /// <summary>
    /// チップ2倍イベント
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsChipGetBonus(SolreVel.GameID gameId = SolreVel.GameID.All) {
        // BrownSpecial never gets the chip bonus, whatever events are running. GetMachineEventMark
        // skips this event type for the same game.
        if (gameId == SolreVel.GameID.BrownSpecial) {
            return false;
        }
        return IsEventOn(UserEventType.CHIP_DOUBLE_OBTAIN, gameId);
    }

    public int GetChipMultipleValue(SolreVel.GameID gameId = SolreVel.GameID.All) {
        int mul = 1;
        if (IsChipGetBonus(gameId)) {
            mul = 2;
        }
        return mul;
    }

    /// <summary>
    /// スタンプ2倍イベント
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsLineStampEvent(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.LINE_STICKER, gameId);
    }

    /// <summary>
    /// 7月プロモーション開放
    /// </summary>
    /// <param name="gameId"></param>
    /// <returns></returns>
    public bool IsStageOpenBonus(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.MOON_STAGE_OPEN, gameId);
    }

    /// <summary>
    /// 装飾変更イベント開催中か
    /// </summary>
    /// <returns></returns>
    public bool IsScreenEvent() {
        // Ignores game ids. Any in-window event whose type maps to a decoration makes this true.
        foreach (EventInfo info in EventList) {
            // イベント時間かどうか
            if (CheckEventTime(info.startDate, info.endDate)) {
                if (GetScreenDecoFromEvent(info.mEventType) != SolreVel.EventGameDeco.Defalut) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 装飾変更イベント開催中か
    /// </summary>
    /// <returns></returns>
    public SolreVel.EventGameDeco GetScreenEvent() {
        SolreVel.EventGameDeco eventDeco = SolreVel.EventGameDeco.Defalut;
        // Returns the decoration of the first in-window event in list order that maps to one. It
        // returns Defalut when there is none.
        foreach (EventInfo info in EventList) {
            // イベント時間かどうか
            if (CheckEventTime(info.startDate, info.endDate)) {
                eventDeco = GetScreenDecoFromEvent(info.mEventType);
                if (eventDeco != SolreVel.EventGameDeco.Defalut) {
                    return eventDeco;
                }
            }
        }

        return eventDeco;
    }

    private SolreVel.EventGameDeco GetScreenDecoFromEvent(UserEventType eventType) {
        // Only these four event types change the screen. Every other type maps to Defalut.
        switch (eventType) {
            case UserEventType.SAKURA_SCREEN:
                return SolreVel.EventGameDeco.SpringSakura;
            case UserEventType.XMAS_SCREEN:
                return SolreVel.EventGameDeco.X_Mas;
            case UserEventType.ANNIVERSARY_EVENT:
                return SolreVel.EventGameDeco.Anniversary;
            case UserEventType.VALENTINEDAY_EVENT:
                return SolreVel.EventGameDeco.Valentineday;
            default:
                return SolreVel.EventGameDeco.Defalut;
        }
    }

    //カプセルフィーバー
    public bool IsCapsuleFeverEvent(SolreVel.GameID gameId) {
        return IsEventOn(UserEventType.CAPSULE_FEVER, gameId);
    }

    //チェインコンボ報酬イベント開催中か
    public bool IsChainComboFeverEvent(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.CHAIN_COMBO_FEVER, gameId);
    }

    //コンボ報酬イベント開催中か
    public bool IsStampSaleEvent(SolreVel.GameID gameId = SolreVel.GameID.All) {
        return IsEventOn(UserEventType.STAMP_SALE, gameId);
    }

    //コンボ報酬イベントの商品とそのコインを取得
    public bool IsStampSaleAndPrice(int prizeId, ref int price) {
        // Does not check whether the stamp sale event is running. It returns the first product
        // whose itemId matches, and price is written only on a match.
        foreach (SaleProduct item in StampSaleEventList) {
            if (item.itemId == prizeId) {
                price = item.price;
                return true;
            }
        }

        return false;
    }

    //コンボ報酬イベントの商品ID
    public bool IsStampSale(int prizeId) {
        // Matches on the item id alone and ignores the event window, like IsStampSaleAndPrice.
        foreach (SaleProduct item in StampSaleEventList) {
            if (item.itemId == prizeId) {
                return true;
            }
        }

        return false;
    }

    //グリムの復活報酬が開催中？
    public bool IsWakeUpRewardEvent() {
        // All the event checks of this form are scoped to the current game rather than taking a
        // game id.
        return IsEventOn(UserEventType.DORMANT_WAKEUP_REWARD_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //グリムの復活おめでとう報酬(海賊再登録)が開催中？
    public bool IsComebackRewardEvent() {
        return IsEventOn(UserEventType.DORMANT_COMEBACK_REWARD_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //デイリーミッションボーナスが開催中？
    public bool IsDailyMissionEvent() {
        return IsEventOn(UserEventType.DAILY_MISSION_BONUS_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //勝利ポイントイベントが開催中か
    public bool IsWinSallyEvent() {
        return IsEventOn(UserEventType.SALLY_BATTLE_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //ミステリーポイントイベントが開催中か
    public bool IsDetectiveSallyEvent() {
        return IsEventOn(UserEventType.DETECTIVE_SALLY_EVENT, GlobalService.Instance.CurrentGameId);
    }

    /// <summary>
    /// サリー交換上昇イベントが開催中か
    /// </summary>
    /// <returns></returns>
    public bool IsSallyGiftExchange() {
        return IsEventOn(UserEventType.SALLY_GIFT_EXCHANGE_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //フリータイムイベント開催中か
    public bool IsFreeTime() {
        return IsEventOn(UserEventType.FREE_TIME_EVENT, GlobalService.Instance.CurrentGameId);
    }

    //フリータイム固有フリーアイテムIDで判定
    public bool IsFreeTimeForItem(FreeItemId freeItemId) {
        // The free-time event itself must be running before any per-item window is considered.
        if (!IsEventOn(UserEventType.FREE_TIME_EVENT, GlobalService.Instance.CurrentGameId)) {
            return false;
        }

        // Takes the first entry for the free item id. It returns false when none exists.
        FreeTimeEventInfo item = FreeTimeEventInfos.Find(info => info.freeItemId == freeItemId);
        if (item == null) {
            return false;
        }

        // Each item has its own window, checked with the same exclusive bounds as the event
        // window.
        return CheckEventTime(item.startDateTime, item.endDateTime);
    }

    /// <summary>
    /// チップガチャセール開催中か
    /// </summary>
    /// <returns></returns>
    public bool IsSpecialGachaSale(SolreVel.GameID gameId) {
        return IsEventOn(UserEventType.CHIP_GACAH_SALE_EVENT, gameId);
    }

    /// <summary>
    /// チップガチャセールの価格を取得する
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public int GetSpecialGachaSalePrice(string productId) {
        SaleProduct item = SpecialGachaSaleList.Find(itemEvent => itemEvent.productId.Equals(productId));
        if (item != null) {
            return item.price;
        }

        return -1;
    }

    public bool IsOpenEvent(UserEventType eventType) {
        // No game filter: any in-window entry of the type returns true.
        foreach (EventInfo eventInfo in EventList) {
            // 該当するイベカテかどうか
            if (eventType != eventInfo.mEventType) {
                continue;
            }

            // イベント時間かどうか
            if (CheckEventTime(eventInfo.startDate, eventInfo.endDate)) {
                return true;
            }
        }

        return false;
    }

    public DateTime GetEventStartDate(UserEventType eventType) {
        // Takes the first entry of the type even if its window has passed. With no entry it
        // returns MaxValue.
        EventInfo eventInfo = EventList.Find(item => item.mEventType == eventType);
        if (eventInfo != null) {
            return eventInfo.startDate;
        }

        return DateTime.MaxValue;
    }

    public DateTime GetEventEndDate(UserEventType eventType) {
        // With no entry it returns MinValue. Paired with the MaxValue start date, CheckEventTime
        // on the two gives false, because now minus MaxValue is negative.
        EventInfo eventInfo = EventList.Find(item => item.mEventType == eventType);
        if (eventInfo != null) { return eventInfo.endDate; }

        return DateTime.MinValue;
    }

    private bool IsEqualEventStage(SolreVel.GameID gameId, EventInfo eventInfo) {
        // An exact match or an event tagged All always passes. A query of GameID.All therefore
        // matches only events tagged All.
        if (eventInfo.gameId == gameId)
            return true;

        if (eventInfo.gameId == SolreVel.GameID.All)
            return true;

        // イベント所属が全通常台の時
        if (eventInfo.gameId == SolreVel.GameID.NormalAll) {
            // Relies on enum order: every game id below NormalMax counts as a normal machine.
            return gameId < SolreVel.GameID.NormalMax;
        }

        // イベント所属が全特殊台の時
        if (eventInfo.gameId == SolreVel.GameID.SpecialAll) {
            // Compares the query against SpecialAll itself, so the SpecialAll tag and the ids
            // after it count as special.
            return gameId >= SolreVel.GameID.SpecialAll;
        }


        // Reached only when the event carries none of the tags checked above. A NormalMax query
        // accepts any event whose game id is below NormalMax.
        if (gameId == SolreVel.GameID.NormalMax) {
            return eventInfo.gameId < SolreVel.GameID.NormalMax;
        }
        if (gameId == SolreVel.GameID.SpecialMax) {
            // A SpecialMax query accepts events whose game id is at or after SpecialAll.
            return eventInfo.gameId >= SolreVel.GameID.SpecialAll;
        }

        return false;
    }

    /// <summary>
    /// 引数ゲームIDのイベントが実施中か
    /// Allだとすべての機種のイベント
    /// SolreVel.GameID.Max以下だと指定したゲームの所属
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="gameId"></param>
    /// <returns></returns>
    private bool IsEventOn(UserEventType eventType, SolreVel.GameID gameId) {
        // Type filter first, then the game match, then the time window. The first entry passing
        // all three returns true.
        foreach (EventInfo eventInfo in EventList) {
            // 該当するイベカテかどうか
            if (eventType != eventInfo.mEventType) {
                continue;
            }

            if (!IsEqualEventStage(gameId, eventInfo)) {
                continue;
            }

            // イベント時間かどうか
            if (CheckEventTime(eventInfo.startDate, eventInfo.endDate)) {
                return true;
            }
        }

        return false;
    }

    private EventInfo GetEventInfo(UserEventType eventType, SolreVel.GameID gameId = SolreVel.GameID.All) {
        // Same filters and order as IsEventOn, but it returns the matching entry, or null when
        // none matches.
        foreach (EventInfo eventInfo in EventList) {
            // 該当するイベカテかどうか
            if (eventType != eventInfo.mEventType) {
                continue;
            }

            if (!IsEqualEventStage(gameId, eventInfo)) {
                continue;
            }

            // イベント時間かどうか
            if (CheckEventTime(eventInfo.startDate, eventInfo.endDate)) {
                return eventInfo;
            }
        }

        return null;
    }

    public void SetEventList(ResEventAsset res) {
        // A null response or null list leaves the old data in place, while an empty list clears
        // it.
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.eventInfo)) {
            return;
        }

        EventList.Clear();
        foreach (var info in res.eventInfo) {
            // Each entry passes through GetEnumChecked before it is stored.
            EventList.Add(info.GetEnumChecked());
        }
    }

    public void SetEventList(ResEventCoin res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.coinPromotionInfo)) {
            return;
        }

        // The list object is kept and only its contents are replaced, so references to it held
        // elsewhere see the new data.
        CoinEventList.Clear();
        foreach (var info in res.coinPromotionInfo) {
            CoinEventList.Add(info);
        }
    }

    public void SetEventList(ResEventRuby res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.rubyPromotionInfo)) {
            return;
        }

        RubyEventList.Clear();
        foreach (var info in res.rubyPromotionInfo) {
            RubyEventList.Add(info);
        }
    }

    public void SetEventList(ResEventItem res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        ItemEventList.Clear();
        foreach (var productData in res.productList) {
            ItemEventList.Add(productData);
        }
    }

    public void SetEventList(ResEventRareItem res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        RareItemEventList.Clear();
        foreach (var productData in res.productList) {
            RareItemEventList.Add(productData);
        }
    }

    public void SetEventList(ResEventCoinSale res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        CoinSaleList.Clear();
        foreach (var productData in res.productList) {
            CoinSaleList.Add(productData);
        }
    }

    public void SetEventList(ResEventInvite res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.rewardItemList)) {
            return;
        }

        InviteEventList.Clear();
        // Copies the rewards in one call, after the same null guard as the other setters.
        InviteEventList.AddRange(res.rewardItemList);
    }

    public void SetEventList(ResEventChanceOneMore res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        ChanceEventList.Clear();
        foreach (var info in res.productList) {
            ChanceEventList.Add(info);
        }
    }

    public void SetEventStageOpenList(SolreVel.GameID gameId, ResEventStageOpen res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        // Creates the per-game list only the first time, so later calls replace the contents of
        // the same list.
        if (!StageOpenEventMap.ContainsKey(gameId)) {
            StageOpenEventMap.Add(gameId, new List<SaleProduct>());
        }

        List<SaleProduct> info = StageOpenEventMap[gameId];
        // Replaces this game's products only. Other games' entries in the map are left alone.
        info.Clear();
        info.AddRange(res.productList);
    }

    public void SetEventList(ResChainComboRewardId res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.rewardInfo)) {
            return;
        }

        ChainEventInfoList.Clear();
        foreach (ChainComboFeverEventRewardInfo info in res.rewardInfo) {
            ChainEventInfoList.Add(info);
        }
    }

    public void SetEventList(ResEventStampSale res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        StampSaleEventList.Clear();
        foreach (var productData in res.productList) {
            StampSaleEventList.Add(productData);
        }
    }

    public void SetEventList(ResDormantReward res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.rewardItem)) {
            return;
        }

        // Nothing is cleared first. Each matching reward type is copied into its existing field
        // object, a later entry of the same type overwrites an earlier one, and other types are
        // ignored.
        foreach (var rewardInfo in res.rewardItem) {
            if (rewardInfo.rewardType == SocialRewardType.WAKEUP_ONE_EVENT) {
                WakeUp1stReward.DeepCopy(rewardInfo);
            } else if (rewardInfo.rewardType == SocialRewardType.WAKEUP_TWO_EVENT) {
                WakeUp2ndReward.DeepCopy(rewardInfo);
            } else if (rewardInfo.rewardType == SocialRewardType.COMEBACK_EVENT) {
                ComebackReward.DeepCopy(rewardInfo);
            }
        }
    }

    public void SetSpecialGachaSaleList(ResEventSale res) {
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.productList)) {
            return;
        }

        // Same replace-contents pattern as the other setters, feeding GetSpecialGachaSalePrice.
        SpecialGachaSaleList.Clear();
        foreach (var item in res.productList) {
            SpecialGachaSaleList.Add(item);
        }
    }
}

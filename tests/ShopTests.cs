/*
 * Drives the game end to end through GameHost to check the gacha machines, the coin and ruby
 * shops, coupons, promotion notices, lobby rewards, invites, coin requests and two stage-side
 * sales. Each test boots a fresh install through BootToLobby or BootForStage. These reset the
 * game's static switches, set the UI culture only for the boot, and register canned server replies
 * before sign-in. The test then drives popups by sending their UI messages and steps frames with
 * EngineHost.RunUntil. Results are read back from popup labels, from the requests recorded by
 * host.Server, and from game singletons such as GoodsService. Store payments and sharing run with
 * the platform switched to Android, and the test answers the plug-in's Java calls itself through
 * JavaReplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, shops and social through the host the start program uses, whose layout holds
// what the popups' prefabs carry.
public class ShopTests
{
    /// <summary>
    /// Machine 1 is limited to 3 runs with 2 used, pays 100 of item 10002 or 1 of 20053, and lists
    /// its rewards as 2 then 1. Machine 2 is not run-limited, and its only reward is taken
    /// (currentAmount 2 of totalAmount 2). BootToGacha and a stage test edit this text with string
    /// Replace, so the fragments "curRunCount":2 and "putdownCoinRemainCount":5 must stay written
    /// exactly so.
    /// </summary>
    const string Machines = @"{""result"":""0"",""putdownCoinRemainCount"":5,""infoList"":[
        {""machineId"":1,""gachaType"":0,""color"":""red"",""runLimitedYn"":true,""runCount"":3,""curRunCount"":2,""freeTicketRunCount"":10,
         ""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00"",
         ""payInfoList"":[{""machineId"":1,""payItemId"":10002,""price"":100},{""machineId"":1,""payItemId"":20053,""price"":1}],
         ""rewardList"":[{""machineId"":1,""rewardId"":2,""totalAmount"":3,""currentAmount"":0},{""machineId"":1,""rewardId"":1,""totalAmount"":5,""currentAmount"":1}]},
        {""machineId"":2,""gachaType"":1,""color"":""yellow"",""runLimitedYn"":false,
         ""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00"",
         ""payInfoList"":[{""machineId"":2,""payItemId"":20052,""price"":1},{""machineId"":2,""payItemId"":20053,""price"":1}],
         ""rewardList"":[{""machineId"":2,""rewardId"":1,""totalAmount"":2,""currentAmount"":2}]}]}";

    /// <summary>
    /// Machine 1's reward parts before any run: reward 1 holds part 10101 and reward 2 holds none;
    /// the run reply in GachaRunShowsThePrize adds 10202.
    /// </summary>
    const string RewardParts = @"{""result"":""0"",""gachaMachineRewardPartStatus"":[{""machineId"":1,""gachaRewardPartStatus"":[
        {""rewardId"":1,""rewardPartList"":[10101]},{""rewardId"":2,""rewardPartList"":[]}]}]}";

    /// <summary>
    /// Written by BootToLobby once the server is up and read by PromotionJson for image URLs;
    /// BootForStage leaves it as the last lobby boot set it.
    /// </summary>
    static string serverUrl;

    // Boots a fresh install to the lobby on a phone of the given language; replies are set once the
    // server is up.
    static GameHost BootToLobby(string culture, Action<GameServer.GameServer> replies)
    {
        // The host is made before the culture changes, but everything from the wipe to the lobby
        // runs under the requested culture.
        GameHost host = new GameHost();
        // The previous culture is kept so the finally block can restore it, even when an assertion
        // inside throws, and later tests are not left in another language.
        CultureInfo previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            // Wiping before StartGame means the boot never sees saved prefs or statics from an
            // earlier test.
            FreshInstall();
            host.StartGame();
            // By the logo scene the host's server exists, so its URL can be read and replies set
            // before SignIn sends the first login requests.
            Assert.True(host.RunUntilScene("GameLogo", 5f));
            serverUrl = host.ServerUrl;
            // Replies must be registered here, before sign-in, because the login and lobby
            // requests go out during the wait below.
            replies(host.Server);
            host.SignIn("123");
            // Reaching the lobby can take longer than the logo, hence the 30 second limit.
            Assert.True(host.RunUntilScene("GameLobby", 30f));
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
        return host;
    }

    // The game's own wipe, and the switches as a new process has them: what an earlier test left in
    // the game's singletons goes.
    static void FreshInstall()
    {
        AppEnvironment.Instance.DeleteUserData();
        GotchaManager.isGachaOn = true;
        UserDataManager.noticePopupViewOnce = false;
        BlockButtonController.UnBlock();
    }

    /// <summary>
    /// Counts every recorded request whose URL matches exactly, whatever the reply was; tests
    /// compare it with 0, 1 or a count taken earlier.
    /// </summary>
    static int Sent(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Count(request => request.ApiUrl == apiUrl);
    }

    /// <summary>
    /// Checks IsOpened first so a closed popup yields null, which RunUntil conditions and
    /// Assert.Null can test without catching anything.
    /// </summary>
    static GameObject Opened(SolreVel.PopupName popup)
    {
        return LazyPopupManager.Instance.IsOpened(popup) ? LazyPopupManager.Instance.GetOpenedPopup(popup) : null;
    }

    // The newest message popup, where the popup manager puts them, its text and its OK button.
    static GameObject NewestPopup()
    {
        Transform root = PopUpManager.GetNoticePopupAnchor().GetComponentInChildren<UIAnchor>().transform;
        // The last child is the most recently added popup; with no popups the result is null, so
        // PopupText stays null and PressPopupOk throws.
        return root.childCount == 0 ? null : root.GetChild(root.childCount - 1).gameObject;
    }

    static string PopupText()
    {
        GameObject popup = NewestPopup();
        // Returns null with no popup, so a RunUntil comparing against an expected text just keeps
        // waiting instead of failing.
        return popup == null ? null : GameUtility.FindRecursively<UILabel>(popup, "MoveSet/U_label_popup_text").text;
    }

    static void PressPopupOk()
    {
        // RequireReceiver makes a popup with no PopUpOK handler get reported instead of the
        // message being dropped silently.
        NewestPopup().SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
    }

    // Whether the network error popup with the message of that kind is up.
    static bool ErrorPopupShown(ServerStatus.Domain domain)
    {
        // Looks at the notice anchor's own children rather than the UIAnchor under it, and
        // compares only the newest one's description label.
        Transform anchor = PopUpManager.GetNoticePopupAnchor().transform;
        return anchor.childCount > 0 && GameUtility.FindRecursively<UISysFontLabel3>(anchor.GetChild(anchor.childCount - 1), "Label (Desc)").Text
            == EmbeddedMessage.Instance.GetNetworkErrorMessage(domain);
    }

    static void PressPopupExit()
    {
        // The exit is followed by one frame so the closed popup is gone before the test clicks or
        // reads the next one.
        NewestPopup().SendMessage("PopUpExit", SendMessageOptions.RequireReceiver);
        EngineHost.RunFrame();
    }

    static string Text(MessageStr.LocalizationId id)
    {
        // The text comes in whatever language the game chose at boot, so the assertions hold for
        // both ja-JP and en-US boots.
        return MessageStr.GetLocalizationText(id);
    }

    // What the phone's Java side did last for the plug-in: the call of a method, and its reply
    // (handler number, then result code) sent back to the plug-in's object.
    static JavaCall LastJavaCall(string method)
    {
        // Last throws when no call to that method was recorded, which fails the test at the point
        // the call was expected.
        return AndroidJavaObject.Calls.Last(call => call.Method == method);
    }

    static void JavaReplies(string method, string reply, string code)
    {
        // The plug-in's receiving object name is the fourth argument of the newest createInstance
        // call.
        string plugin = (string)LastJavaCall("hsp_core_createInstance").Args[3];
        JavaCall call = LastJavaCall(method);
        // The handler number is taken from the last argument of the newest call to the method, so
        // a reply always answers the latest request; a handler 7 with code "8" sends "7|8".
        EngineHost.UnitySendMessage(plugin, reply, call.Args[call.Args.Length - 1] + "|" + code);
    }

    // Runs the action as on an Android phone.
    static void OnPhone(Action action)
    {
        // Only the code inside the action runs as Android; the finally restores the editor
        // platform even when an assertion inside throws.
        EngineHost.Platform = RuntimePlatform.Android;
        try
        {
            action();
        }
        finally
        {
            EngineHost.Platform = RuntimePlatform.WindowsEditor;
        }
    }

    static void Click(GameObject button)
    {
        // Same route a tap takes through the button's OnClick handler; RequireReceiver reports a
        // target that has none.
        button.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Boots in ja-JP with machine 1 at runsUsed of 3 runs and the given chips, the free-ticket
    /// reservation already taken, and runReply answering every /api/gacha/run.
    /// </summary>
    static GameHost BootToGacha(string runReply, int runsUsed = 2, int chips = 250)
    {
        GameHost host = BootToLobby("ja-JP", server =>
        {
            server.SetReply("/api/gacha/machineList", Machines.Replace(@"""curRunCount"":2", @"""curRunCount"":" + runsUsed));
            server.SetReply("/api/gacha/getRewardPartList", RewardParts);
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":" + chips + "}]}");
            server.SetReply("/api/item/getReservedItemKey", @"{""result"":""0"",""rewardYn"":true}");
            server.SetReply("/api/gacha/run", runReply);
        });
        // A machine not seen before opens the gacha screen at login, so the test waits for that
        // popup and its machine to become visible rather than opening it.
        Assert.True(EngineHost.RunUntil(() => GotchaPopup.Instance != null && GotchaPopup.Instance.GetCurrentGotchaMachine().activeInHierarchy, 5f));
        return host;
    }

    // A tap on the lever: its press, release and click.
    static void PullLever()
    {
        // The lever is looked up in the open gacha popup on every pull, so pulling after the popup
        // closed fails at this lookup.
        GameObject lever = GameUtility.FindRecursively(Opened(SolreVel.PopupName.Gotcha), "Popup (Machine)/Button (Gotcha)/Button (Gotcha)");
        lever.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        lever.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
        Click(lever);
    }

    [Fact]
    public void GachaMachinesLoadAndThePromptShowsOnceADay()
    {
        // Only the machine list and a balance of 250 chips are set; everything else gets the
        // host's default replies.
        using (GameHost host = BootToLobby("ja-JP", server =>
        {
            server.SetReply("/api/gacha/machineList", Machines);
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":250}]}");
        }))
        {
            // One frame after the lobby scene lets the login-time popups open before they are
            // checked.
            EngineHost.RunFrame();
            // Machines keep the order of the reply.
            Assert.Equal(new[] { 1, 2 }, GotchaManager.Instance.GotchaMachineInfoList.Select(machine => machine.machineId));
            // Rewards come back sorted by id although the reply lists 2 before 1.
            Assert.Equal(new[] { (GachaRewardId)1, (GachaRewardId)2 }, GotchaManager.Instance.GotchaMachineInfoList[0].rewardList.Select(reward => reward.rewardId));
            // A machine not seen before opens the gacha screen; the sold-out one is left out.
            Assert.NotNull(Opened(SolreVel.PopupName.Gotcha));
            // Only machine 1 is logged, keyed by its id as a string; machine 2's only reward is
            // already taken.
            Assert.Equal(new[] { "1" }, AppEnvironment.Instance.GotchaPref.gotchaLog.Keys);
            // The ticket coin that drops every 100 coins, on while the ticket machine runs.
            GotchaTicketLog ticket = AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary.Single().Value;
            // A single ticket entry, keyed by item 20052, which only machine 2 takes as payment.
            Assert.Equal("20052", AppEnvironment.Instance.GotchaPref.ticketCoinCountDictionary.Single().Key);
            Assert.Equal(new[] { 100, 80 }, new[] { ticket.needCount, ticket.hookingCount });
            Assert.True(ticket.isGotchaOn);

            GameLobby_Main lobby = GameLobby_Main.Instance;
            SceneManager.Instance.MoveToGameLobby();
            // The scene is already named GameLobby before the reload, so the wait also requires a
            // new GameLobby_Main instance.
            Assert.True(EngineHost.RunUntil(() => GameLobby_Main.Instance != lobby && Application.loadedLevelName == "GameLobby", 5f));
            EngineHost.RunFrame();
            // Same day, machine already seen: neither the gacha screen nor the reminder opens
            // again.
            Assert.Null(Opened(SolreVel.PopupName.Gotcha));
            Assert.Null(Opened(SolreVel.PopupName.GotchaHookingPopup));

            // Last seen before today's 06:00: the reminder shows, once.
            AppEnvironment.Instance.GotchaPref.gotchaLog["1"].preLoginTime = DateTime.Now.AddDays(-1);
            lobby = GameLobby_Main.Instance;
            SceneManager.Instance.MoveToGameLobby();
            Assert.True(EngineHost.RunUntil(() => GameLobby_Main.Instance != lobby && Application.loadedLevelName == "GameLobby", 5f));
            EngineHost.RunFrame();
            // Showing the reminder updates the log, so the check right after reports it is no
            // longer the first login of the gacha day.
            Assert.NotNull(Opened(SolreVel.PopupName.GotchaHookingPopup));
            Assert.False(AppEnvironment.Instance.GotchaPref.gotchaLog["1"].IsFirstLoginAfterGotchaDayTime());
        }
    }

    // The capsule's OK, hidden while it opens, closes it.
    static void TakeCapsule()
    {
        // Written from inside the RunUntil condition so the popup found there is kept for the
        // lookups below.
        GameObject capsule = null;
        Assert.True(EngineHost.RunUntil(() => (capsule = Opened(SolreVel.PopupName.GotchaCapsuleCollect)) != null, 5f));
        GameObject ok = GameUtility.FindRecursively(capsule, "Working/Button (Ok)");
        // The && means the second wait starts only after the OK has been seen hidden, so the click
        // never lands before the opening animation began.
        Assert.True(EngineHost.RunUntil(() => !ok.activeSelf, 5f) && EngineHost.RunUntil(() => ok.activeSelf, 5f));
        Click(ok);
        Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaCapsuleCollect) == null, 5f));
    }

    // Two pulls on one screen each show a prize; the third is past the daily limit of three.
    [Fact]
    public void GachaRunShowsThePrize()
    {
        using (GameHost host = BootToGacha(@"{""result"":""0"",""bNewPart"":true,""rewardPartInfo"":{""machineId"":1,""rewardId"":2,""rewardPartId"":10202},
            ""itemList"":[{""itemId"":10002,""amount"":150}],""rewardPartStatusList"":[{""rewardId"":1,""rewardPartList"":[10101]},{""rewardId"":2,""rewardPartList"":[10202]}]}", 1))
        {
            // The free play is used up, so the chip machine offers a normal run at its price.
            GameObject normal = GameUtility.FindRecursively(Opened(SolreVel.PopupName.Gotcha), "Popup (Machine)/Button (Gotcha)/CHIP_GACHA/Normal");
            // With 1 run used and no free ticket, the normal button shows machine 1's price of 100
            // in item 10002.
            Assert.True(normal.activeSelf);
            Assert.Equal("100", GameUtility.FindRecursively<UILabel>(normal, "Label (price)").text);

            PullLever();
            // The order label reads 2: one run used before plus this one.
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaCapsuleCollect) != null
                && GameUtility.FindRecursively<UILabel>(Opened(SolreVel.PopupName.GotchaCapsuleCollect), "Label (Order)").text == "2", 5f));
            GameObject capsule = Opened(SolreVel.PopupName.GotchaCapsuleCollect);
            Assert.Contains("Cony mug(Pink)", GameUtility.FindRecursively<UISysFontLabel3>(capsule, "Label (Description)").Text);
            Assert.Equal(1, host.Server.Requests.First(request => request.ApiUrl == "/api/gacha/run").Json["machineId"]);
            // The reply's 150 chips, the same as 250 minus the 100 price.
            Assert.Equal(150, GlobalService.Instance.Goods.GetChipAmount());
            Assert.Equal(2, GotchaManager.Instance.GetSelectedGotchaMachine().curRunCount);
            // The reward-part entry checked here now holds the 10202 from the run reply's status
            // list.
            Assert.Equal(new[] { 10202 }, GotchaManager.Instance.GachaRewardpartsDictionary[1][1].rewardPartList);

            TakeCapsule();
            // The second pull gets the same canned reply and brings the count to 3, the machine's
            // limit.
            PullLever();
            Assert.True(EngineHost.RunUntil(() => GotchaManager.Instance.GetSelectedGotchaMachine().curRunCount == 3, 5f));
            Assert.Equal(2, Sent(host, "/api/gacha/run"));
            TakeCapsule();
            // The third pull is refused by the game itself: the alarm opens and no third request
            // is sent.
            PullLever();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaExceptionPopup) != null, 5f));
            Assert.Equal(2, Sent(host, "/api/gacha/run"));
        }
    }

    // The daily limit is kept before anything is sent; a sold-out answer marks every prize won; a
    // run the chips no longer cover is not applied.
    [Theory]
    [InlineData(3, "0", 250, 0)]
    [InlineData(2, "-40002", 250, 1)]
    [InlineData(2, "0", 50, 1)]
    public void GachaRunRefusedShowsTheAlarm(int runsUsed, string runResult, int chips, int runsSent)
    {
        // A reply carrying only a result code, so even an accepted run brings no prize, items or
        // part status.
        using (GameHost host = BootToGacha(@"{""result"":""" + runResult + @"""}", runsUsed, chips))
        {
            PullLever();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaExceptionPopup) != null, 5f));
            // 0 runs sent when all 3 runs were used; 1 when the server answers sold out or the
            // balance of 50 chips is under the 100 price.
            Assert.Equal(runsSent, Sent(host, "/api/gacha/run"));
            Assert.Null(Opened(SolreVel.PopupName.GotchaCapsuleCollect));
            // With result "0" the remaining count is machine 1's untouched totals, (3 - 0) + (5 -
            // 1) = 7; after -40002 every prize is counted as won, so 0.
            Assert.Equal(runResult == "0" ? 7 : 0, GotchaManager.Instance.GetSelectedGotchaMachine().CheckRemainReward());
            // In all three cases the run count keeps the value the machine list gave.
            Assert.Equal(runsUsed, GotchaManager.Instance.GetSelectedGotchaMachine().curRunCount);
        }
    }

    // A coin shop row, made from the shop's row.
    static GameObject CoinRow(int index)
    {
        // Rows are named ListItem_0, ListItem_1 and so on under the coin shop's grid.
        return GameUtility.FindRecursively(Opened(SolreVel.PopupName.ItemShop), "Panel (CoinShop)/Grid/ListItem_" + index);
    }

    [Fact]
    public void CoinShopShowsTheTablePricesAndBuysWithChips()
    {
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/login/newInitialData",
            @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":25},{""itemId"":10003,""amount"":40}]}")))
        {
            // The same balances of 25 chips and 40 coins answer /getItemList, so a refresh while
            // the shop opens keeps them.
            host.Server.SetReply("/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":25},{""itemId"":10003,""amount"":40}]}");
            GlobalBtnManager.Instance.ClickBtnCoinShop();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ItemShop) != null, 5f));
            // Without events the rows show the table's prices and coin counts.
            Assert.Equal(new[] { "10", "30", "5", "10" }, Enumerable.Range(0, 4).Select(row => GameUtility.FindRecursively<UILabel>(CoinRow(row), "labelPrice").text));
            Assert.Equal(new[] { "100", "330", "600", "1300" }, Enumerable.Range(0, 4).Select(row => GameUtility.FindRecursively<UILabel>(CoinRow(row), "label_CoinNum").text));
            // Row 2 is priced in rubies, and this player holds none.
            Assert.True(GameUtility.FindRecursively(CoinRow(2), "BgRuby").activeSelf);

            // Rubies short: told so, nothing sent.
            Click(GameUtility.FindRecursively(CoinRow(2), "U_btn_buy"));
            Assert.Equal(Text(MessageStr.LocalizationId.RubyNeedMore), PopupText());
            PressPopupExit();
            // The URL counted here differs from the one the chip purchase below uses.
            Assert.Equal(0, Sent(host, "/purchaseByRuby"));

            // The reply holds the expected balances after row 0: 25 - 10 = 15 chips and 40 + 100 =
            // 140 coins.
            host.Server.SetReply("/api/item/purchaseByGameMoney", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":15},{""itemId"":10003,""amount"":140}]}");
            Click(GameUtility.FindRecursively(CoinRow(0), "U_btn_buy"));
            // The buy button opens a confirmation; its OK sends the purchase.
            PressPopupOk();
            Assert.True(EngineHost.RunUntil(() => PopupText() == Text(MessageStr.LocalizationId.CoinBuySuccess), 5f));
            // The product id is read from the request's first product entry.
            Assert.Equal("coin_100", (string)host.Server.Requests.Single(request => request.ApiUrl == "/api/item/purchaseByGameMoney").Json["productList"][0]["productId"]);
            Assert.Equal(15, GlobalService.Instance.Goods.GetChipAmount());
            Assert.Equal(140, GlobalService.Instance.Goods.GetCoinAmount());
        }
    }

    /// <summary>
    /// A sale event and a bonus event for the same game id, both running from 2000 to 2100.
    /// </summary>
    const string ShopEvents = @"{""result"":""0"",""eventInfo"":[
        {""gameId"":100,""eventType"":""COIN_SALE"",""markId"":""NONE"",""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00""},
        {""gameId"":100,""eventType"":""COIN"",""markId"":""NONE"",""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00""}]}";

    // A bonus row shows the coins with the bonus; a sale row shows its sale price and checks the
    // balance against it, not against the price of an earlier row, and so does a bonus row that is
    // also on sale.
    [Fact]
    public void CoinShopSaleAndBonusComeFromTheEvents()
    {
        using (GameHost host = BootToLobby("en-US", server =>
        {
            // 15 chips and 10 rubies: too few chips for row 1's sale price of 20, enough rubies
            // for row 3.
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":15},{""itemId"":10000,""amount"":10}]}");
            server.SetReply("/api/event/list", ShopEvents);
            // coin_300 goes to 20 from its table price of 30; coin_1000 is also listed, at 5.
            server.SetReply("/api/event/coinSaleInfo", @"{""result"":""0"",""productList"":[{""productId"":""coin_300"",""price"":20},{""productId"":""coin_1000"",""price"":5}]}");
            // coin_1000 gets 200 extra coins.
            server.SetReply("/api/event/coinPromotionInfo", @"{""result"":""0"",""coinPromotionInfo"":[{""productId"":""coin_1000"",""itemId"":10003,""amount"":200}]}");
        }))
        {
            host.Server.SetReply("/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":15},{""itemId"":10000,""amount"":10}]}");
            GlobalBtnManager.Instance.ClickBtnCoinShop();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ItemShop) != null, 5f));
            // Each row shows only the badge of its own event.
            Assert.Equal(new[] { false, false, true, false, false, true }, new[] { 0, 1, 3 }.SelectMany(row =>
                new[] { "BalloonSale", "BalloonBonus" }.Select(badge => GameUtility.FindRecursively(CoinRow(row), badge).activeSelf)));
            // 1300 table coins plus the 200 bonus.
            Assert.Equal("1500", GameUtility.FindRecursively<UILabel>(CoinRow(3), "BalloonBonus/SameType/Label (BonusAmount)").text);
            Assert.Equal("+20%", GameUtility.FindRecursively<UILabel>(CoinRow(3), "BalloonBonus/SameType/Label (BonusPercentage)").text);
            Assert.Equal("10", GameUtility.FindRecursively<UILabel>(CoinRow(0), "labelPrice").text);
            // Row 1 shows the sale price of 20 instead of its table price of 30.
            Assert.Equal("20", GameUtility.FindRecursively<UILabel>(CoinRow(1), "labelPrice").text);
            Click(GameUtility.FindRecursively(CoinRow(1), "U_btn_buy"));
            // 15 chips against the price of 20 gives the not-enough message.
            Assert.Equal(Text(MessageStr.LocalizationId.ChipNeedMore), PopupText());
            Assert.Equal(0, Sent(host, "/api/item/purchaseByGameMoney"));
            PressPopupExit();
            // The bonus row on sale for 5 rubies: the 10 rubies held are enough.
            Click(GameUtility.FindRecursively(CoinRow(3), "U_btn_buy"));
            // Reaching this confirmation rather than the not-enough message shows the ruby check
            // passed; its text is formatted with 1300 coins and "Ruby 10".
            Assert.Equal(string.Format(Text(MessageStr.LocalizationId.CoinBuy), 1300, "Ruby 10", "\n"), PopupText());
        }
    }

    [Fact]
    public void RubyShopPurchaseGoesToTheStoreAndGrantsNothingUnpaid()
    {
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/login/newInitialData",
            @"{""result"":""0"",""itemList"":[{""itemId"":10000,""amount"":2}]}")))
        {
            // The same 2 rubies answer /getItemList, so a refresh would show the balance
            // unchanged.
            host.Server.SetReply("/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10000,""amount"":2}]}");
            GlobalBtnManager.Instance.ClickBtnRubyShop();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ItemShop) != null, 5f));
            GameObject grid = GameUtility.FindRecursively(Opened(SolreVel.PopupName.ItemShop), "Panel (RubyShop)/Grid");
            // Ruby rows are the grid's children in order, read by index rather than by name.
            Assert.Equal(new[] { "1", "3", "6", "13", "35" }, Enumerable.Range(0, 5).Select(row => GameUtility.FindRecursively<UILabel>(grid.transform.GetChild(row), "label_RubyNum").text));

            // The Java side's results: 0 is a success, anything else a failure.
            EngineHost.SetJavaAnswer("hsp_result_isSuccess", args => (int)args[0] == 0);
            OnPhone(() =>
            {
                // The store answers unpaid: nothing reaches the server.
                Click(GameUtility.FindRecursively(grid.transform.GetChild(1).gameObject, "U_btn_buy"));
                PressPopupOk();
                Assert.Equal("ruby_03", LastJavaCall("hsp_payment_purchase").Args[0]);
                // Code 8 makes isSuccess false, so the purchase callback reports a failure.
                JavaReplies("hsp_payment_purchase", "hsp_payment_purchase_onPurchase", "8");
                EngineHost.RunFrame();
                Assert.Equal(0, Sent(host, "/paidRubyUpdate"));

                // Told paid by the test itself, the server stand-in still refuses the ruby update.
                Click(GameUtility.FindRecursively(grid.transform.GetChild(1).gameObject, "U_btn_buy"));
                PressPopupOk();
                // Code 0 is a success, and the game goes on to tell the server about the paid
                // product.
                JavaReplies("hsp_payment_purchase", "hsp_payment_purchase_onPurchase", "0");
                Assert.True(EngineHost.RunUntil(() => Sent(host, "/paidRubyUpdate") == 1, 5f));
            });
            Assert.Equal("ruby_03", (string)host.Server.Requests.Single(request => request.ApiUrl == "/paidRubyUpdate").Json["productNo"]);
            // This wait is expected to time out: in one second no second item list request follows
            // the refused update.
            Assert.False(EngineHost.RunUntil(() => Sent(host, "/getItemList") > 1, 1f));
            // The balance stays at the 2 rubies from boot.
            Assert.Equal(2, GlobalService.Instance.Goods.GetAllRuby());
        }
    }

    // The server lists a coupon of this kind in the message box; the player opens the box, accepts it and closes
    // the nickname note that the lobby showed.
    static void OpenCoupon(GameHost host, CouponType kind)
    {
        // Coupon 77 of the given kind, ending two days and five hours from now in the sortable "s"
        // format; the reward message lists are empty so the coupon is the only row.
        host.Server.SetReply("/api/message/getGameMsgList", @"{""result"":""0"",""userCouponList"":[{""couponId"":77,""itemId"":" + (int)kind + @",""endDate"":"""
            + DateTime.Now.AddDays(2).AddHours(5).ToString("s") + @"""}],""userGachaRewardMsg"":[],""userSocialRewardMsg"":[]}");
        GameObject.Find("LobbyButtonMessageHandler").SendMessage("OnClickMessageBox", SendMessageOptions.RequireReceiver);
        Transform box = Opened(SolreVel.PopupName.Message).transform;
        // Rows are built after the message list reply arrives, so the test waits for at least one.
        Assert.True(EngineHost.RunUntil(() => LobbyTests.Held<MessageListItem_Controller>(box).Count > 0, 5f));
        // Single over the active rows only: the list can hold inactive rows, and exactly one is
        // shown for the one coupon.
        LobbyTests.Held<MessageListItem_Controller>(box).Single(row => row.gameObject.activeSelf).SendMessage("OnClickAccept", SendMessageOptions.RequireReceiver);
        // The box's button keeps the button lock while the box is open; closing the lobby's nickname note frees it.
        PressPopupOk();
    }

    [Fact]
    public void StorePricedCouponStaysUnpaid()
    {
        // 40 rubies, which stay unchanged through both purchase attempts.
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/login/newInitialData",
            @"{""result"":""0"",""itemList"":[{""itemId"":10000,""amount"":40}]}")))
        {
            OpenCoupon(host, CouponType.Type1);
            GameObject popup = Opened(SolreVel.PopupName.NoBillingCouponType1Popup);
            // The premium and normal rows of the type 1 popup show 30 and 10 rubies.
            Assert.Equal("x30", GameUtility.FindRecursively<UILabel>(popup, "Premium Coupon/Label (RubyAmount)", false).text);
            Assert.Equal("x10", GameUtility.FindRecursively<UILabel>(popup, "Normal Coupon/Label (RubyAmount)", false).text);

            // On the phone the store answers unpaid: the coupon is not used.
            EngineHost.SetJavaAnswer("hsp_result_isSuccess", args => (int)args[0] == 0);
            OnPhone(() =>
            {
                popup.SendMessage("OnClickNormalBuy", SendMessageOptions.RequireReceiver);
                PressPopupOk();
                // The normal buy goes to the store as coupon_1_normal after its confirmation.
                Assert.Equal("coupon_1_normal", LastJavaCall("hsp_payment_purchase").Args[0]);
                JavaReplies("hsp_payment_purchase", "hsp_payment_purchase_onPurchase", "8");
            });
            // A frame lets the failed store reply be handled before checking that no coupon
            // request was sent.
            EngineHost.RunFrame();
            Assert.Equal(0, Sent(host, "/api/coupon/useUserCoupon"));

            // Off the phone there is no store: the server stand-in refuses the paid coupon.
            popup.SendMessage("OnClickPremiumBuy", SendMessageOptions.RequireReceiver);
            PressPopupOk();
            Assert.True(EngineHost.RunUntil(() => ErrorPopupShown(ServerStatus.Domain.NetworkProcessFailError), 5f));
            // The request marks the premium choice.
            Assert.True((bool)host.Server.Requests.Single(request => request.ApiUrl == "/api/coupon/useUserCoupon").Json["premiumYn"]);
            // After the refusal the coupon popup stays open and the rubies are untouched.
            Assert.NotNull(Opened(SolreVel.PopupName.NoBillingCouponType1Popup));
            Assert.Equal(40, GlobalService.Instance.Goods.GetAllRuby());
        }
    }

    // Type3 to Type5 share one popup, priced in rubies from the kind's own table rows.
    [Theory]
    [InlineData(CouponType.Type3, "15")]
    [InlineData(CouponType.Type4, "18")]
    public void RubyPricedCouponChecksTheRubiesAndTakesTheServersCounts(CouponType kind, string normalPrice)
    {
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/login/newInitialData",
            @"{""result"":""0"",""itemList"":[{""itemId"":10000,""amount"":20}]}")))
        {
            // The same 20 rubies answer /getItemList, so only the coupon reply can change the
            // balance.
            host.Server.SetReply("/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10000,""amount"":20}]}");
            OpenCoupon(host, kind);
            // Type3 gives n = 3 and Type4 gives n = 4, the number used in the product id and the
            // sprite name.
            int n = kind - CouponType.Type1 + 1;
            GameObject popup = Opened(SolreVel.PopupName.NoBillingCouponType3Popup);
            Assert.Equal(normalPrice, GameUtility.FindRecursively<UILabel>(popup, "Normal Coupon/Label (SalePrice)", false).text);
            // The sprite number is 2n padded to two digits: 06 for Type3, 08 for Type4.
            Assert.Equal(string.Format("nonbilling_bonus_img_item_{0:00}", 2 * n), GameUtility.FindRecursively<UISprite>(popup, "MoveSet/Panel/Premium Coupon/Sprite (Items)", false).spriteName);

            // Premium costs 30 or 36 rubies: not enough, nothing sent.
            popup.SendMessage("OnClickPremiumBuy", SendMessageOptions.RequireReceiver);
            // 20 rubies fall short of the premium price, so the popup says so before any request.
            Assert.Equal(Text(MessageStr.LocalizationId.RubyNeedMore), PopupText());
            PressPopupExit();
            Assert.Equal(0, Sent(host, "/api/coupon/useUserCoupon"));

            // From here the server accepts the coupon use.
            host.Server.AllowPaidPurchases = true;
            // The reply sets 5 free and 0 paid rubies.
            host.Server.SetReply("/api/coupon/useUserCoupon", @"{""result"":""0"",""freeRubyCnt"":5,""paidRubyCnt"":0,""userCouponList"":[]}");
            popup.SendMessage("OnClickNormalBuy", SendMessageOptions.RequireReceiver);
            // The game takes the server's counts: for Type4, 20 - 18 would leave 2, yet the
            // balance becomes 5.
            Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.Goods.GetAllRuby() == 5, 5f));
            Assert.Equal("coupon_" + n + "_normal", (string)host.Server.Requests.Single(request => request.ApiUrl == "/api/coupon/useUserCoupon").Json["productId"]);
        }
    }

    // The board plug-in is set up at sign-in with the app, the member and the phase; the shop's
    // terms buttons open the terms board with their own ids.
    [Fact]
    public void TermsBoardsGoToTheBoardPluginWithTheirIds()
    {
        // No extra replies are needed; the board setup happens during sign-in.
        using (GameHost host = BootToLobby("en-US", server => { }))
        {
            // The board plug-in's init carries three values: an app id, the member number as text,
            // and the phase.
            Assert.Equal(new object[] { "LGDOZER", GlobalService.Instance.Player.MemberNo.ToString(), "BETA" }, LastJavaCall("init_native").Args);
            GlobalBtnManager.Instance.ClickBtnItemShop();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ItemShop) != null, 5f));
            Opened(SolreVel.PopupName.ItemShop).SendMessage("OnClickEbizRules", SendMessageOptions.RequireReceiver);
            // Each terms button sends "terms", its own terms id and an empty last argument.
            Assert.Equal(new object[] { "terms", "LGAPP_ebiz_rules", "" }, LastJavaCall("showBoardWithTermsId_native").Args);
            Opened(SolreVel.PopupName.ItemShop).SendMessage("OnClickSikin", SendMessageOptions.RequireReceiver);
            Assert.Equal(new object[] { "terms", "LGDOZER_sikin", "" }, LastJavaCall("showBoardWithTermsId_native").Args);
        }
    }

    /// <summary>
    /// Builds one promotion object as JSON text: 3 skip days, an end in 2100, and content under the
    /// given language key. The image URL points at the host's server, so the function must run
    /// after serverUrl is set.
    /// </summary>
    static string PromotionJson(long id, string type, string device, string exposure, string language, string rewards = "[]")
    {
        return @"{""promotionId"":" + id + @",""promotionType"":""" + type + @""",""deviceType"":""" + device + @""",""exposureType"":""" + exposure
            + @""",""skipDay"":3,""endDateString"":""2100-01-01 00:00:00"",""rewardList"":" + rewards
            + @",""content"":{""" + language + @""":{""title"":""Notice " + id + @""",""content"":""Text"",""useYn"":true,""imageUrl"":""" + serverUrl + @"/assetbundle/PatchList.json""}}}";
    }

    // Only notices for this phone's language and device that were not put away show, one after
    // the other; one with a reward is accepted on close.
    [Fact]
    public void PromotionNoticesShowByLanguageDeviceAndSkipDays()
    {
        // A Func, so the JSON is built inside the replies callback, after BootToLobby has stored
        // serverUrl.
        Func<string> promotions = () => string.Join(",",
            PromotionJson(11, "ETC", "ANDROID", "TODAY_MYSELF", "EN"),
            PromotionJson(12, "ETC", "IPHONE", "TODAY_MYSELF", "EN"),
            PromotionJson(13, "ETC", "ALL", "TODAY_MYSELF", "JA"),
            PromotionJson(14, "CROSS_GAME_PROMOTION", "ALL", "ONE_TIME", "EN"),
            PromotionJson(15, "ETC", "ALL", "ONE_TIME", "EN", @"[{""useYn"":false,""amount"":0},{""useYn"":true,""itemId"":10003,""amount"":50}]"),
            PromotionJson(16, "SCROLL_NOTICE", "ALL", "ONE_TIME", "EN"));
        // Of the six notices, 11 and 15 are expected to show; 12 is for another device, 13 for
        // another language, and 14 and 16 are other promotion types.
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/promotion/list", @"{""result"":""0"",""promotionList"":[" + promotions() + "]}")))
        {
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.PromotionPopup) != null, 5f));
            GameObject popup = Opened(SolreVel.PopupName.PromotionPopup);
            // Notice 11 shows its skip option with its 3 days.
            Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively<UISysFontLabel3>(popup, "Label (SkipDay)").Text == string.Format(Text(MessageStr.LocalizationId.SkipNotice), 3), 5f));

            // Put away for its skip days, then the one-time notice with a reward.
            GameUtility.FindRecursively<UICheckbox>(popup, "Checkbox (SkipDay)").isChecked = true;
            popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            // The next notice is 15, a one-time notice, whose skip option is hidden.
            Assert.False(GameUtility.FindRecursively(popup, "Checkbox (SkipDay)").activeSelf);
            // Closing notice 11 accepts nothing, since it has no reward.
            Assert.Equal(0, Sent(host, "/api/promotion/accept"));
            popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.PromotionPopup) == null, 5f));
            // Closing notice 15, which carries a reward, sends its accept.
            Assert.Equal(15, (long)host.Server.Requests.Single(request => request.ApiUrl == "/api/promotion/accept").Json["promotionId"]);
            // The prefs remember the two notices shown, in the order they showed.
            Assert.Equal(new long[] { 11, 15 }, AppEnvironment.Instance.PromotionPref.List.Select(view => view.promotionId));
            // The second entry, notice 15, is marked as seen once.
            Assert.True(AppEnvironment.Instance.PromotionPref.List[1].oneTimeView);
        }
    }

    /// <summary>
    /// A daily mission plus last week's reward of 30 of item 10002 for 4000 points; history id 9
    /// becomes the claim's key.
    /// </summary>
    const string WeeklyReward = @"{""result"":""0"",""dailyMissionInfo"":{""daySeq"":1,""goalPoint"":10,""characterType"":""BROWN"",""missionId"":101,""perAmount"":1,""amount"":100},
        ""weeklyPointRewardInfo"":{""itemId"":10002,""amount"":30,""point"":4000,""weeklyRewardHistoryId"":9}}";

    // The lobby's reward chain: last week's reward is shown and claimed on close, then the comeback
    // reward is chosen once.
    [Fact]
    public void WeeklyAndComebackRewardsAreShownAndClaimed()
    {
        using (GameHost host = BootToLobby("en-US", server =>
        {
            server.SetReply("/api/mission/dailyMission", WeeklyReward);
            // Dormancy status 3 from the login reply is what brings the comeback popup.
            server.SetReply("/login", @"{""result"":""0"",""userCooltimeItemList"":[],""dormancyStatus"":3}");
        }))
        {
            // The weekly popup's prefab carries its script.
            WeeklyRewardPopup weekly = Opened(SolreVel.PopupName.WeeklyRewardPopup).GetComponent<WeeklyRewardPopup>();
            Assert.Equal(string.Format(Text(MessageStr.LocalizationId.WeeklyRewardBodyDesc), 4000, MessageStr.GetGoodsName(SolreVel.EItemNum.GameMoney), 30),
                GameUtility.FindRecursively<UISysFontLabel3>(weekly.gameObject, "Label (Description)").Text);
            Assert.Equal(string.Format(Text(MessageStr.LocalizationId.WeeklyRewardAdditionDesc), 5000),
                GameUtility.FindRecursively<UISysFontLabel3>(weekly.gameObject, "Label (AdditionDescription)").Text);

            // The claim reply sets chips to 130, which the balance is checked against.
            host.Server.SetReply("/api/item/receiveRewardItem", @"{""result"":""0"",""itemInfo"":[{""itemId"":10002,""amount"":130}]}");
            weekly.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ComebackRewardPopup) != null, 5f));
            Newtonsoft.Json.Linq.JObject claim = host.Server.Requests.Single(request => request.ApiUrl == "/api/item/receiveRewardItem").Json;
            // The weekly claim's key is the reply's weeklyRewardHistoryId, 9.
            Assert.Equal(9, (long)claim["rewardItemKey"][0]["rewardItemKey"]);
            Assert.Equal(130, GlobalService.Instance.Goods.GetChipAmount());
            Assert.Null(Opened(SolreVel.PopupName.WeeklyRewardPopup));

            GameObject comeback = Opened(SolreVel.PopupName.ComebackRewardPopup);
            // The three comeback choices show 10 rubies, 30 chips and 500 coins.
            Assert.Equal(new[] { "10", "30", "500" }, new[] { "RubyReward", "ChipReward", "CoinReward" }
                .Select(reward => GameUtility.FindRecursively<UILabel>(comeback, reward + "/Button (Accept)/Scale/Label (Price)").text));
            comeback.SendMessage("OnClickChipAccept", SendMessageOptions.RequireReceiver);
            // The second accept sends no second claim: only one choice is taken.
            comeback.SendMessage("OnClickCoinAccept", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ComebackRewardPopup) == null, 5f));
            claim = host.Server.Requests.Last(request => request.ApiUrl == "/api/item/receiveRewardItem").Json;
            // Two claims in all: the weekly one and the comeback one.
            Assert.Equal(2, Sent(host, "/api/item/receiveRewardItem"));
            // The comeback claim names the chip item as its choice.
            Assert.Equal(10002, (int)claim["choiceItemId"]);
            Assert.Equal(3, (long)claim["rewardItemKey"][0]["rewardItemKey"]);
            // After the claim the player's dormancy status is reset to 0.
            Assert.Equal(0, GlobalService.Instance.Player.DormancyStatus);
        }
    }

    // Sharing the weekly reward hands the post to the plug-in, tries again after a failure, and the
    // reward is claimed once the post went up.
    [Fact]
    public void WeeklyShareBuildsThePostAndHandsItToThePlugin()
    {
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/api/mission/dailyMission", WeeklyReward)))
        {
            WeeklyRewardPopup weekly = Opened(SolreVel.PopupName.WeeklyRewardPopup).GetComponent<WeeklyRewardPopup>();
            // Only result code 0 counts as a success for the plug-in calls below.
            EngineHost.SetJavaAnswer("hsp_result_isSuccess", args => (int)args[0] == 0);
            OnPhone(() =>
            {
                weekly.SendMessage("OnClickShare", SendMessageOptions.RequireReceiver);
                JavaCall post = LastJavaCall("hsp_line_registerLineTimelineActivity");
                // The post's arguments are checked by position: an id, the keys, the text, and the
                // image URL last.
                Assert.Equal(107L, post.Args[0]);
                Assert.Equal(new[] { "object", "_owner" }, (string[])post.Args[2]);
                Assert.Equal("used 3000 coins this week and got " + MessageStr.GetGoodsName(SolreVel.EItemNum.GameMoney) + " x30!", ((string[])post.Args[3])[0]);
                Assert.EndsWith("/timeline_weekly3000.png", (string)post.Args[11]);

                // Code 5 is a failure, and the game posts again at once, making two calls.
                JavaReplies("hsp_line_registerLineTimelineActivity", "hsp_line_registerLineTimelineActivity_onLineTimelineActivityRegistered", "5");
                Assert.Equal(2, AndroidJavaObject.Calls.Count(call => call.Method == "hsp_line_registerLineTimelineActivity"));
                // Code 0 answers the second post; the success message follows.
                JavaReplies("hsp_line_registerLineTimelineActivity", "hsp_line_registerLineTimelineActivity_onLineTimelineActivityRegistered", "0");
            });
            Assert.Equal(Text(MessageStr.LocalizationId.TimeLineShareSuccess), PopupText());
            // The reward is not claimed while the success message is up.
            Assert.Equal(0, Sent(host, "/api/item/receiveRewardItem"));
            PressPopupOk();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.WeeklyRewardPopup) == null, 5f));
            // Pressing OK closes the weekly popup and claims the reward once.
            Assert.Equal(1, Sent(host, "/api/item/receiveRewardItem"));
        }
    }

    // The invite screen shows the milestone reached from the invite count; an invite is sent while
    // the day's limit allows and brings the reward and the next milestone.
    [Fact]
    public void InviteFriendsKeepsTheLimitsAndMovesTheMilestones()
    {
        using (GameHost host = BootToLobby("en-US", server =>
        {
            // Two sendable friends; 2 of 3 daily invites and 4 of 10 in total are used.
            server.SetReply("/getFriendList4Inviting", @"{""result"":""0"",""friendList"":[{""id"":5,""mid"":""m5"",""name"":""CONY"",""sendable"":true},{""id"":6,""mid"":""m6"",""name"":""JAMES"",""sendable"":true}],
                ""statusInfo"":{""curDailyInviteCnt"":2,""limitDailyInviteCnt"":3,""curTotalInviteCnt"":4,""limitTotalInviteCnt"":10}}");
            // 40 coins, 4 friends invited, and the first invite quest completed and rewarded.
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10003,""amount"":40}],""curInvitedFriendCnt"":4,
                ""inviteQuestList"":[{""inviteQuestId"":1,""completeYn"":true,""rewardYn"":true}]}");
        }))
        {
            GameObject.Find("LobbyButtonMessageHandler").SendMessage("OnClickInviteFriend", SendMessageOptions.RequireReceiver);
            GameObject popup = Opened(SolreVel.PopupName.InviteFriend);
            EngineHost.RunFrame();
            Assert.Equal(Text(MessageStr.LocalizationId.InviteDescription), GameUtility.FindRecursively<UISysFontLabel3>(popup, "Label (Explain)").Text);
            Assert.Equal(new[] { "1", "5", "10", "30", "50" }, Enumerable.Range(1, 5)
                .Select(row => GameUtility.FindRecursively<UILabel>(popup, string.Format("Panel (Reward)/Grid/ListItem{0:00}/Step01/Label (InviteAmount)", row)).text));
            // The second milestone's next step shows, matching 4 invites after the first milestone
            // of 1.
            Assert.True(GameUtility.FindRecursively(popup, "Panel (Reward)/Grid/ListItem02/Step02").activeSelf);
            // 0.8 matches 4 invites over the second milestone's 5.
            Assert.Equal(0.8f, GameUtility.FindRecursively<UISlider>(popup, "Panel (Reward)/ProgressBar").sliderValue);

            // The friends' rows, as the friend list fills them.
            Assert.True(EngineHost.RunUntil(() => LobbyTests.Held<InviteFriendListItem>(popup.transform).Count == 2, 5f));
            // Sorting by x minus y puts higher rows first and then left to right, so rows[0] is
            // the first friend listed.
            List<InviteFriendListItem> rows = LobbyTests.Held<InviteFriendListItem>(popup.transform).OrderBy(row => row.transform.localPosition.x - row.transform.localPosition.y).ToList();
            InviteFriendListItem cony = rows[0], james = rows[1];
            // After this invite the daily count reaches its limit, 3 of 3, and quest 2 becomes
            // complete but not rewarded.
            host.Server.SetReply("/v2/inviteFriend", @"{""result"":""0"",""rewardList"":[{""itemId"":10003,""amount"":100}],""curInvitedFriendCnt"":5,
                ""statusInfo"":{""curDailyInviteCnt"":3,""limitDailyInviteCnt"":3,""curTotalInviteCnt"":5,""limitTotalInviteCnt"":10},
                ""userInviteQuestList"":[{""inviteQuestId"":1,""completeYn"":true,""rewardYn"":true},{""inviteQuestId"":2,""completeYn"":true,""rewardYn"":false}]}");
            cony.SendMessage("OnClickInvite", SendMessageOptions.RequireReceiver);
            // The invite asks for confirmation; the OK sends it.
            PressPopupOk();
            Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively(cony.gameObject, "Button (Done)").activeSelf, 5f));
            Assert.Equal("m5", (string)host.Server.Requests.Single(request => request.ApiUrl == "/v2/inviteFriend").Json["friendMid"]);
            // 40 coins plus the 100 coin reward.
            Assert.Equal(140, GlobalService.Instance.Goods.GetCoinAmount());
            // The progress moves on to the third milestone.
            Assert.True(GameUtility.FindRecursively(popup, "Panel (Reward)/Grid/ListItem03/Step02").activeSelf);
            // The second milestone now shows its reward text.
            Assert.True(GameUtility.FindRecursively(popup, "Panel (Reward)/Grid/ListItem02/Step02/Sprite (RewardText)").activeSelf);

            // The day's invites are used up: told so, nothing sent.
            james.SendMessage("OnClickInvite", SendMessageOptions.RequireReceiver);
            // The limit is checked against the count from the last reply, 3 of 3, and the message
            // shows the limit.
            Assert.Equal(string.Format(Text(MessageStr.LocalizationId.LimitOverDailyInvitingCount), 3), PopupText());
            Assert.Equal(1, Sent(host, "/v2/inviteFriend"));
        }
    }

    // The coin request list holds the friends who asked (not the player); a row asks a friend for
    // coins or sends some, and shows the request as done.
    [Fact]
    public void CoinRequestListAsksAndSendsCoins()
    {
        // CONY (3) and SALLY (9) asked; EDWARD did not.
        using (GameHost host = BootToLobby("en-US", server => server.SetReply("/v2/getFriendList", @"{""result"":""0"",""friendList"":[
            {""memberNo"":3,""name"":""CONY"",""requestHelper"":true},{""memberNo"":8,""name"":""EDWARD"",""requestHelper"":false},{""memberNo"":9,""name"":""SALLY"",""requestHelper"":true}]}")))
        {
            // The coin shop's request button.
            GlobalBtnManager.Instance.ClickBtnCoinShop();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.ItemShop) != null, 5f));
            Opened(SolreVel.PopupName.ItemShop).SendMessage("ClickBtnRequest", SendMessageOptions.RequireReceiver);
            CoinRequest_ListPanel panel = Opened(SolreVel.PopupName.CoinRequestList).GetComponent<CoinRequest_ListPanel>();
            EngineHost.RunFrame();
            OCSpeedDraggablePanel list = GameUtility.FindRecursively<OCSpeedDraggablePanel>(panel.gameObject, "MoveSet/FriendList/Panel_Request/UIPanel_Request");
            // Only the two friends who asked are listed.
            Assert.Equal(2, list.ItemCount);
            // With rows to show, the no-message object stays hidden.
            Assert.False(panel.GoNoMsg.activeSelf);

            // The rows, as the list fills them.
            Assert.True(EngineHost.RunUntil(() => LobbyTests.Held<RequestCoinList>(list.transform).Count == 2, 5f));
            // Same top-to-bottom order as the invite list; rows[1] is SALLY.
            List<RequestCoinList> rows = LobbyTests.Held<RequestCoinList>(list.transform).OrderBy(row => row.transform.localPosition.x - row.transform.localPosition.y).ToList();
            Assert.Equal("SALLY", GameUtility.FindRecursively<UISysFontLabel3>(rows[1].gameObject, "U_common_id").transform.GetChild(0).GetComponent<UISysFontLabel3>().Text);

            // Asking CONY needs a confirmation.
            rows[0].ClickRequestBtn();
            PressPopupOk();
            // The row swaps its request button for the done one right after the OK, without
            // waiting for the server.
            Assert.True(rows[0].transform.Find("U_btn_RequestDone").gameObject.activeSelf);
            Assert.False(rows[0].transform.Find("U_btn_request").gameObject.activeSelf);
            rows[1].ClickSendBtn();
            PressPopupOk();
            // Both requests are sent after the confirmations; the test waits for the two of them.
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/requestSocialItem") == 1 && Sent(host, "/api/item/sendSocialItem") == 1, 5f));
            Newtonsoft.Json.Linq.JObject request = host.Server.Requests.Single(sent => sent.ApiUrl == "/api/item/requestSocialItem").Json;
            // The coin request carries the coin item, the player as sender, and CONY as receiver.
            Assert.Equal(new long[] { 10003, GlobalService.Instance.Player.MemberNo, 3 }, new[] { (long)request["itemId"], (long)request["sender"], (long)request["receiver"] });
            // The coins go to SALLY.
            Assert.Equal(9, (long)host.Server.Requests.Single(sent => sent.ApiUrl == "/api/item/sendSocialItem").Json["receiver"]);
        }
    }

    // Rubies are taken from the larger kind, ties from the free ones, never below zero.
    [Theory]
    [InlineData(5, 3, 4, 1, 3)]
    [InlineData(2, 6, 4, 2, 2)]
    [InlineData(1, 1, 3, 1, 0)]
    public void RubiesAreSubtractedFromTheLargerKind(int paid, int free, int price, int paidLeft, int freeLeft)
    {
        // No host is booted; both kinds are set first, so balances left by an earlier test do not
        // matter.
        GoodsService goods = GlobalService.Instance.Goods;
        goods.SetPaidRuby(paid);
        goods.SetFreeRuby(free);
        // 5 paid and 3 free, price 4: paid is larger, so 1 paid and 3 free. 2 and 6: free is
        // larger, so 2 and 2. 1 and 1, price 3: a tie takes from free, which stops at 0, and paid
        // stays 1.
        goods.SubtractRuby(price);
        Assert.Equal(paidLeft, goods.GetItemAmount((int)SolreVel.EItemNum.PaidRuby));
        Assert.Equal(freeLeft, goods.GetItemAmount((int)SolreVel.EItemNum.FreeRuby));
    }

    // Signs a fresh install in on a phone of the given language, ready for a stage; the server gives
    // the replies set (API URL, reply).
    static GameHost BootForStage(string culture, params string[] replies)
    {
        // Same culture handling and wipe as BootToLobby, but StageStart.Boot signs in with the
        // replies given as URL and reply pairs, and serverUrl is not set.
        GameHost host = new GameHost();
        CultureInfo previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            FreshInstall();
            // Returning inside the try still restores the culture once Boot has returned.
            return StageStart.Boot(host, replies);
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    // The server counts 97 coins dropped since the last ticket: the third coin tapped in brings the
    // ticket coin, which is the player's once it falls off the front, and the next save reports both.
    [Fact]
    public void EveryHundredthCoinDroppedBringsAGachaTicketCoin()
    {
        // The remain count is raised to 97, so three coins reach the 100.
        using (GameHost host = BootForStage("ja-JP", "/api/gacha/machineList", Machines.Replace(@"""putdownCoinRemainCount"":5", @"""putdownCoinRemainCount"":97")))
        {
            StageStart.Load(SolreVel.GameID.Moon);
            NormalStageController stage = NormalStageController.ChildInstance;
            // 40 coins are enough for the three taps.
            GlobalService.Instance.Goods.SetCoinAmount(40);
            // Gathers ticket coins both on the dozer bar and on the plate, where a new coin can
            // be.
            Func<List<CoinGachaTicket>> tickets = () => stage.dozerPlate.CoinListOnDozerbar.Concat(stage.dozerPlate.CoinListOnPlate)
                .Select(coin => coin.GetComponent<CoinBase>()).OfType<CoinGachaTicket>().ToList();
            StageTests.Tap(0f);
            StageTests.Tap(0f);
            Assert.Empty(tickets());
            // 97 + 3 = 100: the third coin brings exactly one ticket coin.
            StageTests.Tap(0f);
            CoinGachaTicket ticket = tickets().Single();
            // The ticket key starts with the player's member number.
            Assert.StartsWith(GlobalService.Instance.Player.MemberNo.ToString(), ticket.ticketKey);

            StageTests.DropOffTheFront(new CoinBase[] { ticket });
            // Once the ticket coin falls off the front, the player holds one ticket of item 20052.
            Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.Goods.GetGotchaTicketAmount(20052) == 1, 5f));
            // Saves sent so far, so the wait below catches the next one.
            int saves = Sent(host, "/api/ongame/save");
            // A faster clock brings the next save within the 5 second wait.
            Time.timeScale = 60f;
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/ongame/save") > saves, 5f));
            Newtonsoft.Json.Linq.JObject save = host.Server.Requests.Last(request => request.ApiUrl == "/api/ongame/save").Json;
            Assert.Equal(ticket.ticketKey, (string)save["dropTicketItemList"].Single()["ticketKey"]);
            Assert.Equal(ticket.ticketKey, (string)save["obtainTicketItemList"].Single()["ticketKey"]);
            // The save reports the three coins tapped in, along with the ticket dropped and
            // obtained under the same key.
            Assert.Equal(3, (int)save["userPutdownItemList"].Single()["amount"]);
        }
    }

    // On reaching level 11 the surprise sale is offered once, at the sale table's price; buying goes
    // to the store, which answers unpaid, and closing asks first, as the offer does not come again.
    [Fact]
    public void TheSurpriseRubySaleIsOfferedOnReachingLevelEleven()
    {
        // Moon is open to this player: its open item is held, so no stage-open popup comes first.
        using (GameHost host = BootForStage("ja-JP", "/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10020,""amount"":1}]}"))
        {
            // Level 10 with 548 experience, so the two coins below carry the player to level 11.
            GlobalService.Instance.Player.Level = 10;
            GlobalService.Instance.Player.Exp.Value = 548;
            // The stage's open item is also set in the goods, so no stage-open popup comes first.
            GlobalService.Instance.Goods.SetItemAmount(StageUnlockDataBase.GetOpenStageItemIdForGameId(SolreVel.GameID.Moon), 1);
            StageStart.Load(SolreVel.GameID.Moon);
            NormalStageController stage = NormalStageController.ChildInstance;

            StageTests.DropOffTheFront(StageTests.Coins(stage.dozerPlate.CoinListOnPlate).Take(2));
            // Two coins off the front bring the level up.
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.LevelUp) != null, 10f));
            Assert.Equal(11, GlobalService.Instance.Player.Level);
            // Closing the level-up popup is what brings the sale offer.
            Opened(SolreVel.PopupName.LevelUp).SendMessage("OnClickOk", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.SurpriseSaleChance) != null, 10f));
            GameObject popup = Opened(SolreVel.PopupName.SurpriseSaleChance);
            EngineHost.RunFrame();
            // The sale table's price.
            Assert.Equal("\u00a5480", GameUtility.FindRecursively<UILabel>(popup, "MoveSet/Button (Buy)/Label (Price)").text);
            // The reservation is marked used as soon as the offer shows, so the offer will not
            // come again.
            Assert.True(AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT));

            EngineHost.SetJavaAnswer("hsp_result_isSuccess", args => (int)args[0] == 0);
            OnPhone(() =>
            {
                GameUtility.FindRecursively(popup, "MoveSet/Button (Buy)").SendMessage("BuyRuby", SendMessageOptions.RequireReceiver);
                // The confirmation shows 12 rubies and the sale price.
                Assert.Equal(string.Format(Text(MessageStr.LocalizationId.RubyBuy), 12, "\u00a5480", "\n"), PopupText());
                PressPopupOk();
                // The sale product goes to the store.
                Assert.Equal("ruby_sale_12", LastJavaCall("hsp_payment_purchase").Args[0]);
                // Code 8 is a failure, so nothing is granted.
                JavaReplies("hsp_payment_purchase", "hsp_payment_purchase_onPurchase", "8");
            });
            EngineHost.RunFrame();
            // Without a paid answer no ruby update is sent.
            Assert.Equal(0, Sent(host, "/paidRubyUpdate"));

            // Closing asks first; going back keeps the offer, OK lets it go.
            GameObject confirm = GameUtility.FindRecursively(popup, "MoveSet/ConfirmPopup");
            Assert.False(confirm.activeSelf);
            popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(confirm.activeSelf);
            Assert.Equal(Text(MessageStr.LocalizationId.OnlyOneRubySaleEvent), GameUtility.FindRecursively<UISysFontLabel3>(confirm, "MoveSet/Label (Description)").Text);
            popup.SendMessage("OnClickBack_Confirm", SendMessageOptions.RequireReceiver);
            Assert.NotNull(Opened(SolreVel.PopupName.SurpriseSaleChance));
            popup.SendMessage("OnClickOk_Confirm", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.SurpriseSaleChance) == null, 5f));
        }
    }

    /// <summary>
    /// An event that runs from yesterday to tomorrow, in local time, with its mark set to NOW.
    /// </summary>
    static string StageEvent(string gameId, UserEventType eventType)
    {
        return @"{""gameId"":""" + gameId + @""",""eventType"":""" + eventType + @""",""markId"":""NOW"",""startDate"":""" + DateTime.Now.AddDays(-1).ToString("s")
            + @""",""endDate"":""" + DateTime.Now.AddDays(1).ToString("s") + @"""}";
    }

    // The Brown stage's chip gacha: the first run is free, then it costs the sale's price while the
    // sale runs, which the chips must cover.
    [Fact]
    public void TheSpecialStagesChipGachaRunsFreeOnceThenAtTheSalePrice()
    {
        // A run that gives 2 of item 13003 and leaves the chips at 150.
        const string runReply = @"{""result"":""0"",""itemId"":13003,""amount"":2,""itemList"":[{""itemId"":10002,""amount"":150},{""itemId"":13003,""amount"":2}]}";
        // Events for the Brown stage and a chip gacha sale at 200; 150 chips; the free reservation
        // not used yet.
        using (GameHost host = BootForStage("en-US",
            "/api/event/list", @"{""result"":""0"",""eventInfo"":[" + StageEvent("BrownSpecial", UserEventType.BROWN_SPECIAL_STAGE_ACT) + ","
                + StageEvent("All", UserEventType.CHIP_GACAH_SALE_EVENT) + "]}",
            "/api/event/chipGachaSaleInfo", @"{""result"":""0"",""productList"":[{""productId"":""CHIP_GACHA_GAME_MONEY"",""price"":200}]}",
            "/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":150}]}",
            "/api/item/getReservedItemKey", @"{""result"":""0"",""rewardYn"":false}",
            "/api/chipGacha/runChipGacha", runReply))
        {
            StageStart.Load(SolreVel.GameID.BrownSpecial);
            // Closed without a play, the free play is still offered when the popup opens again.
            GameObject.Find("StageButtonMessageHandler").SendMessage("OnClickGacha", SendMessageOptions.RequireReceiver);
            // Opening the gacha first checks the free reservation.
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/getReservedItemKey") == 1, 5f));
            // A run the server refuses for want of chips says so and lets touches through again.
            GameObject refused = Opened(SolreVel.PopupName.SpecialGacha);
            // The normal buttons mean the free play is offered.
            Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively(refused, "MoveSet/Panel (Gacha)/MoveSet/Normal Buttons").activeSelf, 5f));
            // The server refuses runs for want of chips.
            host.Server.SetReply("/api/chipGacha/runChipGacha", @"{""result"":""-30001""}");
            refused.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
            GameObject noTouch = GameUtility.FindRecursively(refused, "MoveSet/Panel (Gacha)/MoveSet/NoTouch");
            // Touches are blocked while the run is pending.
            Assert.True(noTouch.activeSelf);
            Assert.True(EngineHost.RunUntil(() => !noTouch.activeSelf, 5f));
            Assert.Equal(Text(MessageStr.LocalizationId.ChipNeedMore), PopupText());
            // The refusal is closed, and the run reply is set back for the next run.
            PressPopupOk();
            host.Server.SetReply("/api/chipGacha/runChipGacha", runReply);
            Opened(SolreVel.PopupName.SpecialGacha).SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.SpecialGacha) == null, 5f));
            // Opening again checks the free reservation anew.
            GameObject.Find("StageButtonMessageHandler").SendMessage("OnClickGacha", SendMessageOptions.RequireReceiver);
            GameObject popup = Opened(SolreVel.PopupName.SpecialGacha);
            GameObject normal = GameUtility.FindRecursively(popup, "MoveSet/Panel (Gacha)/MoveSet/Normal Buttons");
            Assert.True(EngineHost.RunUntil(() => normal.activeSelf, 5f));
            // The newest check asks about the free chip gacha.
            Assert.Equal("CHIP_GACHA_FREE", (string)host.Server.Requests.Last(request => request.ApiUrl == "/api/item/getReservedItemKey").Json["itemReservationType"]);
            // The free play shows a price of 0 and the free icon.
            Assert.Equal("0", GameUtility.FindRecursively<UILabel>(normal, "Button (Buy)/Label (Amount)").text);
            Assert.True(GameUtility.FindRecursively(normal, "Button (Buy)/Sprite (FreeIcon)").activeSelf);

            popup.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively(popup, "MoveSet/Panel (Reward)").activeSelf, 5f));
            // Skip(1) passes over the refused run; this is the free one.
            Newtonsoft.Json.Linq.JObject run = host.Server.Requests.Where(request => request.ApiUrl == "/api/chipGacha/runChipGacha").Skip(1).Single().Json;
            Assert.True((bool)run["freeChipGacha"]);
            Assert.Equal((int)SolreVel.GameID.BrownSpecial, (int)run["gameId"]);
            Assert.Equal(string.Format(MessageStr.GetLocalizationText(539), MessageStr.GetGoodsName(SolreVel.EItemNum.WallPush), 2),
                GameUtility.FindRecursively<UISysFontLabel3>(popup, "MoveSet/Panel (Reward)/MoveSet/ItemPanel/Label (Message)").Text);
            // The item count is the reply's 2.
            Assert.Equal(2, GlobalService.Instance.Goods.GetItemAmount(13003));

            // Again: the free play is taken, so the sale price, struck beside the usual one, more than the chips held.
            host.Server.SetReply("/api/item/getReservedItemKey", @"{""result"":""0"",""rewardYn"":true}");
            popup.SendMessage("OnClickAgain", SendMessageOptions.RequireReceiver);
            // With the free play taken and the sale running, the sale buttons replace the normal
            // ones.
            GameObject sale = GameUtility.FindRecursively(popup, "MoveSet/Panel (Gacha)/MoveSet/Event Buttons");
            Assert.True(EngineHost.RunUntil(() => sale.activeSelf, 5f));
            // The usual price of 300 beside the sale price of 200.
            Assert.Equal(new[] { "300", "200" }, new[] { "Label (Amount)", "Label (AmountSale)" }.Select(label => GameUtility.FindRecursively<UILabel>(sale, "Button (Buy)/" + label).text));
            GameObject notEnough = GameUtility.FindRecursively(popup, "MoveSet/Panel (Gacha)/MoveSet/NotEnoughChip");
            Assert.False(notEnough.activeSelf);
            popup.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
            // 150 chips are under the sale's 200, so the game shows the not-enough panel instead
            // of sending a run.
            Assert.True(notEnough.activeSelf);
            // The refused run and the free one only.
            Assert.Equal(2, Sent(host, "/api/chipGacha/runChipGacha"));
        }
    }
}

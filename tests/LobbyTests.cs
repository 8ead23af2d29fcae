using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test holds its host in a using block, so the host is disposed when the test ends, including
/// when an assertion throws.
/// </summary>
public class LobbyTests
{
    // The member number the title screen makes of the short id "123".
    const long Player = 4105000000058123;

    /// <summary>
    /// A friend-list reply holding the player's own entry (its memberNo equals Player) and three
    /// friends: CID with 900 coins, and ANN and BOB tied at 500, differing in userStatus (20 and
    /// 22). The ranking test uses that tie to check the order within equal coins; the ME entry has
    /// no level or status.
    /// </summary>
    const string Friends = @"{""result"":""0"",""friendList"":[
        {""name"":""ANN"",""memberNo"":7,""level"":3,""dailyMissionCoin"":500,""msg"":""hi"",""dormancyType"":1,""userStatus"":{""userStatus"":20},""sendHelper"":true,""frameItemId"":10102},
        {""name"":""BOB"",""memberNo"":8,""level"":9,""dailyMissionCoin"":500,""dormancyType"":1,""userStatus"":{""userStatus"":22,""reinterWaitingTime"":""""},""frameItemId"":10101},
        {""name"":""ME"",""memberNo"":4105000000058123,""dailyMissionCoin"":300,""msg"":""mine""},
        {""name"":""CID"",""memberNo"":9,""level"":1,""dailyMissionCoin"":900,""dormancyType"":1,""userStatus"":{""userStatus"":20},""frameItemId"":10103}]}";

    // Boots to the lobby; replies are set on the server stand-in before the player signs in
    // ({server} in a reply is the stand-in's address).
    static GameHost Boot(params (string apiUrl, string json)[] replies)
    {
        // What a new run of the program starts with.
        UserDataManager.noticePopupViewOnce = false;
        // Static flags survive from one test to the next in this process, so they are set back
        // here before every boot.
        GameLobbyButton.sceneSocialMode = false;
        BlockButtonController.UnBlock();
        // New preference objects, so flags such as FirstEnterFriendList and the list of promotions
        // already shown, both asserted later, come from this run only.
        AppEnvironment.Instance.PlayerPref = new PlayerPreference();
        AppEnvironment.Instance.PromotionPref = new PromotionPreference();
        // promotionPopupNum is non-public and static, so it is set back to -1 by reflection before
        // each boot.
        typeof(PromotionPopup).GetField("promotionPopupNum", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        GameHost host = new GameHost();
        host.StartGame();
        // RunUntilScene returns false if the logo scene is not reached within the limit, which
        // fails the test here.
        Assert.True(host.RunUntilScene("GameLogo", 60));
        // Replies are set after the logo scene but before SignIn, so the requests made during
        // sign-in and lobby start already get them.
        foreach ((string apiUrl, string json) in replies)
        {
            host.Server.SetReply(apiUrl, json.Replace("{server}", host.ServerUrl));
        }
        host.SignIn("123");
        Assert.True(host.RunUntilScene("GameLobby", 60));
        // One more frame is run after the lobby scene loads, so each test starts after the lobby's
        // first frame rather than on the frame the scene arrived.
        EngineHost.RunFrame();
        return host;
    }

    static GameLobbyButtonMessageHandler Handler()
    {
        // The path is split by InLobby into the root object "GameLobby" and the path
        // "Scripts/LobbyButtonMessageHandler" below it.
        return InLobby<GameLobbyButtonMessageHandler>("GameLobby/Scripts/LobbyButtonMessageHandler");
    }

    // What dragging the gates by some boards and letting go does: the panel moves and the board
    // nearest the middle is centred.
    static void DragGates(int boards)
    {
        GameObject grid = GameObject.Find("U_GamePanel/Grid");
        // A negative x move shifts the panel left, so a positive count brings gates further along
        // the grid into view. From 03.Brown, DragGates(2) centres 05.Cony, and DragGates(-1) after
        // that centres 04.Moon.
        grid.transform.parent.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(-grid.GetComponent<UIGrid>().cellWidth * boards, 0, 0));
        // Recenter settles the panel on the nearest board, so the move need not land exactly on a
        // cell.
        grid.GetComponent<UICenterOnChild>().Recenter();
    }

    static GameObject CenteredGate()
    {
        // Null until the centre-on-child script has centred something, which is why callers check
        // for null before reading the name.
        return GameObject.Find("U_GamePanel/Grid").GetComponent<UICenterOnChild>().centeredObject;
    }

    // A lobby script on its scene object (the scene's art stands as blank placeholders).
    static T InLobby<T>(string path) where T : Component
    {
        // Splits at the first slash only. For "Scripts/RankingScripts/GameLobbyRankingMain" the
        // parts are "Scripts" and "RankingScripts/GameLobbyRankingMain". A path with no slash has
        // no second part and throws when it is indexed.
        string[] parts = path.Split('/', 2);
        // GameObject.Find takes the root by name, and Transform.Find walks the rest of the path
        // below it. A missing object ends in a null reference here.
        return GameObject.Find(parts[0]).transform.Find(parts[1]).gameObject.GetComponent<T>();
    }

    // The scripts that the objects under root hold (asking a blank placeholder would give it one).
    internal static List<T> Held<T>(Transform root) where T : Component
    {
        // The root's own scripts come first, then each child's subtree in child order, depth
        // first. Callers rely on this order when they take [0] or Single().
        List<T> held = new List<T>(root.gameObject.GetComponents<T>());
        foreach (Transform child in root)
        {
            held.AddRange(Held<T>(child));
        }
        return held;
    }

    static Newtonsoft.Json.Linq.JObject LastRequest(GameHost host, string apiUrl)
    {
        // Last with a predicate throws if no request went to apiUrl, so a request that was never
        // sent fails the test here. Otherwise the newest body is returned.
        return host.Server.Requests.Last(request => request.ApiUrl == apiUrl).Json;
    }

    static List<UserInfoDetail> RankingRows()
    {
        Transform grid = GameObject.Find("m_GRankingPanel").transform.Find("grid");
        List<UserInfoDetail> rows = new List<UserInfoDetail>();
        foreach (Transform row in grid)
        {
            // Only active rows are kept, so unused rows in the grid are skipped.
            if (row.gameObject.activeSelf)
            {
                rows.Add(row.GetComponent<UserInfoDetail>());
            }
        }
        // Sorting by x minus y puts rows further down (smaller y) or further right later. Rows at
        // y 0, -100 and -200 with x 0 give keys 0, 100 and 200.
        return rows.OrderBy(row => row.transform.localPosition.x - row.transform.localPosition.y).ToList();
    }

    static string Text(Component row, string path)
    {
        // Names are read from UISysFontLabel3.Text, not from a UILabel.
        return row.transform.Find(path).GetComponent<UISysFontLabel3>().Text;
    }

    // The newest popup under the notice anchor, where the popup manager puts them.
    [Fact]
    public void FriendRankingPutsThePlayerFirstAndSortsFriendsByCoinsThenStatus()
    {
        using (GameHost host = Boot(("/v2/getFriendList", Friends)))
        {
            List<UserInfoDetail> rows = RankingRows();
            // Expected order: the player first whatever the coins, then CID on 900, then BOB and
            // ANN, both on 500, with BOB (status 22) above ANN (status 20).
            Assert.Equal(new[] { "ME", "CID", "BOB", "ANN" }, rows.Take(4).Select(row => Text(row, "UserId/Label (Id)")));
            // The player's row carries the weekly coins and its own message; the resting friend
            // sorts above the active one with the same coins.
            Assert.Equal("300", rows[0].transform.Find("Point/Label (Point)").GetComponent<UILabel>().text);
            // The player's message "mine" comes from the msg field of its own entry in the reply.
            Assert.Equal("mine", Text(rows[0], "SimplyChat/Labelsys"));
            // rows[2] is BOB, the friend with status 22, and only its row is checked for a visible
            // wake-up button.
            Assert.True(rows[2].transform.Find("Button (WakeUp)").gameObject.activeSelf);
            // After sorting, the four entries hold the ranks 1 to 4, each exactly once.
            Assert.Equal(new[] { 1, 2, 3, 4 }, UserDataManager.MyFriendList.OrderBy(friend => friend.rank).Select(friend => friend.rank));

        }
    }

    // The week's ranking ends on Monday at the 06:00 reset; before the reset hour a day has not
    // rolled over yet.
    [Theory]
    [InlineData("2026-12-14T05:30:00", "0D,0H,29M. LEFT")]
    [InlineData("2026-12-14T06:10:00", "6D,23H,49M. LEFT")]
    [InlineData("2026-12-13T23:00:00", "0D,6H,59M. LEFT")]
    [InlineData("2026-12-15T03:20:00", "6D,2H,39M. LEFT")]
    public void WeeklyRankingCountsDownToMondaysReset(string serverTime, string shown)
    {
        // Only the server time matters to this test, so the login reply carries nothing else of
        // note.
        using (GameHost host = Boot(("/login", @"{""result"":""0"",""userCooltimeItemList"":[],""serverTime"":""" + serverTime + @"""}")))
        {
            GameLobbyRankingMain header = InLobby<GameLobbyRankingMain>("Scripts/RankingScripts/GameLobbyRankingMain");
            // The label is filled on a later frame, so the test waits until it is no longer empty
            // before comparing.
            Assert.True(EngineHost.RunUntil(() => header.weeklyRankingLabel.Text != "", 5));
            // The shown time is one minute under the exact gap. Half an hour before the reset
            // reads 0D,0H,29M, and ten minutes after it reads 6D,23H,49M, not 50M.
            Assert.Equal(shown, header.weeklyRankingLabel.Text);
        }
    }

    [Fact]
    public void RankingRowsSendCoinsWakeAFriendAndShowARecord()
    {
        // The wake-up reply sets BOB's wait to end one day, two hours and thirty minutes from now,
        // so the row's countdown is expected to start with "1D 2H ".
        using (GameHost host = Boot(("/v2/getFriendList", Friends),
            ("/api/social/sendWakeUpMsg", @"{""result"":""0"",""friendInfo"":{""name"":""BOB"",""memberNo"":8,
                ""userStatus"":{""userStatus"":21,""reinterWaitingTime"":""" + DateTime.Now.AddDays(1).AddHours(2).AddMinutes(30).ToString("s") + @"""},""jackpotLetterMap"":{""letterMap"":{""A"":1}}}}")))
        {
            // Set only after Boot, so sign-in uses the default record and only record requests
            // made later get these numbers.
            host.Server.SetReply("/api/user/getUserRecord", @"{""result"":""0"",""winJackpotCount"":12,""acceptMaxJackpotAmount"":45000,""currentWeekJackpotCount"":3,""maxCombo"":7}");
            List<UserInfoDetail> rows = RankingRows();
            // Indexes follow the order asserted in the ranking test: ANN last, BOB third.
            UserInfoDetail ann = rows[3], bob = rows[2];

            // Send coins: the confirm popup names the ten coins; OK sends them and the row counts down.
            ann.gameObject.SendMessage("OnClickCoinSend", SendMessageOptions.RequireReceiver);
            // The coin-send confirmation is read from the newest notice popup.
            GameObject popup = StageTests.NoticePopup();
            Assert.Contains("10", popup.transform.Find("MoveSet/U_label_popup_text").GetComponentInChildren<UILabel>().text);
            popup.SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            Transform remain = ann.transform.Find("Button (Remain)");
            // The Remain button appears once the send has been answered, which can take some
            // frames.
            Assert.True(EngineHost.RunUntil(() => remain.gameObject.activeSelf, 5));
            Newtonsoft.Json.Linq.JObject sent = LastRequest(host, "/api/item/sendSocialItem");
            // The request carries the player's member number as sender, ANN's memberNo 7 as
            // receiver, the coin item id and social type 1. Each JSON value is read as long so all
            // four compare as one array.
            Assert.Equal(new long[] { Player, 7, (int)SolreVel.EItemNum.Coin, 1 }, new[] { "sender", "receiver", "itemId", "socialType" }.Select(key => (long)sent[key]));
            Assert.False(ann.transform.Find("Button (Send)").gameObject.activeSelf);
            // An hour to wait; the countdown ticks three seconds on screen.
            Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively<UILabel>(ann.transform, "sec").text == "57", 5));
            // With the seconds at 57, the hour and minute labels read 00 and 59, which makes
            // 00:59:57 left on the hour's wait.
            Assert.Equal("00:59", GameUtility.FindRecursively<UILabel>(ann.transform, "hour").text + ":" + GameUtility.FindRecursively<UILabel>(ann.transform, "min").text);
            // Asked again once the server says the wait is over, the row counts down two seconds
            // and sending is back.
            host.Server.SetReply("/api/item/cooltime/send", @"{""result"":""0"",""cooltime"":0}");
            // The Remain button's collider is switched on later, and the test waits for it before
            // clicking, with the zero-cooltime reply already in place.
            Assert.True(EngineHost.RunUntil(() => remain.collider.enabled, 5));
            ann.gameObject.SendMessage("OnClickRemainTime", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => ann.transform.Find("Button (Send)").gameObject.activeSelf, 5));
            // The cooltime request names ANN, memberNo 7, as receiver.
            Assert.Equal(7, (long)LastRequest(host, "/api/item/cooltime/send")["receiver"]);

            // Wake a resting friend: the greeting goes out and the row shows the wait left.
            bob.gameObject.SendMessage("OnClickWakeUp", SendMessageOptions.RequireReceiver);
            // The wake-up goes out only after the first reward popup is accepted.
            LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Wakeup1stRewardPopup).SendMessage("OnClickAccept", SendMessageOptions.RequireReceiver);
            UILabel cooltime = bob.transform.Find("Button (WakeUp)/Label (Cooltime)").GetComponent<UILabel>();
            Assert.True(EngineHost.RunUntil(() => cooltime.gameObject.activeSelf, 5));
            // The wake-up request names BOB, memberNo 8.
            Assert.Equal(8, (long)LastRequest(host, "/api/social/sendWakeUpMsg")["requestMemberNo"]);
            // Only the day and hour are checked, since the minutes may have moved on since the
            // reply was built.
            Assert.StartsWith("1D 2H ", cooltime.text);
            // Once the wake-up has gone out, the balloon on BOB's wake-up button is hidden.
            Assert.False(bob.transform.Find("Button (WakeUp)/Balloon").gameObject.activeSelf);

            // View a record: the record panel, hidden in the scene, shows the friend's numbers.
            Transform record = GameObject.Find("Panel_Record_popup").transform;
            // Closing the wake-up popup refreshed the list, so the rows are read again.
            UserInfoDetail cid = RankingRows().Single(row => Text(row, "UserId/Label (Id)") == "CID");
            cid.gameObject.SendMessage("OnClickUserRecord", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => record.Find("UserRecord").gameObject.activeSelf, 5));
            // The record request names CID, memberNo 9.
            Assert.Equal(9, (long)LastRequest(host, "/api/user/getUserRecord")["requestMemberNo"]);
            Transform info = record.Find("UserRecord/MoveSet/U_Info");
            // 45000 is shown with a thousands separator as "45,000", and the other two counts are
            // shown as they are.
            Assert.Equal(new[] { "12", "45,000", "3" }, new[] { "label_NumTotalNum", "label_NumTopReward", "label_NumThisWeek" }.Select(name => info.Find("Jackpot/" + name).GetComponent<UILabel>().text));
            // maxCombo 7 picks the sprite combo_s_07, the number padded to two digits.
            Assert.Equal("combo_s_07", info.Find("ChainCombo/Sprite").GetComponent<UISprite>().spriteName);
            // The record panel's frame button shows the name of the friend whose record is open.
            Assert.Equal("CID", Text(record.Find("UserRecord/Button (FriendFrame)"), "Label (Name)"));
        }
    }

    [Fact]
    public void LobbyJackpotTickerPollsTheStatusAndRollsTheAmountDigitByDigit()
    {
        // The first status reply gives 1203, shown as "1,203".
        using (GameHost host = Boot(("/api/jackpot/status", @"{""result"":""0"",""jackpotAmount"":1203}")))
        {
            // The ticker polls as the lobby starts; the next poll, 50 seconds on, brings the new amount.
            UILabel amount = GameObject.Find("U_ico_Jackpot").transform.Find("jackpot/numLabel").GetComponent<UILabel>();
            bool rolled = false;
            // The |= stays true once the label has read "0", and it runs on every call because it
            // sits left of the &&. So the wait ends only when the label has rolled through 0 and
            // then reads "1,203".
            Assert.True(EngineHost.RunUntil(() => (rolled |= amount.text == "0") && amount.text == "1,203", 10));
            // The number of polls so far, which the later poll counts are measured from.
            int polls = host.Server.Requests.Count(request => request.ApiUrl == "/api/jackpot/status");
            host.Server.SetReply("/api/jackpot/status", @"{""result"":""0"",""jackpotAmount"":40506}");
            // Game time runs twenty times faster, so the 50-second gap between polls passes within
            // the wait.
            Time.timeScale = 20f;
            List<string> shown = new List<string>();
            Assert.True(EngineHost.RunUntil(() =>
            {
                // Only changes are recorded, so each distinct text appears once per run of
                // identical frames.
                if (shown.LastOrDefault() != amount.text)
                {
                    shown.Add(amount.text);
                }
                return amount.text == "40,506";
            }, 10));
            // Each digit, lowest first, spins down from 9 and settles on its value.
            Assert.Equal(new[] { "1,203", "0", "9", "8" }, shown.Take(4));
            // Before these, the roll begins "1,203", "0", "9", "8": the label resets to 0 and the
            // lowest digit spins down. "96" is the tens digit at 9 above a settled 6, and "906" is
            // the hundreds at 9 above a settled 06.
            Assert.Contains("96", shown);
            Assert.Contains("906", shown);
            // The manager's score takes the new amount as well as the label.
            Assert.Equal(40506, JackpotManager.Instance.jackpotScore);

            // A failed poll leaves the amount; the next one shows the new amount.
            host.Server.SetReply("/api/jackpot/status", @"{""result"":""-1"",""jackpotAmount"":1}");
            // polls + 1 was the poll that brought 40506, so polls + 2 is the poll that got the
            // failing reply.
            Assert.True(EngineHost.RunUntil(() => host.Server.Requests.Count(request => request.ApiUrl == "/api/jackpot/status") == polls + 2, 10));
            // The always-false condition just lets frames run for a while; its result is ignored.
            EngineHost.RunUntil(() => false, 0.3f);
            // The failed reply's amount of 1 is not shown, and the label keeps the last good
            // amount.
            Assert.Equal("40,506", amount.text);
            host.Server.SetReply("/api/jackpot/status", @"{""result"":""0"",""jackpotAmount"":7}");
            Assert.True(EngineHost.RunUntil(() => amount.text == "7", 10));
            // Exactly one more poll, the third since the count was taken, brought the 7.
            Assert.Equal(polls + 3, host.Server.Requests.Count(request => request.ApiUrl == "/api/jackpot/status"));
        }
    }

    [Fact]
    public void MessageBoxLoadsInTwoStepsSortsByKindAndAcceptsOneOrAll()
    {
        // The game-message list gives a coupon, a gacha prize and a comeback reward. The plain
        // list gives four messages: two admin rewards, a friend's coins and a kind with no known
        // button. The accept-all reply sets coins (item 10003) to 999.
        using (GameHost host = Boot(
            ("/api/message/getGameMsgList", @"{""result"":""0"",
                ""userCouponList"":[{""couponId"":31,""itemId"":11001,""endDate"":""" + DateTime.Now.AddDays(3).AddHours(1).ToString("s") + @"""}],
                ""userGachaRewardMsg"":[{""gachaRewardHistoryId"":21,""itemYn"":true,""machineId"":1}],
                ""userSocialRewardMsg"":[{""rewardMsgId"":41,""rewardMsgType"":""COMEBACK"",""rewardItemInfo"":{""rewardItems"":[{""itemId"":10003,""amount"":30}]}}]}"),
            ("/api/message/getList", @"{""result"":""0"",""messageList"":[
                {""messageId"":13,""messageType"":""ADMIN_RUBY_SEND""},
                {""messageId"":14,""messageType"":""RETIRED_KIND""},
                {""messageId"":11,""messageType"":""ADMIN_FREE_COIN_SEND""},
                {""messageId"":12,""messageType"":""SOCIAL_ITEM_SEND"",""senderId"":7,""name"":""ANN""}]}"),
            ("/receiveItemAdminMessage", @"{""result"":""0"",""itemList"":[{""itemId"":10003,""amount"":50}]}"),
            ("/api/message/getReservedBatchItemMessage", @"{""result"":""0"",""itemList"":[{""itemId"":10003,""amount"":999},{""itemId"":10000,""amount"":12}]}")))
        {
            Handler().SendMessage("OnClickMessageBox", SendMessageOptions.RequireReceiver);
            GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Message);
            // The rows appear only after both list requests have been answered, so the test waits
            // for the first.
            Assert.True(EngineHost.RunUntil(() => Held<MessageListItem_Controller>(popup.transform).Count > 0, 5));
            Transform grid = Held<MessageListItem_Controller>(popup.transform)[0].transform.parent;
            // The last two list requests other than the unread count show the load order: the game
            // messages, then the plain messages.
            Assert.Equal(new[] { "/api/message/getGameMsgList", "/api/message/getList" }, host.Server.Requests.Select(request => request.ApiUrl).Where(url => url.StartsWith("/api/message/get") && url != "/api/message/getUnReadCount").TakeLast(2));

            // Coupon, the gacha prize put after it, the comeback reward, the friend's coins, the
            // two admin rewards, and last (out of view) the kind this client does not know.
            List<MessageListItem_Controller> rows = grid.Cast<Transform>().Where(row => row.gameObject.activeSelf)
                .OrderBy(row => row.localPosition.x - row.localPosition.y).Select(row => row.GetComponent<MessageListItem_Controller>()).ToList();
            // Both social rows share "Button (Accept)", so the list is made distinct before each
            // row is matched against it.
            string[] buttons = { "Button (AcceptCoupon)", "Button (GachaDigital)", "Button (Accept)", "Button (Accept)", "Button (AcceptAdmin)", "Button (AcceptAdmin)" };
            // Single throws when no button, or more than one, is active in a row, so each row must
            // show exactly one of these.
            Assert.Equal(buttons, rows.Select(row => buttons.Distinct().Single(button => row.transform.Find(button).gameObject.activeSelf)));
            // rows[3] is the friend's coins, and its sender name ANN comes from the message's name
            // field.
            Assert.Equal(new[] { "ANN" }, rows.Skip(3).Take(1).Select(row => row.transform.Find("Label (Id)").GetComponent<UISysFontLabel2>().Text));
            // Seven entries: three from the game-message list and four from the plain list,
            // including the unknown kind.
            Assert.Equal(7, Held<OCSpeedDraggablePanel>(popup.transform)[0].ItemCount);
            Assert.Equal(7, GlobalService.Instance.GameMessage.TotalMsgCount);

            // Accept one: the admin coins are credited and the row is done.
            int coins = GlobalService.Instance.Goods.GetCoinAmount();
            // rows[4] is the first admin row; the accept request shows it is message 11, the free
            // coins, so it sorts before the ruby message 13.
            rows[4].SendMessage("OnClickAccept", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => rows[4].transform.Find("Button (Done)").gameObject.activeSelf, 5));
            // The accept reply gives 50 of item 10003, and the coin balance rises by exactly that.
            Assert.Equal(coins + 50, GlobalService.Instance.Goods.GetCoinAmount());
            Newtonsoft.Json.Linq.JObject accept = LastRequest(host, "/receiveItemAdminMessage");
            Assert.Equal("11 ADMIN_FREE_COIN_SEND", accept["msgNo"] + " " + accept["msgType"]);
            // The confirm panel shows what came; OK hides it.
            GameObject confirm = GameUtility.FindRecursively(popup, "Panel (ConfirmPopup)");
            Assert.True(GameUtility.FindRecursively(confirm, "MoveSet").activeInHierarchy);
            Assert.Contains("50", GameUtility.FindRecursively<UISysFontLabel3>(confirm, "MoveSet/Label (Desc)").Text);
            confirm.SendMessage("OnClickOk", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => !GameUtility.FindRecursively(confirm, "MoveSet").activeSelf, 5));
            // Accepting one message drops the total from seven to six.
            Assert.Equal(6, GlobalService.Instance.GameMessage.TotalMsgCount);
            // The lobby's mail count label follows the same total.
            Assert.Equal("6", GameObject.Find("Label (MailCount)").GetComponent<UILabel>().text);

            // Accept all: two confirmations, the balances from the reply, then the box loads again.
            int loads = host.Server.Requests.Count(request => request.ApiUrl == "/api/message/getList");
            popup.SendMessage("OnClickAcceptAll", SendMessageOptions.RequireReceiver);
            // The first OK confirms accept-all; the system popup then comes back with the result.
            SystemPopup.Instance.SendMessage("OnOk", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => SystemPopup.Instance.gameObject.activeSelf, 5));
            // The balance equals the reply's 999, not the earlier amount plus 999: accept-all
            // takes the balance from the reply.
            Assert.Equal(999, GlobalService.Instance.Goods.GetCoinAmount());
            // On this second confirmation the close button is hidden, so OK is the only way on.
            Assert.False(SystemPopup.Instance.transform.Find("Button (Close)").gameObject.activeSelf);
            SystemPopup.Instance.SendMessage("OnOk", SendMessageOptions.RequireReceiver);
            // Accept-all ends with one more load of the message list.
            Assert.True(EngineHost.RunUntil(() => host.Server.Requests.Count(request => request.ApiUrl == "/api/message/getList") == loads + 1, 5));
        }
    }

    [Fact]
    public void StageGatesShowTheirBoardsAndDetailsAndTheCentredGateStartsItsStage()
    {
        using (GameHost host = Boot())
        {
            GameLobbyButtonMessageHandler handler = Handler();
            handler.SendMessage("OnClickSocial", SendMessageOptions.RequireReceiver);
            // Held only reads scripts that exist, and Single insists on exactly one selector in
            // the lobby.
            GameGateSelectController selector = Held<GameGateSelectController>(GameObject.Find("GameLobby").transform).Single();
            Assert.True(EngineHost.RunUntil(() => selector.gameObject.activeInHierarchy, 5));
            Transform grid = selector.transform.Find("U_GamePanel/Grid");
            // Ten gates in grid order, from a coming-soon special gate to a coming-soon normal
            // gate. DragGates counts boards along this order.
            Assert.Equal("00.Special ComingSoon,01.SallySpecial,02.BrownSpecial,03.Brown,04.Moon,05.Cony,06.James,07.Jessica,08.Leonard,09.Normal ComingSoon",
                string.Join(",", grid.Cast<Transform>().Select(gate => gate.name)));
            // Brown is open; the others are locked until their unlock item is held.
            Assert.Equal(new[] { false, true, true }, new[] { "03.Brown", "04.Moon", "08.Leonard" }.Select(name => grid.Find(name + "/Board/Sprite (Lock)").gameObject.activeSelf));

            // The normal-stage shortcut scrolls to the last normal stage played, Brown; its
            // details show its stamp card.
            GameObject shortcut = selector.transform.Find("Button (NormalStage)").gameObject;
            // The shortcut object is passed as the message argument.
            selector.SendMessage("OnClickGotoNormalStage", shortcut, SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => CenteredGate() != null && CenteredGate().name == "03.Brown", 5));
            NormalStageGateDetailInfoController details = Held<NormalStageGateDetailInfoController>(selector.transform).Single();
            // The details panel follows the centred gate, here Brown.
            Assert.Equal(SolreVel.GameID.Brown, details.selectGameId);
            Assert.True(details.transform.Find("StampList").gameObject.activeSelf);

            // The server refuses the first start: the lobby stays, and a second tap still plays.
            host.Server.SetReply("/api/ongame/start", @"{""result"":""-1""}");
            // Start requests are counted so the next wait can look for exactly one more.
            int starts = host.Server.Requests.Count(request => request.ApiUrl == "/api/ongame/start");
            CenteredGate().SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => host.Server.Requests.Count(request => request.ApiUrl == "/api/ongame/start") == starts + 1, 5));
            // Frames run for a while after the refused start so a scene change, if one happened,
            // would show.
            EngineHost.RunUntil(() => false, 0.5f);
            Assert.Equal("GameLobby", Application.loadedLevelName);
            // A successful start reply whose item, tutorial and contest lists are all empty.
            host.Server.SetReply("/api/ongame/start", @"{""result"":""0"",""onFieldItemList"":[],""haveItemList"":[],""tutorialHistory"":[],""contestInfoList"":[],""brownStageLetterList"":[]}");

            // A tap on the centred gate plays it: the start request, then the stage scene.
            CenteredGate().SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.True(host.RunUntilScene("GameNormalStage", 10));
            // The start request's gameId is Brown's number.
            Assert.Equal((int)SolreVel.GameID.Brown, (int)LastRequest(host, "/api/ongame/start")["gameId"]);
            // The game id chosen at the gate is kept as the current game.
            Assert.Equal(SolreVel.GameID.Brown, GlobalService.Instance.CurrentGameId);
        }
    }

    [Fact]
    public void AMachineWhoseRuleIsMetIsUnlockedThroughTheServerAfterAFailedPriceCheck()
    {
        // Level 5 meets Moon's rule; 50 chips do not meet Cony's 100.
        using (GameHost host = Boot(("/api/user/getUserRecord", @"{""result"":""0"",""level"":5,""prizeList"":[],""accumulateCoinCountList"":[],""stageItem"":[]}"),
            ("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":50},{""itemId"":10003,""amount"":80}],""questList"":[],""stampList"":[],""gameRecordList"":[],""storyInfo"":[],""inviteQuestList"":[]}")))
        {
            // The level-5 record and the 50 chips (item 10002) from sign-in decide what the two
            // unlock popups show.
            Handler().SendMessage("OnClickSocial", SendMessageOptions.RequireReceiver);
            GameGateSelectController selector = Held<GameGateSelectController>(GameObject.Find("GameLobby").transform).Single();
            Assert.True(EngineHost.RunUntil(() => selector.gameObject.activeInHierarchy, 5));
            selector.SendMessage("OnClickGotoNormalStage", selector.transform.Find("Button (NormalStage)").gameObject, SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => CenteredGate() != null && CenteredGate().name == "03.Brown", 5));

            // Cony: locked, and the chips its table row asks for are shown.
            DragGates(2);
            // Cony's rule is not met, so the unlock popup opens without its unlock button.
            CenteredGate().SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            MachineUnlockPopup popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.MachineUnlock).GetComponent<MachineUnlockPopup>();
            Assert.False(popup.transform.Find("Button (Unlock)").gameObject.activeSelf);
            // The price 100 is shown even though the player holds only 50 chips.
            Assert.Equal("100", popup.transform.Find("stageCony/NormalPrice/Label (Price)").GetComponent<UILabel>().text);
            popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.MachineUnlock) == null, 5));

            // Moon: its rule is met, so it can be opened; the server first finds too few chips.
            DragGates(-1);
            // One board back from Cony is Moon.
            Assert.Equal("04.Moon", CenteredGate().name);
            // Moon still shows its lock before it is opened, although its rule is met.
            Assert.True(GameObject.Find("U_GamePanel/Grid").transform.Find("04.Moon/Board/Sprite (Lock)").gameObject.activeSelf);
            CenteredGate().SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.MachineUnlock).GetComponent<MachineUnlockPopup>();
            // With the rule met, the unlock button is offered.
            Assert.True(popup.transform.Find("Button (Unlock)").gameObject.activeSelf);
            // The server's -30001 is the answer that the popup shows as "Not enough chips."
            host.Server.SetReply("/api/stage/open", @"{""result"":""-30001""}");
            popup.SendMessage("OnClickUnlock", SendMessageOptions.RequireReceiver);
            // The unlock is confirmed in a notice popup before the open request goes out.
            StageTests.NoticePopup().SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            // The && checks that a notice popup exists before NoticePopup is read, so the text is
            // read only once there is one.
            Assert.True(EngineHost.RunUntil(() => PopUpManager.GetNoticePopupAnchor().transform.childCount > 0
                && StageTests.NoticePopup().transform.Find("MoveSet/U_label_popup_text").GetComponentInChildren<UILabel>().text == "Not enough chips.", 5));
            // The open request names Moon's product id.
            Assert.Equal("MOON_STAGE_OPEN", (string)LastRequest(host, "/api/stage/open")["productId"]);
            // After the refusal the unlock popup stays open for another try.
            Assert.True(popup.gameObject.activeSelf);

            // The second reply succeeds and hands back the opened item with item key 77, plus the
            // new item list.
            host.Server.SetReply("/api/stage/open", @"{""result"":""0"",""openItem"":{""itemId"":10020,""amount"":1,""itemKey"":77},""itemList"":[{""itemId"":10020,""amount"":1},{""itemId"":10002,""amount"":50}]}");
            popup.SendMessage("OnClickUnlock", SendMessageOptions.RequireReceiver);
            StageTests.NoticePopup().SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => MachineManager.Instance.IsUnlockGameGate(SolreVel.GameID.Moon), 5));
            // The item key from openItem is kept for later use.
            Assert.Equal(77, UserDataManager.obstacleRewardItemKey);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.MachineUnlock) == null, 5));
            // Opening Moon leaves Cony locked.
            Assert.True(MachineManager.Instance.IsLockedGameGate(SolreVel.GameID.Cony));
        }
    }

    [Fact]
    public void ThemeChosenForAGateIsAppliedOnCloseAndReskinsTheGate()
    {
        using (GameHost host = Boot())
        {
            // Four themes for gameId 1 (Brown); the fourth starts two days from now, so it is not
            // yet listed.
            host.Server.SetReply("/api/theme/stage/list", @"{""result"":""0"",""themeList"":[
                {""gameId"":1,""themeId"":1,""startDate"":""2020-01-01T00:00:00""},
                {""gameId"":1,""themeId"":2,""startDate"":""2020-01-01T00:00:00""},
                {""gameId"":1,""themeId"":3,""startDate"":""2020-01-01T00:00:00""},
                {""gameId"":1,""themeId"":4,""startDate"":""" + DateTime.Now.AddDays(2).ToString("s") + @"""}]}");
            GameLobbyButtonMessageHandler handler = Handler();
            handler.SendMessage("OnClickSocial", SendMessageOptions.RequireReceiver);
            GameGateSelectController selector = Held<GameGateSelectController>(GameObject.Find("GameLobby").transform).Single();
            Assert.True(EngineHost.RunUntil(() => selector.gameObject.activeInHierarchy, 5));
            selector.SendMessage("OnClickGotoNormalStage", selector.transform.Find("Button (NormalStage)").gameObject, SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => CenteredGate() != null && CenteredGate().name == "03.Brown", 5));
            GameObject gate = CenteredGate();
            // The sticker is held before the theme change so it can be compared with the one found
            // afterwards.
            Transform sticker = gate.transform.Find("Sticker");

            handler.SendMessage("OnClickCostume", SendMessageOptions.RequireReceiver);
            ThemeSelectPopup popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.SelectTheme).GetComponent<ThemeSelectPopup>();
            // Theme items appear a few frames after the popup opens.
            Assert.True(EngineHost.RunUntil(() => Held<ThemeListItem>(popup.transform).Count > 0, 5));
            // The theme not started yet is not listed; theme 2 waits for Brown's second stamp card.
            Transform grid = Held<ThemeListItem>(popup.transform)[0].transform.parent;
            // Active items sorted by name: the three started themes plus ListItem99.
            Assert.Equal("ListItem01,ListItem02,ListItem03,ListItem99", string.Join(",", grid.Cast<Transform>().Where(item => item.gameObject.activeSelf).Select(item => item.name).OrderBy(name => name)));
            Assert.True(grid.Find("ListItem02/Locked").gameObject.activeSelf);
            // The theme in use, 1, starts checked.
            Assert.True(grid.Find("ListItem01").GetComponent<UICheckbox>().isChecked);

            grid.Find("ListItem03").gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            // Choosing theme 3 unchecks theme 1, so only one item is checked at a time.
            Assert.False(grid.Find("ListItem01").GetComponent<UICheckbox>().isChecked);
            // The preview sprite name is the game's name plus th and the theme number in two
            // digits.
            Assert.Equal("Brown_th03", popup.transform.Find("Sprite (Character)").GetComponent<UISprite>().spriteName);
            popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            // The choice is sent on close, not on selection, so the test waits for the popup to go
            // before reading the request.
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.SelectTheme) == null, 5));
            Newtonsoft.Json.Linq.JObject apply = LastRequest(host, "/api/theme/stage/apply");
            // The apply request carries gameId 1 and themeId 3.
            Assert.Equal("1 3", apply["gameId"] + " " + apply["themeId"]);
            Assert.Equal(3, ThemeManager.Instance.GetSelectedThemeId(SolreVel.GameID.Brown));
            // The gate's sticker was made again for the new theme.
            Assert.True(sticker == null);
            // The old sticker now compares equal to null, and the sticker found now is a different
            // object.
            Assert.NotSame(sticker, gate.transform.Find("Sticker"));
        }
    }

    [Fact]
    public void ProfileMessageAndFrameAreSavedAndShown()
    {
        // The friend list puts the player's own row first, where the message input sits.
        using (GameHost host = Boot(("/v2/getFriendList", Friends)))
        {
            // The message typed into the player's own row is saved and shown there.
            UserInfoDetail mine = RankingRows()[0];
            UIInput input = mine.transform.Find("SimplyChat/Input").GetComponent<UIInput>();
            // The input is marked selected before any text is sent to it.
            input.selected = true;
            // The trailing newline ends the input; the saved and shown message has no newline.
            input.SendMessage("OnInput", "Good luck all\n", SendMessageOptions.RequireReceiver);
            // The rows are read again on each check, since the list may be refreshed after saving.
            Assert.True(EngineHost.RunUntil(() => Text(RankingRows()[0], "SimplyChat/Labelsys") == "Good luck all", 5));
            Assert.Equal("Good luck all", (string)LastRequest(host, "/api/profile/setMessage")["message"]);

            // The player's record opens the frame cabinet: an owned frame is chosen, one not owned
            // shows when it can be got, and closing saves the choice.
            host.Server.SetReply("/api/frame/getFriendFrameList", @"{""result"":""0"",""useFrameItemId"":10101,""frameInfos"":[
                {""frameItemId"":10101,""haveYn"":true},{""frameItemId"":10102,""haveYn"":true,""newFrameFlag"":true},
                {""frameItemId"":10103,""haveYn"":false,""obtStartDate"":""2026-04-01T00:00:00"",""obtEndDate"":""2026-04-30T00:00:00""}]}");
            // Frame 10101 is in use, 10102 is owned and new, and 10103 is not owned but has an
            // obtain window.
            Transform record = GameObject.Find("Panel_Record_popup").transform;
            RankingRows()[0].SendMessage("OnClickUserRecord", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => record.Find("UserRecord").gameObject.activeSelf, 5));
            record.Find("UserRecord").SendMessage("OnClickFrameCabinet", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.FrameCabinet) != null, 5));
            FrameCabinetPopup cabinet = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.FrameCabinet).GetComponent<FrameCabinetPopup>();
            List<FrameCabinetListItem> shelves = Held<FrameCabinetListItem>(cabinet.transform);
            // The cabinet lays the three frames out on four shelves.
            Assert.Equal(4, shelves.Count);
            // The new flag on 10102 shows as a New sprite on Frame02 of the first shelf.
            Assert.True(shelves[0].transform.Find("Frame02/Sprite (New)").gameObject.activeSelf);
            // The frame not yet obtainable shows as Coming on Frame01 of the second shelf.
            Assert.True(shelves[1].transform.Find("Frame01/Sprite (Coming)").gameObject.activeSelf);

            shelves[0].SendMessage("OnClickSelect03", SendMessageOptions.RequireReceiver);
            // Choosing the frame not owned leaves the selection on 10101.
            Assert.Equal(10101, GlobalService.Instance.ThumbnailFrame.SelectedFrameId);
            // The locked note gives the obtain window from obtStartDate and obtEndDate as dates
            // only, without leading zeros.
            Assert.Equal("Anniversary frame (2026/4/1 - 2026/4/30)", cabinet.transform.Find("MoveSet/ExceptionPopup/Popup (Locked)/Label (Desc)").GetComponent<UISysFontLabel3>().Text);
            shelves[0].SendMessage("OnClickSelect02", SendMessageOptions.RequireReceiver);
            // An owned frame is taken as the selection at once.
            Assert.Equal(10102, GlobalService.Instance.ThumbnailFrame.SelectedFrameId);
            cabinet.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.FrameCabinet) == null, 5));
            // The save request carries the frame under "frameItemid", as spelled there.
            Assert.Equal(10102, (int)LastRequest(host, "/api/frame/setUserFrame")["frameItemid"]);
        }
    }

    [Fact]
    public void LobbyStartShowsItsPopupsOneAfterAnother()
    {
        // A new player of level 5 (Moon's rule met) with a notice (any file the server stand-in
        // serves stands for its picture), a weekly reward, a friend's wake-up reward and a
        // comeback reward waiting.
        using (GameHost host = Boot(
            ("/login", @"{""result"":""0"",""userCooltimeItemList"":[],""newInviteComeBackReward"":true,""dormancyStatus"":3}"),
            ("/api/user/getUserRecord", @"{""result"":""0"",""level"":5,""prizeList"":[],""accumulateCoinCountList"":[],""stageItem"":[]}"),
            ("/api/promotion/list", @"{""result"":""0"",""promotionList"":[
                {""promotionId"":501,""promotionType"":""ETC"",""deviceType"":""IPHONE"",""content"":{""EN"":{""title"":""Not here"",""content"":""-"",""useYn"":true}}},
                {""promotionId"":502,""promotionType"":""ETC"",""deviceType"":""ALL"",""exposureType"":""ONE_TIME"",""endDateString"":""2099-01-01 00:00:00"",
                    ""content"":{""EN"":{""title"":""Sale"",""content"":""Today only"",""useYn"":true,""imageUrl"":""{server}/assetbundle/PatchList.json""}}},
                {""promotionId"":503,""promotionType"":""ETC"",""deviceType"":""ALL"",""exposureType"":""ONE_TIME"",""endDateString"":""2099-01-01 00:00:00"",
                    ""content"":{""EN"":{""title"":""Gone"",""content"":""-"",""useYn"":true,""imageUrl"":""{server}/assetbundle/Gone.png""}}}]}")))
        {
            // The hook is registered only after Boot, so the promotion popup opened during boot is
            // not in the list, which starts at StageOpen.
            List<string> opened = new List<string>();
            LazyPopupManager.Instance.RegisterOpenEvent(opened.Add);
            // The nickname note, once per player, and the first of the chain, the notice for
            // this device.
            Assert.Equal("Set a nickname first.", StageTests.NoticePopup().transform.Find("MoveSet/U_label_popup_text").GetComponentInChildren<UILabel>().text);
            // The nickname note sets this flag on the fresh preferences from Boot.
            Assert.True(AppEnvironment.Instance.PlayerPref.FirstEnterFriendList);
            // Of the chain, only the promotion popup is open at first; 501 is for another device
            // type and 503 is dropped, leaving 502.
            Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.PromotionPopup));
            // The stage-open popup waits until the promotion popup closes.
            Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.StageOpen));
            // The notice whose picture the server does not have is dropped.
            Assert.DoesNotContain(GlobalService.Instance.Promotion.Items, promotion => promotion.promotionId == 503);

            // Each popup's close opens the next: the stage now open, the weekly reward, the
            // wake-up reward and the comeback reward.
            LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.PromotionPopup).SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.StageOpen), 5));
            // Closing the one-time promotion records 502 as shown.
            Assert.Contains(AppEnvironment.Instance.PromotionPref.List, view => view.promotionId == 502);
            LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.StageOpen).SendMessage("BtnLaterPressed", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.WeeklyRewardPopup), 5));
            // The weekly and wake-up popups are closed through the manager, not by a button on
            // them.
            LazyPopupManager.Instance.Close(SolreVel.PopupName.WeeklyRewardPopup);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Wakeup2ndRewardPopup), 5));
            LazyPopupManager.Instance.Close(SolreVel.PopupName.Wakeup2ndRewardPopup);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.ComebackRewardPopup), 5));
            // Each popup opens only after the one before closes, in this order.
            Assert.Equal(new[] { "StageOpen", "WeeklyRewardPopup", "Wakeup2ndRewardPopup", "ComebackRewardPopup" }, opened);
            // The stage-open popup records the Cony open as already shown.
            Assert.Contains(StageOpenPopup.CharacterOpenType.ConyOpen, AppEnvironment.Instance.AlreadyShowPopupFlag.CharacterOpenPopup);
        }
    }

    [Fact]
    public void LevelUpShowsTheTableRewardsAndTakesTheBalancesFromTheServer()
    {
        // Level 3 with its 30 exp; reaching level 4 gives 8 chips and, for a new player, a
        // Wall15 and a Basket.
        using (GameHost host = StageStart.Boot("/api/user/getUserRecord", @"{""result"":""0"",""level"":3,""exp"":30,""prizeList"":[],""accumulateCoinCountList"":[],""stageItem"":[]}",
            "/getItemList", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":58},{""itemId"":10003,""amount"":40},{""itemId"":10004,""amount"":1},{""itemId"":10018,""amount"":1}]}"))
        {
            // Level-ups happen inside a stage, so the Brown stage is loaded first.
            StageStart.Load(SolreVel.GameID.Brown);
            GPBaseLevelManager levels = GPBaseMain.Instance.gamePlay_LevelManager;
            int gains = 1;
            // AddExp returns true on the call that levels up. If that is the k-th call, gains ends
            // as k, since it starts at 1 and rises once for each false result.
            while (!levels.AddExp(SolreVel.CoinType.O_Coin_1))
            {
                gains++;
            }
            // Thirty coin pickups carry level 3 to level 4.
            Assert.Equal(30, gains);
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.LevelUp), 5));
            Assert.Equal(4, GlobalService.Instance.Player.Level);
            LevelUpPopup popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.LevelUp).GetComponent<LevelUpPopup>();
            // Level 4's row gives 8 chips and no rubies, shown with a plus sign.
            Assert.Equal(new[] { "4", "+8", "+0" }, new[] { "Label (Level)", "label_levelUpRewardChip", "label_levelUpRewardRuby" }.Select(name => GameUtility.FindRecursively<UILabel>(popup.transform, name).text));
            Transform newbie = popup.transform.Find("rewardType2");
            // The newbie reward sprites are set on a later frame, so the test waits for the second
            // one.
            Assert.True(EngineHost.RunUntil(() => newbie.Find("Sprite (levelup_reward2)").GetComponent<UISprite>().spriteName != "", 5));
            Assert.Equal(new[] { "levelup_n_Wall15", "levelup_n_Basket" }, new[] { "Sprite (levelup_reward1)", "Sprite (levelup_reward2)" }.Select(name => newbie.Find(name).GetComponent<UISprite>().spriteName));
            Assert.Equal("+1", newbie.Find("LabelReward2").GetComponent<UILabel>().text);

            // OK: the rewards fly to their places, then the balances come from the server's list.
            Time.timeScale = 4f;
            // Game time runs four times faster so the reward flight ends sooner.
            popup.SendMessage("OnClickOk", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.LevelUp), 10));
            // The balances come from the getItemList reply, not from adding the rewards: 58 chips
            // and one each of items 10004 and 10018.
            Assert.Equal(new[] { 58, 1, 1 }, new[] { 10002, 10004, 10018 }.Select(GlobalService.Instance.Goods.GetItemAmount));
            // The chip balance is item 10002's amount.
            Assert.Equal(58, GlobalService.Instance.Goods.GetChipAmount());

            // A second level-up right after the first saves again and shows its popup too.
            while (!levels.AddExp(SolreVel.CoinType.O_Coin_1))
            {
            }
            // The second level-up, which takes the loop just above, opens its own popup too.
            Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.LevelUp), 5));
            // The player's level has moved on to 5.
            Assert.Equal(5, GlobalService.Instance.Player.Level);
        }
    }
}

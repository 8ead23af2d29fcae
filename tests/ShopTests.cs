using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, shops and social (jobs E1-E13) through the host the start program uses. The popups' prefabs
// are not in the project: where a job needs the scripts a prefab carries, the test puts them on the
// blank prefab before the game opens it, as the art would.
public class ShopTests
{
    const string Machines = @"{""result"":""0"",""putdownCoinRemainCount"":5,""infoList"":[
        {""machineId"":1,""gachaType"":0,""color"":""red"",""runLimitedYn"":true,""runCount"":3,""curRunCount"":2,""freeTicketRunCount"":10,
         ""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00"",
         ""payInfoList"":[{""machineId"":1,""payItemId"":10002,""price"":100},{""machineId"":1,""payItemId"":20053,""price"":1}],
         ""rewardList"":[{""machineId"":1,""rewardId"":2,""totalAmount"":3,""currentAmount"":0},{""machineId"":1,""rewardId"":1,""totalAmount"":5,""currentAmount"":1}]},
        {""machineId"":2,""gachaType"":1,""color"":""yellow"",""runLimitedYn"":false,
         ""startDate"":""2000-01-01T00:00:00"",""endDate"":""2100-01-01T00:00:00"",
         ""payInfoList"":[{""machineId"":2,""payItemId"":20052,""price"":1},{""machineId"":2,""payItemId"":20053,""price"":1}],
         ""rewardList"":[{""machineId"":2,""rewardId"":1,""totalAmount"":2,""currentAmount"":2}]}]}";

    const string RewardParts = @"{""result"":""0"",""gachaMachineRewardPartStatus"":[{""machineId"":1,""gachaRewardPartStatus"":[
        {""rewardId"":1,""rewardPartList"":[10101]},{""rewardId"":2,""rewardPartList"":[]}]}]}";

    // Boots a fresh install to the lobby on a phone of the given language; replies are set once the
    // server is up.
    static GameHost BootToLobby(string culture, Action<GameServer.GameServer> replies, Action prefabs = null)
    {
        GameHost host = new GameHost();
        if (prefabs != null)
        {
            prefabs();
        }
        CultureInfo previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            // The game's own wipe, and the gacha switch as a new process has it: what an earlier test
            // left in the game's singletons goes.
            AppEnvironment.Instance.DeleteUserData();
            GotchaManager.isGachaOn = true;
            host.StartGame();
            Assert.True(host.RunUntilScene("GameLogo", 5f));
            replies(host.Server);
            host.SignIn("123");
            Assert.True(host.RunUntilScene("GameLobby", 30f));
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
        return host;
    }

    // The blank prefab a Resources path loads, kept inactive as a popup's prefab is.
    static GameObject Prefab(string path)
    {
        GameObject prefab = (GameObject)Resources.Load(path);
        prefab.SetActive(false);
        return prefab;
    }

    static int Sent(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Count(request => request.ApiUrl == apiUrl);
    }

    static GameObject Opened(SolreVel.PopupName popup)
    {
        return LazyPopupManager.Instance.IsOpened(popup) ? LazyPopupManager.Instance.GetOpenedPopup(popup) : null;
    }

    static void Click(GameObject button)
    {
        button.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
    }

    // The gacha screen's prefab: the screen, its exception alarms, the lever button and the machine
    // list items with their drag panel.
    static void GachaPrefab()
    {
        GameObject prefab = Prefab("Prefabs/Popup/Panel (Gotcha)");
        prefab.AddComponent<GotchaPopup>();
        prefab.AddComponent<GotchaExceptionPopup>();
        prefab.AddComponent<PopupTransition>().Transition = PopupTransition.TransitionType.UpDown;
        GameObject buttonInfo = GameUtility.FindRecursively(prefab, "Popup (Machine)/Button (Gotcha)");
        buttonInfo.AddComponent<GotchaButtonInfo>();
        GameUtility.FindRecursively<UIButtonMessageOptional>(buttonInfo.transform, "Button (Gotcha)").functionName = "OnClickPullTheLever";
        UIDraggablePanel machinePanel = GameUtility.FindRecursively(prefab, "Popup (Machine)").AddComponent<UIDraggablePanel>();
        foreach (string item in new[] { "ListItem (GotchaMachine)", "ListItem (ComeingSoon)" })
        {
            GameObject template = GameUtility.FindRecursively(prefab, "Popup (Machine)/" + item);
            template.AddComponent<UIDragPanelContents>().draggablePanel = machinePanel;
            template.AddComponent<DragPanelContentsAlpha>();
            template.AddComponent<GotchaMachine>();
        }
    }

    static GameHost BootToGacha(string runReply, int runsUsed = 2)
    {
        GameHost host = BootToLobby("ja-JP", server =>
        {
            server.SetReply("/api/gacha/machineList", Machines.Replace(@"""curRunCount"":2", @"""curRunCount"":" + runsUsed));
            server.SetReply("/api/gacha/getRewardPartList", RewardParts);
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":250}]}");
            server.SetReply("/api/item/getReservedItemKey", @"{""result"":""0"",""rewardYn"":true}");
            server.SetReply("/api/gacha/run", runReply);
        }, GachaPrefab);
        Assert.True(EngineHost.RunUntil(() => GotchaPopup.Instance != null && GotchaPopup.Instance.GetCurrentGotchaMachine().activeInHierarchy, 5f));
        return host;
    }

    static void PullLever()
    {
        Click(GameUtility.FindRecursively(Opened(SolreVel.PopupName.Gotcha), "Popup (Machine)/Button (Gotcha)/Button (Gotcha)"));
    }

    [Fact]
    public void GachaMachinesLoadAndThePromptShowsOnceADay()
    {
        using (GameHost host = BootToLobby("ja-JP", server =>
        {
            server.SetReply("/api/gacha/machineList", Machines);
            server.SetReply("/api/login/newInitialData", @"{""result"":""0"",""itemList"":[{""itemId"":10002,""amount"":250}]}");
        }))
        {
            EngineHost.RunFrame();
            Assert.Equal(new[] { 1, 2 }, GotchaManager.Instance.GotchaMachineInfoList.Select(machine => machine.machineId));
            Assert.Equal(new[] { (GachaRewardId)1, (GachaRewardId)2 }, GotchaManager.Instance.GotchaMachineInfoList[0].rewardList.Select(reward => reward.rewardId));
            // A machine not seen before opens the gacha screen; the sold-out one is left out.
            Assert.NotNull(Opened(SolreVel.PopupName.Gotcha));
            Assert.Equal(new[] { "1" }, AppEnvironment.Instance.GotchaPref.gotchaLog.Keys);

            GameLobby_Main lobby = GameLobby_Main.Instance;
            SceneManager.Instance.MoveToGameLobby();
            Assert.True(EngineHost.RunUntil(() => GameLobby_Main.Instance != lobby && Application.loadedLevelName == "GameLobby", 5f));
            EngineHost.RunFrame();
            Assert.Null(Opened(SolreVel.PopupName.Gotcha));
            Assert.Null(Opened(SolreVel.PopupName.GotchaHookingPopup));

            // Last seen before today's 06:00: the reminder shows, once.
            AppEnvironment.Instance.GotchaPref.gotchaLog["1"].preLoginTime = DateTime.Now.AddDays(-1);
            lobby = GameLobby_Main.Instance;
            SceneManager.Instance.MoveToGameLobby();
            Assert.True(EngineHost.RunUntil(() => GameLobby_Main.Instance != lobby && Application.loadedLevelName == "GameLobby", 5f));
            EngineHost.RunFrame();
            Assert.NotNull(Opened(SolreVel.PopupName.GotchaHookingPopup));
            Assert.False(AppEnvironment.Instance.GotchaPref.gotchaLog["1"].IsFirstLoginAfterGotchaDayTime());
        }
    }

    [Fact]
    public void GachaRunShowsThePrize()
    {
        using (GameHost host = BootToGacha(@"{""result"":""0"",""bNewPart"":true,""rewardPartInfo"":{""machineId"":1,""rewardId"":2,""rewardPartId"":10202},
            ""itemList"":[{""itemId"":10002,""amount"":150}],""rewardPartStatusList"":[{""rewardId"":1,""rewardPartList"":[10101]},{""rewardId"":2,""rewardPartList"":[10202]}]}"))
        {
            // The free play is used up, so the chip machine offers a normal run at its price.
            GameObject normal = GameUtility.FindRecursively(Opened(SolreVel.PopupName.Gotcha), "Popup (Machine)/Button (Gotcha)/CHIP_GACHA/Normal");
            Assert.True(normal.activeSelf);
            Assert.Equal("100", GameUtility.FindRecursively<UILabel>(normal, "Label (price)").text);

            PullLever();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaCapsuleCollect) != null
                && GameUtility.FindRecursively<UILabel>(Opened(SolreVel.PopupName.GotchaCapsuleCollect), "Label (Order)").text == "2", 5f));
            GameObject capsule = Opened(SolreVel.PopupName.GotchaCapsuleCollect);
            Assert.Contains("Cony mug(Pink)", GameUtility.FindRecursively<UISysFontLabel3>(capsule, "Label (Description)").Text);
            Assert.Equal(1, host.Server.Requests.Single(request => request.ApiUrl == "/api/gacha/run").Json["machineId"]);
            Assert.Equal(150, GlobalService.Instance.Goods.GetChipAmount());
            Assert.Equal(3, GotchaManager.Instance.GetSelectedGotchaMachine().curRunCount);
            Assert.Equal(new[] { 10202 }, GotchaManager.Instance.GachaRewardpartsDictionary[1][1].rewardPartList);
        }
    }

    // The daily limit is kept before anything is sent; a sold-out answer marks every prize won.
    [Theory]
    [InlineData(3, "0", 0)]
    [InlineData(2, "-40002", 1)]
    public void GachaRunRefusedShowsTheAlarm(int runsUsed, string runResult, int runsSent)
    {
        using (GameHost host = BootToGacha(@"{""result"":""" + runResult + @"""}", runsUsed))
        {
            PullLever();
            Assert.True(EngineHost.RunUntil(() => Opened(SolreVel.PopupName.GotchaExceptionPopup) != null, 5f));
            Assert.Equal(runsSent, Sent(host, "/api/gacha/run"));
            Assert.Null(Opened(SolreVel.PopupName.GotchaCapsuleCollect));
            Assert.Equal(runsSent == 0 ? 7 : 0, GotchaManager.Instance.GetSelectedGotchaMachine().CheckRemainReward());
        }
    }
}

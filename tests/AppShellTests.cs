using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The app shell (jobs A7-A15) through the host the start program uses.
public class AppShellTests
{
    const string MemberId = "123";
    const long PlayerNo = 4105000000058123;

    static GameHost BootToLobby()
    {
        GameHost host = new GameHost();
        Assert.True(host.BootToLobby(MemberId, 15f));
        EngineHost.RunFrame();
        return host;
    }

    static List<JObject> Sent(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Where(request => request.ApiUrl == apiUrl).Select(request => request.Json).ToList();
    }

    // What a prefab holds that the scene table cannot give: its script, on the prefab or on one of its children.
    static T PrefabHolds<T>(string resourcePath, string child = null) where T : Component
    {
        GameObject prefab = (GameObject)Resources.Load(resourcePath);
        return (child == null ? prefab : prefab.transform.FindChild(child).gameObject).AddComponent<T>();
    }

    static PlayerPreference SavedPreference()
    {
        PlayerPreference saved = new PlayerPreference();
        Assert.True(GameUtility.LoadFile(ref saved, "PlayerPref", true));
        return saved;
    }

    // A7: a guest (a phone with no LINE account) is answered from local data for others; the own record still goes out.
    [Fact]
    public void GuestGetsTheRankingFriendRecordsAndInviteListWithoutSending()
    {
        using (GameHost host = new GameHost())
        {
            host.StartGame();
            host.Server.SetReply("/v2/getFriendList", "{\"result\": \"0\", \"friendList\": [{\"memberNo\": 3, \"name\": \"CONY\", \"level\": 4, \"maxCombo\": 5}, {\"memberNo\": 8, \"name\": \"EDWARD\", \"level\": 9}]}");
            Assert.True(host.RunUntilScene("GameLogo", 5f));
            host.SignIn(MemberId);
            Assert.True(host.RunUntilScene("GameLobby", 15f));
            AppEnvironment.Instance.HSPGuestMode = true;
            try
            {
                int sent = host.Server.Requests.Count;
                ResGetFriendsRanking ranking = null;
                ResGetUserRecord cony = null;
                ResGetUserRecord edward = null;
                ResGetFriendList4Inviting inviting = null;
                DORTERIOGetFriendsRanking.Request(false, res => ranking = res);
                DORTERIOGetUserRecord.Request(3, res => cony = res);
                DORTERIOGetUserRecord.Request(8, res => edward = res);
                DORTERIOGetFriendList4Inviting.Request(res => inviting = res);

                Assert.Equal(new long[] { PlayerNo, 3, 2, 8 }, ranking.friendList.Select(friend => friend.memberNo));
                Assert.Equal(new[] { "CONY", "MOON", "EDWARD" }, ranking.friendList.Skip(1).Select(friend => friend.name));
                Assert.True(ranking.dozerResult.IsSuccess());
                Assert.Equal("CONY", cony.name);
                Assert.Equal(4, cony.level);
                Assert.Equal(new[] { 301, 302, 303, 304, 305 }, cony.prizeList.Select(stamp => stamp.prizeId));
                Assert.Equal(36, edward.prizeList.Count);
                Assert.Equal(4, edward.stageItem.Count);
                Assert.Empty(inviting.friendList);
                Assert.True(inviting.dozerResult.IsSuccess());
                Assert.Equal(sent, host.Server.Requests.Count);

                // The player's own record is not one of the local ones: it is asked of the server.
                ResGetUserRecord own = null;
                DORTERIOGetUserRecord.Request(PlayerNo, res => own = res);
                Assert.Null(own);
                Assert.True(EngineHost.RunUntil(() => own != null, 5f));
                Assert.Equal(PlayerNo, (long)Sent(host, "/api/user/getUserRecord").Last()["requestMemberNo"]);
            }
            finally
            {
                AppEnvironment.Instance.HSPGuestMode = false;
            }
        }
    }

    // The master data as the title screen gets it: the settings and bundles downloaded, then the database reloaded.
    static void LoadMasterData(GameHost host)
    {
        host.StartGame();
        AssetBundlePatchManager.DownloadResult? result = null;
        AssetBundlePatchManager.Instance.StartDownload(downloaded => result = downloaded, null);
        Assert.True(EngineHost.RunUntil(() => result != null, 10f));
        Assert.Equal(AssetBundlePatchManager.DownloadResult.Success, result);
        DataMap.GetInstance().Reload();
    }

    // A8
    [Fact]
    public void MasterDataGivesTheShippedValuesAndBlanksForMisses()
    {
        using (GameHost host = new GameHost())
        {
            LoadMasterData(host);
            DataMap data = DataMap.GetInstance();
            Assert.Equal(30, data.GetIntData("GameInfo", "Value", (int)DataMap.GAME_INFO_TYPE.FREE_MAX_COUNT));
            Assert.Equal(300, data.GetIntData("GameInfo", "Value", (int)DataMap.GAME_INFO_TYPE.FRER_CHARGE_TIME));
            Assert.Equal("Coin", data.GetStrData("Localization", "Eng", 19));
            Assert.Equal("コイン", data.GetStrData("Localization", "Jp", 19));
            Assert.Equal(new[] { 1, 3, 4, 5 }, data.GetIDListByCondition("StateUnlock", "Level", 0));
            Assert.Equal(new[] { 2 }, data.GetIDListByCondition("UnlockMessage", "Text_Eng", "Open {0} with a chain combo of {1}."));
            Assert.Equal(5, data.GetTipTextFiledCount());

            // No row 13 in GameInfo, no such text, no such value, no such table.
            Assert.Equal(0, data.GetIntData("GameInfo", "Value", 13));
            Assert.Equal("", data.GetStrData("Localization", "Eng", 99999));
            Assert.Empty(data.GetIDListByCondition("StateUnlock", "Level", 99));
            Assert.Empty(data.GetDataRow("NoSuchTable", 1));
            Assert.Empty(data.GetIntDataList("NoSuchTable", "Value"));
        }
    }

    // The comparisons of GetIDListByCondition, over StateUnlock's levels 0, 5, 0, 0, 0, 15.
    [Theory]
    [InlineData(DataMap.Condition.Same, 5, new[] { 2 })]
    [InlineData(DataMap.Condition.Large, 5, new[] { 6 })]
    [InlineData(DataMap.Condition.SameLarge, 5, new[] { 2, 6 })]
    [InlineData(DataMap.Condition.Small, 5, new[] { 1, 3, 4, 5 })]
    [InlineData(DataMap.Condition.SameSmall, 5, new[] { 1, 2, 3, 4, 5 })]
    public void ConditionsPickTheRowsTheyName(DataMap.Condition condition, int level, int[] rows)
    {
        using (GameHost host = new GameHost())
        {
            LoadMasterData(host);
            Assert.Equal(rows, DataMap.GetInstance().GetIDListByCondition("StateUnlock", "Level", level, condition).OrderBy(row => row));
        }
    }

    // A9
    [Fact]
    public void PreferencesAreReadBackTheWipeClearsThemAndADisconnectGoesToTheTitle()
    {
        using (GameHost host = BootToLobby())
        {
            AppEnvironment environment = AppEnvironment.Instance;
            OCLocalization.Language deviceLanguage = environment.PlayerPref.Language;
            environment.PlayerPref.BGMVolum = 0.25f;
            environment.PlayerPref.Language = OCLocalization.Language.Jp;
            environment.SavePlayerPerference();
            environment.PlayerPref.BGMVolum = 0.75f;
            environment.Initialize();
            Assert.Equal(0.25f, environment.PlayerPref.BGMVolum);
            Assert.Equal(OCLocalization.Language.Jp, environment.PlayerPref.Language);

            string[] files = { "gamestate_Brown", "gamestate_BrownSpecial", "reserveItem", "tutorialdata", "PromotionPref" };
            foreach (string file in files)
            {
                GameUtility.SaveFile(new PlayerPreference(), file, false);
            }
            GlobalService.Instance.Goods.SetCoinAmount(40);
            environment.DeleteUserData();
            Assert.All(files, file => Assert.False(GameUtility.IsFileExists(file)));
            Assert.Equal(1f, environment.PlayerPref.BGMVolum);
            Assert.Equal(deviceLanguage, SavedPreference().Language);
            Assert.Equal(0, GlobalService.Instance.Goods.GetCoinAmount());

            Transform notices = PopUpManager.GetNoticePopupAnchor().transform;
            int shown = notices.childCount;
            environment.Disconnected();
            Assert.False(environment.Connected);
            Assert.Equal("", UserDataManager.sessionToken);
            Assert.Equal(shown + 1, notices.childCount);
            Transform popup = notices.GetChild(shown);
            Assert.Equal(EmbeddedMessage.Instance.GetNetworkErrorMessage(ServerStatus.Domain.NetworkError),
                GameUtility.FindRecursively<UISysFontLabel3>(popup, "Label (Desc)").Text);
            // Already disconnected: no second popup.
            environment.Disconnected();
            Assert.Equal(shown + 1, notices.childCount);

            popup.gameObject.SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            Assert.True(host.RunUntilScene("GameLogo", 5f));
        }
    }
}

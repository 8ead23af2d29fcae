using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    // The member number the title screen makes of the short id "123".
    const long Player = 4105000000058123;

    const string Friends = @"{""result"":""0"",""friendList"":[
        {""name"":""ANN"",""memberNo"":7,""level"":3,""dailyMissionCoin"":500,""msg"":""hi"",""dormancyType"":1,""userStatus"":{""userStatus"":20},""sendHelper"":true},
        {""name"":""BOB"",""memberNo"":8,""level"":9,""dailyMissionCoin"":500,""dormancyType"":1,""userStatus"":{""userStatus"":22,""reinterWaitingTime"":""""}},
        {""name"":""ME"",""memberNo"":4105000000058123,""dailyMissionCoin"":300,""msg"":""mine""},
        {""name"":""CID"",""memberNo"":9,""level"":1,""dailyMissionCoin"":900,""dormancyType"":1,""userStatus"":{""userStatus"":20}}]}";

    // Boots to the lobby; replies are set on the server stand-in before the player signs in.
    static GameHost Boot(params (string apiUrl, string json)[] replies)
    {
        UserDataManager.noticePopupViewOnce = false;
        GameLobbyButton.sceneSocialMode = false;
        GameHost host = new GameHost();
        host.StartGame();
        Assert.True(host.RunUntilScene("GameLogo", 60));
        foreach ((string apiUrl, string json) in replies)
        {
            host.Server.SetReply(apiUrl, json);
        }
        host.SignIn("123");
        Assert.True(host.RunUntilScene("GameLobby", 60));
        EngineHost.RunFrame();
        return host;
    }

    // A lobby script on its scene object (the scene's art stands as blank placeholders).
    static T InLobby<T>(string path) where T : Component
    {
        string[] parts = path.Split('/', 2);
        return GameObject.Find(parts[0]).transform.Find(parts[1]).gameObject.GetComponent<T>();
    }

    static Newtonsoft.Json.Linq.JObject LastRequest(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Last(request => request.ApiUrl == apiUrl).Json;
    }

    static List<UserInfoDetail> RankingRows()
    {
        Transform grid = GameObject.Find("m_GRankingPanel").transform.Find("grid");
        List<UserInfoDetail> rows = new List<UserInfoDetail>();
        foreach (Transform row in grid)
        {
            if (row.gameObject.activeSelf)
            {
                rows.Add(row.GetComponent<UserInfoDetail>());
            }
        }
        return rows.OrderByDescending(row => row.transform.localPosition.y).ToList();
    }

    static string Text(Component row, string path)
    {
        return row.transform.Find(path).GetComponent<UISysFontLabel3>().Text;
    }

    static GameObject NoticePopup()
    {
        return GameObject.Find("TopmostUI").transform.Find("Anchor (Notice)/PopUp").gameObject;
    }

    [Fact]
    public void FriendRankingPutsThePlayerFirstAndSortsFriendsByCoinsThenStatus()
    {
        // Tuesday 03:20, before the 06:00 reset: the week ends next Monday at 06:00.
        using (GameHost host = Boot(("/v2/getFriendList", Friends), ("/login", @"{""result"":""0"",""userCooltimeItemList"":[],""serverTime"":""2026-12-15T03:20:00""}")))
        {
            List<UserInfoDetail> rows = RankingRows();
            Assert.Equal(new[] { "ME", "CID", "BOB", "ANN" }, rows.Take(4).Select(row => Text(row, "UserId/Label (Id)")));
            // The player's row carries the weekly coins and its own message; the resting friend
            // sorts above the active one with the same coins.
            Assert.Equal("300", rows[0].transform.Find("Point/Label (Point)").GetComponent<UILabel>().text);
            Assert.Equal("mine", Text(rows[0], "SimplyChat/Labelsys"));
            Assert.True(rows[2].transform.Find("Button (WakeUp)").gameObject.activeSelf);
            Assert.Equal(new[] { 1, 2, 3, 4 }, UserDataManager.MyFriendList.OrderBy(friend => friend.rank).Select(friend => friend.rank));

            GameLobbyRankingMain header = InLobby<GameLobbyRankingMain>("Scripts/RankingScripts/GameLobbyRankingMain");
            Assert.True(EngineHost.RunUntil(() => header.weeklyRankingLabel.Text != "", 5));
            Assert.Equal("6D,2H,39M. LEFT", header.weeklyRankingLabel.Text);
        }
    }
}

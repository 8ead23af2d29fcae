/*
 * Drives the game's start-up from the splash through title sign-in, settings and bundle download,
 * login and the initial data load into the lobby. A GameHost runs the frame loop, and a local
 * server records every request and can be given a canned reply for each API path. Each test builds
 * its own host and disposes it. The helpers read what the game shows: the newest notice popup, its
 * OK press, and the embedded error text for a server status domain. Tests check both the screen
 * and the recorded request sequence, so a change to the order or number of requests fails here.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The start through the host the start program uses.
public class BootTests
{
    /// <summary>
    /// The four languages whose settings the download test clears and then checks one by one.
    /// </summary>
    static readonly OCLocalization.Language[] languages = { OCLocalization.Language.Eng, OCLocalization.Language.Jp, OCLocalization.Language.Ta, OCLocalization.Language.Th };

    /// <summary>
    /// Starts a fresh host and waits up to five seconds of game time for the GameLogo scene, where
    /// sign-in happens; the caller owns the returned host and must dispose it.
    /// </summary>
    static GameHost BootToTitle()
    {
        GameHost host = new GameHost();
        host.StartGame();
        Assert.True(host.RunUntilScene("GameLogo", 5f));
        return host;
    }

    /// <summary>
    /// Counts recorded requests to one exact API path, so a retry or a duplicate send shows up as a
    /// higher number.
    /// </summary>
    static int Sent(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Count(request => request.ApiUrl == apiUrl);
    }

    // The message of the newest popup under the notice anchor, where the popup manager puts them.
    static string PopupText()
    {
        Transform anchor = PopUpManager.GetNoticePopupAnchor().transform;
        // With no popup open there is no child, and returning null lets a RunUntil condition keep
        // polling instead of throwing.
        if (anchor.childCount == 0)
        {
            return null;
        }
        // The last child is taken as the newest popup, and its label is found by name anywhere
        // below it.
        return GameUtility.FindRecursively<UISysFontLabel3>(anchor.GetChild(anchor.childCount - 1), "Label (Desc)").Text;
    }

    static void PressPopupOk()
    {
        Transform anchor = PopUpManager.GetNoticePopupAnchor().transform;
        // RequireReceiver makes the test fail if the top popup has no PopUpOK handler, instead of
        // the press doing nothing.
        anchor.GetChild(anchor.childCount - 1).gameObject.SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
    }

    static string ErrorMessage(ServerStatus.Domain domain)
    {
        // Expected popup texts come from the same embedded table the game uses, so the tests don't
        // hard-code any wording.
        return EmbeddedMessage.Instance.GetNetworkErrorMessage(domain);
    }

    [Fact]
    public void SplashLoadsThePreferencesChoosesTheLanguageAndOpensTheTitle()
    {
        // The UI culture is process-wide, so it is saved here and restored in finally.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        using (GameHost host = new GameHost())
        {
            // Saved preferences with no language chosen yet: the device's language is taken and saved.
            GameUtility.SaveFile(new PlayerPreference { BGMVolum = 0.25f, HighSpecOn = false }, "PlayerPref", true);
            CultureInfo.CurrentUICulture = new CultureInfo("th-TH");
            try
            {
                // The language is chosen during StartGame, since the culture is restored before
                // any assert, so it only has to be Thai until this call returns.
                host.StartGame();
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
            // Both the saved file and the preferences in memory must hold Th, while the other
            // saved values survive, so choosing the language must not reset them.
            PlayerPreference saved = new PlayerPreference();
            Assert.True(GameUtility.LoadFile(ref saved, "PlayerPref", true));
            Assert.Equal(OCLocalization.Language.Th, saved.Language);
            Assert.Equal(OCLocalization.Language.Th, AppEnvironment.Instance.PlayerPref.Language);
            Assert.Equal(0.25f, AppEnvironment.Instance.PlayerPref.BGMVolum);
            Assert.False(AppEnvironment.Instance.PlayerPref.HighSpecOn);

            Assert.True(host.RunUntilScene("GameLogo", 5f));
            // The title is held back until at least 1.5 seconds of game time have passed.
            Assert.True(Time.time >= 1.5f);
            // The subtitle sprite name carries the language suffix, which shows the chosen
            // language reached the title screen.
            Assert.Equal("SubTitle_Th", GameObject.Find("Sprite (SubTitle)").GetComponent<UISprite>().spriteName);
        }
    }

    [Fact]
    public void TitleSignInChecksTheNetworkAndTheMemberIdBeforeTheDownload()
    {
        using (GameHost host = BootToTitle())
        {
            // The button is fetched before signing in, because sign-in hides it and
            // GameObject.Find does not return inactive objects.
            GameObject start = GameObject.Find("Button (Start)");
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            try
            {
                host.SignIn("12345");
            }
            finally
            {
                EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            Assert.False(start.activeSelf);
            Assert.Equal(ErrorMessage(ServerStatus.Domain.NetworkError), PopupText());
            // Pressing OK on the network popup brings the button back, so the player can try
            // again.
            PressPopupOk();
            Assert.True(start.activeSelf);

            // An id with a letter in it is refused: the button stays shown and no member number is
            // set.
            host.SignIn("12a45");
            Assert.True(start.activeSelf);
            Assert.Equal(0, GlobalService.Instance.Player.MemberNo);

            // A valid five-digit id is expanded, so 12345 becomes 4105000000012345, and exactly
            // one /login follows.
            host.SignIn("12345");
            Assert.False(start.activeSelf);
            Assert.Equal(4105000000012345, GlobalService.Instance.Player.MemberNo);
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/login") == 1, 10f));
        }
    }

    [Theory]
    [InlineData("123", 4105000000058123)]
    [InlineData("123456", 4105000000123456)]
    [InlineData("1234", 1234)]
    public void OnlyThreeFiveAndSixDigitIdsAreExpanded(string typed, long memberNo)
    {
        using (GameHost host = BootToTitle())
        {
            host.SignIn(typed);
            Assert.Equal(memberNo, GlobalService.Instance.Player.MemberNo);
        }
    }

    [Fact]
    public void DownloadReadsEverySettingAndTheBundlesThenAnswersAlready()
    {
        using (GameHost host = BootToTitle())
        {
            // Each language's settings entry is set to null, so the download has to supply all
            // four; they are checked below through a Timeout of 10.
            foreach (OCLocalization.Language language in languages)
            {
                AppEnvironment.Instance.AddEtc(language, null);
            }
            host.SignIn("123");
            GameObject bar = GameObject.Find("Progress Bar");
            UILabel percentage = GameUtility.FindRecursively<UILabel>(bar, "Label (Percentage)");
            UISysFontLabel3 description = GameUtility.FindRecursively<UISysFontLabel3>(bar, "Label (Desc)");
            string downloading = EmbeddedMessage.Instance.GetMessage(EmbeddedMessage.MessageType.Image);
            List<int> shown = new List<int>();
            // While the description shows the image download message, each frame's percentage is
            // sampled; polling ends at the first /login.
            Assert.True(EngineHost.RunUntil(() =>
            {
                if (description.Text == downloading)
                {
                    shown.Add(int.Parse(percentage.text.TrimEnd('%')));
                }
                return Sent(host, "/login") == 1;
            }, 10f));

            // Sorting the samples must leave them unchanged, so the bar never went backward, and
            // the last sample before login must lie between 90 and 100.
            Assert.Equal(shown.OrderBy(value => value), shown);
            Assert.InRange(shown.Last(), 90, 100);
            // EtcInfo follows the current language, so the language is switched to read each
            // language's settings and is then restored.
            OCLocalization.Language chosen = AppEnvironment.Instance.PlayerPref.Language;
            foreach (OCLocalization.Language language in languages)
            {
                AppEnvironment.Instance.PlayerPref.Language = language;
                Assert.Equal(10, AppEnvironment.Instance.EtcInfo.Timeout);
            }
            AppEnvironment.Instance.PlayerPref.Language = chosen;
            // The audio controller of bundle Sounds is kept with DontDestroy_Set; the master database came in bundle DB.
            Assert.Contains(DontDestroy_Set.Instance.transform.Cast<Transform>(), child => child.name.StartsWith("LDAudioController"));
            Assert.Equal(100, DataMap.GetInstance().GetIntData("GameInfo", "Value", (int)DataMap.DefTable.InviteRegIncentive_Coin));

            // Fail is only the starting value, and the answer must arrive before StartDownload
            // returns because no frames run in between; with all bundles present, it answers
            // Already.
            AssetBundlePatchManager.DownloadResult again = AssetBundlePatchManager.DownloadResult.Fail;
            AssetBundlePatchManager.Instance.StartDownload(result => again = result, null);
            Assert.Equal(AssetBundlePatchManager.DownloadResult.Already, again);
        }
    }

    [Fact]
    public void MissingSettingsStopTheStartBeforeLogin()
    {
        using (GameHost host = BootToTitle())
        {
            // With the bundle path pointed at a folder the server lacks, the settings read fails,
            // and the start must show the network error without sending any API request.
            AssetBundlePatchManager.BundlePath = host.ServerUrl + "/assetbundle/Missing/";
            host.SignIn("123");
            Assert.True(EngineHost.RunUntil(() => PopupText() == ErrorMessage(ServerStatus.Domain.NetworkError), 10f));
            Assert.Empty(host.Server.Requests);
        }
    }

    [Fact]
    public void LoginAndTheInitialDataLoadFillTheUserData()
    {
        using (GameHost host = BootToTitle())
        {
            // The canned record reply with level 7 and name Tester shows whether its fields are
            // copied into the player.
            host.Server.SetReply("/api/user/getUserRecord", "{\"result\": \"0\", \"level\": 7, \"name\": \"Tester\", \"prizeList\": [], \"accumulateCoinCountList\": [], \"stageItem\": []}");
            host.SignIn("123");
            UILabel percentage = GameUtility.FindRecursively<UILabel>(GameObject.Find("Progress Bar"), "Label (Percentage)");
            Assert.True(host.RunUntilScene("GameLobby", 15f));

            List<string> sent = host.Server.Requests.Select(request => request.ApiUrl).ToList();
            // Login comes first and is sent only once, the connect-time update comes after at
            // least twenty earlier requests, and each listed call appears at least once in any
            // order.
            Assert.Equal("/login", sent[0]);
            Assert.Equal(1, sent.Count(apiUrl => apiUrl == "/login"));
            Assert.True(sent.IndexOf("/api/connecttime/update") >= 20);
            Assert.Subset(new HashSet<string>(sent), new HashSet<string> { "/sync", "/api/gameinfo/list", "/api/user/getUserRecord", "/api/login/newInitialData", "/v2/getFriendList", "/api/mission/dailyMission", "/api/event/list" });
            Assert.Equal(7, GlobalService.Instance.Player.Level);
            Assert.Equal("Tester", GlobalService.Instance.Player.userName);
            Assert.Equal(6, UserDataManager.gameInfoList.Count);
            // The bar reads 100% by the time the lobby opens.
            Assert.Equal("100%", percentage.text);
        }
    }

    [Theory]
    [InlineData("-10002", 1, ServerStatus.Domain.BlockUserError)]
    [InlineData("-10003", 1, ServerStatus.Domain.HSPError)]
    [InlineData("-30001", 4, ServerStatus.Domain.NetworkError)]
    public void LoginErrorsStopTheStartWithTheirMessage(string result, int logins, ServerStatus.Domain shown)
    {
        using (GameHost host = BootToTitle())
        {
            // With -30001 the test expects four /login requests before the NetworkError popup, so
            // that result is retried, while the block and HSP results stop after the first; in
            // every case only /login requests are recorded.
            host.Server.SetReply("/login", "{\"result\": \"" + result + "\"}");
            host.SignIn("123");
            Assert.True(EngineHost.RunUntil(() => PopupText() == ErrorMessage(shown), 10f));
            Assert.Equal(logins, host.Server.Requests.Count);
            Assert.Equal(logins, Sent(host, "/login"));
        }
    }

    [Fact]
    public void BootReachesTheLobbyWithTheHeartbeatStarted()
    {
        using (GameHost host = new GameHost())
        {
            Assert.True(host.BootToLobby("123", 15f));
            Assert.True(GameLobby_Main.Instance != null);
            // Booting to the lobby leaves the Social mode, one unread-count request and one
            // connect-time update, and the online info manager active.
            Assert.Equal(AppEnvironment.GameMode.Social, AppEnvironment.Instance.CurrentMode);
            // The lobby's set-up ran through to its message count request.
            Assert.Equal(1, Sent(host, "/api/message/getUnReadCount"));
            Assert.Equal(1, Sent(host, "/api/connecttime/update"));
            Assert.True(OnlineInfoManager.Instance != null && OnlineInfoManager.Instance.gameObject.activeInHierarchy);
        }
    }

    [Fact]
    public void CommandsGoEncryptedWithTheSessionAndRepliesBecomeResults()
    {
        using (GameHost host = new GameHost())
        {
            Assert.True(host.BootToLobby("123", 15f));
            // The server reads every body with NetManager's packet key.
            Assert.NotEmpty(NetManager.Instance.GetPacketKey());
            string token = UserDataManager.sessionToken;
            // The first request, the login, carries the literal token linedozer; each later
            // request carries the token kept in UserDataManager, and all of them carry the
            // expanded member number of id 123.
            Assert.Equal("linedozer", (string)host.Server.Requests[0].Json["sessionToken"]);
            Assert.All(host.Server.Requests.Skip(1), request => Assert.Equal(token, (string)request.Json["sessionToken"]));
            Assert.All(host.Server.Requests, request => Assert.Equal(4105000000058123, (long)request.Json["memberNo"]));

            ResSync succeeded = null;
            ResSync failed = null;
            DORTERIOSync.Request(res => succeeded = res);
            Assert.True(EngineHost.RunUntil(() => succeeded != null, 5f));
            // The same /sync command succeeds with the default reply; once the reply is set to
            // -30001, its result compares equal to ItemInsufficientGameMoney.
            host.Server.SetReply("/sync", "{\"result\": \"-30001\"}");
            DORTERIOSync.Request(res => failed = res);
            Assert.True(EngineHost.RunUntil(() => failed != null, 5f));
            Assert.True(succeeded.dozerResult.IsSuccess());
            Assert.True(failed.dozerResult.IsEqual(ServerStatus.Code.ItemInsufficientGameMoney));

            // Without a session token nothing goes out; the next command with one is answered alone.
            int syncs = Sent(host, "/sync");
            bool answeredWithoutToken = false;
            ResSync next = null;
            UserDataManager.sessionToken = null;
            DORTERIOSync.Request(res => answeredWithoutToken = true);
            UserDataManager.sessionToken = token;
            DORTERIOSync.Request(res => next = res);
            Assert.True(EngineHost.RunUntil(() => next != null, 5f));
            // The token-less request's callback never runs, and only one more /sync is recorded,
            // so that request is neither sent nor held back for later.
            Assert.False(answeredWithoutToken);
            Assert.Equal(syncs + 1, Sent(host, "/sync"));
        }
    }

    [Fact]
    public void TimedOutCommandShowsTheRetryPopupAndRetrySendsItAgain()
    {
        using (GameHost host = new GameHost())
        {
            Assert.True(host.BootToLobby("123", 15f));
            // A listener that accepts connections but never answers forces a timeout; port 0 lets
            // the system pick a free port.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                NetManager.Instance.URL = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
                // The custom half-second timeout makes the command fail quickly, and that failure
                // must raise the try-again popup.
                NetManager.Instance.IsCustomizeTimeOut = true;
                NetManager.Instance.CustomizeTimeOut = 0.5f;
                DORTERIOSync.Request(res => { });
                Assert.True(EngineHost.RunUntil(() => PopupText() == ErrorMessage(ServerStatus.Domain.TryAgainError), 5f));

                List<TcpClient> connections = new List<TcpClient>();
                // Pressing OK sends the command again; two connections, the first try and the
                // retry, prove the resend.
                PressPopupOk();
                Assert.True(EngineHost.RunUntil(() =>
                {
                    while (silent.Pending())
                    {
                        connections.Add(silent.AcceptTcpClient());
                    }
                    return connections.Count == 2;
                }, 5f));
            }
            finally
            {
                // Stopping in finally frees the port even when an assert fails.
                silent.Stop();
            }
        }
    }
}

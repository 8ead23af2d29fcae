/*
 * Drives the app shell end to end through a GameHost. Each test starts a fresh host, mostly booted
 * to the lobby, acts on shared singletons such as AppEnvironment, GlobalService, LazyPopupManager
 * and SceneManager, then checks what came out: the requests the host recorded, saved files, label
 * texts and the loaded scene. Work that spans frames (downloads, server replies, popup
 * transitions, timers) is waited out with EngineHost.RunUntil, which runs frames until a condition
 * holds or a time limit ends. Guest mode is a process-wide flag, so each test that turns it on
 * turns it off again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The app shell through the host the start program uses.
public class AppShellTests
{
    /// <summary>
    /// The sign-in id given to BootToLobby and SignIn.
    /// </summary>
    const string MemberId = "123";
    /// <summary>
    /// The member number the signed-in player gets: the guest test expects it first in the ranking
    /// and as requestMemberNo in the own-record request.
    /// </summary>
    const long PlayerNo = 4105000000058123;

    /// <summary>
    /// Resets the in-memory preferences before the host exists, asserts the lobby is reached within
    /// 15 s, then runs one more frame so the lobby's objects have had a frame before the test
    /// touches them.
    /// </summary>
    static GameHost BootToLobby()
    {
        // What a new run of the program starts with.
        AppEnvironment.Instance.PlayerPref = new PlayerPreference();
        GameHost host = new GameHost();
        Assert.True(host.BootToLobby(MemberId, 15f));
        EngineHost.RunFrame();
        return host;
    }

    /// <summary>
    /// Keeps the recorded requests whose ApiUrl matches exactly, in the order they were sent, and
    /// returns their JSON bodies. The list is empty when none went out, so Count, Single and Last
    /// on it check how many were sent.
    /// </summary>
    static List<JObject> Sent(GameHost host, string apiUrl)
    {
        return host.Server.Requests.Where(request => request.ApiUrl == apiUrl).Select(request => request.Json).ToList();
    }

    /// <summary>
    /// Reads "PlayerPref" from disk into a new object instead of using
    /// AppEnvironment.Instance.PlayerPref, so a test sees what was saved, not what is in memory.
    /// The true flag matches the one the settings test uses to write this file.
    /// </summary>
    static PlayerPreference SavedPreference()
    {
        PlayerPreference saved = new PlayerPreference();
        Assert.True(GameUtility.LoadFile(ref saved, "PlayerPref", true));
        return saved;
    }

    // A guest (a phone with no LINE account) is answered from local data for others; the own record still goes out.
    [Fact]
    public void GuestGetsTheRankingFriendRecordsAndInviteListWithoutSending()
    {
        using (GameHost host = new GameHost())
        {
            host.StartGame();
            Assert.True(host.RunUntilScene("GameLogo", 5f));
            host.SignIn(MemberId);
            Assert.True(host.RunUntilScene("GameLobby", 15f));
            // Guest mode goes on only after the lobby is reached, so boot and sign-in talk to the
            // server as usual.
            AppEnvironment.Instance.HSPGuestMode = true;
            try
            {
                // The request count before the local answers; the assertion further down compares
                // against it to show that none of them sent anything.
                int sent = host.Server.Requests.Count;
                ResGetFriendsRanking ranking = null;
                ResGetUserRecord cony = null;
                ResGetUserRecord moon = null;
                ResGetUserRecord edward = null;
                ResGetFriendList4Inviting inviting = null;
                // No frame is run before the results are checked, so in guest mode each of these
                // callbacks is called from inside Request itself.
                DORTERIOGetFriendsRanking.Request(false, res => ranking = res);
                DORTERIOGetUserRecord.Request(3, res => cony = res);
                DORTERIOGetUserRecord.Request(2, res => moon = res);
                DORTERIOGetUserRecord.Request(8, res => edward = res);
                DORTERIOGetFriendList4Inviting.Request(res => inviting = res);

                // The ranking puts the player first, then the local friends in the order 3, 2, 8.
                Assert.Equal(new long[] { PlayerNo, 3, 2, 8 }, ranking.friendList.Select(friend => friend.memberNo));
                Assert.Equal(new[] { "CONY", "MOON", "EDWARD" }, ranking.friendList.Skip(1).Select(friend => friend.name));
                Assert.True(ranking.dozerResult.IsSuccess());
                Assert.Equal("CONY", cony.name);
                Assert.Equal(4, cony.level);
                Assert.Equal(new[] { 301, 302, 303, 304, 305 }, cony.prizeList.Select(stamp => stamp.prizeId));
                Assert.Equal("MOON", moon.name);
                Assert.Equal(new[] { 201, 202, 203 }, moon.prizeList.Select(stamp => stamp.prizeId));
                Assert.Equal(36, edward.prizeList.Count);
                Assert.Equal(4, edward.stageItem.Count);
                // The invite list is empty yet still reports success.
                Assert.Empty(inviting.friendList);
                Assert.True(inviting.dozerResult.IsSuccess());
                Assert.Equal(sent, host.Server.Requests.Count);

                // The player's own record is not one of the local ones: it is asked of the server.
                ResGetUserRecord own = null;
                DORTERIOGetUserRecord.Request(PlayerNo, res => own = res);
                // Still null right after Request: unlike the local answers, this one waits on the
                // server's reply, which RunUntil gives up to 5 s of frames to arrive.
                Assert.Null(own);
                Assert.True(EngineHost.RunUntil(() => own != null, 5f));
                // The latest getUserRecord request carries the player's own number.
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
        // The download's callback fills a nullable result, which stays null until the download
        // ends; RunUntil polls for that, then Success is required. Reload comes after the download
        // so the DataMap reads the tables just fetched.
        host.StartGame();
        AssetBundlePatchManager.DownloadResult? result = null;
        AssetBundlePatchManager.Instance.StartDownload(downloaded => result = downloaded, null);
        Assert.True(EngineHost.RunUntil(() => result != null, 10f));
        Assert.Equal(AssetBundlePatchManager.DownloadResult.Success, result);
        DataMap.GetInstance().Reload();
    }

    [Fact]
    public void MasterDataGivesTheShippedValuesAndBlanksForMisses()
    {
        using (GameHost host = new GameHost())
        {
            LoadMasterData(host);
            DataMap data = DataMap.GetInstance();
            // Values from the shipped GameInfo table, looked up by the row numbers of
            // DataMap.GAME_INFO_TYPE.
            Assert.Equal(30, data.GetIntData("GameInfo", "Value", (int)DataMap.GAME_INFO_TYPE.FREE_MAX_COUNT));
            Assert.Equal(300, data.GetIntData("GameInfo", "Value", (int)DataMap.GAME_INFO_TYPE.FRER_CHARGE_TIME));
            Assert.Equal("Coin", data.GetStrData("Localization", "Eng", 19));
            Assert.Equal("コイン", data.GetStrData("Localization", "Jp", 19));
            // Without a condition argument the lookup matches equal values: StateUnlock's levels
            // are 0, 5, 0, 0, 0, 15 for rows 1 to 6, so level 0 gives rows 1, 3, 4 and 5.
            Assert.Equal(new[] { 1, 3, 4, 5 }, data.GetIDListByCondition("StateUnlock", "Level", 0));
            // The condition value can be a string, matched against a text column.
            Assert.Equal(new[] { 2 }, data.GetIDListByCondition("UnlockMessage", "Text_Eng", "Open {0} with a chain combo of {1}."));
            Assert.Equal(5, data.GetTipTextFiledCount());

            // No row 13 in GameInfo, no such text, no such value, no such table.
            Assert.Equal(0, data.GetIntData("GameInfo", "Value", 13));
            // A miss gives a blank rather than an exception: 0 for an int, "" for a string, an
            // empty list for an id list, a row or a column.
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
            // The ids are sorted before comparison so only the set of rows counts, not the order
            // they come back in. For example Large with 5 keeps only row 6 (level 15), and
            // SameSmall with 5 keeps rows 1 to 5.
            Assert.Equal(rows, DataMap.GetInstance().GetIDListByCondition("StateUnlock", "Level", level, condition).OrderBy(row => row));
        }
    }

    [Fact]
    public void PreferencesAreReadBackTheWipeClearsThemAndADisconnectGoesToTheTitle()
    {
        using (GameHost host = BootToLobby())
        {
            AppEnvironment environment = AppEnvironment.Instance;
            // The device's language is noted before it is changed, because after the wipe the
            // saved preference must carry it again.
            OCLocalization.Language deviceLanguage = environment.PlayerPref.Language;
            environment.PlayerPref.BGMVolum = 0.25f;
            environment.PlayerPref.Language = OCLocalization.Language.Jp;
            // Saved at 0.25, then changed in memory to 0.75 without saving: reading 0.25 back
            // shows Initialize reloads the preferences from the file.
            environment.SavePlayerPerference();
            environment.PlayerPref.BGMVolum = 0.75f;
            environment.Initialize();
            Assert.Equal(0.25f, environment.PlayerPref.BGMVolum);
            Assert.Equal(OCLocalization.Language.Jp, environment.PlayerPref.Language);

            // The files are written with blank preferences; only their existence matters, since
            // DeleteUserData must remove each one.
            string[] files = { "gamestate_Brown", "gamestate_BrownSpecial", "reserveItem", "tutorialdata", "PromotionPref" };
            foreach (string file in files)
            {
                GameUtility.SaveFile(new PlayerPreference(), file, false);
            }
            // A non-zero coin count, so the wipe's reset to 0 shows.
            GlobalService.Instance.Goods.SetCoinAmount(40);
            environment.DeleteUserData();
            Assert.All(files, file => Assert.False(GameUtility.IsFileExists(file)));
            // After the wipe the volume is back at 1.
            Assert.Equal(1f, environment.PlayerPref.BGMVolum);
            Assert.Equal(deviceLanguage, SavedPreference().Language);
            Assert.Equal(0, GlobalService.Instance.Goods.GetCoinAmount());

            // The notice anchor's child count before the disconnect; one more child afterwards is
            // the error popup.
            Transform notices = PopUpManager.GetNoticePopupAnchor().transform;
            int shown = notices.childCount;
            // Disconnected clears Connected and the session token and shows the network error
            // message in a notice popup.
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

            // Confirming the error popup takes the app back to the GameLogo scene.
            popup.gameObject.SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            Assert.True(host.RunUntilScene("GameLogo", 5f));
        }
    }

    // +3 coins a period up to the cap; after an absence every whole period missed is paid at once.
    [Fact]
    public void FreeCoinsRefillEachPeriodCatchUpAfterAnAbsenceAndStopAtTheCap()
    {
        using (GameHost host = BootToLobby())
        {
            GoodsService goods = GlobalService.Instance.Goods;
            List<int> notified = new List<int>();
            // The callback gets the seconds left until the next payment, or -1 once the timer
            // stops.
            IncreaseCoinManager.Instance.AddNotifyEvent(seconds => notified.Add(seconds));
            goods.SetCoinAmount(50);
            // Away for 95 s: the first period ended 65 s ago, and two more whole periods passed since.
            UserDataManager.differentTime += TimeSpan.FromSeconds(IncreaseCoinManager.WAIT_HEART_SECONDS_TIME + 65);
            // Waiting for any change, then checking 59, shows that the three missed periods (3 × 3
            // = 9 coins) are paid in one step, not one period per frame.
            Assert.True(EngineHost.RunUntil(() => goods.GetCoinAmount() != 50, 5f));
            Assert.Equal(59, goods.GetCoinAmount());
            // The payment goes out as one increaseCooltimeItem request, and the save's
            // cooltimeItemList has a single entry with the same total of 9.
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/increaseCooltimeItem").Count == 1, 5f));
            JToken paid = Sent(host, "/api/ongame/save").Single()["cooltimeItemList"].Single();
            Assert.Equal(10003, (int)paid["itemId"]);
            Assert.Equal(9, (int)paid["amount"]);
            // The seconds reported last are what is left of the period still running, between 1
            // and a full period.
            Assert.InRange(notified.Last(), 1, (int)IncreaseCoinManager.WAIT_HEART_SECONDS_TIME);

            // Two short of the cap, a period later: only the two are added, then the timer stops.
            goods.SetCoinAmount(IncreaseCoinManager.MaxCoin - 2);
            UserDataManager.differentTime += TimeSpan.FromSeconds(IncreaseCoinManager.WAIT_HEART_SECONDS_TIME + 5);
            Assert.True(EngineHost.RunUntil(() => notified.Last() == -1, 5f));
            Assert.Equal(IncreaseCoinManager.MaxCoin, goods.GetCoinAmount());
            // Lowering the coins after the stop does not start the timer again: three periods and
            // two frames later the count is still 10.
            goods.SetCoinAmount(10);
            UserDataManager.differentTime += TimeSpan.FromSeconds(IncreaseCoinManager.WAIT_HEART_SECONDS_TIME * 3);
            EngineHost.RunFrame();
            EngineHost.RunFrame();
            Assert.Equal(10, goods.GetCoinAmount());
        }
    }

    [Fact]
    public void HeartbeatGoesOutEveryFiveMinutesButNotForAGuest()
    {
        using (GameHost host = BootToLobby())
        {
            // Booting to the lobby sends exactly one heartbeat.
            Assert.Single(Sent(host, "/api/connecttime/update"));
            // Started again as the title screen does: one at once, the next a period later.
            OnlineInfoManager.Instance.StopOnlineCheck();
            OnlineInfoManager.Instance.StartOnlineCheck();
            float started = Time.time;
            // The time scale speeds game time up so the five-minute period passes inside the 10 s
            // limit. The third heartbeat (the boot one, the one sent at once on restart, and one a
            // period later) must not come before 300 game seconds.
            Time.timeScale = 200f;
            Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/connecttime/update").Count == 3, 10f));
            Assert.True(Time.time - started >= 300f);

            // Stopped, then started again for a guest: nothing goes out, now or a period later.
            AppEnvironment.Instance.HSPGuestMode = true;
            try
            {
                OnlineInfoManager.Instance.StopOnlineCheck();
                OnlineInfoManager.Instance.StartOnlineCheck();
                started = Time.time;
                // The result is not asserted: the call only lets more than a period pass before
                // the count is checked again.
                EngineHost.RunUntil(() => Time.time - started > 320f, 10f);
            }
            finally
            {
                AppEnvironment.Instance.HSPGuestMode = false;
            }
            // Still three: the restart in guest mode sent none, neither at once nor a period
            // later.
            Assert.Equal(3, Sent(host, "/api/connecttime/update").Count);
        }
    }

    // The lobby's settings button (its handler on the lobby's root object) opens the settings popup.
    static GameObject OpenSettings()
    {
        // RequireReceiver makes the test fail if nothing on the object handles the click.
        GameObject.Find("LobbyButtonMessageHandler").SendMessage("OnClickSetting", SendMessageOptions.RequireReceiver);
        return LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Setting);
    }

    // The newest popup under the notice anchor.
    static Transform NewestNotice()
    {
        // The last child is the popup added most recently; the anchor must hold at least one.
        Transform anchor = PopUpManager.GetNoticePopupAnchor().transform;
        return anchor.GetChild(anchor.childCount - 1);
    }

    [Fact]
    public void SettingsSaveTheVolumesSendTheLineMessageChoiceAndSetThePushFlag()
    {
        using (GameHost host = new GameHost())
        {
            // Written before boot, so boot loads these values.
            GameUtility.SaveFile(new PlayerPreference { BGMVolum = 0.25f, FXVolum = 0.5f, Language = OCLocalization.Language.Eng }, "PlayerPref", true);
            Assert.True(host.BootToLobby(MemberId, 15f));
            EngineHost.RunFrame();
            // The saved volumes are in force from the start.
            Assert.Equal(0.25f, AudioController.GetCategoryVolume("BGM"));
            // The sound-effect volume governs both the UI and Voice categories.
            Assert.Equal(0.5f, AudioController.GetCategoryVolume("UI"));
            Assert.Equal(0.5f, AudioController.GetCategoryVolume("Voice"));

            GameObject settings = OpenSettings();
            EngineHost.RunFrame();
            UISlider bgm = GameUtility.FindRecursively<UISlider>(settings, "MoveSet/Tab (Sound)/BGM/U_setting_bgm");
            UISlider soundFx = GameUtility.FindRecursively<UISlider>(settings, "MoveSet/Tab (Sound)/SoundFX/U_setting_soundFx");
            // The numbers fit slider = 0.15 + 0.8 × volume: 0.25 shows as 0.35, 0.5 as 0.55, and a
            // slider at 0.55 gives (0.55 - 0.15) / 0.8 = 0.5.
            Assert.Equal(0.35f, bgm.sliderValue, 4);
            Assert.Equal(0.55f, soundFx.sliderValue, 4);
            bgm.sliderValue = 0.55f;
            settings.SendMessage("SetBGM", SendMessageOptions.RequireReceiver);
            Assert.Equal(0.5f, AudioController.GetCategoryVolume("BGM"), 4);
            // The lobby music keeps playing through the volume change.
            Assert.True(SoundDefine.IsPlaying(SoundDefine.SoundId.BGM_Lobby));
            // Below the slider's range: held at its bottom, which is silence.
            soundFx.sliderValue = 0.05f;
            settings.SendMessage("SetSoundFX", SendMessageOptions.RequireReceiver);
            Assert.Equal(0.15f, soundFx.sliderValue);
            Assert.Equal(0f, AudioController.GetCategoryVolume("UI"));

            // Switches the popup to its game tab, where the checkboxes are.
            settings.SendMessage("ClickGameTap", SendMessageOptions.RequireReceiver);
            UICheckbox lineMessage = GameUtility.FindRecursively<UICheckbox>(settings, "MoveSet/Tab (Game)/LineMessage/Checkbox");
            Assert.False(lineMessage.isChecked);
            // The click flips the checkbox first; the handler then reads the checkbox it is given
            // and shows the notice with localization text 185.
            lineMessage.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            settings.SendMessage("OnClickReceiveLineMessage", lineMessage.gameObject, SendMessageOptions.RequireReceiver);
            Assert.Equal(MessageStr.GetLocalizationText(185), NewestNotice().FindChild("MoveSet/U_label_popup_text").GetComponent<UILabel>().text);
            Assert.Equal("Line messages are on.", MessageStr.GetLocalizationText(185));

            UICheckbox push = GameUtility.FindRecursively<UICheckbox>(settings, "MoveSet/Tab (Game)/PushMessage/Checkbox");
            Assert.True(push.isChecked);
            push.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            settings.SendMessage("OnClickPushMessage", push.gameObject, SendMessageOptions.RequireReceiver);
            // Turning push off is passed on through an Android call with false and saved to the
            // preferences at once, before the popup closes.
            Assert.Equal(new object[] { false }, AndroidJavaObject.Calls.Last(call => call.Method == "hsp_configuration_setUsePush").Args);
            Assert.False(SavedPreference().PushMessage);

            // Closing saves the volumes, and the line message choice goes to the server; the flag
            // in UserDataManager is set only when that reply arrives, hence the wait.
            settings.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
            Assert.Equal(0.5f, SavedPreference().BGMVolum, 4);
            Assert.Equal(0f, SavedPreference().FXVolum);
            Assert.True(EngineHost.RunUntil(() => UserDataManager.lineMessageReceive, 5f));
            Assert.True((bool)Sent(host, "/api/profile/setLineMessageReceive").Single()["lineMessageReceive"]);
            Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Setting), 5f));
        }
    }

    [Fact]
    public void ChoosingALanguageInTheSettingsChangesTheLobbyTexts()
    {
        using (GameHost host = new GameHost())
        {
            GameUtility.SaveFile(new PlayerPreference { Language = OCLocalization.Language.Eng }, "PlayerPref", true);
            Assert.True(host.BootToLobby(MemberId, 15f));
            EngineHost.RunFrame();
            // The label shows English text from the saved preference.
            UISysFontLabel3 jackpot = GameObject.Find("jackpotLabel").GetComponent<UISysFontLabel3>();
            Assert.Equal("Jackpot", jackpot.Text);

            GameObject settings = OpenSettings();
            settings.SendMessage("ClickGameTap", SendMessageOptions.RequireReceiver);
            settings.SendMessage("OpenLanguagePopup", SendMessageOptions.RequireReceiver);
            UICheckbox japanese = GameUtility.FindRecursively<UICheckbox>(settings, "LanguagePopup/Language(Jp)");
            // Checking a language takes effect in memory at once.
            japanese.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.Equal(OCLocalization.Language.Jp, AppEnvironment.Instance.PlayerPref.Language);
            // Unchecking it again chooses nothing else.
            japanese.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.Equal(OCLocalization.Language.Jp, AppEnvironment.Instance.PlayerPref.Language);

            // Closing the language popup saves the choice and retexts the lobby's labels.
            settings.SendMessage("CloseLanguagePopup", SendMessageOptions.RequireReceiver);
            Assert.Equal(OCLocalization.Language.Jp, SavedPreference().Language);
            Assert.Equal("ジャックポット", jackpot.Text);
            // Passing true gets the English text even while Japanese is chosen.
            Assert.Equal("Coin", MessageStr.GetLocalizationText(19, true));
        }
    }

    // A button press takes the block; each popup shows its text, runs its callbacks and releases the block.
    [Fact]
    public void PopupsShowTheirTextRunTheirCallbacksAndReleaseTheButtons()
    {
        using (GameHost host = BootToLobby())
        {
            int oks = 0;
            int closes = 0;
            // BlockCheck takes the block and returns true; each popup must release it, which
            // IsBlock being false checks.
            Assert.True(BlockButtonController.BlockCheck());
            // This four-line message gets the full-size popup, while the three-line one in the
            // next test gets the mini one.
            GameObject popup = PopUpManager.SetPopUpOn("Out of coins.\nGo to the shop?\nOr wait\nfor free coins.", () => oks++);
            Assert.StartsWith("Panel (Popup)", popup.name);
            EngineHost.RunFrame();
            Assert.Equal("Out of coins.\nGo to the shop?\nOr wait\nfor free coins.", popup.transform.FindChild("MoveSet/U_label_popup_text").GetComponent<UILabel>().text);
            popup.SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
            EngineHost.RunFrame();
            Assert.Equal(1, oks);
            // Unity's == on an object reports null once the object is destroyed, which a plain
            // reference check would not see.
            Assert.True(popup == null);
            Assert.False(BlockButtonController.IsBlock);

            // The one SystemPopup is reused, so Reset clears the previous setup first;
            // SetDisableClose hides the close button.
            SystemPopup system = SystemPopup.Instance;
            system.Reset();
            system.SetContentText("Buy the stamp for 30 chips?");
            system.SetOkEvent(() => oks++);
            system.SetCloseEvent(() => closes++);
            system.SetDisableClose();
            system.Show();
            Assert.True(BlockButtonController.BlockCheck());
            GameObject okButton = GameUtility.FindRecursively(system.transform, "Button (Ok)");
            GameObject closeButton = GameUtility.FindRecursively(system.transform, "Button (Close)");
            Assert.Equal("Buy the stamp for 30 chips?", GameUtility.FindRecursively<UISysFontLabel3>(system.transform, "Label (Content)").Text);
            Assert.False(closeButton.activeSelf);
            // OK runs the OK callback, hides the popup and releases the block.
            okButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.Equal(2, oks);
            Assert.False(system.gameObject.activeSelf);
            Assert.False(BlockButtonController.IsBlock);

            system.Reset();
            system.Show();
            closeButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            Assert.Equal(1, closes);
            // The close button runs the close callback and not the OK one.
            Assert.Equal(2, oks);
            Assert.False(system.gameObject.activeSelf);

            // Opening the message popup and finding its confirm panel; OnCloseFinished counts the
            // end of the closing transition, which takes frames, hence the wait.
            MessageConfirmPopup confirm = GameUtility.FindRecursively<MessageConfirmPopup>(LazyPopupManager.Instance.Open(SolreVel.PopupName.Message), "Panel (ConfirmPopup)");
            confirm.GetComponent<PopupTransition>().OnCloseFinished = () => closes++;
            confirm.Open("You received 3 rubies.");
            Assert.Equal("You received 3 rubies.", GameUtility.FindRecursively<UISysFontLabel3>(confirm.gameObject, "Label (Desc)").Text);
            Assert.True(GameUtility.FindRecursively(confirm.gameObject, "Button (Ok)").activeSelf);
            // A plain message hides the share button.
            Assert.False(GameUtility.FindRecursively(confirm.gameObject, "Button (Share)").activeSelf);
            confirm.SendMessage("OnClickOk", SendMessageOptions.RequireReceiver);
            Assert.True(EngineHost.RunUntil(() => closes == 2, 5));
        }
    }

    // A short message takes the mini popup; cancel runs the exit callback once, not again when the popup goes.
    [Fact]
    public void CancelRunsTheExitCallbackOnceAndShortMessagesTakeTheMiniPopup()
    {
        using (GameHost host = BootToLobby())
        {
            int exits = 0;
            int oks = 0;
            GameObject popup = PopUpManager.SetPopUpOn("Send 10 coins\nto CONY?\nOK?", () => oks++);
            Assert.StartsWith("Panel (Popup Mini)", popup.name);
            // PopUpExit runs the exit callback once and the OK callback not at all, and the popup
            // is destroyed.
            popup.GetComponent<PopUp_Text_OK>().SetExitEventFunctoion(() => exits++);
            EngineHost.RunFrame();
            Assert.True(BlockButtonController.BlockCheck());
            popup.SendMessage("PopUpExit", SendMessageOptions.RequireReceiver);
            EngineHost.RunFrame();
            Assert.True(popup == null);
            Assert.Equal(1, exits);
            Assert.Equal(0, oks);
            Assert.False(BlockButtonController.IsBlock);
        }
    }

    // A lobby popup opens once however often it is asked for; closing it destroys it, releases the block and runs the last action once.
    [Fact]
    public void LazyPopupOpensOnceAndClosingRunsItsLastActionOnce()
    {
        using (GameHost host = BootToLobby())
        {
            int lastActions = 0;
            LazyPopupManager popups = LazyPopupManager.Instance;
            GameObject first = popups.Open(SolreVel.PopupName.Setting, () => lastActions++);
            // A second Open returns the popup already open; only one last action runs when it
            // closes.
            Assert.Same(first, popups.Open(SolreVel.PopupName.Setting, () => lastActions++));
            Assert.True(popups.IsOpened(SolreVel.PopupName.Setting));
            Assert.True(BlockButtonController.BlockCheck());

            popups.Close(SolreVel.PopupName.Setting);
            Assert.True(EngineHost.RunUntil(() => first == null, 5f));
            Assert.False(popups.IsOpened(SolreVel.PopupName.Setting));
            Assert.False(BlockButtonController.IsBlock);
            Assert.Equal(1, lastActions);
            // Finish after the close does not run the last action again.
            popups.Finish(SolreVel.PopupName.Setting);
            Assert.Equal(1, lastActions);

            // Reopening after the destroy makes a new popup object.
            GameObject second = popups.Open(SolreVel.PopupName.Setting);
            Assert.NotSame(first, second);
            Assert.NotNull(second.GetComponent<SettingMain>());
        }
    }

    // A stage is reached through the Blank scene behind a loading tip from the TipText table; the lobby is reached directly.
    [Fact]
    public void StagesLoadThroughBlankBehindATipAndTheLobbyLoadsDirectly()
    {
        using (GameHost host = BootToLobby())
        {
            // The loading tip lives under the objects kept across scenes.
            Transform tipLoading = GameUtility.FindRecursively(DontDestroy_Set.Instance.transform, "TipLoading").transform;
            List<string> scenes = new List<string> { Application.loadedLevelName };
            string tip = null;
            // RunUntil calls this every frame, so it records each scene passed through, the Blank
            // one included, and the first tip shown while loading.
            Func<string, bool> reached = scene =>
            {
                if (scenes.Last() != Application.loadedLevelName)
                {
                    scenes.Add(Application.loadedLevelName);
                }
                if (tip == null && tipLoading.gameObject.activeSelf && tipLoading.childCount > 0)
                {
                    tip = GameUtility.FindRecursively<UISysFontLabel3>(tipLoading.GetChild(0), "explain").Text;
                }
                return Application.loadedLevelName == scene;
            };

            // No stage has this id: nothing is loaded.
            SceneManager.Instance.MoveToGamePlay(SolreVel.GameID.Edward);
            EngineHost.RunFrame();
            EngineHost.RunFrame();
            Assert.Equal("GameLobby", Application.loadedLevelName);

            Assert.True(BlockButtonController.BlockCheck());
            SceneManager.Instance.MoveToGamePlay(SolreVel.GameID.Moon);
            Assert.True(EngineHost.RunUntil(() => reached("GameNormalStage"), 15f));
            Assert.Equal(new[] { "GameLobby", "Blank", "GameNormalStage" }, scenes);
            // The tip is one of TipText rows 1 to 4, with a line break put in for its {0}.
            Assert.Contains(tip, Enumerable.Range(1, 4).Select(row => string.Format(MessageStr.GetTipStr(row), "\n")));
            Assert.False(BlockButtonController.IsBlock);
            Assert.Equal(SolreVel.GameID.Moon, GlobalService.Instance.CurrentGameId);

            SceneManager.Instance.MoveToGameLobby();
            Assert.True(EngineHost.RunUntil(() => reached("GameLobby"), 15f));
            Assert.Equal(new[] { "GameLobby", "Blank", "GameNormalStage", "GameLobby" }, scenes);
        }
    }
}

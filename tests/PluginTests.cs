/*
 * Exercises the plug-in's bridge between Unity and Java from both ends. Each test makes a request
 * through a plug-in class or files a callback itself, reads the recorded Java call for its
 * arguments, then sends the reply string the Java side would send and checks what reached the
 * callback. Most replies are pipe-separated, led by the handler number the request carried and
 * ended by a result code. The handler map and listener sets on HSPUnityPluginController are static
 * and outlive each test, so tests take back what they added. Every test begins with Start, whose
 * returned name is the message target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// One recorder for every callback interface the tests reply to. Each handler counts the call
    /// and keeps the last value and result, so a test can check both what arrived and that nothing
    /// more did.
    /// </summary>
    class Reply : HSPAmigo.HSPAmigoRelationsCB, HSPSocial.HSPFollowMembersCB, HSPProfile.HSPLoadDetailedProfileCB,
        HSPSocial.HSPQueryHSPMemberNosCB, HSPSocial.HSPQueryIdpIdsCB, HSPBand.HSPBandQueryBandIDsCB, HSPUtil.HSPCheckCrackedDeviceCB,
        HSPWebClient.HSPWebClientCB, HSPMemberDataStorage.HSPLoadMemberDataCB, HSPUtil.HSPAlertViewWithAgeRequirementCB,
        HSPTwitter.HSPTwitterRequestFriendInfosCB
    {
        /// <summary>
        /// A reply dropped before its callback leaves this unchanged, as the repeated-key case
        /// checks.
        /// </summary>
        public int calls;
        public object value;
        /// <summary>
        /// Only the friend-info reply fills this, since it delivers three lists at once; its value
        /// is then null.
        /// </summary>
        public object[] lists;
        /// <summary>
        /// Stays null after the age check, whose handler receives no result.
        /// </summary>
        public HSPResult result;

        /// <summary>
        /// Overwrites rather than accumulates, so a reused Reply shows only its latest delivery
        /// while calls keeps counting.
        /// </summary>
        void Got(object value, HSPResult result) { calls++; this.value = value; this.result = result; }

        public void OnReceive(List<HSPAmigo.HSPAmigoRelationInfo> relationInfos, HSPResult result) { Got(relationInfos, result); }
        public void OnMembersFollow(List<long> memberNos, HSPResult result) { Got(memberNos, result); }
        public void OnDetailedProfileLoad(HSPDetailedProfile detailedProfile, HSPResult result) { Got(detailedProfile, result); }
        public void onHSPMemberNosReceive(Dictionary<string, long> memberNos, HSPResult result) { Got(memberNos, result); }
        public void onOauthIDsReceive(Dictionary<long, string> idpIds, HSPResult result) { Got(idpIds, result); }
        public void OnBandIDsReceive(Dictionary<long, string> bandIdDic, HSPResult result) { Got(bandIdDic, result); }
        public void OnCrackedDeviceCheck(bool isCracked, HSPResult result) { Got(isCracked, result); }
        public void OnResult(string javaScript, HSPResult result) { Got(javaScript, result); }
        public void OnMemberDataLoad(Dictionary<string, string> loadedData, HSPResult result) { Got(loadedData, result); }
        public void OnCheckResult(HSPUtil.HSPAgeRequirement ageRequirement) { Got(ageRequirement, null); }
        public void OnFriendInfosReceive(List<long> friendIDs, List<string> friendIDStrs, List<string> friendScreenNames, HSPResult result)
        {
            // Kept in the order the reply carries them: numeric ids, id strings, screen names.
            lists = new object[] { friendIDs, friendIDStrs, friendScreenNames };
            Got(null, result);
        }
    }

    /// <summary>
    /// Records only the two changes the listener test sends; every other notification is ignored.
    /// </summary>
    class ProfileListener : HSPMyProfile.HSPChangeMyProfileListener
    {
        public string nickname;
        public bool exposeGender;

        public void OnMyProfileAllPropertiesChange() { }
        public void OnMyProfileBirthDateChange(int birthDate) { }
        public void OnMyProfileExposeAgeChange(bool exposeAge) { }
        public void OnMyProfileExposeGenderChange(bool exposeGender) { this.exposeGender = exposeGender; }
        public void OnMyProfileExposeIdpIDChange() { }
        public void OnMyProfileExposeOnlineChange(bool exposeOnline) { }
        public void OnMyProfileGameUserDataChange(string gameUserData) { }
        public void OnMyProfileGenderChange(HSPDetailedProfile.HSPGender gender) { }
        public void OnMyProfileIdpIDChange() { }
        public void OnMyProfileImageChange() { }
        public void OnMyProfileNicknameChange(string nickname) { this.nickname = nickname; }
        public void OnMyProfilePhoneNoChange(string phoneNo) { }
        public void OnMyProfileTodayWordsChange(string todayWords) { }
        public void OnMyProfileUseAddressBookChange(bool useAddressBook) { }
    }

    // Starts the plug-in, with the Java side answering a result's code as the number it was given.
    static string Start()
    {
        // The returned name is the target of every EngineHost.UnitySendMessage below.
        string plugin = HspPluginTests.Start();
        EngineHost.SetJavaAnswer("hsp_result_getCode", args => args[0]);
        return plugin;
    }

    // Files the callback as the plug-in's classes do and gives its handler number.
    static int Wait(object callback)
    {
        // Used for replies whose request the test makes through the controller directly or does
        // not make at all.
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        return handlerNum;
    }

    [Fact]
    public void ProfileAndSocialCallsCarryTheirHandlerAndRepliesReachTheCallbacks()
    {
        string plugin = Start();
        Reply relations = new Reply();
        // The plug-in files the callback itself; its handler number becomes the second argument of
        // the recorded Java call.
        HSPAmigo.QueryRelations(new List<long> { 7, 8 }, relations);
        JavaCall call = HspPluginTests.Calls("hsp_amigo_queryRelations").Single();
        Assert.Equal(new long[] { 7, 8 }, (long[])call.Args[0]);
        // After the count of 2, each relation is seven fields: opponent number third, relation
        // code fourth, then points, extra data and registration date. The second record's extra
        // data is empty, and the trailing 12 is the result code.
        EngineHost.UnitySendMessage(plugin, "hsp_amigo_queryRelations_onReceive",
            call.Args[1] + "|2|g1|5|7|0|40|hi|2024-01-02|g1|5|8|1|9||2024-03-04|12");
        List<HSPAmigo.HSPAmigoRelationInfo> infos = (List<HSPAmigo.HSPAmigoRelationInfo>)relations.value;
        Assert.Equal(new long[] { 7, 8 }, infos.Select(info => info.OpponentMemberNo));
        // Taken from the code field 1 in the second record.
        Assert.Equal(HSPAmigo.RelationCode.RELATION_MATE_PROPOSED, infos[1].Code);
        Assert.Equal(new object[] { 40L, "hi", "2024-01-02" }, new object[] { infos[0].SocialPoint, infos[0].ExtraData, infos[0].RegDate });
        Assert.Equal(12, relations.result.GetCode());

        Reply follow = new Reply();
        int handlerNum = Wait(follow);
        // Called on the controller directly, so the test's own handler number must appear as the
        // call's second argument.
        HSPUnityPluginController.hsp_social_followMembers(new long[] { 7, 8 }, handlerNum);
        Assert.Equal(handlerNum, HspPluginTests.Calls("hsp_social_followMembers").Single().Args[1]);
        // Count 2, member numbers 7 and 8, then result code 0.
        EngineHost.UnitySendMessage(plugin, "hsp_social_followMembers_onMembersFollow", handlerNum + "|2|7|8|0");
        Assert.Equal(new long[] { 7, 8 }, (List<long>)follow.value);

        // A profile the Java side has no details for comes back as -1: the callback gets none.
        Reply detail = new Reply();
        handlerNum = Wait(detail);
        HSPUnityPluginController.hsp_profile_loadDetailedProfile(3, handlerNum);
        EngineHost.UnitySendMessage(plugin, "hsp_profile_loadDetailedProfile_onDetailedProfileLoad", handlerNum + "|-1|5");
        // One call with a null value and code 5: the -1 still reaches the callback, only without a
        // profile.
        Assert.Equal(1, detail.calls);
        Assert.Null(detail.value);
        Assert.Equal(5, detail.result.GetCode());
    }

    [Fact]
    public void EveryProfileChangeListenerIsGivenTheChangedValue()
    {
        string plugin = Start();
        ProfileListener first = new ProfileListener();
        ProfileListener second = new ProfileListener();
        // Both listeners are added to the static set and removed again before the asserts, so a
        // failing assert cannot leave them for later tests.
        HSPUnityPluginController.sChangeMyProfileListenerSet.AddRange(new[] { first, second });
        // Change notifications carry only the value, with no handler number, and go to every
        // listener in the set.
        EngineHost.UnitySendMessage(plugin, "hsp_myProfile_addMyProfileChangeListener_onMyProfileNicknameChange", "Sally");
        // The text "true" becomes the bool the expose-gender handler receives.
        EngineHost.UnitySendMessage(plugin, "hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeGenderChange", "true");
        // Matched by type, so only this test's listeners are removed, whatever else the set holds.
        HSPUnityPluginController.sChangeMyProfileListenerSet.RemoveAll(listener => listener is ProfileListener);
        Assert.Equal(new[] { "Sally", "Sally" }, new[] { first.nickname, second.nickname });
        Assert.Equal(new[] { true, true }, new[] { first.exposeGender, second.exposeGender });
    }

    [Fact]
    public void MemberNumberMapsAreReadInTheirOwnKeyOrder()
    {
        string plugin = Start();
        Reply reply = new Reply();
        int handlerNum = Wait(reply);
        // Each pair is a string id then its member number; the final 0 is the result code.
        EngineHost.UnitySendMessage(plugin, "hsp_social_queryHSPMemberNos_onHSPMemberNosReceive", handlerNum + "|2|id7|7|id8|8|0");
        Assert.Equal(new Dictionary<string, long> { { "id7", 7 }, { "id8", 8 } }, (Dictionary<string, long>)reply.value);

        handlerNum = Wait(reply);
        // The reverse map: member number first, then its id string.
        EngineHost.UnitySendMessage(plugin, "hsp_social_queryIdpIds_onOauthIDsReceive", handlerNum + "|2|7|id7|8|id8|0");
        Assert.Equal(new Dictionary<long, string> { { 7, "id7" }, { 8, "id8" } }, (Dictionary<long, string>)reply.value);

        // A repeated key stops the reply before the callback; the request stays waiting.
        handlerNum = Wait(reply);
        EngineHost.UnitySendMessage(plugin, "hsp_social_queryIdpIds_onOauthIDsReceive", handlerNum + "|2|7|id7|7|id8|0");
        // Still 2 from the two replies above, since the same Reply is reused.
        Assert.Equal(2, reply.calls);
        // Remove returning true shows the handler was never taken from the map; the call also
        // takes it out of the static map.
        Assert.True(HSPUnityPluginController.sHandlerMap.Remove(handlerNum));
    }

    [Fact]
    public void WebViewLaunchAndDeviceRepliesReachTheirCallers()
    {
        string plugin = Start();
        LD_HSPController hsp = new GameObject("LD_HSPController").AddComponent<LD_HSPController>();
        // Only the "webview" kind gets uri 31; any other kind would get -1.
        EngineHost.SetJavaAnswer("hsp_uiFactory_getUiUri", args => (string)args[0] == "webview" ? 31 : -1);
        WebLinkManager.WebHspViewLaunch("http://127.0.0.1/notice");
        WebLinkManager.WebHspViewLaunch("http://127.0.0.1/help");
        // Each launch sets the URL on uri 31 under the "weburl" key, launches it and releases it;
        // each kind of call is checked in launch order.
        Assert.Equal(new[] { "31 weburl http://127.0.0.1/notice", "31 weburl http://127.0.0.1/help" },
            HspPluginTests.Calls("hsp_uiUri_setParameter").Select(call => string.Join(" ", call.Args)));
        Assert.Equal(new object[] { 31, 31 }, HspPluginTests.Calls("hsp_uiLauncher_launch").Select(call => call.Args.Single()));
        Assert.Equal(new object[] { 31, 31 }, HspPluginTests.Calls("hsp_global_releaseObject").Select(call => call.Args.Single()));
        // Launched twice, the web view's close listener is still registered once.
        Assert.Single(HSPUnityPluginController.sUiEventListnerSet.OfType<WebLinkManager.LauncherCallBack>());

        // Show and close events carry no payload.
        EngineHost.UnitySendMessage(plugin, "hsp_uiLauncher_uiEventListener_onShow", "");
        Assert.True(hsp.IsUiEvent());
        EngineHost.UnitySendMessage(plugin, "hsp_uiLauncher_uiEventListener_onClose", "");
        // Taken out of the static listener set so later tests' UI events do not reach this
        // controller.
        HSPUnityPluginController.sUiEventListnerSet.Remove(hsp);
        Assert.False(hsp.IsUiEvent());

        Reply band = new Reply();
        HSPBand.QueryBandIds(new List<long> { 7, 8 }, band);
        JavaCall call = HspPluginTests.Calls("hsp_band_queryBandIds").Single();
        Assert.Equal(new long[] { 7, 8 }, (long[])call.Args[0]);
        // Pairs of member number then band id, then result code 3.
        EngineHost.UnitySendMessage(plugin, "hsp_band_queryBandIds_onBandIDsReceive", call.Args[1] + "|2|7|b7|8|b8|3");
        Assert.Equal(new Dictionary<long, string> { { 7, "b7" }, { 8, "b8" } }, (Dictionary<long, string>)band.value);
        Assert.Equal(3, band.result.GetCode());

        Reply device = new Reply();
        HSPUtil.CheckCrackedDevice(device);
        call = HspPluginTests.Calls("hsp_util_checkCrackedDevice").Single();
        // Here the handler number is the call's only argument; the reply is that number, the flag
        // as text, then the code.
        EngineHost.UnitySendMessage(plugin, "hsp_util_checkCrackedDevice_onCrackedDeviceCheck", call.Args[0] + "|true|4");
        Assert.Equal(true, device.value);
        Assert.Equal(4, device.result.GetCode());
    }

    [Fact]
    public void ReplyPayloadIsReadBeforeTheResultCode()
    {
        string plugin = Start();
        Reply web = new Reply();
        HSPWebClient.Process("http://127.0.0.1/page", web);
        JavaCall call = HspPluginTests.Calls("hsp_webClient_process").Single();
        Assert.Equal("http://127.0.0.1/page", call.Args[0]);
        // The payload sits between handler and code and is taken as one string.
        EngineHost.UnitySendMessage(plugin, "hsp_webClient_process_onResult", call.Args[1] + "|go()|6");
        Assert.Equal("go()", web.value);
        Assert.Equal(6, web.result.GetCode());

        Reply storage = new Reply();
        int handlerNum = Wait(storage);
        // String key and value pairs after the count of 2, then code 7.
        EngineHost.UnitySendMessage(plugin, "hsp_memberDataStorage_loadMemberData_onMemberDataLoad", handlerNum + "|2|a|1|b|2|7");
        Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, (Dictionary<string, string>)storage.value);
        Assert.Equal(7, storage.result.GetCode());

        Reply twitter = new Reply();
        handlerNum = Wait(twitter);
        // Three lists in turn, each led by its own count: two numeric ids, one id string, two
        // screen names, then code 9. The differing counts show each list is read by its own
        // length.
        EngineHost.UnitySendMessage(plugin, "hsp_twitter_requestFriendInfos_onFriendInfosReceive", handlerNum + "|2|7|8|1|s7|2|n7|n8|9");
        Assert.Equal(new object[] { new List<long> { 7, 8 }, new List<string> { "s7" }, new List<string> { "n7", "n8" } }, twitter.lists);
        Assert.Equal(9, twitter.result.GetCode());

        // The age check's reply has no result code after its value.
        Reply age = new Reply();
        HSPUtil.AlertViewWithAgeRequirement(age);
        call = HspPluginTests.Calls("hsp_util_alertViewWithAgeRequirement").Single();
        // Only the handler and the number 3, which is converted to the HSPAgeRequirement member
        // the assert names.
        EngineHost.UnitySendMessage(plugin, "hsp_util_alertViewWithAgeRequirement_onCheckResult", call.Args[0] + "|3");
        Assert.Equal(HSPUtil.HSPAgeRequirement.HSP_ALREADY_AUTHENTICATED_AS_ADULT, age.value);
    }
}

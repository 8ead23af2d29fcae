/*
 * Connects game code to native platform functions in both directions. The static methods send
 * requests out by calling the static method of the same name on _activityClass and passing their
 * arguments through; the asynchronous ones also pass a handlerNum, while the string- and
 * bool-returning ones get their answer from that same call. The instance methods take replies as a
 * single string res and read its fields in a fixed order with the HSPUnityPlugin Get*Value
 * helpers. They wrap integer handles in objects such as HSPResult and invoke the callback stored
 * in the shared sHandlerMap under the number that heads the string, and most of them then remove
 * that entry. The listener methods instead notify each member of a static listener set and leave
 * the set unchanged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class HSPUnityPluginController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Starts a feed post from a message and an image file path, with the bool passed on as is.
    /// Like every void forwarder here, it returns before any outcome exists. A reply, if one comes,
    /// arrives later through a string callback that finds its callback object in sHandlerMap by a
    /// number read from the start of that reply.
    /// </summary>
    public static void hsp_twitter_feedImagePathByUI(bool doAuthentication, string message, string imagePath, int handlerNum)
    {
        _activityClass.CallStatic("hsp_twitter_feedImagePathByUI", doAuthentication, message, imagePath, handlerNum);
    }

    public static void hsp_twitter_requestUserName(string idCode, int handlerNum)
    {
        _activityClass.CallStatic("hsp_twitter_requestUserName", idCode, handlerNum);
    }

    public static void hsp_twitter_requestFriendList(string idCode, int handlerNum)
    {
        _activityClass.CallStatic("hsp_twitter_requestFriendList", idCode, handlerNum);
    }

    /// <summary>
    /// Unlike the two requests above, which take one string id, this one takes a long array of ids,
    /// and the array reference goes to CallStatic unchanged.
    /// </summary>
    public static void hsp_twitter_requestFriendInfos(long[] idCodes, int handlerNum)
    {
        _activityClass.CallStatic("hsp_twitter_requestFriendInfos", idCodes, handlerNum);
    }

    /// <summary>
    /// Kakao lookups work in both directions. This one maps string ids to long member numbers, and
    /// the next method maps member numbers back to ids.
    /// </summary>
    public static void hsp_kakao_queryHSPMemberNos(string[] kakaoIds, int handlerNum)
    {
        _activityClass.CallStatic("hsp_kakao_queryHSPMemberNos", kakaoIds, handlerNum);
    }

    public static void hsp_kakao_queryKakaoIds(long[] memberNos, int handlerNum)
    {
        _activityClass.CallStatic("hsp_kakao_queryKakaoIds", memberNos, handlerNum);
    }

    public static void hsp_band_queryHSPMemberNos(string[] bandIds, int handlerNum)
    {
        _activityClass.CallStatic("hsp_band_queryHSPMemberNos", bandIds, handlerNum);
    }

    /// <summary>
    /// Band mirrors the Kakao pair. The method above takes string ids, and this reverse direction
    /// takes long member numbers.
    /// </summary>
    public static void hsp_band_queryBandIds(long[] memberNos, int handlerNum)
    {
        _activityClass.CallStatic("hsp_band_queryBandIds", memberNos, handlerNum);
    }

    /// <summary>
    /// Show and hide take the same int toolBarPlace. Nothing here checks which values are valid.
    /// </summary>
    public static void hsp_jiuhao_showToolBar(int toolBarPlace, int handlerNum)
    {
        _activityClass.CallStatic("hsp_jiuhao_showToolBar", toolBarPlace, handlerNum);
    }

    public static void hsp_jiuhao_hideToolBar(int toolBarPlace, int handlerNum)
    {
        _activityClass.CallStatic("hsp_jiuhao_hideToolBar", toolBarPlace, handlerNum);
    }

    /// <summary>
    /// The three enter calls take only a handlerNum, so any reply can carry nothing but what the
    /// native side chooses to send back.
    /// </summary>
    public static void hsp_jiuhao_enterPlatform(int handlerNum)
    {
        _activityClass.CallStatic("hsp_jiuhao_enterPlatform", handlerNum);
    }

    public static void hsp_jiuhao_enterBBS(int handlerNum)
    {
        _activityClass.CallStatic("hsp_jiuhao_enterBBS", handlerNum);
    }

    public static void hsp_jiuhao_enterUserFeedback(int handlerNum)
    {
        _activityClass.CallStatic("hsp_jiuhao_enterUserFeedback", handlerNum);
    }

    /// <summary>
    /// The oAuth20 getters are synchronous. CallStatic&lt;T&gt; returns the converted string or
    /// bool from the called method straight to the caller, with no handler number and no callback
    /// involved. oAuth20Num selects which configuration is queried.
    /// </summary>
    public static string hsp_oAuth20_getServiceProvider(int oAuth20Num)
    {
        return _activityClass.CallStatic<string>("hsp_oAuth20_getServiceProvider", oAuth20Num);
    }

    public static string hsp_oAuth20_getConsumerKey(int oAuth20Num)
    {
        return _activityClass.CallStatic<string>("hsp_oAuth20_getConsumerKey", oAuth20Num);
    }

    public static string hsp_oAuth20_getConsumerSecret(int oAuth20Num)
    {
        return _activityClass.CallStatic<string>("hsp_oAuth20_getConsumerSecret", oAuth20Num);
    }

    /// <summary>
    /// Lets a caller test for a token before fetching it with the next method, using the same
    /// oAuth20Num.
    /// </summary>
    public static bool hsp_oAuth20_hasAccessToken(int oAuth20Num)
    {
        return _activityClass.CallStatic<bool>("hsp_oAuth20_hasAccessToken", oAuth20Num);
    }

    public static string hsp_oAuth20_getAccessToken(int oAuth20Num)
    {
        return _activityClass.CallStatic<string>("hsp_oAuth20_getAccessToken", oAuth20Num);
    }

    /// <summary>
    /// A synchronous check on the url, unlike hsp_webClient_process below, which is asynchronous
    /// and takes a handlerNum for its reply.
    /// </summary>
    public static bool hsp_webClient_isSupportedURI(string url)
    {
        return _activityClass.CallStatic<bool>("hsp_webClient_isSupportedURI", url);
    }

    public static void hsp_webClient_process(string url, int handlerNum)
    {
        _activityClass.CallStatic("hsp_webClient_process", url, handlerNum);
    }

    /// <summary>
    /// Load and remove pass only the key array. Each of these calls, like the others, hands the
    /// array reference to CallStatic without inspecting it.
    /// </summary>
    public static void hsp_memberDataStorage_loadMemberData(string[] keys, int handlerNum)
    {
        _activityClass.CallStatic("hsp_memberDataStorage_loadMemberData", keys, handlerNum);
    }

    /// <summary>
    /// Keys and values travel as two separate arrays, and nothing here checks that their lengths
    /// match.
    /// </summary>
    public static void hsp_memberDataStorage_saveMemberData(string[] keys, string[] values, int handlerNum)
    {
        _activityClass.CallStatic("hsp_memberDataStorage_saveMemberData", keys, values, handlerNum);
    }

    public static void hsp_memberDataStorage_removeMemberData(string[] keys, int handlerNum)
    {
        _activityClass.CallStatic("hsp_memberDataStorage_removeMemberData", keys, handlerNum);
    }

    /// <summary>
    /// Does the same load as loadMemberData but for the member given by memberNo, which is passed
    /// first as a long ahead of the keys.
    /// </summary>
    public static void hsp_memberDataStorage_loadMemberDataFromMemberNo(long memberNo, string[] keys, int handlerNum)
    {
        _activityClass.CallStatic("hsp_memberDataStorage_loadMemberDataFromMemberNo", memberNo, keys, handlerNum);
    }

    // Callbacks
	
    public void hsp_achievement_loadAchievements_onAchievementsLoad(string res)
    {
        // The reply is logged whole before any parsing, so a string that fails to parse still
        // shows up in the log.
        HSPUnityPlugin.Log("hsp_achievement_loadAchievements_onAchievementsLoad : " + res);
        
        // handlerNum starts at -1 and is overwritten by the first value in res. res is passed by
        // ref to every Get*Value call, and successive calls yield successive fields. Each read
        // below therefore depends on the earlier reads having taken exactly their own fields, in
        // the order the reply was written.
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        // The stored object is fetched before its type is known, and the null and is checks that
        // follow decide whether the reply is used at all. When those checks fail, none of the
        // remaining fields are read and the entry stays in the map.
        System.Object cb = sHandlerMap[handlerNum];

        // After the handler number the layout is a count N, then N achievement handles, then four
        // ints and a result handle. For N = 2 that makes seven more ints: two handles, achieved
        // number, other number, achieved point, other point, and the result handle.
        if (cb != null && cb is HSPAchievement.HSPLoadAchievementsCB) {
			// Each element is built from one int handle via new HSPAchievement(int). A count of 0
			// or less skips the loop and yields an empty list, and the next read then starts at
			// the field right after the count.
			List<HSPAchievement> retAchievements = new List<HSPAchievement>(); int tmp_retAchievements = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_retAchievements); for(int i = 0; i < tmp_retAchievements; i++) { int hnd_retAchievements = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retAchievements); HSPAchievement obj_retAchievements = new HSPAchievement(hnd_retAchievements); retAchievements.Add(obj_retAchievements); }
            int retAchievedNumber = 0; HSPUnityPlugin.GetIntValue(ref res, ref retAchievedNumber);
            int retOtherNumber = 0; HSPUnityPlugin.GetIntValue(ref res, ref retOtherNumber);
            int retAchievedPoint = 0; HSPUnityPlugin.GetIntValue(ref res, ref retAchievedPoint);
            int retOtherPoint = 0; HSPUnityPlugin.GetIntValue(ref res, ref retOtherPoint);
            // The entry is removed only after the callback returns. If OnAchievementsLoad throws,
            // the removal is skipped and the handler number stays mapped.
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPAchievement.HSPLoadAchievementsCB) cb).OnAchievementsLoad(retAchievements, retAchievedNumber, retOtherNumber, retAchievedPoint, retOtherPoint, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    /// <summary>
    /// After the handler number the layout is achieved number, achieved point and the result
    /// handle. Unlike the full achievement load above, no list comes first.
    /// </summary>
    public void hsp_achievement_loadAchievedInfo_onAchievedInfoLoad(string res)
    {
        HSPUnityPlugin.Log("hsp_achievement_loadAchievedInfo_onAchievedInfoLoad : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPAchievement.HSPLoadAchievedInfoCB) {
			int retAchievedNumber = 0; HSPUnityPlugin.GetIntValue(ref res, ref retAchievedNumber);
            int retAchievedPoint = 0; HSPUnityPlugin.GetIntValue(ref res, ref retAchievedPoint);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPAchievement.HSPLoadAchievedInfoCB) cb).OnAchievedInfoLoad(retAchievedNumber, retAchievedPoint, retResult);                }
    }
    /// <summary>
    /// Report-style callbacks such as this one carry only a result handle after the handler number,
    /// so the whole payload is two ints.
    /// </summary>
    public void hsp_achievement_reportAchievement_onAchievementReport(string res)
    {
        HSPUnityPlugin.Log("hsp_achievement_reportAchievement_onAchievementReport : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPAchievement.HSPReportAchievementCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPAchievement.HSPReportAchievementCB) cb).OnAchievementReport(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    /// <summary>
    /// Each of the three bip callbacks checks for its own callback interface. A handler number
    /// stored with a different bip callback type is therefore ignored rather than cast to the wrong
    /// type.
    /// </summary>
    public void hsp_bip_reportGameMetaInfo_onGameMetaInfoReport(string res)
    {
        HSPUnityPlugin.Log("hsp_bip_reportGameMetaInfo_onGameMetaInfoReport : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPBip.HSPReportGameMetaInfoCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPBip.HSPReportGameMetaInfoCB) cb).OnGameMetaInfoReport(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_bip_reportInflowStep_onInflowStepReport(string res)
    {
        HSPUnityPlugin.Log("hsp_bip_reportInflowStep_onInflowStepReport : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPBip.HSPReportInflowStepCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPBip.HSPReportInflowStepCB) cb).OnInflowStepReport(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_bip_reportConnectedInfo_onConnectedInfoReport(string res)
    {
        HSPUnityPlugin.Log("hsp_bip_reportConnectedInfo_onConnectedInfoReport : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPBip.HSPReportConnectedInfoCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPBip.HSPReportConnectedInfoCB) cb).OnConnectedInfoReport(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_cgp_checkPromotion_onCheckPromotion(string res)
    {
        HSPUnityPlugin.Log("hsp_cgp_checkPromotion_onCheckPromotion : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCGP.HSPCheckPromotionCB) {
			// The promotion state arrives as an int and is cast straight to
			// HSPCGP.HSPPromotionState. C# enum casts do no validation, so a number with no named
			// member still becomes a value and reaches OnCheckPromotion.
			int tmp_promotionState = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_promotionState); HSPCGP.HSPPromotionState promotionState = (HSPCGP.HSPPromotionState) tmp_promotionState;
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCGP.HSPCheckPromotionCB) cb).OnCheckPromotion(promotionState, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_cgp_sendCustomData_onSendCustomData(string res)
    {
        HSPUnityPlugin.Log("hsp_cgp_sendCustomData_onSendCustomData : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCGP.HSPSendCustomDataCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCGP.HSPSendCustomDataCB) cb).OnSendCustomData(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    /// <summary>
    /// Coin amounts are read with GetLongValue, while the trailing result handle is still read with
    /// GetIntValue. The read method used for each field has to match how that field was written.
    /// </summary>
    public void hsp_coin_requestCoinAction_onCoinAction(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_requestCoinAction_onCoinAction : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPCoinActionCB) {
			long remainedCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref remainedCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCoin.HSPCoinActionCB) cb).OnCoinAction(remainedCoins, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    /// <summary>
    /// Uses the same callback type, HSPCoinActionCB, and the same layout (remaining coins, then
    /// result handle) as requestCoinAction, so one callback object can serve either request.
    /// </summary>
    public void hsp_coin_resetCoin_onCoinAction(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_resetCoin_onCoinAction : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPCoinActionCB) {
			long remainedCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref remainedCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCoin.HSPCoinActionCB) cb).OnCoinAction(remainedCoins, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_coin_migrateCoin_onCoinMigration(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_migrateCoin_onCoinMigration : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPMigrateCoinCB) {
			// The three longs come in the order remaining, from, to, followed by the result
			// handle. Reading them in another order would pass the values to the wrong parameters
			// of OnCoinMigration without any error being raised.
			long remainedCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref remainedCoins);
            long fromCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref fromCoins);
            long toCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref toCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCoin.HSPMigrateCoinCB) cb).OnCoinMigration(remainedCoins, fromCoins, toCoins, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_coin_queryCoinBalance_onQueryCoinBalance(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_queryCoinBalance_onQueryCoinBalance : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPQueryCoinBalanceCB) {
			// Reads total, paid and accumulated paid coins as three longs, followed by the int
			// result handle.
			long totalCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref totalCoins);
            long paidCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref paidCoins);
            long accumulatedPaidCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref accumulatedPaidCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCoin.HSPQueryCoinBalanceCB) cb).OnQueryCoinBalance(totalCoins, paidCoins, accumulatedPaidCoins, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    /// <summary>
    /// Parses exactly like queryCoinBalance and checks for the same HSPQueryCoinBalanceCB type, so
    /// only the logged name tells the two replies apart.
    /// </summary>
    public void hsp_coin_queryCachedCoinBalance_onQueryCoinBalance(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_queryCachedCoinBalance_onQueryCoinBalance : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPQueryCoinBalanceCB) {
			long totalCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref totalCoins);
            long paidCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref paidCoins);
            long accumulatedPaidCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref accumulatedPaidCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCoin.HSPQueryCoinBalanceCB) cb).OnQueryCoinBalance(totalCoins, paidCoins, accumulatedPaidCoins, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_coin_queryCoinHistory_onQueryCoinHistory(string res)
    {
        HSPUnityPlugin.Log("hsp_coin_queryCoinHistory_onQueryCoinHistory : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCoin.HSPQueryCoinHistoryCB) {
			// The history list comes first: a count, then that many HSPCoinHistory handles, then
			// three longs and the result handle. With a count of 3 the reads are the count, three
			// int handles, the untradable total, the tradable total, paid coins, and the result.
			List<HSPCoinHistory> histToday = new List<HSPCoinHistory>(); int tmp_histToday = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_histToday); for(int i = 0; i < tmp_histToday; i++) { int hnd_histToday = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_histToday); HSPCoinHistory obj_histToday = new HSPCoinHistory(hnd_histToday); histToday.Add(obj_histToday); }
            long untradableTotalCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref untradableTotalCoins);
            long tradableTotalCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref tradableTotalCoins);
            long paidCoins = 0; HSPUnityPlugin.GetLongValue(ref res, ref paidCoins);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);			((HSPCoin.HSPQueryCoinHistoryCB) cb).OnQueryCoinHistory(histToday, untradableTotalCoins, tradableTotalCoins, paidCoins, retResult);            sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_login_onLogin(string res)
    {
        HSPUnityPlugin.Log("hsp_core_login_onLogin : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPLoginCB) {
			// Here the result handle is read before the bool first flag. That is the reverse of
			// the other callbacks, where the result is read last, and the reads must keep this
			// order.
			int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            bool retFirst = false; HSPUnityPlugin.GetBoolValue(ref res, ref retFirst);            ((HSPCore.HSPLoginCB) cb).OnLogin(retResult, retFirst);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_logout_onLogout(string res)
    {
        HSPUnityPlugin.Log("hsp_core_logout_onLogout : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPLogoutCB) {
	        // Logout, suspend, reset, withdraw and mapping replies all carry just the result
	        // handle. Each one checks for its own HSPCore callback type before reading it.
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPLogoutCB) cb).OnLogout(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_suspend_onSuspend(string res)
    {
        HSPUnityPlugin.Log("hsp_core_suspend_onSuspend : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPSuspendCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPSuspendCB) cb).OnSuspend(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_resetAccount_onAccountReset(string res)
    {
        HSPUnityPlugin.Log("hsp_core_resetAccount_onAccountReset : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPResetAccountCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPResetAccountCB) cb).OnAccountReset(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_withdrawAccount_onAccountWithdraw(string res)
    {
        HSPUnityPlugin.Log("hsp_core_withdrawAccount_onAccountWithdraw : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPWithdrawAccountCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPWithdrawAccountCB) cb).OnAccountWithdraw(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_requestMappingToAccount_onIdpIDMap(string res)
    {
        HSPUnityPlugin.Log("hsp_core_requestMappingToAccount_onIdpIDMap : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPRequestMappingToAccountCB) {
	        int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPRequestMappingToAccountCB) cb).OnIdpIDMap(retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_requestServerUTC_onServerUTCReceive(string res)
    {
        HSPUnityPlugin.Log("hsp_core_requestServerUTC_onServerUTCReceive : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPCore.HSPRequestServerUTCCB) {
			// The time arrives as a string in the exact 14-digit form yyyyMMddHHmmss: a four-digit
			// year, then two digits each for month, day, 24-hour hour, minute and second.
			// ParseExact throws FormatException on any other shape, and that exception leaves this
			// method before the callback or the removal runs. The resulting DateTime has Kind
			// Unspecified, and nothing here marks it as UTC.
			string tmp_receivedUTC = string.Empty; HSPUnityPlugin.GetStringValue(ref res, ref tmp_receivedUTC); System.DateTime receivedUTC = new System.DateTime(); receivedUTC = System.DateTime.ParseExact(tmp_receivedUTC, "yyyyMMddHHmmss", null);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPCore.HSPRequestServerUTCCB) cb).OnServerUTCReceive(receivedUTC, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_core_addAfterLoginListener_onAfterLogin(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addAfterLoginListener_onAfterLogin : " + res);
        
        // Listener callbacks use res only for logging and read no handler number. Every listener
        // in sReceiveAfterLoginListenerSet is called in the set's enumeration order, and none is
        // removed, so they all fire again on each later reply.
        foreach(HSPCore.HSPAfterLoginListener cb in sReceiveAfterLoginListenerSet) {
                        cb.OnAfterLogin();}
    }
    public void hsp_core_addAfterLogoutListener_onAfterLogout(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addAfterLogoutListener_onAfterLogout : " + res);
        
        foreach(HSPCore.HSPAfterLogoutListener cb in sReceiveAfterLogoutListenerSet) {
                        cb.OnAfterLogout();}
    }
    public void hsp_core_addAfterResetAccountListener_onAfterResetAccount(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addAfterResetAccountListener_onAfterResetAccount : " + res);
        
        foreach(HSPCore.HSPAfterResetAccountListener cb in sReceiveAfterResetAccountListenerSet) {
                        cb.OnAfterResetAccount();}
    }
    public void hsp_core_addAfterMappingToAccountListener_onAfterMappingToAccount(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addAfterMappingToAccountListener_onAfterMappingToAccount : " + res);
        
        foreach(HSPCore.HSPAfterMappingToAccountListener cb in sReceiveAfterMappingToAccountListenerSet) {
                        cb.OnAfterMappingToAccount();}
    }
    /// <summary>
    /// The before-listeners follow the same pattern as the after-listeners above: a no-argument
    /// call on each member of a static set that persists across replies.
    /// </summary>
    public void hsp_core_addBeforeLoginListener_onBeforeLogin(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addBeforeLoginListener_onBeforeLogin : " + res);
        
        foreach(HSPCore.HSPBeforeLoginListener cb in sReceiveBeforeLoginListenerSet) {
                        cb.OnBeforeLogin();}
    }
    public void hsp_core_addBeforeLogoutListener_onBeforeLogout(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addBeforeLogoutListener_onBeforeLogout : " + res);
        
        foreach(HSPCore.HSPBeforeLogoutListener cb in sReceiveBeforeLogoutListenerSet) {
                        cb.OnBeforeLogout();}
    }
    public void hsp_core_addBeforeResetAccountListener_onBeforeResetAccount(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addBeforeResetAccountListener_onBeforeResetAccount : " + res);
        
        foreach(HSPCore.HSPBeforeResetAccountListener cb in sReceiveBeforeResetAccountListenerSet) {
                        cb.OnBeforeResetAccount();}
    }
    public void hsp_core_addBeforeMappingToAccountListener_onBeforeMappingToAccount(string res)
    {
        HSPUnityPlugin.Log("hsp_core_addBeforeMappingToAccountListener_onBeforeMappingToAccount : " + res);
        
        foreach(HSPCore.HSPBeforeMappingToAccountListener cb in sReceiveBeforeMappingToAccountListenerSet) {
                        cb.OnBeforeMappingToAccount();}
    }
    public void hsp_game_loadGames_onGamesLoad(string res)
    {
        HSPUnityPlugin.Log("hsp_game_loadGames_onGamesLoad : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPGame.HSPLoadGamesCB) {
			            // The game, game log and game mail loads use the same list encoding as the
			            // achievement load: a count, then that many int handles, each wrapped by
			            // the matching constructor.
			            List<HSPGame> games = new List<HSPGame>(); int tmp_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_games); for(int i = 0; i < tmp_games; i++) { int hnd_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_games); HSPGame obj_games = new HSPGame(hnd_games); games.Add(obj_games); }
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPGame.HSPLoadGamesCB) cb).OnGamesLoad(games, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_gameLog_loadGameLogs_onGameLogsLoad(string res)
    {
        HSPUnityPlugin.Log("hsp_gameLog_loadGameLogs_onGameLogsLoad : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        if (cb != null && cb is HSPGameLog.HSPLoadGameLogsCB) {
			            List<HSPGameLog> games = new List<HSPGameLog>(); int tmp_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_games); for(int i = 0; i < tmp_games; i++) { int hnd_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_games); HSPGameLog obj_games = new HSPGameLog(hnd_games); games.Add(obj_games); }
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPGameLog.HSPLoadGameLogsCB) cb).OnGameLogsLoad(games, retResult);                sHandlerMap.Remove(handlerNum);}
    }
    public void hsp_gameMail_loadGameMails_onGameMailsLoad(string res)
    {
        HSPUnityPlugin.Log("hsp_gameMail_loadGameMails_onGameMailsLoad : " + res);
        
        int handlerNum = -1; HSPUnityPlugin.GetIntValue(ref res, ref handlerNum); 
        System.Object cb = sHandlerMap[handlerNum];

        // The type checked here is the for-page callback, HSPGameMail.HSPLoadGameMailsForPageCB.
        // Its list is parsed the same way as in the two loads above.
        if (cb != null && cb is HSPGameMail.HSPLoadGameMailsForPageCB) {
			            List<HSPGameMail> games = new List<HSPGameMail>(); int tmp_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref tmp_games); for(int i = 0; i < tmp_games; i++) { int hnd_games = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_games); HSPGameMail obj_games = new HSPGameMail(hnd_games); games.Add(obj_games); }
            // This int is read separately from the list count read earlier, and it is passed as
            // the second argument, so the two values need not match.
            int retTotalGames = 0; HSPUnityPlugin.GetIntValue(ref res, ref retTotalGames);
            int hnd_retResult = 0; HSPUnityPlugin.GetIntValue(ref res, ref hnd_retResult); HSPResult retResult = new HSPResult(hnd_retResult);            ((HSPGameMail.HSPLoadGameMailsForPageCB) cb).OnGameMailsLoad(games, retTotalGames, retResult);                sHandlerMap.Remove(handlerNum);}
    }
}

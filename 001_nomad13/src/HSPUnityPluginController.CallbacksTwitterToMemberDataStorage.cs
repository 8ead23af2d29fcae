/*
 * Receives result strings from the native side and hands each one to the callback object that a
 * request method stored in the shared sHandlerMap under a handler number. Each handler logs the
 * raw string and reads the handler number first. It then looks up the stored object and goes on
 * only if that object has the callback type the handler expects. Payload fields are then read in a
 * fixed order from the same string; the integer result code comes last in every handler except the
 * age check. The map entry is removed only after the callback returns.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HSPUnityPluginController : MonoBehaviour
{
    public void hsp_twitter_requestFriendInfos_onFriendInfosReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_twitter_requestFriendInfos_onFriendInfosReceive : " + res);

        // If GetIntValue does not assign the handler number, it stays -1 and -1 is the number
        // looked up.
        int handlerNum = -1;
        // res is passed by ref on every read, and the reads below assume the handler number leads
        // the string, so this read must come first.
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        // If the object is missing or has another type, nothing more is read and the entry stays
        // in the map.
        if (obj != null && obj is HSPTwitter.HSPTwitterRequestFriendInfosCB)
        {
            
        // Three lists follow, each written as a count and then that many values, in this order:
        // friendIDs1, friendIDStrs1, friendScreenNames1. For example, a count of 2 followed by 10
        // and 20 gives friendIDs1 = [10, 20].
        List<long> friendIDs1 = new List<long>();
        int num1 = 0;
        HSPUnityPlugin.GetIntValue(ref res, ref num1);
        // A count of zero or less skips the loop, and the list is passed to the callback empty.
        for (int i = 0; i < num1; i++)
        {
            long friendId = 0;
            HSPUnityPlugin.GetLongValue(ref res, ref friendId);
            friendIDs1.Add(friendId);
        }

        List<string> friendIDStrs1 = new List<string>();
        int num2 = 0;
        HSPUnityPlugin.GetIntValue(ref res, ref num2);
        // Each list is read by its own count, so num1, num2 and num3 are never checked against
        // each other.
        for (int i = 0; i < num2; i++)
        {
            string caption = null;
            HSPUnityPlugin.GetStringValue(ref res, ref caption);
            friendIDStrs1.Add(caption);
        }

        List<string> friendScreenNames1 = new List<string>();
        int num3 = 0;
        HSPUnityPlugin.GetIntValue(ref res, ref num3);
        for (int i = 0; i < num3; i++)
        {
            string screenName = null;
            HSPUnityPlugin.GetStringValue(ref res, ref screenName);
            friendScreenNames1.Add(screenName);
        }

        int resultCode = 0;
        // The result code follows all three lists; reading it any earlier would take a list count
        // or value instead.
        HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
        HSPResult result = new HSPResult(resultCode);
            
            ((HSPTwitter.HSPTwitterRequestFriendInfosCB)obj).OnFriendInfosReceive(friendIDs1, friendIDStrs1, friendScreenNames1, result);
            sHandlerMap.Remove(handlerNum);
        }
    }
    
    public void hsp_kakao_queryHSPMemberNos_onHSPMemberNosReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_kakao_queryHSPMemberNos_onHSPMemberNosReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPKakao.HSPQueryHSPMemberNosCB)
        {
            // The payload is a count followed by that many pairs, each pair a string key and then
            // a long value.
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<string, long> queryResult = new Dictionary<string, long>();
            for (int i = 0; i < num1; i++)
            {
                string key = string.Empty;
                long val = 0;

                HSPUnityPlugin.GetStringValue(ref res, ref key);
                HSPUnityPlugin.GetLongValue(ref res, ref val);
                
                // Dictionary.Add throws on a repeated key. That stops the handler before the
                // callback runs and before the map entry is removed.
                queryResult.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            ((HSPKakao.HSPQueryHSPMemberNosCB)obj).onHSPMemberNosReceive(queryResult, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_kakao_queryKakaoIds_onKakaoIDsReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_kakao_queryKakaoIds_onKakaoIDsReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPKakao.HSPQueryKakaoIDsCB)
        {
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<long, string> queryResult = new Dictionary<long, string>();
            for (int i = 0; i < num1; i++)
            {
                long key = 0;
                string val = string.Empty;

                // Here the long comes first and the string second, the reverse of the
                // member-number handler above.
                HSPUnityPlugin.GetLongValue(ref res, ref key);
                HSPUnityPlugin.GetStringValue(ref res, ref val);
                
                queryResult.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPKakao.HSPQueryKakaoIDsCB)obj).OnKakaoIDsReceive(queryResult, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_band_queryHSPMemberNos_onHSPMemberNosReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_band_queryHSPMemberNos_onHSPMemberNosReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPBand.HSPBandQueryHSPMemberNosCB)
        {
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<string, long> queryResult = new Dictionary<string, long>();
            for (int i = 0; i < num1; i++)
            {
                string key = string.Empty;
                long val = 0;

                // Same layout as the earlier member-number handler: a string key, then a long
                // value, per entry.
                HSPUnityPlugin.GetStringValue(ref res, ref key);
                HSPUnityPlugin.GetLongValue(ref res, ref val);
                
                queryResult.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPBand.HSPBandQueryHSPMemberNosCB)obj).OnHSPMemberNosReceive(queryResult, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_band_queryBandIds_onBandIDsReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_band_queryBandIds_onBandIDsReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPBand.HSPBandQueryBandIDsCB)
        {
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<long, string> queryResult = new Dictionary<long, string>();
            for (int i = 0; i < num1; i++)
            {
                long key = 0;
                string val = string.Empty;

                // Long key and then string value, matching the earlier ID query handler; a
                // repeated key makes Add throw here too.
                HSPUnityPlugin.GetLongValue(ref res, ref key);
                HSPUnityPlugin.GetStringValue(ref res, ref val);
                
                queryResult.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPBand.HSPBandQueryBandIDsCB)obj).OnBandIDsReceive(queryResult, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_jiuhao_showToolBar_onHSPResultReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_jiuhao_showToolBar_onHSPResultReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPJiuhao.HSPResultCB)
        {
            // Only a result code follows the handler number for this and the other tool-bar and
            // platform handlers.
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPJiuhao.HSPResultCB)obj).onHSPResultReceive(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_jiuhao_hideToolBar_onHSPResultReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_jiuhao_hideToolBar_onHSPResultReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        // Expects the same callback type and reads the same payload as the show-tool-bar handler,
        // so one HSPResultCB implementation can serve all of these requests.
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPJiuhao.HSPResultCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPJiuhao.HSPResultCB)obj).onHSPResultReceive(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_jiuhao_enterPlatform_onHSPResultReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_jiuhao_enterPlatform_onHSPResultReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        // Same check and payload as the other HSPResultCB handlers: handler number, then result
        // code.
        if (obj != null && obj is HSPJiuhao.HSPResultCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPJiuhao.HSPResultCB)obj).onHSPResultReceive(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_jiuhao_enterBBS_onHSPResultReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_jiuhao_enterBBS_onHSPResultReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        // Like the other HSPResultCB handlers, it removes the entry only after onHSPResultReceive
        // returns.
        if (obj != null && obj is HSPJiuhao.HSPResultCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPJiuhao.HSPResultCB)obj).onHSPResultReceive(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_jiuhao_enterUserFeedback_onHSPResultReceive(string res)
    {   
        HSPUnityPlugin.Log("hsp_jiuhao_enterUserFeedback_onHSPResultReceive : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPJiuhao.HSPResultCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPJiuhao.HSPResultCB)obj).onHSPResultReceive(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_util_checkCheating_onCheatingCheck(string res)
    {   
        HSPUnityPlugin.Log("hsp_util_checkCheating_onCheatingCheck : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPCheckCheatingCB)
        {
            bool isCheated = false;
            // A single boolean comes before the result code; swapping the two reads would misread
            // both.
            HSPUnityPlugin.GetBoolValue(ref res, ref isCheated);

            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPUtil.HSPCheckCheatingCB)obj).OnCheatingCheck(isCheated, result);
            sHandlerMap.Remove(handlerNum);
        }
    }
    
    public void hsp_util_checkCrackedDevice_onCrackedDeviceCheck(string res)
    {   
        HSPUnityPlugin.Log("hsp_util_checkCrackedDevice_onCrackedDeviceCheck : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPCheckCrackedDeviceCB)
        {
            bool isCracked = false;
            // Same layout as the cheating check: one boolean, then the result code.
            HSPUnityPlugin.GetBoolValue(ref res, ref isCracked);
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPUtil.HSPCheckCrackedDeviceCB)obj).OnCrackedDeviceCheck(isCracked, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_util_alertViewWithAgeRequirement_onCheckResult(string res)
    {
        HSPUnityPlugin.Log("hsp_util_alertViewWithAgeRequirement_onCheckResult : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPAlertViewWithAgeRequirementCB)
        {
            // No result code is read here. age stays -1 if GetIntValue leaves it unassigned. C#
            // casts any int to HSPAgeRequirement without error, so the callback may get -1 or
            // values above 3 that match no named member.
            int age = -1;
            HSPUnityPlugin.GetIntValue(ref res, ref age);
            ((HSPUtil.HSPAlertViewWithAgeRequirementCB)obj).OnCheckResult((HSPUtil.HSPAgeRequirement)age);
            sHandlerMap.Remove(handlerNum);
        }
    }


    public void hsp_webClient_process_onResult(string res)
    {
        HSPUnityPlugin.Log("hsp_webClient_process_onResult : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPWebClient.HSPWebClientCB)
        {
            // The string read here is handed back to the callback as javaScript, together with the
            // result built from the code that follows it.
            string javaScript = string.Empty;
            HSPUnityPlugin.GetStringValue(ref res, ref javaScript);

            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPWebClient.HSPWebClientCB)obj).OnResult(javaScript, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_memberDataStorage_loadMemberData_onMemberDataLoad(string res)
    {   
        HSPUnityPlugin.Log("hsp_memberDataStorage_loadMemberData_onMemberDataLoad : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPLoadMemberDataCB)
        {
            // A count followed by that many string key/value pairs. For example, a count of 2
            // followed by a, x, b, y yields a→x and b→y.
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<string, string> loadedData = new Dictionary<string, string>();
            for (int i = 0; i < num1; i++)
            {
                string key = string.Empty;
                string val = string.Empty;

                HSPUnityPlugin.GetStringValue(ref res, ref key);
                HSPUnityPlugin.GetStringValue(ref res, ref val);
                
                // A repeated key makes Add throw, so neither the callback nor the removal below
                // happens for that string.
                loadedData.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPMemberDataStorage.HSPLoadMemberDataCB)obj).OnMemberDataLoad(loadedData, result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_memberDataStorage_saveMemberData_onMemberDataSave(string res)
    {   
        HSPUnityPlugin.Log("hsp_memberDataStorage_saveMemberData_onMemberDataSave : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPSaveMemberDataCB)
        {
            // Save carries only a result code after the handler number.
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPMemberDataStorage.HSPSaveMemberDataCB)obj).OnMemberDataSave(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_memberDataStorage_removeMemberData_onMemberDataRemove(string res)
    {   
        HSPUnityPlugin.Log("hsp_memberDataStorage_removeMemberData_onMemberDataRemove : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPRemoveMemberDataCB)
        {
            // Remove carries only a result code as well.
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPMemberDataStorage.HSPRemoveMemberDataCB)obj).OnMemberDataRemove(result);
            sHandlerMap.Remove(handlerNum);
        }
    }

    public void hsp_memberDataStorage_loadMemberDataFromMemberNo_onMemberDataLoad(string res)
    {   
        HSPUnityPlugin.Log("hsp_memberDataStorage_loadMemberDataFromMemberNo_onMemberDataLoad : " + res);

        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        // Uses the same callback type and payload layout as loadMemberData, so both load paths
        // reach OnMemberDataLoad in the same form.
        if (obj != null && obj is HSPMemberDataStorage.HSPLoadMemberDataCB)
        {
            int num1 = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref num1);
            
            Dictionary<string, string> loadedData = new Dictionary<string, string>();
            for (int i = 0; i < num1; i++)
            {
                string key = string.Empty;
                string val = string.Empty;

                HSPUnityPlugin.GetStringValue(ref res, ref key);
                HSPUnityPlugin.GetStringValue(ref res, ref val);
                
                loadedData.Add(key, val);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);            
            ((HSPMemberDataStorage.HSPLoadMemberDataCB)obj).OnMemberDataLoad(loadedData, result);
            // Removing the entry after the callback returns means a second result string with the
            // same handler number finds no callback.
            sHandlerMap.Remove(handlerNum);
        }
    }
}

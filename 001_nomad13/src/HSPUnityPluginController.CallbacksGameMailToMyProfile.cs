/*
 * Turns encoded result strings into typed values and hands them to the C# code waiting for them,
 * covering game mail, item delivery, LINE, messages and the player's own profile. Request handlers
 * first read a handler code and look it up in the shared static sHandlerMap. They check the stored
 * object against the expected callback type, read the remaining fields, invoke the callback, and
 * then remove the map entry so that the code is spent. Listener handlers bypass the map and
 * broadcast one parsed value to every member of a static listener set. All fields are taken from
 * res through HSPUnityPlugin Get calls in a fixed sequence, which must match the layout of the
 * incoming string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class HSPUnityPluginController : MonoBehaviour
{
    // ======= HSPGameMail.queryNewGameMailCount callback.
    public void hsp_gameMail_queryNewGameMailCount_onGameMailCountReceive(System.String res) {
        // The raw string is logged before any parsing, so the log still shows the input if a later
        // read, the cast or the callback throws.
        HSPUnityPlugin.Log("hsp_gameMail_queryNewGameMailCount_onGameMailCountReceive : " + res);

        // The handler code is used as the key into sHandlerMap. -1 is the key that gets looked up
        // if GetIntValue leaves the variable unchanged.
        int resultCode = -1;

        // This read must come first. Each later Get call in this method also receives res by
        // reference and relies on taking the next field in sequence.
        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        // The map stores untyped objects, so the type test below decides whether this entry is
        // treated as a count callback. If the entry is null or of another type, nothing is parsed
        // or invoked, and the entry stays in the map.
        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPGameMail.HSPQueryNewGameMailCountCB) {
            int count = 0;
            // Count comes before result_code in this layout. For example, a string carrying
            // handler 7, count 3 and code 0 produces OnGameMailCountReceive(3, HSPResult built
            // from 0), after which key 7 is removed.
            HSPUnityPlugin.GetIntValue(ref res, ref count); // count

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPGameMail.HSPQueryNewGameMailCountCB)callback).OnGameMailCountReceive(count, result);
            // Removal runs only after the callback returns, so an exception thrown inside the
            // callback leaves the handler code registered. Once the entry is removed, this
            // callback object is not reached through this code again.
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPGameMail.sendGameMail callback.
    public void hsp_gameMail_sendGameMail_onGameMailSend(System.String res) {
        // Layout: handler code, then mail_no, then result_code.
        HSPUnityPlugin.Log("hsp_gameMail_sendGameMail_onGameMailSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPGameMail.HSPSendGameMailCB) {
            int mailNo = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref mailNo); // mail_no
            // The mail number is wrapped in a new HSPGameMail, so the callback receives an object
            // rather than the bare int. For example, handler 4, mail 120 and code 0 yield
            // OnGameMailSend(HSPGameMail(120), HSPResult(0)).
            HSPGameMail gamem = new HSPGameMail(mailNo);

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPGameMail.HSPSendGameMailCB)callback).OnGameMailSend(gamem, result);
            // The entry is dropped only on the matched-type path. A mismatched entry under the
            // same code survives this message.
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPGameMail.removeGameMail callback.
    public void hsp_gameMail_removeGameMail_onGameMailRemove(System.String res) {
        HSPUnityPlugin.Log("hsp_gameMail_removeGameMail_onGameMailRemove : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // The remove response carries nothing beyond the handler code and result_code, so the
        // callback gets only an HSPResult.
        if (callback != null && callback is HSPGameMail.HSPRemoveGameMailCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPGameMail.HSPRemoveGameMailCB)callback).OnGameMailRemove(result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPGameMail.modifyGameMail callback.
    public void hsp_gameMail_modifyGameMail_onGameMailModify(System.String res) {
        HSPUnityPlugin.Log("hsp_gameMail_modifyGameMail_onGameMailModify : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // This has the same two-field layout as the remove handler. Only the callback type tested
        // and the method invoked differ.
        if (callback != null && callback is HSPGameMail.HSPModifyGameMailCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPGameMail.HSPModifyGameMailCB)callback).OnGameMailModify(result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPItemDelivery.requestItemDelivery callback.
    public void hsp_itemDelivery_requestItemDelivery_onRequestItemDelivery(System.String res) {
        HSPUnityPlugin.Log("hsp_itemDelivery_requestItemDelivery_onRequestItemDelivery : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode
        // The lookup happens before any payload is read. If the type test fails, the item records
        // are never parsed at all.
        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPItemDelivery.HSPRequestItemDeliveryCB) {
            int code = 0;
            // Unlike most handlers in this class, result_code comes directly after the handler
            // code and before the payload, so it is read here rather than last.
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            long deliveryLogNo = 0;
            // The delivery log number is 64-bit and is read with GetLongValue, the same as
            // quantity and the next item log number further down.
            HSPUnityPlugin.GetLongValue(ref res, ref deliveryLogNo);

            List<HSPItemDelivery.HSPItemInfo> itemInfos = new List<HSPItemDelivery.HSPItemInfo>();
            int count = 0;
            // Count fixes how many five-field item records follow. Zero or a negative value skips
            // the loop, and an empty list is passed on.
            HSPUnityPlugin.GetIntValue(ref res, ref count); // count of items list
            // Each pass reads code, quantity, period, explain and next log number, the same order
            // the HSPItemInfo constructor takes. Example: with count 2 the loop reads the 5th
            // through 14th values, and extraParamHash becomes the 15th.
            for (int i = 0; i < count; i++) {
                string itemCode = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref itemCode);

                long quantity = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref quantity);

                int period = 0;
                HSPUnityPlugin.GetIntValue(ref res, ref period);

                // Explain is a second string field within the same record. Its read sits between
                // period and the next log number, and moving it would shift both neighbours.
                string explain = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref explain);

                long nextItemLogNo = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref nextItemLogNo);

                HSPItemDelivery.HSPItemInfo itemInfo = new HSPItemDelivery.HSPItemInfo(itemCode, quantity, period, explain, nextItemLogNo);
                itemInfos.Add(itemInfo);
            }
                
            string extraParamHash = string.Empty;
            // The extra parameter hash is the last field and is read only after all item records.
            // Its value is correct only if count matches the number of records actually present in
            // res.
            HSPUnityPlugin.GetStringValue(ref res, ref extraParamHash);

            ((HSPItemDelivery.HSPRequestItemDeliveryCB)callback).OnRequestItemDelivery(result, deliveryLogNo, itemInfos, extraParamHash);
            HSPUnityPluginController.sHandlerMap.Remove(resultCode);
        }
    }

    // ======= HSPLine.sendAppLinkMessageWithMid callback.
    public void hsp_line_sendAppLinkMessageWithMid_onMessageSend(System.String res) {
        HSPUnityPlugin.Log("hsp_line_sendAppLinkMessageWithMid_onMessageSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Both app-link send handlers expect the same HSPSendAppLinkMessageCB type and read only
        // result_code after the handler code.
        if (callback != null && callback is HSPLine.HSPSendAppLinkMessageCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPLine.HSPSendAppLinkMessageCB)callback).OnMessageSend(result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPLine.sendAppLinkMessageWithMemberNo callback.
    public void hsp_line_sendAppLinkMessageWithMemberNo_onMessageSend(System.String res) {
        HSPUnityPlugin.Log("hsp_line_sendAppLinkMessageWithMemberNo_onMessageSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // The parsing is identical to the mid variant and only the method name differs, so one
        // callback type serves both send paths.
        if (callback != null && callback is HSPLine.HSPSendAppLinkMessageCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPLine.HSPSendAppLinkMessageCB)callback).OnMessageSend(result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPLine.queryLineFriends callback.
    public void hsp_line_queryLineFriends_onFriendsReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_line_queryLineFriends_onFriendsReceive : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPLine.HSPQueryLineFriendsCB) {
            // Profiles are appended in the order their records appear in res.
            List<HSPLine.HSPLineProfile> lineProfiles = new List<HSPLine.HSPLineProfile>();
            int count = 0;
            // This is the number of five-field profile records that follow: mid, member number,
            // display name, picture URL and friend time.
            HSPUnityPlugin.GetIntValue(ref res, ref count);
            // Example: with count 2 the loop consumes values 3 through 12. totalPageCount is then
            // the 13th value read and result_code the 14th.
            for (int i = 0; i < count; i++) {
                string mid = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref mid);

                string memberNo = string.Empty;
                // memberNo is read here as a string. The queryMids handler below reads a member
                // number as a long.
                HSPUnityPlugin.GetStringValue(ref res, ref memberNo);

                string displayName = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref displayName);

                string pictureUrl = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref pictureUrl);

                long friendTime = 0;
                // friendTime is the only 64-bit field in a profile record and must be read with
                // GetLongValue to stay aligned with the following record.
                HSPUnityPlugin.GetLongValue(ref res, ref friendTime);

                HSPLine.HSPLineProfile lineProfile = new HSPLine.HSPLineProfile(mid, memberNo, displayName, pictureUrl, friendTime);
                lineProfiles.Add(lineProfile);
            }

            int totalPageCount = 0;
            // totalPageCount sits between the profile records and result_code and is passed
            // through unchanged. This handler does not check it against count.
            HSPUnityPlugin.GetIntValue(ref res, ref totalPageCount);

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);


            ((HSPLine.HSPQueryLineFriendsCB)callback).OnFriendsReceive(lineProfiles, totalPageCount, result);
            // The entry is cleared only after OnFriendsReceive returns with the list, page count
            // and result.
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPLine.queryMids callback.
    public void hsp_line_queryMids_onMidsReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_line_queryMids_onMidsReceive : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPLine.HSPQueryMidsCB) {
            // Keys are member numbers read as long, and values are the mid strings paired with
            // them.
            Dictionary<long, string> midMap = new Dictionary<long, string>();

            int count = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref count);

            // Each pair is read member number first, then mid.
            for (int i = 0; i < count; i++) {
                long memberNo = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref memberNo);
                string mid = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref mid);

                // Dictionary.Add throws ArgumentException on a repeated member number. That aborts
                // the handler before the callback runs and before the entry is removed from
                // sHandlerMap.
                midMap.Add(memberNo, mid);
            }

            int code = 0;
            // result_code follows the last pair, so a count that disagrees with the pairs present
            // would misplace this read.
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPLine.HSPQueryMidsCB)callback).OnMidsReceive(midMap, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPLine.registerLineTimelineActivity callback.
    public void hsp_line_registerLineTimelineActivity_onLineTimelineActivityRegistered(System.String res) {
        HSPUnityPlugin.Log("hsp_line_registerLineTimelineActivity_onLineTimelineActivityRegistered : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout: the handler code, then result_code.
        if (callback != null && callback is HSPLine.HSPRegisterLineTimelineActivityCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult(code);

            ((HSPLine.HSPRegisterLineTimelineActivityCB)callback).OnLineTimelineActivityRegistered(result);
            HSPUnityPluginController.sHandlerMap.Remove(resultCode);
        }
    }

    // ======= HSPLine.requestMissionSticker callback.
    public void hsp_line_requestMissionSticker_onMissionStickerRequest(System.String res) {
        HSPUnityPlugin.Log("hsp_line_requestMissionSticker_onMissionStickerRequest : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Another result-only response. The cast target HSPRequestCertificationNoCB is not
        // involved here; HSPRequestMissionStickerCB decides which OnMissionStickerRequest runs.
        if (callback != null && callback is HSPLine.HSPRequestMissionStickerCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult(code);

            ((HSPLine.HSPRequestMissionStickerCB)callback).OnMissionStickerRequest(result);
            HSPUnityPluginController.sHandlerMap.Remove(resultCode);
        }
    }

    // ======= HSPMessage.addMessageReceiveListener::onMessageReceive callback.
    public void hsp_message_addMessageReceiveListener_onMessageReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_message_addMessageReceiveListener_onMessageReceive : " + res);

        int messageNo = 0;
        // There is no handler code in this message. The first and only value is the message
        // number.
        HSPUnityPlugin.GetIntValue(ref res, ref messageNo);
        // One HSPMessage is built, and the same instance is passed to every listener in the set.
        HSPMessage message = new HSPMessage(messageNo);

        // Broadcasts to all registered listeners. With an empty sReceiveMessageListenerSet the
        // parsed message is simply dropped. Nothing is removed, so the listeners keep receiving
        // later messages.
        foreach (HSPMessage.HSPReceiveMessageListener listener in HSPUnityPluginController.sReceiveMessageListenerSet) {
            listener.OnMessageReceive(message);
        }
    }

    // ======= HSPMessage.addPacketReceiveListener::onPacketReceive callback.
    public void hsp_message_addPacketReceiveListener_onPacketReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_message_addPacketReceiveListener_onPacketReceive : " + res);

        int type = 0;
        // Field order is packet type, sender member number, received date as a long, and then the
        // payload as Base64 text.
        HSPUnityPlugin.GetIntValue(ref res, ref type);
        int senderMemberNo = 0;
        HSPUnityPlugin.GetIntValue(ref res, ref senderMemberNo);
        long packetReceivedDate = 0;
        HSPUnityPlugin.GetLongValue(ref res, ref packetReceivedDate);
        string base64Bytes = string.Empty;
        HSPUnityPlugin.GetStringValue(ref res, ref base64Bytes);
        // Convert.FromBase64String throws FormatException on malformed text before any listener is
        // called. An empty string decodes to an empty array.
        byte[] data = Convert.FromBase64String(base64Bytes);

        // Every listener receives the same byte array instance, so a change one listener makes to
        // its contents is visible to listeners called after it.
        foreach(HSPMessage.HSPReceivePacketListener receivePacketListener in HSPUnityPluginController.sReceivePacketListenerSet) {
            receivePacketListener.OnPacketReceive(type, senderMemberNo, packetReceivedDate, data);
        }
    }

    // ======= HSPMessage.addPushNotificationReceiveListener::onPushNotificationReceive callback.
    public void hsp_message_addPushNotificationReceiveListener_onPushNotificationReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_message_addPushNotificationReceiveListener_onPushNotificationReceive : " + res);

        // Collects key/value attribute pairs. A count of zero still yields an empty dictionary,
        // which is delivered to the listeners.
        Dictionary<string, string> attribuList = new Dictionary<string, string>();

        int count = 0;
        HSPUnityPlugin.GetIntValue(ref res, ref count);
        
        for (int i = 0; i < count; i++) {
            string key = string.Empty;
            string value = string.Empty;
            // Within each pair the key is read before the value.
            HSPUnityPlugin.GetStringValue(ref res, ref key);
            HSPUnityPlugin.GetStringValue(ref res, ref value);
            // Add throws ArgumentException on a repeated key, including two keys left as
            // string.Empty. This stops the handler before any listener is notified.
            attribuList.Add(key, value);
        }

        // All push-notification listeners share this one dictionary instance.
        foreach(HSPMessage.HSPReceivePushNotificationListener receivePushNotificationListener in HSPUnityPluginController.sReceivePushNotificationListenerSet) {
            receivePushNotificationListener.OnPushNotificationReceive(attribuList);
        }
    }

    // ======= HSPMessage.loadMessagesFromMessageNo callback.
    public void hsp_message_loadMessagesFromMessageNo_onMessagesLoad(System.String res) {
        HSPUnityPlugin.Log("hsp_message_loadMessagesFromMessageNo_onMessagesLoad : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPMessage.HSPLoadMessagesCB) {
            // Messages keep the order in which their numbers appear in res.
            List<HSPMessage> messages = new List<HSPMessage>();

            int count = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref count);

            // Each message record is a single int message number. For example, count 3 makes the
            // whole string handler, count, three numbers and code: six values.
            for (int i = 0; i < count; i++) {
                int messageNo = 0;
                HSPUnityPlugin.GetIntValue(ref res, ref messageNo);
                HSPMessage message = new HSPMessage(messageNo);
                messages.Add(message);
            }

            int code = 0;
            // result_code comes after all message numbers, so it depends on count matching the
            // records that follow.
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPLoadMessagesCB)callback).OnMessagesLoad(messages, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.queryNewMessageCount callback.
    public void hsp_message_queryNewMessageCount_onNewMessageCountReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_message_queryNewMessageCount_onNewMessageCountReceive : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // The layout matches the game-mail count handler: count before result_code.
        if (callback != null && callback is HSPMessage.HSPQueryNewMessageCountCB) {
            int count = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref count); // count

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPQueryNewMessageCountCB)callback).OnNewMessageCountReceive(count, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.queryNewNoticeCount callback.
    public void hsp_message_queryNewNoticeCount_onNewNoticeCountReceive(System.String res) {
        HSPUnityPlugin.Log("hsp_message_queryNewNoticeCount_onNewNoticeCountReceive : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Same count-then-result layout. Only the callback type and its method name differ.
        if (callback != null && callback is HSPMessage.HSPQueryNewNoticeCountCB) {
            int count = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref count); // count

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPQueryNewNoticeCountCB)callback).OnNewNoticeCountReceive(count, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.sendTextMessage callback.
    public void hsp_message_sendTextMessage_onMessageSend(System.String res) {
        HSPUnityPlugin.Log("hsp_message_sendTextMessage_onMessageSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPMessage.HSPSendTextMessageCB) {
            // message_no precedes result_code and is wrapped in HSPMessage, as the mail number is
            // in the game-mail send handler.
            int messageNo = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref messageNo); // message_no
            HSPMessage message = new HSPMessage(messageNo);

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPSendTextMessageCB)callback).OnMessageSend (message, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.sendPacket callback.
    public void hsp_message_sendPacket_onPacketSend(System.String res) {
        HSPUnityPlugin.Log("hsp_message_sendPacket_onPacketSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // The handler reads no packet data back, only result_code.
        if (callback != null && callback is HSPMessage.HSPSendPacketCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPSendPacketCB)callback).OnPacketSend (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.sendPushNotification callback.
    public void hsp_message_sendPushNotification_onPushNotificationSend(System.String res) {
        HSPUnityPlugin.Log("hsp_message_sendPushNotification_onPushNotificationSend : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout. The callback learns only whether sending the push notification
        // succeeded, through HSPResult.
        if (callback != null && callback is HSPMessage.HSPSendPushNotificationCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPSendPushNotificationCB)callback).OnPushNotificationSend (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMessage.setPushNotification callback.
    public void hsp_message_setPushNotification_onPushNotificationSet(System.String res) {
        HSPUnityPlugin.Log("hsp_message_setPushNotification_onPushNotificationSet : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout, the same as the send handler above, but checked against
        // HSPSetPushNotificationCB.
        if (callback != null && callback is HSPMessage.HSPSetPushNotificationCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMessage.HSPSetPushNotificationCB)callback).OnPushNotificationSet (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.loadMyProfile callback.
    public void hsp_myProfile_loadMyProfile_onMyProfileLoad(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_loadMyProfile_onMyProfileLoad : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        if (callback != null && callback is HSPMyProfile.HSPLoadMyProfileCB) {
            int resultMemberNo = 0;
            // member_no is read as an int and wrapped in HSPMyProfile. No other profile fields are
            // read from res in this handler.
            HSPUnityPlugin.GetIntValue(ref res, ref resultMemberNo); // member_no
            HSPMyProfile myProfile = new HSPMyProfile (resultMemberNo);

            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPLoadMyProfileCB)callback).OnMyProfileLoad (myProfile, result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportNickname callback.
    public void hsp_myProfile_reportNickname_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportNickname_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Several profile handlers call a method named OnReport. This is-check against
        // HSPReportNicknameCB makes sure the matching interface's OnReport is used, and a callback
        // of another type stored under this code is left alone.
        if (callback != null && callback is HSPMyProfile.HSPReportNicknameCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportNicknameCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportTodayWords callback.
    public void hsp_myProfile_reportTodayWords_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportTodayWords_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout, like the nickname report. It is distinguished only by
        // HSPReportTodayWordsCB.
        if (callback != null && callback is HSPMyProfile.HSPReportTodayWordsCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportTodayWordsCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.uploadProfileImage callback.
    public void hsp_myProfile_uploadProfileImage_onUpload(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_uploadProfileImage_onUpload : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Handler code, then result_code. No image data or location is read back from res.
        if (callback != null && callback is HSPMyProfile.HSPUploadProfileImageCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPUploadProfileImageCB)callback).OnUpload (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.deleteProfileImage callback.
    public void hsp_myProfile_deleteProfileImage_onDelete(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_deleteProfileImage_onDelete : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout. A failure code still reaches OnDelete through HSPResult rather than
        // skipping the callback.
        if (callback != null && callback is HSPMyProfile.HSPDeleteProfileImageCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPDeleteProfileImageCB)callback).OnDelete (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.requestCertificationNo callback.
    public void hsp_myProfile_requestCertificationNo_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_requestCertificationNo_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // This request's callback method is also named OnReport. The cast to
        // HSPRequestCertificationNoCB decides which implementation is called.
        if (callback != null && callback is HSPMyProfile.HSPRequestCertificationNoCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPRequestCertificationNoCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportPhoneNo callback.
    public void hsp_myProfile_reportPhoneNo_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportPhoneNo_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Handler code, then result_code. The phone number itself does not come back in this
        // message.
        if (callback != null && callback is HSPMyProfile.HSPReportPhoneNoCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportPhoneNoCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportBirthDate callback.
    public void hsp_myProfile_reportBirthDate_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportBirthDate_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout. Listeners in sChangeMyProfileListenerSet are not notified from here;
        // only the per-request callback is.
        if (callback != null && callback is HSPMyProfile.HSPReportBirthDateCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportBirthDateCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportGender callback.
    public void hsp_myProfile_reportGender_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportGender_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout. The entry is removed after OnReport returns.
        if (callback != null && callback is HSPMyProfile.HSPReportGenderCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportGenderCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportIdpID callback.
    public void hsp_myProfile_reportIdpID_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportIdpID_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout, checked against HSPReportIdpIDCB.
        if (callback != null && callback is HSPMyProfile.HSPReportIdpIDCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportIdpIDCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.reportGameUserData callback.
    public void hsp_myProfile_reportGameUserData_onReport(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_reportGameUserData_onReport : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Result-only layout. No game user data is echoed back.
        if (callback != null && callback is HSPMyProfile.HSPReportGameUserDataCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPReportGameUserDataCB)callback).OnReport (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.confirmToExposeOnline callback.
    public void hsp_myProfile_confirmToExposeOnline_onConfirm(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_confirmToExposeOnline_onConfirm : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // The confirm handlers share a two-field layout and differ only in the callback type they
        // check and cast.
        if (callback != null && callback is HSPMyProfile.HSPConfirmToExposeOnlineCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPConfirmToExposeOnlineCB)callback).OnConfirm (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.confirmToExposeAge callback.
    public void hsp_myProfile_confirmToExposeAge_onConfirm(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_confirmToExposeAge_onConfirm : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Same confirm layout. A mismatched or null entry leaves the map unchanged.
        if (callback != null && callback is HSPMyProfile.HSPConfirmToExposeAgeCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPConfirmToExposeAgeCB)callback).OnConfirm (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.confirmToExposeGender callback.
    public void hsp_myProfile_confirmToExposeGender_onConfirm(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_confirmToExposeGender_onConfirm : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Same confirm layout, with HSPConfirmToExposeGenderCB as the expected type.
        if (callback != null && callback is HSPMyProfile.HSPConfirmToExposeGenderCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPConfirmToExposeGenderCB)callback).OnConfirm (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.confirmToExposeIdpID callback.
    public void hsp_myProfile_confirmToExposeIdpID_onConfirm(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_confirmToExposeIdpID_onConfirm : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Same confirm layout, with HSPConfirmToExposeIdpIDCB as the expected type.
        if (callback != null && callback is HSPMyProfile.HSPConfirmToExposeIdpIDCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPConfirmToExposeIdpIDCB)callback).OnConfirm (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.confirmToUseAddressbook callback.
    public void hsp_myProfile_confirmToUseAddressbook_onConfirm(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_confirmToUseAddressbook_onConfirm : " + res);

        int resultCode = -1;

        HSPUnityPlugin.GetIntValue(ref res, ref resultCode); // handlerCode

        object callback = HSPUnityPluginController.sHandlerMap[resultCode];
        // Same confirm layout. This is the last request handler in this group that removes its map
        // entry.
        if (callback != null && callback is HSPMyProfile.HSPConfirmToUseAddressbookCB) {
            int code = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref code); // result_code
            HSPResult result = new HSPResult (code);

            ((HSPMyProfile.HSPConfirmToUseAddressbookCB)callback).OnConfirm (result);
            HSPUnityPluginController.sHandlerMap.Remove (resultCode);
        }
    }

    // ======= HSPMyProfile.addMyProfileChangeListener::onMyProfileAllPropertiesChange callback.
    public void hsp_myProfile_addMyProfileChangeListener_onMyProfileAllPropertiesChange(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileAllPropertiesChange : " + res);

        // This event carries no payload, so res is only logged. Every listener in
        // sChangeMyProfileListenerSet is told that all properties changed.
        foreach (HSPMyProfile.HSPChangeMyProfileListener myProfileChangeListener in HSPUnityPluginController.sChangeMyProfileListenerSet) {
            myProfileChangeListener.OnMyProfileAllPropertiesChange ();
        }
    }

    // ======= HSPMyProfile.addMyProfileChangeListener::onMyProfileBirthDateChange callback.
    public void hsp_myProfile_addMyProfileChangeListener_onMyProfileBirthDateChange(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileBirthDateChange : " + res);

        int birthDate = 0;
        // The birth date arrives as a single int and is passed to the listeners as read.
        HSPUnityPlugin.GetIntValue(ref res, ref birthDate);
        // The same listener set serves all three profile-change handlers, so one registration
        // receives every kind of change event.
        foreach (HSPMyProfile.HSPChangeMyProfileListener myProfileChangeListener in HSPUnityPluginController.sChangeMyProfileListenerSet) {
            myProfileChangeListener.OnMyProfileBirthDateChange (birthDate);
        }
    }

    // ======= HSPMyProfile.addMyProfileChangeListener::onMyProfileExposeAgeChange callback.
    public void hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeAgeChange(System.String res) {
        HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeAgeChange : " + res);

        bool exposeAge = false;
        // exposeAge starts as false and is overwritten by GetBoolValue before it is broadcast.
        HSPUnityPlugin.GetBoolValue(ref res, ref exposeAge);
        // Listeners stay in the set after being notified, so they also receive later exposure
        // changes.
        foreach (HSPMyProfile.HSPChangeMyProfileListener myProfileChangeListener in HSPUnityPluginController.sChangeMyProfileListenerSet) {
            myProfileChangeListener.OnMyProfileExposeAgeChange (exposeAge);
        }
    }
}

/*
 * Receives string-encoded replies for friend-relation (Amigo), UI panel, Facebook and Twitter
 * operations and turns them into calls on matching callback objects. Each reply handler logs the
 * raw message and reads a call ID from the front of it. It then looks that ID up in the shared
 * static sHandlerMap, where a pending callback is expected to have been stored. Only when the
 * stored object has the callback type the handler expects are the remaining fields read in order,
 * wrapped in an HSPResult and handed to the callback, after which the map entry is removed. The
 * three UI panel handlers instead broadcast to every listener in sUiEventListnerSet and use no
 * call ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//HSPPAmigo 相关
public partial class HSPUnityPluginController : MonoBehaviour
{

    //返回好友余额对应扩展字段接口  
    public void hsp_amigo_queryExtraData_onReceive(string res)
    {
        // Reply layout read here: call ID, one extra-data string, then the result code. The whole
        // raw string is logged before any parsing, so even a reply that is later dropped leaves a
        // trace in the log.
        HSPUnityPlugin.Log("hsp_amigo_queryExtraData_onReceive : " + res);

        int callID = -1;
        // Every Get*Value call reads the next field from the same res, so the order of these calls
        // must match the order the reply lays fields out; swapping two reads would misassign that
        // field and every field after it.
        HSPUnityPlugin.GetIntValue(ref res, ref callID);

        // The call ID keys the pending-callback map, and entries are stored as plain object, so
        // the type test below decides whether this reply is routed to a callback at all.
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        // When the entry is null or has another callback type, nothing more is parsed, no callback
        // runs and the map entry is left in place.
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoQueryExtraDataCB)
        {
            HSPAmigo.HSPAmigoQueryExtraDataCB cb = objTemp as HSPAmigo.HSPAmigoQueryExtraDataCB;
            string _extraData = null;
            HSPUnityPlugin.GetStringValue(ref res, ref _extraData);
            int _resultCode_ = 0;
            // The result code always comes after the payload, so it can be read only once the
            // extra-data string has been consumed.
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _result = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_extraData, _result);

            // Removal follows OnReceive, so if the callback throws, this line is not reached and
            // the entry stays in the map under the same call ID.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回关系列表接口  
    public void hsp_amigo_queryRelationsAll_onReceive(string res)
    {
        // Reply layout: call ID, an entry count, then per entry group ID, member number, opponent
        // member number, relation code, social point, extra data and registration date, and
        // finally the overall result code.
        HSPUnityPlugin.Log("hsp_amigo_queryRelationsAll_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoRelationsCB)
        {
            HSPAmigo.HSPAmigoRelationsCB cb = objTemp as HSPAmigo.HSPAmigoRelationsCB;
            List<HSPAmigo.HSPAmigoRelationInfo> _relations = new List<HSPAmigo.HSPAmigoRelationInfo>();
            int _size_ = 0;
            // The count decides how many seven-field entries are read. With a count of 2, fourteen
            // fields are read before the result code; with 0 or a negative count the loop is
            // skipped and the callback receives an empty list, but the result code is still read.
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            for (int index = 0; index < _size_; index++)
            {

                string _groudId = null;
                Int64 _memberNo = 0;
                Int64 _opponentMemberNo = 0;
                int _code = 0;
                Int64 _socialPoint = 0;
                string _extraData = null;
                string _regDate = null;

                // These seven reads must keep this order and these types (string, long, long, int,
                // long, string, string) to stay aligned with the reply; one wrong type or position
                // shifts every later field, including the result code.
                HSPUnityPlugin.GetStringValue(ref res, ref _groudId);
                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                HSPUnityPlugin.GetLongValue(ref res, ref _opponentMemberNo);
                HSPUnityPlugin.GetIntValue(ref res, ref _code);
                HSPUnityPlugin.GetLongValue(ref res, ref _socialPoint);
                HSPUnityPlugin.GetStringValue(ref res, ref _extraData);
                HSPUnityPlugin.GetStringValue(ref res, ref _regDate);

                // The int code is cast to RelationCode without a range check; C# allows any int
                // value in an enum, so an unknown code reaches the callback as an unnamed enum
                // value.
                HSPAmigo.HSPAmigoRelationInfo _info_ = new HSPAmigo.HSPAmigoRelationInfo
                {
                    GroudId = _groudId,
                    MemberNo = _memberNo,
                    OpponentMemberNo = _opponentMemberNo,
                    Code = (HSPAmigo.RelationCode)_code,
                    SocialPoint = _socialPoint,
                    ExtraData = _extraData,
                    RegDate = _regDate
                };

                _relations.Add(_info_);
            }

            int _resultCode_ = 0;
            // Read only after the loop has consumed all entries, so a wrong count or a wrong
            // number of per-entry reads would make this pick up a list field instead of the real
            // result code.
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _result = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_relations, _result);

            // Entry removed only after the callback has received the full list and result.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回关注好友结果接口
    public void hsp_amigo_requestSetFollowers_onReceive(string res)
    {
        // Layout: call ID, an entry count, then per entry member number, opponent member number
        // and an int result, then the overall result code. The dismiss, block and cancel-block
        // handlers below parse exactly the same layout.
        HSPUnityPlugin.Log("hsp_amigo_requestSetFollowers_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoRelationResultCB)
        {
            HSPAmigo.HSPAmigoRelationResultCB cb = objTemp as HSPAmigo.HSPAmigoRelationResultCB;
            List<HSPAmigo.HSPAmigoRelationResult> _relations = new List<HSPAmigo.HSPAmigoRelationResult>();
            int _size_ = 0;
            // Each entry carries its own result besides the overall HSPResult, so a reply can
            // report an outcome for each member pair as well as one for the whole call.
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            for (int index = 0; index < _size_; index++)
            {
                Int64 _memberNo = 0;
                Int64 _opponentMemberNo = 0;
                // _result holds the per-entry code; the overall code is kept separately in
                // _hspResult further down.
                int _result = 0;

                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                HSPUnityPlugin.GetLongValue(ref res, ref _opponentMemberNo);
                HSPUnityPlugin.GetIntValue(ref res, ref _result);

                // The per-entry int is cast to RelationResultType unchecked, so values with no
                // named member pass through to the callback unchanged.
                HSPAmigo.HSPAmigoRelationResult _info_ = new HSPAmigo.HSPAmigoRelationResult
                {
                    MemberNo = _memberNo,
                    OpponentMemberNo = _opponentMemberNo,
                    Result = (HSPAmigo.RelationResultType)_result
                };

                _relations.Add(_info_);
            }

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_relations, _hspResult);

            // Removing the entry after dispatch means the call ID is no longer mapped to this
            // callback.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回取消关注结果接口 
    public void hsp_amigo_dismissFollowers_onReceive(string res)
    {
        // Parses the same three-fields-per-entry layout as the set-followers handler and needs the
        // same HSPAmigoRelationResultCB type, so a change to that layout has to be made in both
        // places.
        HSPUnityPlugin.Log("hsp_amigo_dismissFollowers_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);

        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoRelationResultCB)
        {
            HSPAmigo.HSPAmigoRelationResultCB cb = objTemp as HSPAmigo.HSPAmigoRelationResultCB;
            List<HSPAmigo.HSPAmigoRelationResult> _relations = new List<HSPAmigo.HSPAmigoRelationResult>();
            int _size_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            // A count of 0 or less yields an empty list, but the trailing result code is still
            // read and delivered together with it.
            for (int index = 0; index < _size_; index++)
            {

                Int64 _memberNo = 0;
                Int64 _opponentMemberNo = 0;
                int _result = 0;

                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                HSPUnityPlugin.GetLongValue(ref res, ref _opponentMemberNo);
                // Member numbers are read as 64-bit values and the per-entry result as an int, in
                // that fixed order.
                HSPUnityPlugin.GetIntValue(ref res, ref _result);

                HSPAmigo.HSPAmigoRelationResult _info_ = new HSPAmigo.HSPAmigoRelationResult
                {
                    MemberNo = _memberNo,
                    OpponentMemberNo = _opponentMemberNo,
                    Result = (HSPAmigo.RelationResultType)_result
                };

                _relations.Add(_info_);
            }

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_relations, _hspResult);

            // Entry removed after the callback, as in the other Amigo handlers.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回关注好友总数接口
    public void hsp_amigo_queryFollowingCount_onReceive(string res)
    {
        // Reply: call ID, a single count, then the result code. The type check accepts
        // HSPAmigoMatesCountCB, the same type the mates-limit handler expects, so both replies are
        // delivered through one callback signature.
        HSPUnityPlugin.Log("hsp_amigo_queryFollowingCount_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoMatesCountCB)
        {
            HSPAmigo.HSPAmigoMatesCountCB cb = objTemp as HSPAmigo.HSPAmigoMatesCountCB;
            Int64 _count = 0;
            // The count is read with GetLongValue and passed on as Int64, unlike the list sizes
            // elsewhere, which are read as int.
            HSPUnityPlugin.GetLongValue(ref res, ref _count);

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_count, _hspResult);

            // Entry removed once the count and result have been delivered.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回关注好友列表接口  
    public void hsp_amigo_queryFollowingList_onReceive(string res)
    {
        // Reply: call ID, a count, that many member numbers, then the result code.
        HSPUnityPlugin.Log("hsp_amigo_queryFollowingList_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoMatesCB)
        {
            HSPAmigo.HSPAmigoMatesCB cb = objTemp as HSPAmigo.HSPAmigoMatesCB;
            List<Int64> _mates = new List<Int64>();
            int _size_ = 0;
            // For a count of 3, three longs are read and then the result code; a count of 0 gives
            // an empty list.
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            for (int index = 0; index < _size_; index++)
            {
                Int64 _memberNo = 0;
                // Only member numbers are sent here, so the list holds bare Int64 values rather
                // than relation records.
                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                _mates.Add(_memberNo);
            }

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_mates, _hspResult);

            // Entry removed after dispatch.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回好友上限数接口
    public void hsp_amigo_queryMatesLimitCount_onReceive(string res)
    {
        // Same layout and callback type as the following-count handler: call ID, one long value,
        // result code; only the reply name and log text differ.
        HSPUnityPlugin.Log("hsp_amigo_queryMatesLimitCount_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoMatesCountCB)
        {
            HSPAmigo.HSPAmigoMatesCountCB cb = objTemp as HSPAmigo.HSPAmigoMatesCountCB;
            Int64 _count = 0;
            // The limit is read as a long and delivered as Int64.
            HSPUnityPlugin.GetLongValue(ref res, ref _count);

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_count, _hspResult);

            // Entry removed after the callback runs.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回屏蔽好友结果接口  
    public void hsp_amigo_blockProposalMates_onReceive(string res)
    {
        // Same layout as the set-followers reply: count, then member number, opponent member
        // number and per-entry result for each pair, then the overall result code.
        HSPUnityPlugin.Log("hsp_amigo_blockProposalMates_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoRelationResultCB)
        {
            HSPAmigo.HSPAmigoRelationResultCB cb = objTemp as HSPAmigo.HSPAmigoRelationResultCB;
            List<HSPAmigo.HSPAmigoRelationResult> _relations = new List<HSPAmigo.HSPAmigoRelationResult>();
            int _size_ = 0;
            // The loop count comes from the reply itself; nothing bounds it apart from the int
            // range.
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            for (int index = 0; index < _size_; index++)
            {
                Int64 _memberNo = 0;
                Int64 _opponentMemberNo = 0;
                int _result = 0;

                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                HSPUnityPlugin.GetLongValue(ref res, ref _opponentMemberNo);
                HSPUnityPlugin.GetIntValue(ref res, ref _result);

                HSPAmigo.HSPAmigoRelationResult _info_ = new HSPAmigo.HSPAmigoRelationResult
                {
                    MemberNo = _memberNo,
                    OpponentMemberNo = _opponentMemberNo,
                    Result = (HSPAmigo.RelationResultType)_result
                };

                // Entries are appended in reply order, so the list order matches the order in the
                // message.
                _relations.Add(_info_);
            }

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_relations, _hspResult);

            // Entry removed only when the type matched and the callback returned.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //返回取消屏蔽好友结果接口
    public void hsp_amigo_cancelBlockMates_onReceive(string res)
    {
        // Again the three-fields-per-entry relation-result layout, checked against
        // HSPAmigoRelationResultCB.
        HSPUnityPlugin.Log("hsp_amigo_cancelBlockMates_onReceive : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoRelationResultCB)
        {
            HSPAmigo.HSPAmigoRelationResultCB cb = objTemp as HSPAmigo.HSPAmigoRelationResultCB;
            List<HSPAmigo.HSPAmigoRelationResult> _relations = new List<HSPAmigo.HSPAmigoRelationResult>();
            int _size_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _size_);
            for (int index = 0; index < _size_; index++)
            {
                Int64 _memberNo = 0;
                Int64 _opponentMemberNo = 0;
                int _result = 0;

                HSPUnityPlugin.GetLongValue(ref res, ref _memberNo);
                HSPUnityPlugin.GetLongValue(ref res, ref _opponentMemberNo);
                // The per-entry result is read last within each entry, after both member numbers.
                HSPUnityPlugin.GetIntValue(ref res, ref _result);

                HSPAmigo.HSPAmigoRelationResult _info_ = new HSPAmigo.HSPAmigoRelationResult
                {
                    MemberNo = _memberNo,
                    OpponentMemberNo = _opponentMemberNo,
                    Result = (HSPAmigo.RelationResultType)_result
                };

                _relations.Add(_info_);
            }

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnReceive(_relations, _hspResult);

            // Entry removed after the callback.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //自动检索新好友后返回结果接口  
    public void hsp_amigo_requestAutoAddMates_onResult(string res)
    {
        // Reply has no payload: call ID then result code, which is passed to OnResult rather than
        // OnReceive.
        HSPUnityPlugin.Log("hsp_amigo_requestAutoAddMates_onResult : " + res);

        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        // Only the plain HSPAmigoCB type is accepted; any other stored type leaves the reply
        // unhandled.
        if (null != objTemp && objTemp is HSPAmigo.HSPAmigoCB)
        {
            HSPAmigo.HSPAmigoCB cb = objTemp as HSPAmigo.HSPAmigoCB;

            int _resultCode_ = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref _resultCode_);
            HSPResult _hspResult = new HSPResult(_resultCode_);

            //调用 
            cb.OnResult(_hspResult);

            // Entry removed after OnResult returns.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }


    //HSPPAmigo 相关 end
    //--------------------------------------------------------------------------------------
}
//HSPUILauncher 相关
public partial class HSPUnityPluginController : MonoBehaviour
{
    //面板显示
    public void hsp_uiLauncher_uiEventListener_onShow(string res)
    {
        // Broadcast event: res is only logged, no call ID is read and nothing is removed, so every
        // listener in the shared set is notified on every show event.
        HSPUnityPlugin.Log("hsp_uiLauncher_uiEventListener_onShow : " + res);
        // Listeners are called in the set's iteration order, and the set is static, so every
        // registered listener receives every show event regardless of which request opened the
        // panel.
        foreach (HSPUiLauncher.HSPUiEventListener listener in HSPUnityPluginController.sUiEventListnerSet)
        {
            listener.OnShow();
        }
    }

    //隐藏面板
    public void hsp_uiLauncher_uiEventListener_onHide(string res)
    {
        // Same broadcast as the show event, with OnHide called on each registered listener; the
        // message content is not parsed.
        HSPUnityPlugin.Log("hsp_uiLauncher_uiEventListener_onHide : " + res);
        foreach (HSPUiLauncher.HSPUiEventListener listener in HSPUnityPluginController.sUiEventListnerSet)
        {
            listener.OnHide();
        }
    }

    //关闭面板
    public void hsp_uiLauncher_uiEventListener_onClose(string res)
    {
        // Close is signalled separately from hide; each listener gets OnClose, and listeners stay
        // registered afterwards.
        HSPUnityPlugin.Log("hsp_uiLauncher_uiEventListener_onClose : " + res);
        foreach (HSPUiLauncher.HSPUiEventListener listener in HSPUnityPluginController.sUiEventListnerSet)
        {
            listener.OnClose();
        }
    }
}
//HSPUILauncher 相关  end
//--------------------------------------------------------------------------------------


//Facebook 相关
public partial class HSPUnityPluginController : MonoBehaviour
{
    //Facebook 相关
    //账户登录回调
    public void hsp_facebook_login_onLogin(string res)
    {
        // Reply: call ID then result code. Most Facebook and Twitter handlers below follow this
        // two-field layout and differ only in the expected callback type and the method they
        // invoke.
        HSPUnityPlugin.Log("hsp_facebook_login_onLogin : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        // The type check ensures a callback registered for a different operation is never invoked
        // here; on a mismatch the reply is dropped and the entry kept.
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookLoginCB)
        {
            HSPFacebook.HSPFacebookLoginCB cb = objTemp as HSPFacebook.HSPFacebookLoginCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnLogin(hspResult);
            // Removal comes after OnLogin, so a throwing callback leaves its entry in the map.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //账户登出回调
    public void hsp_facebook_logout_onLogout(string res)
    {
        // Two-field reply: call ID and result code, dispatched to OnLogout.
        HSPUnityPlugin.Log("hsp_facebook_logout_onLogout : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookLogoutCB)
        {
            HSPFacebook.HSPFacebookLogoutCB cb = objTemp as HSPFacebook.HSPFacebookLogoutCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnLogout(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //验证授权有效性回调
    public void hsp_facebook_verifyAuthentication_onAuthenticationVerify(string res)
    {
        // Two-field reply dispatched to OnAuthenticationVerify; no payload besides the result
        // code.
        HSPUnityPlugin.Log("hsp_facebook_verifyAuthentication_onAuthenticationVerify : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookVerifyAuthenticationCB)
        {
            HSPFacebook.HSPFacebookVerifyAuthenticationCB cb = objTemp as HSPFacebook.HSPFacebookVerifyAuthenticationCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnAuthenticationVerify(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //图文分享回调
    public void hsp_facebook_feed_onFeed(string res)
    {
        // Plain feed reply; requires HSPFacebookFeedCB, a different type from the UI feed
        // callback.
        HSPUnityPlugin.Log("hsp_facebook_feed_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookFeedCB)
        {
            HSPFacebook.HSPFacebookFeedCB cb = objTemp as HSPFacebook.HSPFacebookFeedCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }

    }
    //游戏内推送截屏图回调
    public void hsp_facebook_uploadScreenShot_onImageUpload(string res)
    {
        // Same layout as the image-path upload reply and both call a method named OnImageUpload,
        // but this one requires HSPFacebookUploadScreenShotCB, so callbacks are not
        // interchangeable between the two.
        HSPUnityPlugin.Log("hsp_facebook_uploadScreenShot_onImageUpload : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookUploadScreenShotCB)
        {
            HSPFacebook.HSPFacebookUploadScreenShotCB cb = objTemp as HSPFacebook.HSPFacebookUploadScreenShotCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);


            //调用   
            cb.OnImageUpload(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }

    }

    // 游戏内推送图回调
    public void hsp_facebook_uploadImagePath_onImageUpload(string res)
    {
        // Requires HSPFacebookUploadImageCB; the reply carries only the result code after the call
        // ID.
        HSPUnityPlugin.Log("hsp_facebook_uploadImagePath_onImageUpload : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookUploadImageCB)
        {
            HSPFacebook.HSPFacebookUploadImageCB cb = objTemp as HSPFacebook.HSPFacebookUploadImageCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnImageUpload(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }

    }

    //UI图文分享回调
    public void hsp_facebook_feedByUI_onFeed(string res)
    {
        // Distinct from the plain feed handler: requires HSPFacebookFeedByUICB, so a callback
        // registered for the plain feed call is not dispatched here.
        HSPUnityPlugin.Log("hsp_facebook_feedByUI_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookFeedByUICB)
        {
            HSPFacebook.HSPFacebookFeedByUICB cb = objTemp as HSPFacebook.HSPFacebookFeedByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }

    }
    //游戏内推送截屏图回调
    public void hsp_facebook_uploadSreenShotByUI_onImageUpload(string res)
    {
        // UI variant of the screen-shot upload, checked against HSPFacebookUploadScreenShotByUICB.
        HSPUnityPlugin.Log("hsp_facebook_uploadSreenShotByUI_onImageUpload : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookUploadScreenShotByUICB)
        {
            HSPFacebook.HSPFacebookUploadScreenShotByUICB cb = objTemp as HSPFacebook.HSPFacebookUploadScreenShotByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用   
            cb.OnImageUpload(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }

    }

    // 游戏内推送图回调
    public void hsp_facebook_uploadImagePathByUI_onImageUpload(string res)
    {
        // UI variant of the image-path upload, checked against HSPFacebookUploadImageByUICB.
        HSPUnityPlugin.Log("hsp_facebook_uploadImagePathByUI_onImageUpload : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookUploadImageByUICB)
        {
            HSPFacebook.HSPFacebookUploadImageByUICB cb = objTemp as HSPFacebook.HSPFacebookUploadImageByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnImageUpload(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //请求Facebook账号名回调
    public void hsp_facebook_requestUserName_onUserNameReceive(string res)
    {
        // Reply: call ID, the user name string, then the result code.
        HSPUnityPlugin.Log("hsp_facebook_requestUserName_onUserNameReceive : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookRequestUserNameCB)
        {
            HSPFacebook.HSPFacebookRequestUserNameCB cb = objTemp as HSPFacebook.HSPFacebookRequestUserNameCB;
            string userName = string.Empty;
            // The name must be read before the result code, matching the reply order.
            HSPUnityPlugin.GetStringValue(ref res, ref userName);
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnUserNameReceive(userName, hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }
    // Facebook 好友会员号回调
    public void hsp_facebook_queryHSPMemberNos_onHSPMemberNosReceive(string res)
    {
        // Reply: call ID, a profile count, that many member numbers, then the result code.
        HSPUnityPlugin.Log("hsp_facebook_queryHSPMemberNos_onHSPMemberNosReceive : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookQueryHSPMemberNosCB)
        {
            HSPFacebook.HSPFacebookQueryHSPMemberNosCB cb = objTemp as HSPFacebook.HSPFacebookQueryHSPMemberNosCB;
            List<HSPFacebookProfile> hspfbProfiles = new List<HSPFacebookProfile>();
            // 获取会员个数，并循环获取会员号
            int hspfbProfilesSize = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref hspfbProfilesSize);
            for (int index = 0; index < hspfbProfilesSize; index++)
            {
                int hspMemberNo = 0;
                // Each member number is read with GetIntValue and wrapped in its own
                // HSPFacebookProfile, so a positive count gives exactly that many profiles in
                // reply order.
                HSPUnityPlugin.GetIntValue(ref res, ref hspMemberNo);
                HSPFacebookProfile hspfbProfile = new HSPFacebookProfile(hspMemberNo);
                hspfbProfiles.Add(hspfbProfile);
            }
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnHSPMemberNosReceive(hspfbProfiles, hspResult);

            // Entry removed after the profile list and result have been delivered.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //发送应用请求回调
    public void hsp_facebook_sendAppRequest_onAppRequestSend(string res)
    {
        // Two-field reply dispatched to OnAppRequestSend.
        HSPUnityPlugin.Log("hsp_facebook_sendAppRequest_onAppRequestSend : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPFacebook.HSPFacebookSendAppRequestCB)
        {
            HSPFacebook.HSPFacebookSendAppRequestCB cb = objTemp as HSPFacebook.HSPFacebookSendAppRequestCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnAppRequestSend(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }
    //Facebook 相关   end
    //-------------------------------------------------------------------------------------
}


//Twitter相关
public partial class HSPUnityPluginController : MonoBehaviour
{
    //账户登录回调
    public void hsp_twitter_login_onLogin(string res)
    {
        // Twitter handlers mirror the Facebook ones: call ID, an optional payload, the result
        // code, type-checked dispatch, then removal of the map entry.
        HSPUnityPlugin.Log("hsp_twitter_login_onLogin : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterLoginCB)
        {
            HSPTwitter.HSPTwitterLoginCB cb = objTemp as HSPTwitter.HSPTwitterLoginCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnLogin(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //账户登出回调
    public void hsp_twitter_logout_onLogout(string res)
    {
        // Two-field reply; requires HSPTwitterLogoutCB.
        HSPUnityPlugin.Log("hsp_twitter_logout_onLogout : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterLogoutCB)
        {
            HSPTwitter.HSPTwitterLogoutCB cb = objTemp as HSPTwitter.HSPTwitterLogoutCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnLogout(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //验证授权有效性回调
    public void hsp_twitter_verifyAuthentication_onAuthenticationVerify(string res)
    {
        // Two-field reply dispatched to OnAuthenticationVerify on the Twitter callback type.
        HSPUnityPlugin.Log("hsp_twitter_verifyAuthentication_onAuthenticationVerify : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterVerifyAuthenticationCB)
        {
            HSPTwitter.HSPTwitterVerifyAuthenticationCB cb = objTemp as HSPTwitter.HSPTwitterVerifyAuthenticationCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnAuthenticationVerify(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //图文分享回调
    public void hsp_twitter_feed_onFeed(string res)
    {
        // Plain feed reply; requires HSPTwitterFeedCB.
        HSPUnityPlugin.Log("hsp_twitter_feed_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedCB)
        {
            HSPTwitter.HSPTwitterFeedCB cb = objTemp as HSPTwitter.HSPTwitterFeedCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //游戏内推送截屏图回调
    public void hsp_twitter_feedScreenShot_onFeed(string res)
    {
        // The screen-shot and image-path feeds both call OnFeed but require different callback
        // types, so each reply reaches only the callback registered for its own operation.
        HSPUnityPlugin.Log("hsp_twitter_feedScreenShot_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedScreenShotCB)
        {
            HSPTwitter.HSPTwitterFeedScreenShotCB cb = objTemp as HSPTwitter.HSPTwitterFeedScreenShotCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用   
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //游戏内推送图回调    
    public void hsp_twitter_feedImagePath_onFeed(string res)
    {
        // Requires HSPTwitterFeedImageCB; only the result code follows the call ID.
        HSPUnityPlugin.Log("hsp_twitter_feedImagePath_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedImageCB)
        {
            HSPTwitter.HSPTwitterFeedImageCB cb = objTemp as HSPTwitter.HSPTwitterFeedImageCB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //UI图文分享回调
    public void hsp_twitter_feedByUI_onFeed(string res)
    {
        // UI feed variant, checked against HSPTwitterFeedByUICB.
        HSPUnityPlugin.Log("hsp_twitter_feedByUI_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedByUICB)
        {
            HSPTwitter.HSPTwitterFeedByUICB cb = objTemp as HSPTwitter.HSPTwitterFeedByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //游戏内推送截屏图回调
    public void hsp_twitter_feedScreenShotByUI_onFeed(string res)
    {
        // UI screen-shot feed variant, checked against HSPTwitterFeedScreenShotByUICB.
        HSPUnityPlugin.Log("hsp_twitter_feedScreenShotByUI_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedScreenShotByUICB)
        {
            HSPTwitter.HSPTwitterFeedScreenShotByUICB cb = objTemp as HSPTwitter.HSPTwitterFeedScreenShotByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用   
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //游戏内推送图回调
    public void hsp_twitter_feedImagePathByUI_onFeed(string res)
    {
        // UI image-path feed variant, checked against HSPTwitterFeedImageByUICB.
        HSPUnityPlugin.Log("hsp_twitter_feedImagePathByUI_onFeed : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterFeedImageByUICB)
        {
            HSPTwitter.HSPTwitterFeedImageByUICB cb = objTemp as HSPTwitter.HSPTwitterFeedImageByUICB;
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFeed(hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //请求Twitter账号名回调
    public void hsp_twitter_requestUserName_onUserNameReceive(string res)
    {
        // Reply: call ID, user name string, result code; userName starts as an empty string, not
        // null.
        HSPUnityPlugin.Log("hsp_twitter_requestUserName_onUserNameReceive : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterRequestUserNameCB)
        {
            HSPTwitter.HSPTwitterRequestUserNameCB cb = objTemp as HSPTwitter.HSPTwitterRequestUserNameCB;
            string userName = string.Empty;
            HSPUnityPlugin.GetStringValue(ref res, ref userName);
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnUserNameReceive(userName, hspResult);
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }

    //Twitter 好友选择器界面的回调
    public void hsp_twitter_requestFriendList_onFriendListReceive(string res)
    {
        // Reply: call ID, a friend count, that many friend IDs, then the result code.
        HSPUnityPlugin.Log("hsp_twitter_requestFriendList_onFriendListReceive : " + res);
        int callID = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref callID);
        object objTemp = HSPUnityPluginController.sHandlerMap[callID];
        if (null != objTemp && objTemp is HSPTwitter.HSPTwitterRequestFriendListCB)
        {
            HSPTwitter.HSPTwitterRequestFriendListCB cb = objTemp as HSPTwitter.HSPTwitterRequestFriendListCB;
            List<long> friendIDList = new List<long>();
            // 获取好友个数，并循环获取Twitter ID
            int twitterIDListSize = 0;
            // Friend IDs are read as long; with a count of 3, three longs are read and then the
            // result code, and a count of 0 or less gives an empty list.
            HSPUnityPlugin.GetIntValue(ref res, ref twitterIDListSize);
            for (int index = 0; index < twitterIDListSize; index++)
            {
                long twitterID = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref twitterID);
                friendIDList.Add(twitterID);
            }
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult hspResult = new HSPResult(resultCode);

            //调用 
            cb.OnFriendListReceive(friendIDList, hspResult);
            // Entry removed after the friend list has been delivered.
            HSPUnityPluginController.sHandlerMap.Remove(callID);
        }
    }
    //Twitter相关 end
    //------------------------------------------------------------------------------
}

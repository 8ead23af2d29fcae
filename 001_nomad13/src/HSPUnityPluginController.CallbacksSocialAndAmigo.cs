/*
 * Turns encoded reply strings for social-graph and mate-relation requests into typed values and
 * hands them to the callback object registered for each request. Every method takes the same path.
 * It logs the raw string, reads a handler id from its front and looks that id up in the shared
 * sHandlerMap. Only when the stored object has the expected callback type does it read the
 * remaining fields in a fixed order, wrap the trailing int in an HSPResult, invoke the callback
 * and remove the map entry. Each read takes res by ref, and successive calls yield successive
 * fields, so the read order is the message layout, with the result code last. Several Amigo
 * methods accept the same callback type, so the type check alone cannot tell their replies apart;
 * the id does.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class HSPUnityPluginController : MonoBehaviour
{
    #region - Social :: HSPSocial.queryFollowingMembers -

    /// <summary>
    /// Decodes the following-members reply, laid out as handler id, a count n, n member numbers as
    /// longs, then the result code. For example, a count of 2 produces a two-element list, and the
    /// int after the second long becomes the result.
    /// </summary>
    public void hsp_social_queryFollowingMembers_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryFollowingMembers_onMembersReceive : " + res);

        // The -1 is only a starting value; the lookup below uses whatever GetIntValue leaves here,
        // so -1 is looked up if nothing is written.
        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        // The id is the only link between this reply and the request that stored the callback, and
        // the map holds callbacks of many types, so the object is checked before use.
        object handler = (object)sHandlerMap [handlerId];
        
        // If the entry is null or holds another callback type, the method stops here: nothing more
        // is read, no callback runs and the entry stays in the map.
        if (handler != null && handler is HSPSocial.HSPQueryFollowingMembersCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            // The count must be read before the loop and before the result code, because it says
            // how many long reads follow.
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // A count of zero or less skips the loop, so the callback receives an empty list, not
            // null.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            // Read only after all n members, so a count that disagrees with the number of longs
            // actually sent shifts which value lands here.
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result

            // The raw int is passed through unchanged; what it means is decided inside HSPResult.
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryFollowingMembersCB)handler).OnMembersReceive(members, hspResult);
            
            
            // Removal follows the callback, so the entry still exists while OnMembersReceive runs,
            // and a later reply carrying this id will not reach this handler.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Social :: HSPSocial.queryBlockingMembers -

    /// <summary>
    /// Decodes the blocking-members reply with the same layout as the following-members handler:
    /// id, count, that many longs, result.
    /// </summary>
    public void hsp_social_queryBlockingMembers_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryBlockingMembers_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Only an HSPQueryBlockingMembersCB is accepted, so an id whose entry is a callback for a
        // different query is left untouched.
        if (handler != null && handler is HSPSocial.HSPQueryBlockingMembersCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // Members are appended in message order; nothing here sorts or removes repeated
            // numbers.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryBlockingMembersCB)handler).OnMembersReceive(members, hspResult);
            
            // Clearing the entry only after a successful type match means unmatched entries remain
            // registered.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Social :: HSPSocial.queryFollowers -
    
    /// <summary>
    /// Decodes the followers reply: id, count, member numbers as longs, then the result code.
    /// </summary>
    public void hsp_social_queryFollowers_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryFollowers_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // The accepted type is HSPQueryFollowersCB; the parsing below matches the other
        // member-list handlers exactly.
        if (handler != null && handler is HSPSocial.HSPQueryFollowersCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // With a count of 3 the loop performs three long reads and yields a three-element
            // list; the same number appearing twice is kept twice because a List is used.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryFollowersCB)handler).OnMembersReceive(members, hspResult);
            
            
            // The entry is removed last, after the callback has returned.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Social :: HSPSocial.queryMembersRecommended -

    /// <summary>
    /// Decodes the recommended-members reply, which uses the plain member-list layout: id, count,
    /// longs, result.
    /// </summary>
    public void hsp_social_queryMembersRecommended_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryMembersRecommended_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // A stored object of any type other than HSPQueryMembersRecommendedCB causes the reply to
        // be ignored.
        if (handler != null && handler is HSPSocial.HSPQueryMembersRecommendedCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // Each member starts at 0 and takes whatever GetLongValue writes into it.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            // The status is the last field of the message and is read after the member list.
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryMembersRecommendedCB)handler).OnMembersReceive(members, hspResult);
            
            
            // After this removal the id no longer maps to this callback.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.queryMembersWithNickname -

    /// <summary>
    /// Decodes the nickname-search reply; the layout is the same as the other member-list replies.
    /// </summary>
    public void hsp_social_queryMembersWithNickname_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryMembersWithNickname_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Accepts only HSPQueryMembersWithNicknameCB; the callback receives numbers, not
        // nicknames, because only longs are read for each entry.
        if (handler != null && handler is HSPSocial.HSPQueryMembersWithNicknameCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // The count read just above sets the number of iterations, so a count of 0 gives an
            // empty result list.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryMembersWithNicknameCB)handler).OnMembersReceive(members, hspResult);
            
            
            // The entry is removed only when the type check succeeded.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.queryMembersPlayedGame -

    /// <summary>
    /// Decodes the played-game members reply: id, count n, n member numbers, result code.
    /// </summary>
    public void hsp_social_queryMembersPlayedGame_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryMembersPlayedGame_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // The check is for HSPQueryMembersPlayedGameCB; any other stored type is left in place.
        if (handler != null && handler is HSPSocial.HSPQueryMembersPlayedGameCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // Entries keep the order in which they appear in the message.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryMembersPlayedGameCB)handler).OnMembersReceive(members, hspResult);
            
            
            // Removing here finishes the request that registered this handler.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.queryFollowingMembersPlayedGame -

    /// <summary>
    /// Decodes the reply for followed members who played the game; same four-part layout as the
    /// other member lists.
    /// </summary>
    public void hsp_social_queryFollowingMembersPlayedGame_onMembersReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryFollowingMembersPlayedGame_onMembersReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Only HSPQueryFollowingMembersPlayedGameCB passes; the list is built only after this
        // check.
        if (handler != null && handler is HSPSocial.HSPQueryFollowingMembersPlayedGameCB)
        {
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // For a count of 1 exactly one long is read before the result code.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members.Add(member);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryFollowingMembersPlayedGameCB)handler).OnMembersReceive(members, hspResult);
            
            
            // The entry is dropped after the callback returns.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.queryFollowingMemberIDs -

    /// <summary>
    /// Decodes a reply carrying two independent lists: count n, n member numbers, count m, m id
    /// strings, then the result code. With n = 2 and m = 2 the reads are two longs, an int, two
    /// strings and a final int.
    /// </summary>
    public void hsp_social_queryFollowingMemberIDs_onMemberIDsReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryFollowingMemberIDs_onMemberIDsReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPSocial.HSPQueryFollowingMemberIDsCB)
        {
            // The member list is filled first because its count and values precede the string list
            // in the message.
            List<long> members = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount);
            
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member);
                members.Add(member);
            }

            // Nothing pairs the two lists; each has its own count, so they can differ in length.
            List<string> idpIds = new List<string>();
            
            int idpIdCount = 0;
            // This second count is read only after all n longs, so it must follow the member list
            // in the message.
            HSPUnityPlugin.GetIntValue (ref res, ref idpIdCount);
            
            for(int i = 0; i < idpIdCount; i++)
            {
                // Each string starts as null and holds whatever GetStringValue writes, which then
                // goes into the list.
                string idpId = null;
                HSPUnityPlugin.GetStringValue (ref res, ref idpId);
                idpIds.Add(idpId);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPQueryFollowingMemberIDsCB)handler).OnMemberIDsReceive(members, idpIds, hspResult);
            
            
            // Removal happens once the callback has received both lists.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.sendRecommendingSMS -
    
    /// <summary>
    /// Decodes the recommendation-SMS reply, the shortest layout here: just the handler id and the
    /// result code.
    /// </summary>
    public void hsp_social_sendRecommendingSMS_onSMSSend(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_sendRecommendingSMS_onSMSSend : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // With no payload, the type check on HSPSendRecommendingSMSCB is the only gate before the
        // result is read.
        if (handler != null && handler is HSPSocial.HSPSendRecommendingSMSCB)
        {
            int result = 0;
            // The int directly after the id is the result code.
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // callback
            ((HSPSocial.HSPSendRecommendingSMSCB)handler).OnSMSSend(hspResult);


            // The entry is dropped after OnSMSSend returns.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.sendRecommendingEmail -
    
    /// <summary>
    /// Decodes the recommendation-email reply; like the SMS reply it carries only the id and the
    /// result code.
    /// </summary>
    public void hsp_social_sendRecommendingEmail_onEmailSend(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_sendRecommendingEmail_onEmailSend : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Only HSPSendRecommendingEmailCB is accepted.
        if (handler != null && handler is HSPSocial.HSPSendRecommendingEmailCB)
        {
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // call back
            ((HSPSocial.HSPSendRecommendingEmailCB)handler).OnEmailSend(hspResult);


            // Removal ends the registration for this id.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Social :: HSPSocial.queryHSPMemberNos -
    
    /// <summary>
    /// Decodes a string-to-long map reply: id, a pair count, that many (string key, long value)
    /// pairs, then the result code.
    /// </summary>
    public void hsp_social_queryHSPMemberNos_onHSPMemberNosReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryHSPMemberNos_onHSPMemberNosReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPSocial.HSPQueryHSPMemberNosCB)
        { 
            int mapCount  = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref mapCount);
            
            // Keyed by string with long values, the reverse of the map built in the idp-ids
            // handler below.
            Dictionary<string, long> map = new Dictionary<string, long>();
            
            for(int i = 0; i < mapCount; i++)
            {
                // Key and value are reset on every pass so each pair is read fresh.
                string key = string.Empty;
                long value = 0;

                HSPUnityPlugin.GetStringValue (ref res, ref key);
                HSPUnityPlugin.GetLongValue (ref res, ref value);
                
                // Dictionary.Add throws on a repeated key, so the callback is then not reached and
                // the entry is not removed.
                map.Add(key, value);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // call back
            ((HSPSocial.HSPQueryHSPMemberNosCB)handler).onHSPMemberNosReceive(map, hspResult);


            // The entry is removed once the full map has been delivered.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Social :: HSPSocial.queryIdpIds -
    
    /// <summary>
    /// Decodes a long-to-string map reply: id, a pair count, that many (long key, string value)
    /// pairs, then the result code.
    /// </summary>
    public void hsp_social_queryIdpIds_onOauthIDsReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_social_queryIdpIds_onOauthIDsReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPSocial.HSPQueryIdpIdsCB)
        {
            int mapCount  = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref mapCount);
            
            // Keyed by long with string values, mirroring the member-number map above.
            Dictionary<long, string> map = new Dictionary<long, string>();
            
            for(int i = 0; i < mapCount; i++)
            {
                long key = 0;
                string value = string.Empty;
                
                // Here the long comes before the string in each pair, the opposite order from the
                // member-number handler, so the two parsers are not interchangeable.
                HSPUnityPlugin.GetLongValue (ref res, ref key);
                HSPUnityPlugin.GetStringValue (ref res, ref value);
                
                // A repeated key makes Dictionary.Add throw, which stops the method before the
                // callback.
                map.Add(key, value);
            }
            
            int result = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref result); // result
            
            HSPResult hspResult = new HSPResult(result);
            
            // call back
            ((HSPSocial.HSPQueryIdpIdsCB)handler).onOauthIDsReceive(map, hspResult);
            
            
            // The entry is removed after onOauthIDsReceive returns.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.proposeMates -
    /// <summary>
    /// Decodes a relation-result reply: id, a count, that many records of (member number, opponent
    /// member number, int outcome), then the status.
    /// </summary>
    public void hsp_amigo_proposeMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_proposeMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // HSPAmigoRelationResultCB is shared by the propose, accept, reject, dismiss,
        // delete-proposal and block handlers, so the id alone decides which request this reply
        // belongs to.
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            // This count sets how many three-field records follow.
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            // For a count of 2 the loop reads long, long, int twice, producing two records in
            // message order.
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                // The outcome int is read after both member numbers, matching the record layout.
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                // The cast does not validate the value, so an int with no matching
                // RelationResultType member still becomes an enum value.
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            // The overall status follows all records and is separate from each record's outcome.
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
			// The entry is removed after the callback has returned.
			sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Amigo :: HSPAmigo.acceptMates -
    /// <summary>
    /// Decodes the accept-mates reply, which uses the same record layout as the propose-mates
    /// reply.
    /// </summary>
    public void hsp_amigo_acceptMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_acceptMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // The shared relation-result callback type is accepted, so parsing matches every other
        // handler that uses it.
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        {
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                // Each record ends with its own outcome code, so one reply can report a different
                // outcome per opponent.
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
			// After removal this id maps to nothing from this request.
			sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.rejectMates -
    /// <summary>
    /// Decodes the reject-mates reply: id, record count, member/opponent/outcome records, status.
    /// </summary>
    public void hsp_amigo_rejectMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_rejectMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Same callback type and same parsing as the other relation-result handlers.
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
            // Removal is the last step, after the callback.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.dismissMates -
    /// <summary>
    /// Decodes the dismiss-mates reply with the relation-result record layout.
    /// </summary>
    public void hsp_amigo_dismissMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_dismissMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                // The outcome is converted to RelationResultType without a range check.
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
			// The entry is cleared only for a matching handler.
			sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.deleteMatesProposal -
    /// <summary>
    /// Decodes the delete-proposal reply, again a list of relation-result records followed by the
    /// status.
    /// </summary>
    public void hsp_amigo_deleteMatesProposal_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_deleteMatesProposal_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                // A new record object is created per pass, so each list element is distinct.
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
			// Dropping the entry completes the request.
			sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Amigo :: HSPAmigo.blockMates -
    /// <summary>
    /// Decodes the block-mates reply using the relation-result layout: id, count, three-field
    /// records, status.
    /// </summary>
    public void hsp_amigo_blockMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_blockMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Any stored HSPAmigoRelationResultCB passes, whichever request registered it.
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationResultCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationResult> result = new List<HSPAmigo.HSPAmigoRelationResult>();
            
            int resultCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultCount);
            
            for(int i = 0; i < resultCount; i++)
            {
                long memberNo = 0;
                long opponentMemberNo = 0;
                int rel_result = 0;
                
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                HSPUnityPlugin.GetIntValue (ref res, ref rel_result);
                
                HSPAmigo.HSPAmigoRelationResult data = new HSPAmigo.HSPAmigoRelationResult();
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                data.Result = (HSPAmigo.RelationResultType) rel_result;
                
                result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationResultCB)handler).OnReceive(result,hspResult);
            
			// The entry is removed after OnReceive returns.
			sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Amigo :: HSPAmigo.queryProposedMatesCount -
    /// <summary>
    /// Decodes a count reply: id, one long count, then the status; no list is built.
    /// </summary>
    public void hsp_amigo_queryProposedMatesCount_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryProposedMatesCount_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // HSPAmigoMatesCountCB is also accepted by the mates-count and blocking-count handlers
        // below.
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCountCB)
        { 
            long count = 0;
            
            // The count is a long, read before the status, and passed through without checks.
            HSPUnityPlugin.GetLongValue (ref res, ref count);
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCountCB)handler).OnReceive(count,hspResult);
            
            // The entry is removed after the count is delivered.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Amigo :: HSPAmigo.queryProposedMates -
    /// <summary>
    /// Decodes the proposed-mates reply: id, a count, that many member numbers, then the status.
    /// </summary>
    public void hsp_amigo_queryProposedMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryProposedMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // HSPAmigoMatesCB is shared with the mates and blocking-members list handlers.
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCB)
        {
            // list data
            List<long> members_result = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // A count of 0 yields an empty list, which is still passed to the callback.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members_result.Add(member);
            }
            
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCB)handler).OnReceive(members_result,hspResult);
            
            // Removal follows the callback.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion    

    #region - Amigo :: HSPAmigo.queryAmigoMatesCount -
    /// <summary>
    /// Decodes the mates-count reply, which has the same layout as the proposed-mates count: id,
    /// long, status.
    /// </summary>
    public void hsp_amigo_queryAmigoMatesCount_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryAmigoMatesCount_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCountCB)
        { 
            long count = 0;
            
            // Only one long is read; anything after it up to the status is not expected.
            HSPUnityPlugin.GetLongValue (ref res, ref count);
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCountCB)handler).OnReceive(count,hspResult);
            
            // The entry is cleared after delivery.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion

    #region - Amigo :: HSPAmigo.queryAmigoMates -
    /// <summary>
    /// Decodes the mates list reply: id, count, member numbers as longs, status.
    /// </summary>
    public void hsp_amigo_queryAmigoMates_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryAmigoMates_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCB)
        {
            // list data
            List<long> members_result = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            // Members are appended in the order received.
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members_result.Add(member);
            }
            
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCB)handler).OnReceive(members_result,hspResult);
            
            // Removing the entry ends this request's registration.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion    
    #region - Amigo :: HSPAmigo.queryAmigoBlockingMembersCount -
    /// <summary>
    /// Decodes the blocking-members count reply: id, one long count, status.
    /// </summary>
    public void hsp_amigo_queryAmigoBlockingMembersCount_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryAmigoBlockingMembersCount_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Shares HSPAmigoMatesCountCB with the other two count handlers.
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCountCB)
        { 
            long count = 0;
            
            HSPUnityPlugin.GetLongValue (ref res, ref count);
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCountCB)handler).OnReceive(count,hspResult);
            
            // The entry is removed after OnReceive returns.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    
    #region - Amigo :: HSPAmigo.queryAmigoBlockingMembers -
    /// <summary>
    /// Decodes the blocking-members list reply with the same layout as the mates list.
    /// </summary>
    public void hsp_amigo_queryAmigoBlockingMembers_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryAmigoBlockingMembers_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Accepts the shared HSPAmigoMatesCB, so the id must identify the request.
        if (handler != null && handler is HSPAmigo.HSPAmigoMatesCB)
        {
            // list data
            List<long> members_result = new List<long>();
            
            int arrayCount = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref arrayCount); // arrayCount
            
            for(int i = 0; i < arrayCount; i++)
            {
                long member = 0;
                HSPUnityPlugin.GetLongValue (ref res, ref member); // member
                members_result.Add(member);
            }
            
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoMatesCB)handler).OnReceive(members_result,hspResult);
            
            // Removal happens after the callback.
            sHandlerMap.Remove(handlerId);
        }
    }
    #endregion
    #region - Amigo :: HSPAmigo.queryRelations -
    /// <summary>
    /// Decodes relation details: id, a count, that many seven-field records, then the status.
    /// </summary>
    public void hsp_amigo_queryRelations_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_queryRelations_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Only HSPAmigoRelationsCB is accepted; this is the only handler building
        // HSPAmigoRelationInfo records.
        if (handler != null && handler is HSPAmigo.HSPAmigoRelationsCB)
        { 
            // list data
            List<HSPAmigo.HSPAmigoRelationInfo> infos_result = new List<HSPAmigo.HSPAmigoRelationInfo>();
            
            int infosCount = 0;
            // This count decides how many seven-field records are read.
            HSPUnityPlugin.GetIntValue (ref res, ref infosCount);
            
            // For a count of 1 the reads are string, long, long, int, long, string, string, and
            // then the status int.
            for(int i = 0; i < infosCount; i++)
            {
                string groupId = null;
                long memberNo = 0;
                long opponentMemberNo = 0;
                int code = 0;
                long s_point = 0;
                string extraData = null;
                string reg_date = null;
                
                // The read order must match the record layout exactly; reading any field out of
                // turn shifts every later value.
                HSPUnityPlugin.GetStringValue (ref res, ref groupId);
                HSPUnityPlugin.GetLongValue (ref res, ref memberNo);
                HSPUnityPlugin.GetLongValue (ref res, ref opponentMemberNo);
                HSPUnityPlugin.GetIntValue (ref res, ref code);
                HSPUnityPlugin.GetLongValue (ref res, ref s_point);
                HSPUnityPlugin.GetStringValue (ref res, ref extraData);
                HSPUnityPlugin.GetStringValue (ref res, ref reg_date);
                
                HSPAmigo.HSPAmigoRelationInfo data = new HSPAmigo.HSPAmigoRelationInfo();
                // The group id is stored on the property as it is spelled, GroudId.
                data.GroudId = groupId;
                data.MemberNo = memberNo;
                data.OpponentMemberNo = opponentMemberNo;
                // The int is cast to RelationCode without validation, so undefined values pass
                // through.
                data.Code = (HSPAmigo.RelationCode) code;
                data.SocialPoint = s_point;
                data.ExtraData = extraData;
                // The registration date stays a string; no date parsing happens here.
                data.RegDate = reg_date;
                
                infos_result.Add(data);
            }
            
            // result            
            int resultStatus = 0;
            // The status comes after all records.
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoRelationsCB)handler).OnReceive(infos_result,hspResult);
            
			// The entry is removed after the records are delivered.
			sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.requestSetSocialPoint -
    /// <summary>
    /// Decodes the set-social-point reply, which carries only the id and the status.
    /// </summary>
    public void hsp_amigo_requestSetSocialPoint_onResult(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_requestSetSocialPoint_onResult : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // HSPAmigoCB is shared with the set-extra-data handler below.
        if (handler != null && handler is HSPAmigo.HSPAmigoCB)
        {
            // result            
            int resultStatus = 0;
            // The status is the only field read after the id.
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoCB)handler).OnResult(hspResult);
            
            // The entry is dropped after OnResult returns.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.querySocialPoint -
    /// <summary>
    /// Decodes the social-point query reply: id, one long point value, status.
    /// </summary>
    public void hsp_amigo_querySocialPoint_onReceive(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_querySocialPoint_onReceive : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Only HSPAmigoQuerySocialPointCB passes the check.
        if (handler != null && handler is HSPAmigo.HSPAmigoQuerySocialPointCB)
        { 
            long socialPoint = 0;
            
            // The point value is read before the status and delivered as a long without checks.
            HSPUnityPlugin.GetLongValue (ref res, ref socialPoint);
            
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
			((HSPAmigo.HSPAmigoQuerySocialPointCB)handler).OnReceive(socialPoint,hspResult);
            
			// The entry is removed after the value is delivered.
			sHandlerMap.Remove(handlerId);
        }
    }

    #endregion

    #region - Amigo :: HSPAmigo.requestSetExtraData -
    /// <summary>
    /// Decodes the set-extra-data reply: id followed only by the status.
    /// </summary>
    public void hsp_amigo_requestSetExtraData_onResult(string res)
    {
        HSPUnityPlugin.Log ("hsp_amigo_requestSetExtraData_onResult : " + res);

        int handlerId = -1;
        HSPUnityPlugin.GetIntValue (ref res, ref handlerId);
        object handler = (object)sHandlerMap [handlerId];
        
        // Accepts the same HSPAmigoCB type as the set-social-point handler.
        if (handler != null && handler is HSPAmigo.HSPAmigoCB)
        {
            // result            
            int resultStatus = 0;
            HSPUnityPlugin.GetIntValue (ref res, ref resultStatus);
            
            HSPResult hspResult = new HSPResult(resultStatus);
            
            // callback
            ((HSPAmigo.HSPAmigoCB)handler).OnResult(hspResult);
            
            // Removal is the final step, so this id no longer reaches this callback.
            sHandlerMap.Remove(handlerId);
        }
    }

    #endregion
}

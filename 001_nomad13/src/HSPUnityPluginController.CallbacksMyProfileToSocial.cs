/*
 * Receives encoded result strings for profile changes and for payment, profile, ranking,
 * result-page, service-property and social requests, decodes them into typed values and hands
 * those to game code. There are two patterns. Profile-change handlers decode at most one value and
 * pass it to every listener in sChangeMyProfileListenerSet. Request handlers first read a callback
 * id and look it up in sHandlerMap, and they go on only if the entry has the expected callback
 * type. They then decode the remaining fields, wrap the trailing result code in an HSPResult,
 * invoke the callback and remove the entry. Every field is read from res by ref in a fixed order,
 * so the order of the reads is the payload layout.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class HSPUnityPluginController : MonoBehaviour {

	/// <summary>
	/// Passes one boolean from res to every profile-change listener; exposeGender starts as false
	/// and is passed on as false unless GetBoolValue writes a value into it.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeGenderChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeGenderChange : " + res);


		// The flag is read once, before the loop, so every listener is given the same value.
		bool exposeGender = false;
		HSPUnityPlugin.GetBoolValue(ref res, ref exposeGender);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileExposeGenderChange(exposeGender);
		}

	}
	/// <summary>
	/// No field is decoded here: res is only logged, and each listener is notified with no
	/// argument.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeIdpIDChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeIdpIDChange : " + res);

		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileExposeIdpIDChange();
		}

	}
	/// <summary>
	/// Same shape as the expose-gender handler: one boolean, read once, starting as false, then
	/// given to each listener.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeOnlineChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileExposeOnlineChange : " + res);

		bool exposeOnline = false;
		HSPUnityPlugin.GetBoolValue(ref res, ref exposeOnline);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileExposeOnlineChange(exposeOnline);
		}

	}
	/// <summary>
	/// The payload is read as a single string and passed through unchanged; hearbeat keeps
	/// string.Empty unless the getter writes a value.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileGameUserDataChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileGameUserDataChange : " + res);

		string hearbeat = string.Empty;
		HSPUnityPlugin.GetStringValue(ref res, ref hearbeat);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileGameUserDataChange(hearbeat);
		}

	}
	/// <summary>
	/// The gender arrives as an int and is cast to HSPDetailedProfile.HSPGender. C# allows that
	/// cast for any int, so a code with no named member still reaches listeners as a raw value,
	/// e.g. 7 is passed as (HSPGender)7.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileGenderChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileGenderChange : " + res);

		int genderResult = 0;
		HSPUnityPlugin.GetIntValue(ref res, ref genderResult);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileGenderChange((HSPDetailedProfile.HSPGender)genderResult);
		}

	}
	/// <summary>
	/// Notification only: nothing is read from res, and listeners get no new id.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileIdpIDChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileIdpIDChange : " + res);

		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileIdpIDChange();
		}

	}
	/// <summary>
	/// Notification only: listeners are told the image changed but are given no image data.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileImageChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileImageChange : " + res);

		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileImageChange();
		}

	}
	/// <summary>
	/// One string field, defaulting to string.Empty, given unchanged to each listener.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileNicknameChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileNicknameChange : " + res);

		string nickname = string.Empty;
		HSPUnityPlugin.GetStringValue(ref res, ref nickname);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileNicknameChange(nickname);
		}

	}
	/// <summary>
	/// One string field, defaulting to string.Empty; the number is passed as text with no parsing
	/// or checking here.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfilePhoneNoChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfilePhoneNoChange : " + res);

		string phoneNo = string.Empty;
		HSPUnityPlugin.GetStringValue(ref res, ref phoneNo);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfilePhoneNoChange(phoneNo);
		}

	}
	/// <summary>
	/// One string field, defaulting to string.Empty, given to each listener.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileTodayWordsChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileTodayWordsChange : " + res);

		string todaywords = string.Empty;
		HSPUnityPlugin.GetStringValue(ref res, ref todaywords);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileTodayWordsChange(todaywords);
		}

	}
	/// <summary>
	/// One boolean field, starting as false, given to each listener.
	/// </summary>
	public void hsp_myProfile_addMyProfileChangeListener_onMyProfileUseAddressBookChange(string res) {
		HSPUnityPlugin.Log("hsp_myProfile_addMyProfileChangeListener_onMyProfileUseAddressBookChange : " + res);

		bool useAddressBook = false;
		HSPUnityPlugin.GetBoolValue(ref res, ref useAddressBook);
		foreach (HSPMyProfile.HSPChangeMyProfileListener listener in sChangeMyProfileListenerSet) {
			listener.OnMyProfileUseAddressBookChange(useAddressBook);
		}

	}
	/// <summary>
	/// Request callback whose payload is the callback id followed by the result code. Every request
	/// handler below follows this pattern: id first, then payload fields, then result code last.
	/// </summary>
	public void hsp_payment_purchase_onPurchase(string res) {
		HSPUnityPlugin.Log("hsp_payment_purchase_onPurchase : " + res);

		// The id starts at -1, so if the getter writes nothing, the lookup below uses -1 as the
		// key.
		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		// A null entry or an entry of another callback type is skipped. In that case no further
		// field is read, nothing is called and the entry stays in the map.
		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPPayment.HSPPurchaseCB) {

			int resultCode = 0;
			// For this callback the result code is the only field after the id.
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPPayment.HSPPurchaseCB)handler).OnPurchase (obj_result);

			// The entry is removed only after OnPurchase returns, so each id is answered once. If
			// OnPurchase throws, this line is not reached and the entry stays.
			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout as the purchase callback, the id then the result code, but it accepts only an
	/// HSPRedeemCB entry.
	/// </summary>
	public void hsp_payment_redeem_onRedeem(string res) {
		HSPUnityPlugin.Log("hsp_payment_redeem_onRedeem : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPPayment.HSPRedeemCB) {

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPPayment.HSPRedeemCB)handler).OnRedeem (obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many strings, then the result code.
	/// </summary>
	public void hsp_profile_requestProfileImageUrls_onProfileImageUrlsReceive(string res) {
		HSPUnityPlugin.Log("hsp_profile_requestProfileImageUrls_onProfileImageUrlsReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPProfile.HSPRequestProileImageUrlsCB) {

			List<string> list = new List<string>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			// With cnt at 0 or below the loop does not run and the callback gets an empty list.
			// For example, id 5, cnt 2, two URLs and a code give a two-element list in the order
			// the URLs were read.
			for (int i=0; i < cnt; i++) {
				// Each entry starts as null rather than string.Empty, so an entry the getter does
				// not write is added to the list as null.
				string _temp = null;
				HSPUnityPlugin.GetStringValue (ref res, ref _temp);

				list.Add (_temp);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPProfile.HSPRequestProileImageUrlsCB)handler).OnProfileImageUrlsReceive (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many integer ids, then the result code; each id becomes
	/// one HSPProfile.
	/// </summary>
	public void hsp_profile_loadProfiles_onProfilesLoad(string res) {
		HSPUnityPlugin.Log("hsp_profile_loadProfiles_onProfilesLoad : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPProfile.HSPLoadProfilesCB) {

			List<HSPProfile> list = new List<HSPProfile>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

				// There is no -1 check in the list, unlike the single-object callbacks, so each id
				// read here produces an HSPProfile.
				HSPProfile obj = new HSPProfile (jObj_id);
				list.Add (obj);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPProfile.HSPLoadProfilesCB)handler).OnProfilesLoad (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many long/int pairs, then the result code; the pairs are
	/// collected into a Dictionary&lt;long, int&gt;.
	/// </summary>
	public void hsp_profile_queryCurrentGameNos_onCurrentGameNosReceive(string res) {
		HSPUnityPlugin.Log("hsp_profile_queryCurrentGameNos_onCurrentGameNosReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPProfile.HSPQueryCurrentGameNosCB) {

			Dictionary<long, int> dic = new Dictionary<long, int>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				long _temp_key = 0;
				int _temp_value = 0;
				// Within each pair the key is read as a long before the value as an int; swapping
				// either read would shift every field after it.
				HSPUnityPlugin.GetLongValue (ref res, ref _temp_key);
				HSPUnityPlugin.GetIntValue (ref res, ref _temp_value);

				// Dictionary.Add throws ArgumentException on a repeated key. A payload with a
				// duplicate key therefore stops decoding here, before the callback runs and before
				// the entry is removed.
				dic.Add(_temp_key, _temp_value);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPProfile.HSPQueryCurrentGameNosCB)handler).OnCurrentGameNosReceive (dic, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, one object id, then the result code.
	/// </summary>
	public void hsp_profile_loadDetailedProfile_onDetailedProfileLoad(string res) {
		HSPUnityPlugin.Log("hsp_profile_loadDetailedProfile_onDetailedProfileLoad : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPProfile.HSPLoadDetailedProfileCB) {

			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPDetailedProfile jObj = null;
			// An object id of -1 means no profile. For example, -1 followed by any result code
			// calls OnDetailedProfileLoad(null, result).
			if (jObj_id != -1) {
				jObj = new HSPDetailedProfile (jObj_id);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPProfile.HSPLoadDetailedProfileCB)handler).OnDetailedProfileLoad (jObj, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many ranking ids, a total record count, a period value,
	/// then the result code.
	/// </summary>
	public void hsp_ranking_loadRankings_onRankingsLoad(string res) {
		HSPUnityPlugin.Log("hsp_ranking_loadRankings_onRankingsLoad : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPLoadRankingsCB) {

			List<HSPRanking> list = new List<HSPRanking>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

				HSPRanking obj = new HSPRanking (jObj_id);
				list.Add (obj);
			}

			// totalNumOfRecords is a separate field read after the list, so it is not derived from
			// cnt.
			int totalNumOfRecords = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref totalNumOfRecords);

			int period_id = 0;
			// The period arrives as an int and is cast to HSPRanking.HSPRankingPeriod; any int
			// passes the cast, named or not.
			HSPUnityPlugin.GetIntValue (ref res, ref period_id);

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPLoadRankingsCB)handler).OnRankingsLoad (list, totalNumOfRecords, (HSPRanking.HSPRankingPeriod)period_id, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Single-ranking form of the rankings callback: one id, where -1 yields null, then the result
	/// code.
	/// </summary>
	public void hsp_ranking_loadRanking_onRankingLoad(string res) {
		HSPUnityPlugin.Log("hsp_ranking_loadRanking_onRankingLoad : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPLoadRankingCB) {

			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPRanking jObj = null;
			if (jObj_id != -1) {
				jObj = new HSPRanking (jObj_id);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPLoadRankingCB)handler).OnRankingLoad (jObj, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many score ids, then the result code; each id becomes an
	/// HSPScore.
	/// </summary>
	public void hsp_ranking_queryScores_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryScores_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresCB) {

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

				HSPScore obj = new HSPScore (jObj_id);
				list.Add (obj);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresCB)handler).OnScoresReceive (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Only the result code follows the id; the report callback is given no data.
	/// </summary>
	public void hsp_ranking_reportRankingScore_onRankingReport(string res) {
		HSPUnityPlugin.Log("hsp_ranking_reportRankingScore_onRankingReport : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPReportRankingCB) {

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPReportRankingCB)handler).OnRankingReport (obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, one score id (-1 gives null), a count, that many score ids, then the
	/// result code. For example, -1, 0, code calls OnScoresReceive(null, empty list, result).
	/// </summary>
	public void hsp_ranking_queryScoresByScope_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryScoresByScope_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresByScopeCB) {

			// The single score is read before the list count. Reading it after the list would take
			// the count as the score id.
			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPScore jObj = null;
			if (jObj_id != -1) {
				jObj = new HSPScore (jObj_id);
			}

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id2 = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id2);

				HSPScore obj2 = new HSPScore (jObj_id2);
				list.Add (obj2);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresByScopeCB)handler).OnScoresReceive (jObj, list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout and the same HSPQueryScoresByScopeCB type as the current-scope callback, so
	/// either handler accepts an entry registered through the other's request.
	/// </summary>
	public void hsp_ranking_queryPreviousScoresByScope_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryPreviousScoresByScope_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresByScopeCB) {

			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPScore jObj = null;
			if (jObj_id != -1) {
				jObj = new HSPScore (jObj_id);
			}

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id2 = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id2);

				HSPScore obj2 = new HSPScore (jObj_id2);
				list.Add (obj2);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresByScopeCB)handler).OnScoresReceive (jObj, list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many score ids, then the result code. Unlike the by-scope
	/// callbacks, there is no single score before the list.
	/// </summary>
	public void hsp_ranking_queryScoresAroundMemberNo_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryScoresAroundMemberNo_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresAroundMemberNoCB) {

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

				HSPScore obj = new HSPScore (jObj_id);
				list.Add (obj);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresAroundMemberNoCB)handler).OnScoresReceive (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout and callback type as the current around-member handler; only the log tag
	/// differs.
	/// </summary>
	public void hsp_ranking_queryPreviousScoresAroundMemberNo_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryPreviousScoresAroundMemberNo_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresAroundMemberNoCB) {

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

				HSPScore obj = new HSPScore (jObj_id);
				list.Add (obj);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresAroundMemberNoCB)handler).OnScoresReceive (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout as queryScoresByScope: a single score that may be -1, then a counted list, then
	/// the result code.
	/// </summary>
	public void hsp_ranking_queryScoresByScopeInMembers_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryScoresByScopeInMembers_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresByScopeCB) {

			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPScore jObj = null;
			if (jObj_id != -1) {
				jObj = new HSPScore (jObj_id);
			}

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id2 = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id2);

				HSPScore obj2 = new HSPScore (jObj_id2);
				list.Add (obj2);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresByScopeCB)handler).OnScoresReceive (jObj, list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Identical decoding to the in-members handler above, using the same callback type.
	/// </summary>
	public void hsp_ranking_queryPreviousScoresByScopeInMembers_onScoresReceive(string res) {
		HSPUnityPlugin.Log("hsp_ranking_queryPreviousScoresByScopeInMembers_onScoresReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPRanking.HSPQueryScoresByScopeCB) {

			int jObj_id = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref jObj_id);

			HSPScore jObj = null;
			if (jObj_id != -1) {
				jObj = new HSPScore (jObj_id);
			}

			List<HSPScore> list = new List<HSPScore>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				int jObj_id2 = 0;
				HSPUnityPlugin.GetIntValue (ref res, ref jObj_id2);

				HSPScore obj2 = new HSPScore (jObj_id2);
				list.Add (obj2);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPRanking.HSPQueryScoresByScopeCB)handler).OnScoresReceive (jObj, list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, one URL string, then the result code.
	/// </summary>
	public void hsp_result_requestResultPageURL_onResultPageURLReceive(string res) {
		HSPUnityPlugin.Log("hsp_result_requestResultPageURL_onResultPageURLReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPResult.HSPRequestResultPageURLCB) {

			// url starts as null, not string.Empty, so the callback receives null if the getter
			// writes nothing.
			string url = null;
			HSPUnityPlugin.GetStringValue (ref res, ref url);

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPResult.HSPRequestResultPageURLCB)handler).OnResultPageURLReceive (url, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Only the result code follows the id; nothing else is decoded for this callback.
	/// </summary>
	public void hsp_serviceProperties_loadServiceProperties_onServicePropertiesLoad(string res) {
		HSPUnityPlugin.Log("hsp_serviceProperties_loadServiceProperties_onServicePropertiesLoad : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPServiceProperties.HSPLoadServicePropertiesCB) {

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPServiceProperties.HSPLoadServicePropertiesCB)handler).OnServicePropertiesLoad (obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, a count, that many member numbers read as long, then the result code.
	/// </summary>
	public void hsp_social_followMembers_onMembersFollow(string res) {
		HSPUnityPlugin.Log("hsp_social_followMembers_onMembersFollow : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPFollowMembersCB) {

			List<long> list = new List<long>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				long _temp = 0;
				// Member numbers are read with GetLongValue. Reading them as int would misalign
				// the result code and every later field.
				HSPUnityPlugin.GetLongValue (ref res, ref _temp);

				list.Add (_temp);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPFollowMembersCB)handler).OnMembersFollow (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout as the follow callback: a counted list of longs, then the result code.
	/// </summary>
	public void hsp_social_blockMembers_onMembersBlock(string res) {
		HSPUnityPlugin.Log("hsp_social_blockMembers_onMembersBlock : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPBlockMembersCB) {

			List<long> list = new List<long>();
			int cnt = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref cnt);
			for (int i=0; i < cnt; i++) {
				long _temp = 0;
				HSPUnityPlugin.GetLongValue (ref res, ref _temp);

				list.Add (_temp);
			}

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPBlockMembersCB)handler).OnMembersBlock (list, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Unlike follow, only the result code follows the id; no member list is decoded.
	/// </summary>
	public void hsp_social_unfollowMembers_onMembersUnfollow(string res) {
		HSPUnityPlugin.Log("hsp_social_unfollowMembers_onMembersUnfollow : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPUnfollowMembersCB) {

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPUnfollowMembersCB)handler).OnMembersUnfollow (obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Like unfollow, the payload is the id followed by the result code.
	/// </summary>
	public void hsp_social_unblockMembers_onMembersUnblock(string res) {
		HSPUnityPlugin.Log("hsp_social_unblockMembers_onMembersUnblock : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPUnblockMembersCB) {

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPUnblockMembersCB)handler).OnMembersUnblock (obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Payload layout: id, one int count, then the result code. The count is passed on as read,
	/// with no range check.
	/// </summary>
	public void hsp_social_queryFollowingMemberCount_onMemberCountReceive(string res) {
		HSPUnityPlugin.Log("hsp_social_queryFollowingMemberCount_onMemberCountReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPQueryFollowingMemberCountCB) {

			int memberCount = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref memberCount);

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPQueryFollowingMemberCountCB)handler).OnMemberCountReceive (memberCount, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}
	/// <summary>
	/// Same layout as the following-count callback but accepts only an
	/// HSPQueryBlockingMemberCountCB entry.
	/// </summary>
	public void hsp_social_queryBlockingMemberCount_onMemberCountReceive(string res) {
		HSPUnityPlugin.Log("hsp_social_queryBlockingMemberCount_onMemberCountReceive : " + res);

		int callback_id = -1;
		HSPUnityPlugin.GetIntValue (ref res, ref callback_id);

		object handler = sHandlerMap[callback_id];
		if (handler != null && handler is HSPSocial.HSPQueryBlockingMemberCountCB) {

			int memberCount = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref memberCount);

			int resultCode = 0;
			HSPUnityPlugin.GetIntValue (ref res, ref resultCode);

			HSPResult obj_result = new HSPResult (resultCode);
			((HSPSocial.HSPQueryBlockingMemberCountCB)handler).OnMemberCountReceive (memberCount, obj_result);

			sHandlerMap.Remove (callback_id);
		}

	}

}

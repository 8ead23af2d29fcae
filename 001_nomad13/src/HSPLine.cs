/*
 * Wraps Line requests. The two checks return the Java side's bool directly. The two send methods
 * store an optional callback under a fresh handler number before the native call. Lists and
 * dictionaries are turned into arrays first, because the native calls take arrays.
 */
using System.Collections.Generic;

public class HSPLine
{
	/// <summary>
	/// Holds a friend entry as given, and memberNo is kept as a string.
	/// </summary>
	public class HSPLineProfile
	{
		private string mid;
		private string memberNo;
		private string displayName;
		private string pictureUrl;
		private long friendTime;

		public HSPLineProfile(string mid, string memberNo, string displayName, string pictureUrl, long friendTime)
		{
			this.mid = mid;
			this.memberNo = memberNo;
			this.displayName = displayName;
			this.pictureUrl = pictureUrl;
			this.friendTime = friendTime;
		}
	}

	public interface HSPSendAppLinkMessageCB
	{
		void OnMessageSend(HSPResult result);
	}

	public interface HSPQueryLineFriendsCB
	{
		void OnFriendsReceive(List<HSPLineProfile> lineProfiles, int totalPageCount, HSPResult result);
	}

	public interface HSPQueryMidsCB
	{
		void OnMidsReceive(Dictionary<long, string> midMap, HSPResult result);
	}

	public interface HSPRegisterLineTimelineActivityCB
	{
		void OnLineTimelineActivityRegistered(HSPResult result);
	}

	public interface HSPRequestMissionStickerCB
	{
		void OnMissionStickerRequest(HSPResult result);
	}

	public static bool IsInstalled()
	{
		HSPUnityPlugin.Log ("[HSPLine] IsInstalled");
		return HSPUnityPluginController.hsp_line_isInstalled();
	}

	public static bool IsAccountAuthorized()
	{
		HSPUnityPlugin.Log ("[HSPLine] IsAccountAuthorized");
		return HSPUnityPluginController.hsp_line_isAccountAuthorized();
	}

	public static void SendAppLinkMessageWithMemberNo(List<long> receiverMemberNos, string text, string previewUrl, string subText, string altText, string linkText, string iLinkUri, string aLinkUri, HSPSendAppLinkMessageCB callback)
	{
		HSPUnityPlugin.Log ("[HSPLine] SendAppLinkMessageWithMemberNo");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		// receiverMemberNos must not be null, since ToArray is called on it.
		HSPUnityPluginController.hsp_line_sendAppLinkMessageWithMemberNo (receiverMemberNos.ToArray(), text, previewUrl, subText, altText, linkText, iLinkUri, aLinkUri, handlerNum);
	}

	public static void RegisterLineTimelineActivity(long templateId, List<long> objIds, Dictionary<string, string> dynamicObj, string title, string text, string subText, string aTargetUrl, string iTargetUrl, string aMarketUrl, string iMarketUrl, string thumbnailUrl, int thumbnailWidth, int thumbnailHeight, HSPRegisterLineTimelineActivityCB callback)
	{
		HSPUnityPlugin.Log ("[HSPLine] RegisterLineTimelineActivity");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		// dynamicObj is split into two arrays of equal length whose entries pair up by index. For
		// {"a":"1","b":"2"} enumerated in that order, keyArray is ["a","b"] and valueArray is
		// ["1","2"]. An empty dictionary gives two empty arrays, and a null one throws at Count.
		string[] keyArray = new string[dynamicObj.Count];
		string[] valueArray = new string[dynamicObj.Count];
		int i = 0;
		// The pairs follow the dictionary's enumeration order. So the pairing between the arrays
		// is fixed, but their order is not.
		foreach (KeyValuePair<string, string> keyValue in dynamicObj)
		{
			keyArray [i] = keyValue.Key;
			valueArray [i] = keyValue.Value;
			i++;
		}
		// objIds must not be null, since ToArray is called on it. The thumbnail width and height
		// are passed on unchecked.
		HSPUnityPluginController.hsp_line_registerLineTimelineActivity (templateId, objIds.ToArray(), keyArray, valueArray, title, text, subText, aTargetUrl, iTargetUrl, aMarketUrl, iMarketUrl, thumbnailUrl, thumbnailWidth, thumbnailHeight, handlerNum);
	}
}

/*
 * Declares the callbacks for Twitter requests, and most report only an HSPResult. Every feed
 * variant uses the same OnFeed method, so one method can serve them all.
 */
using System.Collections.Generic;

public class HSPTwitter
{
	public interface HSPTwitterLoginCB
	{
		void OnLogin(HSPResult result);
	}

	public interface HSPTwitterLogoutCB
	{
		void OnLogout(HSPResult result);
	}

	public interface HSPTwitterVerifyAuthenticationCB
	{
		void OnAuthenticationVerify(HSPResult result);
	}

	public interface HSPTwitterFeedCB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPTwitterFeedScreenShotCB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPTwitterFeedImageCB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPTwitterFeedByUICB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPTwitterFeedScreenShotByUICB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPTwitterFeedImageByUICB
	{
		void OnFeed(HSPResult result);
	}

	/// <summary>
	/// The user name arrives as a string next to the result.
	/// </summary>
	public interface HSPTwitterRequestUserNameCB
	{
		void OnUserNameReceive(string userName, HSPResult result);
	}

	public interface HSPTwitterRequestFriendListCB
	{
		void OnFriendListReceive(List<long> friendIDs, HSPResult result);
	}

	public interface HSPTwitterRequestFriendInfosCB
	{
		/// <summary>
		/// The friend details come as three separate lists: numeric IDs, the IDs as strings, and
		/// screen names.
		/// </summary>
		void OnFriendInfosReceive(List<long> friendIDs, List<string> friendIDStrs, List<string> friendScreenNames, HSPResult result);
	}
}

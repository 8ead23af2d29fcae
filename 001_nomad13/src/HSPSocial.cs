/*
 * Declares the callbacks for social requests. Member lists arrive as List<long> member numbers
 * with an HSPResult. The ID lookups use dictionaries: string to member number one way, and member
 * number to string the other.
 */
using System.Collections.Generic;

public class HSPSocial
{
	/// <summary>
	/// Seven query callbacks share the shape OnMembersReceive(List&lt;long&gt;, HSPResult), so one
	/// method in a class can serve them all.
	/// </summary>
	public interface HSPQueryFollowingMembersCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryBlockingMembersCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryFollowersCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryFollowingMembersPlayedGameCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryMembersPlayedGameCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryMembersRecommendedCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryMembersWithNicknameCB
	{
		void OnMembersReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPQueryFollowingMemberIDsCB
	{
		/// <summary>
		/// memberNos and idpIds arrive as two separate lists rather than as one map.
		/// </summary>
		void OnMemberIDsReceive(List<long> memberNos, List<string> idpIds, HSPResult result);
	}

	public interface HSPQueryFollowingMemberCountCB
	{
		void OnMemberCountReceive(int memberCount, HSPResult result);
	}

	public interface HSPQueryBlockingMemberCountCB
	{
		void OnMemberCountReceive(int memberCount, HSPResult result);
	}

	/// <summary>
	/// Follow and block pass member numbers to their callbacks, while unfollow and unblock pass
	/// only the result.
	/// </summary>
	public interface HSPFollowMembersCB
	{
		void OnMembersFollow(List<long> memberNos, HSPResult result);
	}

	public interface HSPUnfollowMembersCB
	{
		void OnMembersUnfollow(HSPResult result);
	}

	public interface HSPBlockMembersCB
	{
		void OnMembersBlock(List<long> memberNos, HSPResult result);
	}

	public interface HSPUnblockMembersCB
	{
		void OnMembersUnblock(HSPResult result);
	}

	public interface HSPQueryHSPMemberNosCB
	{
		void onHSPMemberNosReceive(Dictionary<string, long> memberNos, HSPResult result);
	}

	public interface HSPQueryIdpIdsCB
	{
		void onOauthIDsReceive(Dictionary<long, string> idpIds, HSPResult result);
	}

	public interface HSPSendRecommendingEmailCB
	{
		void OnEmailSend(HSPResult result);
	}

	public interface HSPSendRecommendingSMSCB
	{
		void OnSMSSend(HSPResult result);
	}
}

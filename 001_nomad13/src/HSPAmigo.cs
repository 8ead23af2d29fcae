#if UNITY_IOS && !UNITY_EDITOR
using AOT;
#endif
using System.Collections.Generic;

public class HSPAmigo
{
	public class HSPAmigoRelationResult
	{
		public long MemberNo { get; set; }
		public long OpponentMemberNo { get; set; }
		public RelationResultType Result { get; set; }
	}

	public class HSPAmigoRelationInfo
	{
		public string GroudId { get; set; }
		public long MemberNo { get; set; }
		public long OpponentMemberNo { get; set; }
		public RelationCode Code { get; set; }
		public long SocialPoint { get; set; }
		public string ExtraData { get; set; }
		public string RegDate { get; set; }
	}

	public enum FollowingType
	{
		FOLLOWER,
		FOLLOWEE,
		MUTUAL_FOLLOW,
	}

	public enum ProposedType
	{
		PROPOSED_FROM_ME,
		PROPOSED_TO_ME,
	}

	public enum RelationCode
	{
		RELATION_MATE,
		RELATION_MATE_PROPOSED,
		RELATION_MATE_PROPOSAL_BLOCK,
		RELATION_MATE_BLOCK,
		RELATION_NONE,
	}

	public enum RelationResultType
	{
		RESULT_SUCCESS,
		RESULT_SYSTEM_ERROR,
		RESULT_ALREADY_ACCEPTED,
		RESULT_ALREADY_REQUESTED,
		RESULT_ALREADY_BLOCKED,
		RESULT_ALREADY_MATE,
		RESULT_NO_MATE,
	}

	public enum SocialPointType
	{
		SOCIAL_POINT_ADD,
		SOCIAL_POINT_UPDATE,
	}

	public interface HSPAmigoCB
	{
		void OnResult(HSPResult result);
	}

	public interface HSPAmigoMatesCB
	{
		void OnReceive(List<long> memberNos, HSPResult result);
	}

	public interface HSPAmigoMatesCountCB
	{
		void OnReceive(long count, HSPResult result);
	}

	public interface HSPAmigoQueryExtraDataCB
	{
		void OnReceive(string extraData, HSPResult result);
	}

	public interface HSPAmigoQuerySocialPointCB
	{
		void OnReceive(long socialPoint, HSPResult result);
	}

	public interface HSPAmigoRelationResultCB
	{
		void OnReceive(List<HSPAmigoRelationResult> relationResultList, HSPResult result);
	}

	public interface HSPAmigoRelationsCB
	{
		void OnReceive(List<HSPAmigoRelationInfo> relationInfos, HSPResult result);
	}

	public static void ProposeMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] ProposeMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_proposeMates (memberNosArray, handlerNum);
	}

	public static void AcceptMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] AcceptMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_acceptMates (memberNosArray, handlerNum);
	}

	public static void RejectMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] RejectMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_rejectMates (memberNosArray, handlerNum);
	}

	public static void DismissMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] DismissMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_dismissMates (memberNosArray, handlerNum);
	}

	public static void DeleteMatesProposal(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] DeleteMatesProposal");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_deleteMatesProposal (memberNosArray, handlerNum);
	}

	public static void BlockMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] BlockMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_blockMates (memberNosArray, handlerNum);
	}

	public static void QueryProposedMatesCount(ProposedType type, HSPAmigoMatesCountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryProposedMatesCount");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryProposedMatesCount ((int)type, handlerNum);
	}

	public static void QueryProposedMates(ProposedType type, long index, long count, HSPAmigoMatesCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryProposedMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryProposedMates ((int)type, index, count, handlerNum);
	}

	public static void QueryAmigoMatesCount(HSPAmigoMatesCountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryAmigoMatesCount");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryAmigoMatesCount (handlerNum);
	}

	public static void QueryAmigoMates(long index, long count, HSPAmigoMatesCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryAmigoMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryAmigoMates (index, count, handlerNum);
	}

	public static void QueryAmigoBlockingMembersCount(HSPAmigoMatesCountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryAmigoBlockingMembersCount");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryAmigoBlockingMembersCount (handlerNum);
	}

	public static void QueryAmigoBlockingMembers(long index, long count, HSPAmigoMatesCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryAmigoBlockingMembers");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryAmigoBlockingMembers (index, count, handlerNum);
	}

	public static void QueryRelations(List<long> memberNos, HSPAmigoRelationsCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryRelations");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_queryRelations (memberNosArray, handlerNum);
	}

	public static void RequestSetSocialPoint(SocialPointType type, long memberNo, long socialPoint, HSPAmigoCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] RequestSetSocialPoint");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_requestSetSocialPoint ((int)type, memberNo, socialPoint, handlerNum);
	}

	public static void QuerySocialPoint(long memberNo, HSPAmigoQuerySocialPointCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QuerySocialPoint");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_querySocialPoint (memberNo, handlerNum);
	}

	public static void RequestSetExtraData(long memberNo, string extraData, HSPAmigoCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] RequestSetExtraData");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_requestSetExtraData (memberNo, extraData, handlerNum);
	}

	public static void QueryExtraData(long memberNo, HSPAmigoQueryExtraDataCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryExtraData");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryExtraData (memberNo, handlerNum);
	}

	public static void QueryRelationsAll(List<long> memberNos, HSPAmigoRelationsCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryRelationsAll");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_queryRelationsAll (memberNosArray, handlerNum);
	}

	public static void RequestSetFollowers(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] RequestSetFollowers");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_requestSetFollowers (memberNosArray, handlerNum);
	}

	public static void DismissFollowers(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] DismissFollowers");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_dismissFollowers (memberNosArray, handlerNum);
	}

	public static void QueryFollowingCount(FollowingType type, HSPAmigoMatesCountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryFollowingCount");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryFollowingCount ((int)type, handlerNum);
	}

	public static void QueryFollowingList(FollowingType type, long index, long count, HSPAmigoMatesCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryFollowingList");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryFollowingList ((int)type, index, count, handlerNum);
	}

	public static void QueryMatesLimitCount(HSPAmigoMatesCountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] QueryMatesLimitCount");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_amigo_queryMatesLimitCount (handlerNum);
	}

	public static void BlockProposalMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] BlockProposalMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_blockProposalMates (memberNosArray, handlerNum);
	}

	public static void CancelBlockMates(List<long> memberNos, HSPAmigoRelationResultCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] CancelBlockMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_cancelBlockMates (memberNosArray, handlerNum);
	}

	public static void RequestAutoAddMates(List<long> memberNos, HSPAmigoCB callback)
	{
		HSPUnityPlugin.Log ("[HSPAmigo] RequestAutoAddMates");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		long[] memberNosArray = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos)
		{
			memberNosArray [i] = memberNo;
			i++;
		}
		HSPUnityPluginController.hsp_amigo_requestAutoAddMates (memberNosArray, handlerNum);
	}
}

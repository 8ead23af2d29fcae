#if UNITY_IOS && !UNITY_EDITOR
using AOT;
#endif
using System.Collections.Generic;

public class HSPBand
{
	public interface HSPBandQueryHSPMemberNosCB
	{
		void OnHSPMemberNosReceive(Dictionary<string, long> memberNoDic, HSPResult result);
	}

	public interface HSPBandQueryBandIDsCB
	{
		void OnBandIDsReceive(Dictionary<long, string> bandIdDic, HSPResult result);
	}

	public static void QueryHSPMemberNos(List<string> bandIds, HSPBandQueryHSPMemberNosCB callback)
	{
		HSPUnityPlugin.Log ("[HSPBand] QueryHSPMemberNos");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		string[] bandIdArray = new string[bandIds.Count];
		int i = 0;
		foreach (string id in bandIds)
		{
			bandIdArray [i] = id;
			i++;
		}
		HSPUnityPluginController.hsp_band_queryHSPMemberNos(bandIdArray, handlerNum);
	}

	public static void QueryBandIds(List<long> memberNos, HSPBandQueryBandIDsCB callback)
	{
		HSPUnityPlugin.Log ("[HSPBand] QueryBandIds");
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
		HSPUnityPluginController.hsp_band_queryBandIds (memberNosArray, handlerNum);
	}
}

#if UNITY_IOS && !UNITY_EDITOR
using AOT;
#endif
using System.Collections.Generic;

public class HSPBip
{
	public interface HSPReportGameMetaInfoCB
	{
		void OnGameMetaInfoReport(HSPResult result);
	}

	public interface HSPReportInflowStepCB
	{
		void OnInflowStepReport(HSPResult result);
	}

	public interface HSPReportConnectedInfoCB
	{
		void OnConnectedInfoReport(HSPResult result);
	}

	public enum HSPNeloLogLevel
	{
		HSP_NELOLOGLEVEL_DEBUG,
		HSP_NELOLOGLEVEL_INFO,
		HSP_NELOLOGLEVEL_WARN,
		HSP_NELOLOGLEVEL_ERROR,
		HSP_NELOLOGLEVEL_FATAL,
	}

	public static void ReportGameMetaInfo(string type, Dictionary<string, string> data, HSPReportGameMetaInfoCB callback)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportGameMetaInfo");
		int handlerNum = HSPUnityPluginController.getHandlerNum();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		string[] keyArray = new string[data.Count];
		string[] valueArray = new string[data.Count];
		int i = 0;
		foreach (KeyValuePair<string, string> keyValue in data)
		{
			keyArray [i] = keyValue.Key;
			valueArray [i] = keyValue.Value;
			i++;
		}
		HSPUnityPluginController.hsp_bip_reportGameMetaInfo (type, keyArray, valueArray, handlerNum);
	}

	public static void ReportInflowStep(int step, HSPReportInflowStepCB callback)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportInflowStep");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}

		HSPUnityPluginController.hsp_bip_reportInflowStep (step, handlerNum);
	}

	public static void ReportConnectedInfo(HSPReportConnectedInfoCB callback)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportConnectedInfo");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_bip_reportConnectedInfo (handlerNum);
	}

	public static void ReportNeloStabilityIndex(HSPNeloLogLevel neloLogLevel, string stabilityCode, string errorCode)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportNeloStabilityIndex");
		HSPUnityPluginController.hsp_bip_reportNeloStabilityIndex ((int)neloLogLevel, stabilityCode, errorCode);
	}

	public static void ReportNeloLog(HSPNeloLogLevel neloLogLevel, string message)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportNeloLog");
		HSPUnityPluginController.hsp_bip_reportNeloLogMessage ((int)neloLogLevel, message);
	}

	public static void ReportNeloLog(HSPNeloLogLevel neloLogLevel, string stabilityCode, string message, string errorCode, string location)
	{
		HSPUnityPlugin.Log ("[HSPBip] ReportNeloLog");
		HSPUnityPluginController.hsp_bip_reportNeloLog ((int)neloLogLevel, stabilityCode, message, errorCode, location);
	}
}

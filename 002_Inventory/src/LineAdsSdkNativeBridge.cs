/*
 * Forwards offerwall, install and action requests to a native Android plugin class through Unity's
 * Java bridge. Each call builds the user id from the current player's member number and passes the
 * stored activity object with the fixed security key and application id. Only the offerwall also
 * picks a publisher id, by launch zone.
 */
using UnityEngine;
using JsonFx.Json;

public class LineAdsSdkNativeBridge
{
	private static AndroidJavaClass unityPlayer;
	private static AndroidJavaObject mActivity;
	
	//securityKey 
	private static string securityKey = "YOUR_SECURITY_KEY";
	//applicationId
	private static string applicationId = "YOUR_APPLICATION_ID";
	//Beta pubid
	private static string pubIdBeta = "YOUR_BETA_PUB_ID";
	//Real pubid
	private static string pubIdReal = "YOUR_REAL_PUB_ID";
	//Action(튜토리얼 완료) key
	private static string action = "tutorial";
	
	public static void OpenOfferwall()
	{
		Debug.Log("plugin->openOfferwall");
		string userId = GlobalService.Instance.Player.MemberNo.ToString();
		bool isReal = LD_HSPController.Instance.IsRealLaunchingZone();

		AndroidJavaClass lineNativePluginUnityClass = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		// A real launching zone selects pubIdReal; any other zone selects pubIdBeta.
		lineNativePluginUnityClass.CallStatic("openOfferwall", mActivity, securityKey, applicationId, userId, isReal ? pubIdReal: pubIdBeta);
	}
	
	
	
	public static void RequestInstall()
	{
		Debug.Log("plugin->requestInstall");
		string userId = GlobalService.Instance.Player.MemberNo.ToString();
		
		AndroidJavaClass lineNativePluginUnityClass = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		lineNativePluginUnityClass.CallStatic("requestInstall", mActivity, securityKey, applicationId, userId);
	}
	
	
	public static void RequestAction()
	{
		Debug.Log("plugin->requestAction");
		string userId = GlobalService.Instance.Player.MemberNo.ToString();
		
		AndroidJavaClass lineNativePluginUnityClass = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		// Always sends the same fixed action key, so every call reports the same action.
		lineNativePluginUnityClass.CallStatic("requestAction", mActivity, securityKey, applicationId, userId, action);
	}

}

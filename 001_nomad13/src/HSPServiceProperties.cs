/// <summary>
/// The service properties of the Java side's core; there is one, so its calls take no object number.
/// </summary>
public class HSPServiceProperties
{
	public interface HSPLoadServicePropertiesCB
	{
		void OnServicePropertiesLoad(HSPResult result);
	}

	/// <summary>
	/// Cast from the int the Java side returns.
	/// </summary>
	public enum HSPLaunchingState
	{
		HSP_STATE_LAUNCHED,
		HSP_STATE_TESTING,
	}

	/// <summary>
	/// The Java side takes the server name as the member's name.
	/// </summary>
	public enum HSPServerName
	{
		HSP_SERVERNAME_PHOTO,
		WEBGAME,
	}

	public void LoadServiceProperties(HSPLoadServicePropertiesCB callback)
	{
		HSPUnityPlugin.Log ("[HSPServiceProperties] LoadServiceProperties");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_serviceProperties_loadServiceProperties (handlerNum);
	}

	public string GetServerAddress(HSPServerName serverName)
	{
		HSPUnityPlugin.Log ("[HSPServiceProperties] GetServerAddress");
		return HSPUnityPluginController.hsp_serviceProperties_getServerAddress(serverName.ToString());
	}

	public HSPLaunchingState GetLaunchingState()
	{
		HSPUnityPlugin.Log ("[HSPServiceProperties] GetLaunchingState");
		return (HSPLaunchingState)HSPUnityPluginController.hsp_serviceProperties_getLaunchingState();
	}
}

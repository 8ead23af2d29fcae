/// <summary>
/// Reads and sets the launch-zone and push settings through one instance, built when the class is
/// loaded. Every call logs its name and goes straight to the native plug-in. Nothing is cached, so
/// each read asks the Java side again.
/// </summary>
public class HSPConfiguration
{
	private static HSPConfiguration sInstance = new HSPConfiguration();

	public static HSPConfiguration GetInstance()
	{
		return sInstance;
	}

	public bool IsRealLaunchingZone()
	{
		HSPUnityPlugin.Log ("[HSPConfiguration] IsRealLaunchingZone");
		return HSPUnityPluginController.hsp_configuration_isRealLaunchingZone();
	}

	public bool IsUsePush()
	{
		HSPUnityPlugin.Log ("[HSPConfiguration] IsUsePush");
		return HSPUnityPluginController.hsp_configuration_isUsePush();
	}

	public void SetUsePush(bool isUsePush)
	{
		HSPUnityPlugin.Log ("[HSPConfiguration] SetUsePush");
		HSPUnityPluginController.hsp_configuration_setUsePush(isUsePush);
	}
}

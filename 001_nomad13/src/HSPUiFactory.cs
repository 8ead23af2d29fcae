/// <summary>
/// Wraps the int returned by the Java side in a new HSPUiUri. The caller later releases that object
/// with its Dispose.
/// </summary>
public class HSPUiFactory
{
	public static HSPUiUri GetUiUri(string action)
	{
		HSPUnityPlugin.Log ("[HSPUiFactory] GetUiUri");
		return new HSPUiUri(HSPUnityPluginController.hsp_uiFactory_getUiUri(action));
	}
}

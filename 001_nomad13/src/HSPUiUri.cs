/// <summary>
/// A UI address object of the Java side, addressed by its number.
/// </summary>
public class HSPUiUri
{
	internal int uiUriNum;

	public HSPUiUri(int uiUriNum)
	{
		this.uiUriNum = uiUriNum;
	}

	public void SetParameter(string key, string val)
	{
		HSPUnityPluginController.hsp_uiUri_setParameter(uiUriNum, key, val);
	}

	public void Dispose()
	{
		HSPUnityPluginController.hsp_global_releaseObject(uiUriNum);
	}
}

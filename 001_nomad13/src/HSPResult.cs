/// <summary>
/// A result object of the Java side, addressed by its number. Its values are read from the Java
/// side on each call; Dispose releases the Java object.
/// </summary>
public class HSPResult
{
	public interface HSPRequestResultPageURLCB
	{
		void OnResultPageURLReceive(string url, HSPResult result);
	}

	private int resultNum;

	public HSPResult(int resultNum)
	{
		this.resultNum = resultNum;
	}

	public int GetCode()
	{
		return HSPUnityPluginController.hsp_result_getCode(resultNum);
	}

	public string GetDetail()
	{
		return HSPUnityPluginController.hsp_result_getDetail(resultNum);
	}

	public bool IsSuccess()
	{
		return HSPUnityPluginController.hsp_result_isSuccess(resultNum);
	}

	public void Dispose()
	{
		HSPUnityPluginController.hsp_global_releaseObject(resultNum);
	}
}

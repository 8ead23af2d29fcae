/// <summary>
/// Declares one callback that receives only an HSPResult.
/// </summary>
public class HSPJiuhao
{
	public interface HSPResultCB
	{
		void onHSPResultReceive(HSPResult result);
	}
}

/// <summary>
/// Hands a bare ReqBase with no extra fields to the chain combo fever reward path, typed for a
/// ResChainComboRewardId reply.
/// </summary>
public class DORTERIOChainComboRewardId : DORTERIOBase
{
	private const string apiUrl = "/api/event/chainComboFeverReward";

    public static void Request(HttpCommand<ResChainComboRewardId>.CompleteHandler callback)
	{
		var req = new ReqBase();
		HttpCommand<ResChainComboRewardId>.MakeCommand(req, apiUrl, callback);
    }
}

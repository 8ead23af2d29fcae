/// <summary>
/// Saves the lineMessageReceive setting on the server, then writes the same value to
/// UserDataManager only when the reply is not an error.
/// </summary>
public class ReqSetLineMessageReceive : ReqBase
{
	public bool lineMessageReceive = true;
}

public class ResSetLineMessageReceive : ResBase
{
}

public class DORTERIOSetLineMessageReceive : DORTERIOBase
{
	private const string apiUrl = "/api/profile/setLineMessageReceive";

	public static void Request(bool lineMessageReceive)
	{
		ReqSetLineMessageReceive packet = new ReqSetLineMessageReceive
		{
			lineMessageReceive = lineMessageReceive
		};
		HttpCommand<ResSetLineMessageReceive>.MakeCommand(packet, DORTERIOSetLineMessageReceive.apiUrl, delegate(ResSetLineMessageReceive res)
		{
			// A failed reply leaves UserDataManager.lineMessageReceive at its previous value.
			if (res.dozerResult.IsError())
			{
				return;
			}
			UserDataManager.lineMessageReceive = lineMessageReceive;
		});
	}
}

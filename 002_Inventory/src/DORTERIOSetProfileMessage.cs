/// <summary>
/// Updates the profile message: Request puts the given text in the packet and posts it, and the
/// reply carries nothing beyond ResBase.
/// </summary>
public class ReqSetProfileMessage : ReqBase
{
	public string message;
}

public class ResSetProfileMessage : ResBase
{
}

public class DORTERIOSetProfileMessage : DORTERIOBase
{
	private const string apiUrl = "/api/profile/setMessage";

	public static void Request(string message, HttpCommand<ResSetProfileMessage>.CompleteHandler callback)
	{
		ReqSetProfileMessage packet = new ReqSetProfileMessage
		{
			message = message
		};
		HttpCommand<ResSetProfileMessage>.MakeCommand(packet, DORTERIOSetProfileMessage.apiUrl, callback);
	}
}

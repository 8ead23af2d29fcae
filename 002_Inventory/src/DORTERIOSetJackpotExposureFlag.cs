/// <summary>
/// Saves the jackpot exposure setting on the server, then copies the sent value into
/// UserDataManager.jackpotExposureFlag only when the reply is not an error.
/// </summary>
public class ReqSetJackpotExposureFlag : ReqBase
{
	public bool jackpotExposureFlag = true;
}

public class ResSetJackpotExposureFlag : ResBase
{
}

public class DORTERIOSetJackpotExposureFlag : DORTERIOBase
{
	private const string apiUrl = "/api/profile/setJackpotExposureFlag";

	public static void Request(bool jackpotExposureFlag)
	{
		ReqSetJackpotExposureFlag packet = new ReqSetJackpotExposureFlag
		{
			jackpotExposureFlag = jackpotExposureFlag
		};
		HttpCommand<ResSetJackpotExposureFlag>.MakeCommand(packet, DORTERIOSetJackpotExposureFlag.apiUrl, delegate(ResSetJackpotExposureFlag res)
		{
			// On error the local flag keeps its old value, and with no callback parameter the
			// error is not passed on.
			if (res.dozerResult.IsError())
			{
				return;
			}
			UserDataManager.jackpotExposureFlag = jackpotExposureFlag;
		});
	}
}

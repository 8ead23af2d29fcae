/// <summary>
/// Claims a slot machine reward by its key; Request sends only that key, and the reply has no
/// fields beyond ResBase.
/// </summary>
public class ReqSlotMachineReward : ReqBase
{
	public long key;
}

public class ResSlotMachineReward : ResBase
{
}

public class DORTERIOSlotMachineReward : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/reward";

	public static void Request(long key, HttpCommand<ResSlotMachineReward>.CompleteHandler callback)
	{
		ReqSlotMachineReward packet = new ReqSlotMachineReward
		{
			key = key
		};
		HttpCommand<ResSlotMachineReward>.MakeCommand(packet, DORTERIOSlotMachineReward.apiUrl, callback);
	}
}

/// <summary>
/// Posts a newly constructed ReqSlotCheat, with no values assigned, to the slot machine endpoint
/// and hands the empty reply to the callback.
/// </summary>
public class ReqSlotCheat : ReqBase
{
	private SlotMachineType SlotMachineType;

	private SlotMachineResultType SlotMachineResultType;
}

public class ResSlotCheat : ResBase
{
}

public class DORTERIOSlotCheat : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/cheatting";

	public static void Request(HttpCommand<ResSlotCheat>.CompleteHandler callback)
	{
		ReqSlotCheat packet = new ReqSlotCheat();
		HttpCommand<ResSlotCheat>.MakeCommand(packet, DORTERIOSlotCheat.apiUrl, callback);
	}
}

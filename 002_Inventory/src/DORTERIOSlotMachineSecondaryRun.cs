/// <summary>
/// Runs a secondary slot spin: Request sends the key, slot type, result type and a secondary slot
/// type, all copied unchanged, and the reply returns a key, slot type, result type, jackpot winner
/// and spin ruby price.
/// </summary>
public class ReqSlotMachineSecondaryRun : ReqBase
{
	/// <summary>
	/// A long key, the same type as the key that ResSlotMachineRun returns.
	/// </summary>
	public long key;

	public SlotMachineType slotType;

	public SlotMachineResultType resultType;

	public SlotMachineType secondarySlotType;
}

public class ResSlotMachineSecondaryRun : ResBase
{
	public long key;

	public SlotMachineType slotType;

	public SlotMachineResultType resultType;

	public DORTERIOJackpotWinnger jackpotWinner;

	public int spinRubyPrice;
}

public class DORTERIOSlotMachineSecondaryRun : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/secondaryRun";

	public static void Request(long key, SlotMachineType slotType, SlotMachineResultType resultType, SlotMachineType secondarySlotType, HttpCommand<ResSlotMachineSecondaryRun>.CompleteHandler callback)
	{
		ReqSlotMachineSecondaryRun packet = new ReqSlotMachineSecondaryRun
		{
			key = key,
			slotType = slotType,
			resultType = resultType,
			secondarySlotType = secondarySlotType
		};
		HttpCommand<ResSlotMachineSecondaryRun>.MakeCommand(packet, DORTERIOSlotMachineSecondaryRun.apiUrl, callback);
	}
}

/*
 * Spins the special stage slot machine: Request sends the game id cast to int plus the
 * existPrepareLetter and useRareItemSlot flags, and the reply gives a result type, a list of
 * letter infos and one prepared letter info.
 */
using System.Collections.Generic;

public class ReqSlotMachineRunBySpecialStage : ReqBase
{
	public int gameId;

	public bool existPrepareLetter;

	public bool useRareItemSlot;
}

public class ResSlotMachineRunBySpecialStage : ResBase
{
	public SlotMachineResultType resultType;

	public List<BrownStageJackpotLetterInfo> brownLetterList;

	public BrownStageJackpotLetterInfo prepareBrownLetter;
}

/// <summary>
/// Holds an item key and two letter ids; the rare item purchase reply also uses it in
/// brownLetterList.
/// </summary>
public class BrownStageJackpotLetterInfo
{
	public long itemKey;

	public int letterIdFirst;

	public int letterIdSecond;
}

public class DORTERIOSlotMachineRunBySpecialStage : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/runBySpecialStage";

	public static void Request(SolreVel.GameID gameId, bool existPrepareLetter, bool useRareItemSlot, HttpCommand<ResSlotMachineRunBySpecialStage>.CompleteHandler callback)
	{
		ReqSlotMachineRunBySpecialStage packet = new ReqSlotMachineRunBySpecialStage
		{
			gameId = (int)gameId,
			existPrepareLetter = existPrepareLetter,
			useRareItemSlot = useRareItemSlot
		};
		HttpCommand<ResSlotMachineRunBySpecialStage>.MakeCommand(packet, DORTERIOSlotMachineRunBySpecialStage.apiUrl, callback);
	}
}

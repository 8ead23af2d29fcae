/*
 * Supplies sprite names and random filler symbols for the normal slot machine's reels. Random
 * symbols are drawn from slot-type values between 1 and 17 and redrawn while IsIgnoreSlotType
 * rejects them.
 */
using UnityEngine;

public class NormalSlotMachineReel : SlotMachineReel
{
	/// <summary>
	/// The default name is the enum name. Chance and event append an underscore and BaseGameId, and
	/// Detective Sally appends "Xmas" or "Default". Values outside 1 to 16, or an empty name, are
	/// only logged, and the name is still returned.
	/// </summary>
	public override string GetSlotSpriteName(SolreVel.SlotType slotType)
	{
		string result = slotType.ToString();
		
		switch (slotType)
		{
		case SolreVel.SlotType.SlotChance:
			result = string.Format("{0}_{1}", slotType, GlobalService.Instance.BaseGameId);
			break;
		case SolreVel.SlotType.SlotEvent:
			result = string.Format("{0}_{1}", slotType, GlobalService.Instance.BaseGameId);
			break;
		case SolreVel.SlotType.SlotDetectiveSally:
			bool isXmas = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent();
			result = string.Format("{0}_{1}", slotType, isXmas ? "Xmas" : "Default");
			break;
		}
		
		if ((int)slotType < 1 || (int)slotType >= 17 || string.IsNullOrEmpty(result)) 
		{
			OcDebug.LogDebug(string.Format ("Warning SlotType {0}", slotType));
		}
		
		return result;
	}
	
	public override SolreVel.SlotType GetRandomSlotType()
	{
		int start = 1;
		int end = 17;
		
		SolreVel.SlotType result = SolreVel.SlotType.SlotBox;
		
		do
		{
			result = (SolreVel.SlotType) DzWell512Random.Next(start, end);
		}
		while (IsIgnoreSlotType(result));
		
		return result;
	}
	
	/// <summary>
	/// Rejects skip types, Detective Sally outside its event, story album below player level 5, and
	/// event symbols in the Brown game.
	/// </summary>
	private bool IsIgnoreSlotType(SolreVel.SlotType slotType)
	{
		if (SlotMachineReel.IsSkipSlotType(slotType))
		{
			return true;
		}
		
		if (slotType == SolreVel.SlotType.SlotDetectiveSally && !GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
		{
			return true;
		}
		
		if (slotType == SolreVel.SlotType.SlotStoryAlbum && GlobalService.Instance.Player.Level < 5)
		{
			return true;
		}
		
		if (slotType == SolreVel.SlotType.SlotEvent && GlobalService.Instance.BaseGameId == SolreVel.GameID.Brown)
		{
			return true;
		}
		
		return false;
	}
}

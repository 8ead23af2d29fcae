/*
 * Snapshot of a game in progress for saving: dozer bar position, game id, slot points, combo,
 * coins on the bar and plate, shower states, slot state, inventory slots and shower counters.
 */
using UnityEngine;

using System.Collections.Generic;

public class SaveGameState
{
	public int version;

 	public SerializeVector3   dozerbarPosition = new SerializeVector3();

  	public SolreVel.GameID gameId;
  	public int   slotPoint;
	public int chainCombo;

	/// <summary>
	/// Collections start empty, so a fresh state has no null lists.
	/// </summary>
	public List<SerializeCoin> coinListInDozerbar = new List<SerializeCoin>();
	public List<SerializeCoin> coinListInPlate = new List<SerializeCoin>();
	
	public Dictionary<string,ShowerState> showerInfoDictionary = new Dictionary<string, ShowerState>();
	public Dictionary<string,ChainRewardShowerState> chainFeverShowerInfoDictionary = new Dictionary<string, ChainRewardShowerState>();

	public SaveSlotState slotState = new SaveSlotState();
	public List<Inventory.InventSlotState> InventSlots = new List<Inventory.InventSlotState>();
	
	public int jackpotCoinShower;
	public int coinShowerOnBar;
	public int chipShowerOnBar;
	public int coinShowerOnPlate;
	public int chipShowerOnPlate;
	public int chipBox100ShowerOnPlate;
}

/*
 * Serializable slot machine state saved with a game. Clear resets it, and DeepCopy overwrites it
 * from another instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SaveSlotState
{
	public bool isPlaying;
	public SlotMachineType slotType;
	public SlotMachineResultType resultType;
	public int prizeId;
	public long itemKey;
	public long key;
	public long jackpotAmount;
	public long initJackpotAmount;
	public int remainderSlot100Count;

	public List<ItemData> sallyGiftDropList = new List<ItemData>();

	//brown stage용 저장 정보
	public List<BrownStageJackpotLetterInfo> brownLetterList = new List<BrownStageJackpotLetterInfo>();
	
	/// <summary>
	/// Leaves slotType and resultType unchanged, and sets prizeId to -1 rather than 0.
	/// </summary>
	public void Clear()
	{
		isPlaying = false;
		prizeId = -1;
		itemKey = 0;
		key = 0;
		jackpotAmount = 0;
		initJackpotAmount = 0;
		remainderSlot100Count = 0;
		if(null != sallyGiftDropList)
		{
			sallyGiftDropList.Clear();
		}
		if(null != brownLetterList)
		{
			brownLetterList.Clear();
		}
	}

	/// <summary>
	/// Copies the value fields and refills both lists from the source, treating a null source list
	/// as empty. AddRange adds the source elements themselves, so class-type items end up shared by
	/// both states.
	/// </summary>
	public void DeepCopy(SaveSlotState state)
	{
		isPlaying = state.isPlaying;
		slotType = state.slotType;
		resultType = state.resultType;
		prizeId = state.prizeId;
		itemKey = state.itemKey;
		key = state.key;
		jackpotAmount = state.jackpotAmount;
		initJackpotAmount = state.initJackpotAmount;
		remainderSlot100Count = state.remainderSlot100Count;

		sallyGiftDropList.Clear();
		if(null != state.sallyGiftDropList)
		{
			sallyGiftDropList.AddRange(state.sallyGiftDropList);
		}

		brownLetterList.Clear();
		if(null != state.brownLetterList)
		{
			brownLetterList.AddRange(state.brownLetterList);
		}
	}
}

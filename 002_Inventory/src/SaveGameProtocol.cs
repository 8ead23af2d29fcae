/*
 * Holds the changes of one save interval: item lists, drops, tickets, gifts, experience and stage
 * info, with a save key and game id. Reset clears the changes and advances the key. Clone builds
 * new lists, so the copy can be sent while the original keeps collecting.
 */
using System;
using System.Collections.Generic;
using SolreVel;

public class SaveGameProtocol
{
	/// <summary>
	/// The lists must exist before Reset runs, because Reset clears them and also sets SaveKey and
	/// SaveGameId.
	/// </summary>
	public SaveGameProtocol()
	{
		ObtainItemList = new List<ItemData>();
		PutdownItemList = new List<ItemData>();
		CooltimeItemList = new List<ItemData>();

		DropItemList = new List<DropItem>();
		DropJackpotLetterList = new List<DropItem>();

        UserPutdownItemList = new List<ItemData>();

        DropTicketItemList = new List<GachaTicketItem>();
        ObtainTicketItemList = new List<GachaTicketItem>();

        DropSallyGiftList = new List<ItemData>();

        Reset();
	}

	public int MaxCombo
	{
		get;
		set;
	}

	public GameID SaveGameId
	{
		get;
		set;
	}

	public int Exp
    {
        get;
        set;
    }

	public int SaveKey
	{
		get;
		set;
	}

	public List<ItemData> ObtainItemList
	{
		get;
		set;
	}

	public List<ItemData> PutdownItemList
	{
		get;
		set;
	}

	public List<ItemData> CooltimeItemList
	{
		get;
		set;
	}

	public List<DropItem> DropItemList
	{
		get;
		set;
	}

	public List<DropItem> DropJackpotLetterList
	{
		get;
		set;
	}

    public List<ItemData> UserPutdownItemList {
        get;
        set;
    }

	public List<GachaTicketItem> DropTicketItemList
	{
		get;
		set;
	}

	public List<GachaTicketItem> ObtainTicketItemList
	{
		get;
		set;
	}
	#region 일일 미션
	public LineDailyMissionHistory MissionHistory
    {
        get;
        set;
    }
	#endregion
	#region Sally GiftItem
	public List<ItemData> DropSallyGiftList
    {
        get;
        set;
    }
	#endregion

	public int sallyDifficulty
    {
        get;
        set;
    }

    public int sallyMobCnt
    {
        get;
        set;
    }
    public int bossLeftCnt
    {
        get;
        set;
    }

	/// <summary>
	/// The first key is the number of whole seconds since a fixed reference date on the local
	/// clock, and each later Reset adds 1. A clone runs this in its constructor, but its
	/// initializer then overwrites SaveKey with the source's key.
	/// </summary>
	private void MakeNewSaveKey()
	{
		if (SaveKey == 0)
		{
			DateTime startRef = new DateTime(2013,1,1);
			DateTime now = DateTime.Now;
			TimeSpan diff = now - startRef;
			SaveKey = (int) diff.TotalSeconds;
		}
		else
		{
			SaveKey++;
		}
	}

	/// <summary>
	/// A new list is built, so the accumulator's Clear in Reset leaves the snapshot's lists intact.
	/// </summary>
	private List<ItemData> DeepCopyOfItemDataList(List<ItemData> refList)
	{
		List<ItemData> newList = new List<ItemData>();
		foreach(ItemData data in refList)
		{
			newList.Add(data.Clone());
		}
		return newList;
	}

	private List<DropItem> DeepCopyOfDropItemList(List<DropItem> refList)
	{
		List<DropItem> newList = new List<DropItem>();
		foreach (DropItem data in refList)
		{
			newList.Add(new DropItem(data.itemKey, data.itemId));
		}
		return newList;
	}

	private List<GachaTicketItem> DeepCopyOfGachaTicketItem(List<GachaTicketItem> refList)
	{
		List<GachaTicketItem> newList = new List<GachaTicketItem>();
		foreach (GachaTicketItem data in refList)
		{
			newList.Add(new GachaTicketItem(data.ticketKey));
		}
		return newList;
	}

	#region Public methods

	/// <summary>
	/// Clears every change list, zeroes Exp and refreshes the game id; MaxCombo, MissionHistory and
	/// the stage fields keep their values.
	/// </summary>
	public void Reset()
	{
		SaveGameId = GlobalService.Instance.CurrentGameId;
		Exp = 0;
		MakeNewSaveKey();
		PutdownItemList.Clear();
		ObtainItemList.Clear();
		CooltimeItemList.Clear();

		DropItemList.Clear();
		DropJackpotLetterList.Clear();

        UserPutdownItemList.Clear();

        DropTicketItemList.Clear();
        ObtainTicketItemList.Clear();

        DropSallyGiftList.Clear();
	}

	/// <summary>
	/// MaxCombo is not copied and stays 0 in the clone, and GameSave assigns it before sending.
	/// MissionHistory is read from the global daily mission state when the clone is made, not from
	/// this instance.
	/// </summary>
	public SaveGameProtocol Clone()
	{
		return new SaveGameProtocol
		{
			SaveKey = SaveKey,
			Exp = Exp,
			SaveGameId = SaveGameId,
			PutdownItemList = DeepCopyOfItemDataList(PutdownItemList),
			ObtainItemList = DeepCopyOfItemDataList(ObtainItemList),
			CooltimeItemList = DeepCopyOfItemDataList(CooltimeItemList),
			DropItemList = DeepCopyOfDropItemList(DropItemList),
			DropJackpotLetterList = DeepCopyOfDropItemList(DropJackpotLetterList),
            UserPutdownItemList = DeepCopyOfItemDataList(UserPutdownItemList),
            DropTicketItemList = DeepCopyOfGachaTicketItem(DropTicketItemList),
            ObtainTicketItemList = DeepCopyOfGachaTicketItem(ObtainTicketItemList),
			MissionHistory = GlobalService.Instance.DailyMission.DailyMissionInfo,
            DropSallyGiftList = DeepCopyOfItemDataList(DropSallyGiftList),
            sallyDifficulty = sallyDifficulty,
            sallyMobCnt = sallyMobCnt,
            bossLeftCnt =  bossLeftCnt

		};
	}

	public void AddExp(int i)
	{
        Exp += i;
	}

	/// <summary>
	/// Returns the amount of the first entry with the given id, or 0 when none matches.
	/// </summary>
	public int GetAmount(List<ItemData> itemList, int itemId)
	{
		foreach (ItemData item in itemList)
		{
			if (item.itemId == itemId)
			{
				return item.GetAmount();
			}
		}
		return 0;
	}

	#endregion
}

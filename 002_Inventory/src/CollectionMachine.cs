/*
 * Holds one game's stamp cards, with one CollectionStampCard per card count from CollectionInfo,
 * and forwards index-checked queries and updates to them. An out-of-range index returns -1, false
 * or null instead of throwing. It also stores the time of the second reward and compares it with
 * AppEnvironment's current time.
 */
using System;

/// <summary>
/// 수집품 게임별 정보
/// </summary>
public class CollectionMachine
{
	private SolreVel.GameID mMachineId;
	private int mCardNum;
	private CollectionStampCard[] mCollectionStampCard;

	private DateTime nextRewardTime;

	public CollectionMachine(SolreVel.GameID machineId)
	{
		this.mMachineId = machineId;
		// A machine outside the open characters has no cards.
		this.mCardNum = Math.Max(CollectionInfo.GetCardCount(this.mMachineId), 0);

		// With a count of zero the array is empty, so every index check below fails and
		// IsAllCollected returns false.
		this.mCollectionStampCard = new CollectionStampCard[this.mCardNum];

		for (int i = 0; i < this.mCardNum; i++)
		{
			// 각각의 카드 개수만큼 미리 생성해 줌
			this.mCollectionStampCard[i] = new CollectionStampCard(machineId, i);
		}
	}

	public SolreVel.GameID machineId
	{
		get
		{
			return this.mMachineId;
		}
	}

	public int cardNum
	{
		get
		{
			return this.mCardNum;
		}
	}
	public DateTime NextRewardTime
	{
		get
		{
			return this.nextRewardTime;
		}
		set
		{
			this.nextRewardTime = value;
		}
	}


	public void Clear()
	{
		for (int i = 0; i < this.mCardNum; i++)
		{
			this.mCollectionStampCard[i].Clear();
		}
	}

	public void SetStamp(int cardIndex, int stampId, int count)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return;
		}
		this.mCollectionStampCard[cardIndex].SetStamp(stampId, count);
	}


	public void SetInit()
	{
		for (int i = 0; i < this.mCardNum; i++)
		{
			// A card already complete when loaded counts as rewarded, so IsFirstCompleteCollection
			// reports only completions that happen after SetInit.
			this.mCollectionStampCard[i].IsRewarded = this.mCollectionStampCard[i].IsComplete;
		}
	}

	public bool IsStamped(int cardIndex, int stampId)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return false;
		}

		return this.mCollectionStampCard[cardIndex].IsStamped(stampId);
	}

	public int AddStamp(int cardIndex, int stampId)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return -1;
		}

		// Returns -1 for a bad index; otherwise it passes on whatever the card's AddStamp returns.
		return this.mCollectionStampCard[cardIndex].AddStamp(stampId);
	}

	public bool IsFirstCompleteCollection(int cardIndex)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return false;
		}

		// A first completion means the card is complete but not yet rewarded.
		// CollectionCompletePopup sets the rewarded flag when it opens.
		return (this.mCollectionStampCard[cardIndex].IsRewarded == false &&
			this.mCollectionStampCard[cardIndex].IsComplete == true) ? true : false;
	}

	public bool IsCompleteCollection(int cardIndex)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return false;
		}

		return this.mCollectionStampCard[cardIndex].IsComplete;
	}


	public int GetTotalStampCount()
	{
		int totalStampCount = 0;

		for (int cardIndex = 0; cardIndex < this.mCardNum; cardIndex++)
		{
			totalStampCount += this.mCollectionStampCard[cardIndex].StampCount;
		}

		return totalStampCount;
	}

	public CollectionStampCard GetStampCard(int cardIndex)
	{
		if (cardIndex < 0 || cardIndex >= this.mCardNum)
		{
			return null;
		}

		return this.mCollectionStampCard[cardIndex];
	}

	/// <summary>
	/// Returns the first incomplete card; for example, with three cards where the first two are
	/// complete, it returns 2. If every card is complete it returns the last index, and with zero
	/// cards it returns -1.
	/// </summary>
	public int GetCurrentCardIndex()
	{
		// 처음 Complete == false인 상세페이지를 열기로..
		for (int cardIndex = 0; cardIndex < this.mCardNum; cardIndex++)
		{
			if (this.mCollectionStampCard[cardIndex].IsComplete == false)
			{
				return cardIndex;
			}
		}

		return this.mCardNum - 1;
	}

	public bool IsAllCollected()
	{
		if (mCollectionStampCard.Length == 0)
		{
			return false;
		}

		for (int i = 0; i < mCollectionStampCard.Length; i++)
		{
			if (mCollectionStampCard[i].IsComplete == false)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 2차 보상을 받을 시간이 되었는지
	/// </summary>
	public bool IsGet2ndReward()
	{
		// True once the current time reaches or passes NextRewardTime. If the time was never set,
		// it holds DateTime's default minimum, so this returns true.
		return GetRemainRewardTime().TotalSeconds <= 0;
	}

	/// <summary>
	/// 2차 보상까지 남은 시간
	/// </summary>
	public TimeSpan GetRemainRewardTime()
	{
		// 남은 시간 = 2차 보상 받을 시간 - 현재 시간
		return NextRewardTime - AppEnvironment.Instance.GetNowTime();
	}
}

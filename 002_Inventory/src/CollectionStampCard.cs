/*
 * Tracks per-stamp owned counts for one card of one machine, and lazily loads that card's atlases
 * from asset bundles. Stamp ids are 1-based and map to array index id minus 1. Each count change
 * clamps the count at zero, recomputes the owned flag and re-derives the card's completion state.
 * CollectionStampButtonValue only holds the card, stamp id and prize id for a button.
 */
using UnityEngine;

public class CollectionStampButtonValue : MonoBehaviour
{
	CollectionStampCard stampCard;
	int _stampId;
	int _prizeId;

	public CollectionStampCard StampCard { get { return stampCard; } set { stampCard = value; } }
	public int StampId { get { return _stampId; } set { _stampId = value; } }
	public int PrizeId { get { return _prizeId; } set { _prizeId = value; } }
}

public class CollectionStampCard
{
	/// <summary>
	/// Parallel arrays indexed by stamp id minus 1; mIsStamped is true exactly when the matching
	/// count is above zero.
	/// </summary>
	bool[] mIsStamped;
	int[] mStampedCount;

	SolreVel.GameID mMachineId;
	int mCardIndex;
	bool mIsComplete;
	UIAtlas mAtlas;
	UIAtlas mDisabledAtlas;
	UIAtlas descBoardAtlas;
	UIAtlas mMiniAtlas;

	public CollectionStampCard(SolreVel.GameID machineId, int cardIndex)
	{
		mMachineId = machineId;
		mCardIndex = cardIndex;
		// Array size is fixed here from this card's stamp count; each method refuses ids above it.
		StampMaxCount = CollectionInfo.GetStampCount(mMachineId, mCardIndex);
		mIsStamped = new bool[StampMaxCount];
		mStampedCount = new int[StampMaxCount];
	}

	public SolreVel.GameID MachineId { get { return mMachineId; } }
	/// <summary>
	/// 1-based card number used in atlas asset names: index 0 gives th01.
	/// </summary>
	public int CardID { get { return mCardIndex + 1; }}
	public int CardIndex { get { return mCardIndex; } }

	public int StampMaxCount { get; set; }

	/// <summary>
	/// Counts owned stamps by scanning ids 1 through StampMaxCount.
	/// </summary>
	public int StampCount
	{
		get
		{
			int count = 0;

			for (int iStampId = 1; iStampId <= StampMaxCount; iStampId++)
			{
				if (IsStamped(iStampId))
				{
					count++;
				}
			}

			return count;
		}
	}

	public bool AlreadyCompleted { get; set; }
	public bool IsComplete { get { return mIsComplete; } }
	public bool IsRewarded { get; set; }

	public bool IsFirst { get { return mCardIndex == 0; } }
	public bool IsLast { get { return mCardIndex == CollectionInfo.GetCardCount(mMachineId) - 1; } }

	public UIAtlas Atlas { get { return GetAtlas(); } }
	public UIAtlas DisableAtlas { get { return GetDisableAtlas(); } }
	public UIAtlas DescBoardAtlas { get { return GetDescBoardAtlas(); } }
	public UIAtlas MiniAtlas { get { return GetMiniAtlas(); } }

	/// <summary>
	/// Resets completion, flags and counts, but leaves AlreadyCompleted and IsRewarded as they
	/// were.
	/// </summary>
	public void Clear()
	{
		mIsComplete = false;
		for (int iStamp = 0; iStamp < StampMaxCount; iStamp++)
		{
			mIsStamped[iStamp] = false;
			mStampedCount[iStamp] = 0;
		}
	}

	/// <summary>
	/// Loads and applies the shader on first access only, then returns the cached atlas; card index
	/// 2 formats the name with th03. The other three atlas getters follow the same pattern.
	/// </summary>
	UIAtlas GetAtlas()
	{
		if (null == mAtlas)
		{
			string assetName = string.Format("Atlas_Collection_{0}_th{1:00}", mMachineId, CardID);
			GameObject obj = AssetBundlePatchManager.Instance.Load<GameObject>("Collection", assetName);
			mAtlas = obj.GetComponent<UIAtlas>();
            GameUtility.ApplyShaderToAssetBundleMaterial(mAtlas.spriteMaterial);
		}

		return mAtlas;
	}

	UIAtlas GetDisableAtlas()
	{
		if (null == mDisabledAtlas)
		{
			string assetName = string.Format("Atlas_Collection_{0}_th{1:00}_Disable", mMachineId, CardID);
			GameObject obj = AssetBundlePatchManager.Instance.Load<GameObject>("Collection", assetName);
			mDisabledAtlas = obj.GetComponent<UIAtlas>();
            GameUtility.ApplyShaderToAssetBundleMaterial(mDisabledAtlas.spriteMaterial);
		}

		return mDisabledAtlas;
	}

	UIAtlas GetDescBoardAtlas()
	{
		if (null == descBoardAtlas)
		{
			string assetName = string.Format("Atlas_Collection_{0}_DescBoard", mMachineId);
			GameObject obj = AssetBundlePatchManager.Instance.Load<GameObject>("Collection", assetName);
			descBoardAtlas = obj.GetComponent<UIAtlas>();
            GameUtility.ApplyShaderToAssetBundleMaterial(descBoardAtlas.spriteMaterial);
		}

		return descBoardAtlas;
	}

	UIAtlas GetMiniAtlas()
	{
		if (null == mMiniAtlas)
		{
			string assetName = string.Format("Atlas_Collection_{0}_Mini_th{1:00}", mMachineId, CardID);
			GameObject gameobj = AssetBundlePatchManager.Instance.Load<GameObject>("Collection", assetName);
			mMiniAtlas = gameobj.GetComponent<UIAtlas>();
            GameUtility.ApplyShaderToAssetBundleMaterial(mMiniAtlas.spriteMaterial);
		}

		return mMiniAtlas;
	}

	/// <summary>
	/// Overwrites the count instead of adding to it; a negative count is stored as 0, and an
	/// out-of-range id is ignored.
	/// </summary>
	public void SetStamp(int stampId, int count)
	{
		int iStamp = ConvertStampIdToIndex(stampId);

		if (iStamp < 0 || iStamp >= StampMaxCount) return;

		mStampedCount[iStamp] = count;
		UpdateStamp(iStamp);
	}

	public int AddPrize(int prizeId)
	{
		int stampId = CollectionInfo.ConvertPrizeIdToStampId(prizeId);
		return AddStamp(stampId);
	}

	/// <summary>
	/// Returns the new count, or -1 for an out-of-range id.
	/// </summary>
	public int AddStamp(int stampId)
	{
		int iStamp = ConvertStampIdToIndex(stampId);

		if (iStamp < 0 || iStamp >= StampMaxCount) return -1;

		mStampedCount[iStamp]++;
		UpdateStamp(iStamp);

		return mStampedCount[iStamp];
	}

	public int RemovePrize(int prizeId, int amount = 1)
	{
		int stampId = CollectionInfo.ConvertPrizeIdToStampId(prizeId);
		return RemoveStamp(stampId, amount);
	}

	/// <summary>
	/// Removing more than is owned clamps to zero: a count of 2 minus 3 stores 0 and returns 0.
	/// </summary>
	public int RemoveStamp(int stampId, int amount = 1)
	{
		int iStamp = ConvertStampIdToIndex(stampId);
		if (iStamp < 0 || iStamp >= StampMaxCount) return -1;

		mStampedCount[iStamp] -= amount;
		UpdateStamp(iStamp);

		return mStampedCount[iStamp];
	}

	void UpdateStamp(int iStamp)
	{
		// The flag is computed before clamping; a negative count gives false either way.
		mIsStamped[iStamp] = mStampedCount[iStamp] > 0 ? true : false;
		if (mStampedCount[iStamp] < 0)
			mStampedCount[iStamp] = 0;

		CheckCompleteCollection();
	}

	/// <summary>
	/// Completion is true only when every stamp id from 1 to StampMaxCount is owned; the first
	/// missing stamp sets it false.
	/// </summary>
	void CheckCompleteCollection()
	{
		for (int iStampId = 1; iStampId <= StampMaxCount; iStampId++)
		{
			if (false == IsStamped(iStampId))
			{
				mIsComplete = false;
				return;
			}
		}

		mIsComplete = true;
	}

	public bool IsStamped(int stampId)
	{
		int iStamp = ConvertStampIdToIndex(stampId);

		if (iStamp < 0 || iStamp >= StampMaxCount) return false;
		return mIsStamped[iStamp];
	}

	public bool IsStampExtra(int stampId)
	{
		int iStamp = ConvertStampIdToIndex(stampId);

		if(iStamp < 0 || iStamp >= StampMaxCount) return false;

		// Extra means more than one copy is held.
		return mStampedCount[iStamp] > 1;
	}

	public int GetStampExtraCount(int stampId)
	{
		int iStamp = ConvertStampIdToIndex(stampId);

		if(iStamp < 0 || iStamp >= StampMaxCount) return 0;

		// Returns the full owned count (0 for an invalid id).
		return mStampedCount[iStamp];
	}

	public string GetStampSpriteName(int stampId)
	{
		return string.Format("collection_item{0:00}", stampId);
	}

	public string GetMiniSpriteName(int stampId)
	{
		if (IsStamped(stampId))
		{
			return string.Format("collection_mini_item{0:00}", stampId);
		}
		else
		{
			return string.Format("collection_mini_dim_item{0:00}", stampId);
		}
	}

	public int ConvertStampIdToPrizeId(int stampId)
	{
		if (stampId < 1 || stampId > CollectionInfo.MaxStampCount) return -1;
		// Packs the card index into the thousands, the machine value into the hundreds and the
		// stamp id below them: card index 1, machine value 3 and stamp 5 give 1305.
		return CardIndex * 1000 + (int)mMachineId * 100 + stampId;
	}

	public static int ConvertStampIdToIndex(int stampId)
	{
		// Checks only the global MaxStampCount, so callers also compare the index with the card's
		// own StampMaxCount.
		if (stampId < 1 || stampId > CollectionInfo.MaxStampCount) return -1;
		return stampId - 1;
	}

	public static int ConvertStampIndexToId(int iStamp)
	{
		if (iStamp < 0 || iStamp >= CollectionInfo.MaxStampCount) return -1;
		return iStamp + 1;
	}
}

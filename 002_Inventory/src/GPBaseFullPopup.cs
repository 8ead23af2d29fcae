/*
 * Tracks one-time full-screen popups and opens the first-refill popup. IsEventOccurred checks
 * whether a content type was already shown and records it in the same call. GetDataIndex maps a
 * type to its row in the ServiceFullPopup table. OpenFirstRefillPopup defers opening the popup to
 * the coin-button callback.
 */
using System;
using UnityEngine;

public class GPBaseFullPopup : MonoBehaviour 
{
	private const string tableName = "ServiceFullPopup";

	// 각 컨텐츠 정의가 시작 되면 체크해야하는 리스트.
	// 스트링의 인덱스를 맞춰주어야 한다.
	public enum FullContentsType
	{
		Empty = 0,
		OhMyCoin = 11,
		ObstacleMoon = 22,
		ObstacleCony = 23,
		ObstacleJames = 24,
		ObstacleJessica = 25,
		ObstacleJessica2 = 26,
		ObstacleLeobard = 27,
	}

	/// <summary>
	/// Calling this marks the type as shown, so the first call for a type returns false and later
	/// calls return true. The level check runs first, so a type skipped because of the level is not
	/// recorded.
	/// </summary>
	public bool IsEventOccurred(FullContentsType contentsType, int levelLimit = -1)
	{
		if (levelLimit != -1 && GPBaseMain.Instance.gamePlay_LevelManager.userLevel > levelLimit)
		{
			return true;
		}

		if (AppEnvironment.Instance.AlreadyShowPopupFlag.FullPopup.Contains(contentsType))
		{
			return true;
		}
		AppEnvironment.Instance.AlreadyShowPopupFlag.FullPopup.Add(contentsType);
		AppEnvironment.Instance.AlreadyShowPopupFlag.Save();

		return false;
	}

	/// <summary>
	/// Rows are 1-based: with 3 rows it checks rows 1, 2 and 3 and returns the first whose
	/// ContentsType matches, or -1 if none does.
	/// </summary>
	static public int GetDataIndex(FullContentsType contentsType)
	{
		for(int i = 1; i < (DontDestroy_Set.GetDataMap().GetDataLength(tableName) + 1); i++)
		{
			if((int)contentsType == DontDestroy_Set.GetDataMap().GetIntData(tableName, "ContentsType", i))
			{
				return i;
			}
		}

		return -1;
	}

	public void OpenFirstRefillPopup(int itemId, long itemKey, int amount)
	{
		var coinBtnRoot = GameObject.Find("Opacity Root");
		// If the root is not found, no popup opens.
		if (coinBtnRoot != null)
		{
			var opacityMgr = coinBtnRoot.GetComponent<InGameOpacityManager>();
			opacityMgr.ShowCoinBtnOn(
				true,
				() =>
				{
					var obj = LazyPopupManager.Instance.Open(SolreVel.PopupName.FirstRefill, null);
					var comp = obj.AddComponent<FirstRefillPopup>();
					comp.OpenManual(itemId, itemKey, amount);
				}
			);
		}	
	}
}

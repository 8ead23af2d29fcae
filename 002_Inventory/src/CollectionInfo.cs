using System.Collections.Generic;

/// <summary>
/// 수집품 스탬프 관련 기본 주요 정보
/// </summary>
public class CollectionInfo
{
	/// <summary>
	/// Both values are fixed in the static constructor: 9 stamps per page, 18 stamps in total.
	/// </summary>
	public static readonly int StampCountInPage;
	public static readonly int MaxStampCount;

	// 현재 열린 캐릭터 게임 개수
	private static readonly int _MaxCharCnt;
	// 전체 캐릭터별로 
	// 스탬프 수집품 페이지 개수 = 스탬프 색칠 세트 개수
	// 가 동일함
	private static readonly int[] MaxCollectionCardCnt;

	// 스탬프 수집품 세트 별로
	// 해당 수집 세트를 색칠하는데 필요한 스탬프 개수가 지정된다.
	private static readonly int[][] MaxCollectionStampCnt;

	private static bool lazyLoaded = false;

	static CollectionInfo()
	{
		StampCountInPage = 9;
		MaxStampCount = 18;

		// 지금 게임서버에서 여는 캐릭터 게임 개수를 받아옴.
		_MaxCharCnt = 0;

		if (UserDataManager.gameInfoList == null)
		{
			OcDebug.LogDebug("UserDataManager.gameInfoList == null");
			// When game info has not loaded yet, 6 characters are assumed. Later calls keep this
			// count because static fields are set once.
			_MaxCharCnt = 6;
		}
		else
		{
			// Counts the open games in the range Brown up to, but not including, NormalMax. LazyLoad
			// writes at index GameID - 1, so the open games must be a contiguous run from Brown.
			for (SolreVel.GameID gameId = SolreVel.GameID.Brown; gameId < SolreVel.GameID.NormalMax; gameId++)
			{
				if (UserDataManager.GetCharGameOpenInfo(gameId))
				{
					_MaxCharCnt++;
				}
			}
		}

		MaxCollectionCardCnt = new int[_MaxCharCnt];
		MaxCollectionStampCnt = new int[_MaxCharCnt][];
	}

	public static int MaxCharCnt
	{
		get
		{
			return _MaxCharCnt;
		}
	}

	private static void LazyLoad()
	{
		if (lazyLoaded == true)
		{
			return;
		}

		// The flag is set before loading, so a failure partway through is never retried.
		lazyLoaded = true;

		Dictionary<int, int> stampCntDic = new Dictionary<int, int>();


		// 2차원 배열 유도리를 맞출 수 없어서, 그냥 읽어 들이는 방식으로 갈 것
		int dataLength = DataMap.GetInstance().GetDataLength("StampPrice");

		for (SolreVel.GameID gameId = SolreVel.GameID.Brown; gameId < SolreVel.GameID.NormalMax; gameId++)
		{
			// Arrays start at Brown, so Brown's index is 0.
			int machineIndexForArr = (int)gameId - 1;

			if (machineIndexForArr >= _MaxCharCnt)
			{
				break;
			}

			stampCntDic.Clear();

			for (int dataIndex = 1; dataIndex <= dataLength; dataIndex++)
			{
				// 전체 수집품 세트를 순회해서
				// 해당 캐릭터 게임에 대한 
				// 카드 개수랑 카드별로 스탬프 개수를 읽어온다.


				int prizeId = DataMap.GetInstance().GetIntData("StampPrice", "Stamp_ID", dataIndex);

				// 해당 캐릭터가 아니라면
				if (gameId != ConvertPrizeIdToGameId(prizeId))
				{
					continue;
				}

				// 수집 카드 인덱스 확인
				int cardIndex = ConvertPrizeIdToCardIndex(prizeId);
				if (stampCntDic.ContainsKey(cardIndex))
				{
					++stampCntDic[cardIndex];
				}
				else
				{
					stampCntDic.Add(cardIndex, 1);
				}
			}

			// 혹시 커런트 인덱스까지 복사하면 문제가 생길 지도 모르니
			// 동적배열을 따로 생성해서 넣는다.
			MaxCollectionCardCnt[machineIndexForArr] = stampCntDic.Count;
			MaxCollectionStampCnt[machineIndexForArr] = new int[MaxCollectionCardCnt[machineIndexForArr]];

			for (int cardIndex = 0; cardIndex < MaxCollectionCardCnt[machineIndexForArr]; cardIndex++)
			{
				// Card indices must run 0..n-1 with no gaps; a missing index throws
				// KeyNotFoundException.
				MaxCollectionStampCnt[machineIndexForArr][cardIndex] = stampCntDic[cardIndex];
			}
		}
	}

	public static int GetCardCount(SolreVel.GameID machineId)
	{
		LazyLoad();

		int machineIndexForArr = (int)machineId - 1;

		// 0 - 브라운
		if (machineIndexForArr < 0 || machineIndexForArr >= _MaxCharCnt)
		{
			// -1 means the machine is outside the open characters.
			return -1;
		}

		// MaxCollectionCardCnt[machineId] => 해당 기계의 수집품 카드 개수
		return MaxCollectionCardCnt[machineIndexForArr];
	}

	public static int GetStampCount(SolreVel.GameID machineId, int cardIndex)
	{
		LazyLoad();

		int machineIndexForArr = (int)machineId - 1;

		// 0 - 브라운
		if (machineIndexForArr < 0 || machineIndexForArr >= _MaxCharCnt)
		{
			return -1;
		}

		// cardArr - 1 - 해당 기계의 수집품 카드 개수
		// cardIndex - 카드 인덱스 요청
		if (cardIndex < 0 || cardIndex >= MaxCollectionCardCnt[machineIndexForArr])
		{
			return -1;
		}

		// MaxCollectionStampCnt[machineId][cardIndex] => 해당 기계의 cardIndex카드에 해당하는 수집품 스탬프 개수
		return MaxCollectionStampCnt[machineIndexForArr][cardIndex];
	}

	public static string GetCollectionCharNameForGameID(SolreVel.GameID gameID)
	{
		return string.Format("head_{0}", gameID.ToString().ToLower());
	}

	/// <summary>
	/// Example: prize id 1305 gives GameID 3, card index 1 (card number 2) and stamp 5.
	/// </summary>
	public static SolreVel.GameID ConvertPrizeIdToGameId(int prizeId)
	{
		// 100자리에서 1개 가져오고 나머지는 자르자
		return (SolreVel.GameID)((prizeId / 100) % 10);
	}

	public static int ConvertPrizeIdToCardIndex(int prizeId)
	{
		// 1000 자리 이상이 카드 인덱스이다.
		return prizeId / 1000;
	}

	public static int ConvertPrizeIdToCardId(int prizeId)
	{
		// 카드 번호는 카드 인덱스 + 1
		return prizeId / 1000 + 1;
	}

	public static int ConvertPrizeIdToStampId(int prizeId)
	{
		// 10자리 이하가 스탬프 번호
		return prizeId % 100;
	}

	public static int GetStampBuyPrice(int prizeId)
	{
		if (prizeId == -1)
		{
			return -1;
		}

		int dataLength = DataMap.GetInstance().GetDataLength("StampPrice");
		for (int i = 1; i <= dataLength; i++)
		{
			if (prizeId != DataMap.GetInstance().GetIntData("StampPrice", "Stamp_ID", i))
			{
				continue;
			}

			return DataMap.GetInstance().GetIntData("StampPrice", "Price", i);
		}

		return -1;
	}

	public static int GetStampSellPrice(int prizeId)
	{
		if (prizeId == -1)
		{
			return -1;
		}

		// Row 25 of GameInfo holds the divisor. Integer division rounds down; a divisor of 0
		// throws.
		int sellPiceDivider = DataMap.GetInstance().GetIntData("GameInfo", "Value", 25);
		int dataLength = DataMap.GetInstance().GetDataLength("StampPrice");
		for (int i = 1; i <= dataLength; i++)
		{
			if (prizeId != DataMap.GetInstance().GetIntData("StampPrice", "Stamp_ID", i))
			{
				continue;
			}

			// Example: price 1000 with divisor 3 sells for 333.
			return DataMap.GetInstance().GetIntData("StampPrice", "Price", i)/ sellPiceDivider;
		}

		return -1;
	}

	public struct StampGetPossibilityInfo
	{
		public bool ChipBuy;
		public bool ChanceGet;
		public bool CapsuleGet;
	}

	/// <summary>
	/// The info struct is filled only when true is returned; otherwise its fields are left as they
	/// were.
	/// </summary>
	public static bool GetStampPossibility(int prizeId, ref StampGetPossibilityInfo info)
	{
		if (prizeId == -1)
		{
			return false;
		}

		int dataLength = DataMap.GetInstance().GetDataLength("StampPrice");
		for (int i = 1; i <= dataLength; i++)
		{
			if (prizeId != DataMap.GetInstance().GetIntData("StampPrice", "Stamp_ID", i))
			{
				continue;
			}

			info.ChipBuy = DataMap.GetInstance().GetIntData("StampPrice", "Chip_Buy_Possibility", i) == 1 ? true : false;
			info.ChanceGet = DataMap.GetInstance().GetIntData("StampPrice", "Chance_Get_Possibility", i) == 1 ? true : false;
			info.CapsuleGet = DataMap.GetInstance().GetIntData("StampPrice", "Capsule_Get_Possibility", i) == 1 ? true : false;
			return true;
		}

		return false;
	}
}

/*
 * Asks the server for the key of a reserved item of a given reservation type. The reply carries
 * the item id, amount, key and a reward flag, and ProcessError lets callers react to a failed key
 * request.
 */
using UnityEngine;

public class ReqGetReservedItemKey: ReqBase
{
	public enum ItemReservationType //For ResGetReservedItemKey
	{
		NULL = 0,
		FIRST_REFILL = 1,
		TUTORIAL_END_WALL = 2,
		TUTORIAL_END_PUSH = 3,
		FIRST_SPIN = 4,
		FIRST_RUBY_DISCOUNT = 5,
		COIN_SHOWER_100 = 6,
		WALL_LONG_PUSH_COIN_SHOWER_50 = 7,
		SHAKE_COIN_SHOWER_40 = 8,
		JACKPOT_LETTER_SPIN = 9,
		GACHA_ONCE_A_FREE = 10,
		GACHA_ONCE_B_FREE = 11,
		GACHA_ONCE_C_FREE = 12,
		MOON_STAGE_OPEN_BONUS_COIN = 13,
		LETTER_SHOWER_7 = 14,
		THUNDER_SHAKE = 15, //구름쉐이크
		WALL_POWER = 16,
		FREEZING = 17,
		POWER_UP = 18,
		CHIP_GACHA_FREE = 19,
		BROWN_SLOT_100 = 20,
		BROWN_JACKPOT_SHOWER = 21,
		BROWN_THUNDER_SHAKE = 22,
	};

	public ItemReservationType itemReservationType;
}

public class ResGetReservedItemKey: ResBase
{
	public int itemId;
	public int amount;
	public long itemKey;
	public bool rewardYn;
	
	/// <summary>
	/// Acts only on ItemReservedKeyFail: it marks that reservation as used in PlayerPref and then
	/// calls onFinish. For any other result it does nothing, and onFinish is not called.
	/// </summary>
	public void ProcessError(ReqGetReservedItemKey.ItemReservationType reservedItemType, System.Action onFinish = null)
	{
		if(dozerResult.IsEqual(ServerStatus.Code.ItemReservedKeyFail) == true)
		{
			AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);
			GameUtility.CallSafeDelegate(onFinish);
		}
	}
}

public class DORTERIOGetReservedItemKey: DORTERIOBase
{
	private const string apiUrl = "/api/item/getReservedItemKey";
	
	public static void Request(ReqGetReservedItemKey.ItemReservationType reservationType, HttpCommand<ResGetReservedItemKey>.CompleteHandler callback) 
	{
		var req = new ReqGetReservedItemKey();
		req.itemReservationType = reservationType;
		HttpCommand<ResGetReservedItemKey>.MakeCommand(req, DORTERIOGetReservedItemKey.apiUrl, callback);
	}
}

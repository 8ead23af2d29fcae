/*
 * Holds the gift exchange state between screens. It keeps the drop item id and pay amount from the
 * event response, a local count of collected gifts, and the latest board response from the server.
 * The popup reads boxes, history id and the chosen reward through getters that fall back to an
 * empty list, 0, false or null when no response is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SallyGiftExchangeService 
{
	public enum DropItemType
	{
		Heart = 80001,
		Mochi = 80002,
		Star = 80003,
		WaterMelon = 80004,
		Apple = 80005,
		Pumpkin = 80006,
		GiftBox = 80007,
		Banana = 80008,
		Rabbit = 80009,
		Egg = 80010,
	}
	
	/// <summary>
	/// A board allows three picks; IsRemaindChoiceCount turns false once three boxes have choiceYn
	/// set.
	/// </summary>
	private const int maxChoiceCount = 3;
	
	//temp
	public int DropItemId{get; set;}
	public int PayAmount{get; set;}
	private int obtainGiftAmount;
    
	//response
	private ResSallyGiftExchange_GetGiftInfo giftState;
	
	private Dictionary<DropItemType, string> sallyCharacternameMap = new Dictionary<DropItemType, string>();
	
	public SallyGiftExchangeService ()
	{
		sallyCharacternameMap.Add(DropItemType.Heart, "Heart");
		sallyCharacternameMap.Add(DropItemType.Mochi, "Mochi");
		sallyCharacternameMap.Add(DropItemType.Star, "Star");
		sallyCharacternameMap.Add(DropItemType.WaterMelon, "WaterMelon");
		
		// Apple and Egg share the Default name.
		sallyCharacternameMap.Add(DropItemType.Apple, "Default");
		sallyCharacternameMap.Add(DropItemType.Pumpkin, "Ghost");
		sallyCharacternameMap.Add(DropItemType.GiftBox, "Santa");
		sallyCharacternameMap.Add(DropItemType.Banana, "Monkey");
		sallyCharacternameMap.Add(DropItemType.Rabbit, "Rabbit");
		sallyCharacternameMap.Add(DropItemType.Egg, "Default");
	}
	
	public DropItemType GetDropItemType ()
	{
		return (DropItemType)DropItemId;
	}
	
	public string GetSallyCharactername()
	{
		// The indexer throws KeyNotFoundException when DropItemId is not one of the ten enum
		// values.
		return sallyCharacternameMap [(DropItemType)DropItemId];
	}
	
	public void SetEventResponse(ResSallyGiftExchangeInfo res)
	{
		DropItemId = res.dropItemId;
		PayAmount = res.payAmount;
	}
	
	public void SetGiftInfoResponse(ResSallyGiftExchange_GetGiftInfo res)
	{
		giftState = res;
	}
	
	public int GetObtainAmount()
	{
		return obtainGiftAmount;
	}
	
	public void IncreaseTempObtainGift()
	{
		obtainGiftAmount ++;
	}
	
	public void DecreaseTempObtainGift()
	{
		// Example: 7 gifts with PayAmount 5 leave 2, and a second call gives max(-3, 0) = 0.
		obtainGiftAmount = Mathf.Max(obtainGiftAmount - PayAmount, 0);
	}
	
	public void SyncObtainGiftAmount()
	{
		obtainGiftAmount = GlobalService.Instance.Goods.GetItemAmount(DropItemId);
	}
	
	public bool IsAvalableRewardGet()
	{		
		return obtainGiftAmount >= PayAmount;
	}
	
	public List<UserRewardBoxInfo> GetRewardList()
	{
		if(giftState != null)
		{
			// Returns the response's own list, not a copy, so a caller that reorders it in place
			// changes the stored order.
			return giftState.rewardBoxInfo;
		}
		return new List<UserRewardBoxInfo>();
	}
	
	public long GetHistoryId()
	{
		if(giftState != null)
		{
			return giftState.historyId;
		}
		return 0;
	}
	
	public bool IsNewest()
	{
		if(giftState != null)
		{
			return giftState.newCreateRewardInfoYn;
		}
		return false;
	}
	
	public UserRewardBoxInfo GetChoiceRewardInfo()
	{
		if(giftState != null)
		{
			return giftState.choiceBoxInfo;
		}
		return null;
	}
	
	public bool IsRemaindChoiceCount ()
	{
		return GetChoicedCount() < maxChoiceCount;
	}
	
	public int GetChoicedCount()
	{
		int count = 0;
		if(giftState != null)
		{
			giftState.rewardBoxInfo.ForEach(item=>count += item.choiceYn ? 1 : 0);
		}
		return count;
	}
}

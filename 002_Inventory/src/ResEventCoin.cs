/*
 * Reply with the coin promotion rewards.
 */
using System.Collections.Generic;

/// <summary>
/// コインプレゼントイベント情報取得電文クラス
/// </summary>
public class ResEventCoin : ResBase
{
	public List<CoinEventReward> coinPromotionInfo;
} 

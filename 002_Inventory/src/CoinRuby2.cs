/*
 * A coin carries an amount that survives save and load through SerializeCoin.amount. When the coin
 * scores, that amount is passed to the point label as a mission reward.
 */
using UnityEngine;
using SolreVel;

/// <summary>
///ゲーム内イベントでMダム値ｸﾚｼﾞｯﾄ紙幣等をもらえる環境がない時期だったのでゲーム内でユーザーの金額を増やすのに利用
/// </summary>
public class CoinRuby2 : CoinBase
{
	public 	int		PerAmount;
	
	public override void	Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		PerAmount = serialize.amount;
	}
	
	public override void	Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		serialize.amount = PerAmount;
	}
	
	protected override void	PlayGetScoreEffect(int coinGetScore)
	{
		GetPoint_Label label = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();
		if( label != null ){
			label.SetMissionReward(transform.position, coinType, coinGetScore, PerAmount);
		}
	}
}

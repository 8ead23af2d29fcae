/*
 * A ruby variant of the boss reward coin saves an amount along with its item id and key. On drop
 * it notifies the tutorial if one exists and asks the rail controller to grant the reward. The
 * ruby point label with the amount is shown only in the completion callback.
 */
using UnityEngine;
using SolreVel;


public class CoinSallySpecialBossRewardRuby : CoinBase
{
	/// <summary>
	/// Unity does not serialize it; the value persists through SerializeCoin.amount in Save and
	/// Loaded.
	/// </summary>
	[System.NonSerialized]
	public int		perAmount;
	
	protected override void	Awake()
	{
		// コイン出口に挿入/抜去する時のフォースを無効。
	}
	
	public override void	Loaded( SerializeCoin serialize )
	{
		base.Loaded(serialize);
		this.perAmount	= serialize.amount;
		this.itemId		= serialize.stampId;
		this.itemKey	= serialize.uniqueKey;
	}
	
	public override void	Save( SerializeCoin serialize )
	{
		base.Save(serialize);
		serialize.amount	= this.perAmount;
		serialize.stampId	= this.itemId;
		serialize.uniqueKey	= this.itemKey;
	}
	
	
	protected override void	PlayGetScoreEffect( int coinGetScore )
	{
	}
	
	/// <summary>
	/// コイン入投口が原点に戻りきった時の処理。
	/// </summary>
	public override void PostDropInCenter( bool inBasket )
	{
		if ( GPBaseMain.Instance.tutorialManager != null ){
			GPBaseMain.Instance.tutorialManager.ObtainCoin(this);
		}
		
		// Base drop handling is skipped; everything goes through the reward request.
		RequestGetBossReward( this.itemId, this.itemKey, this.transform.position, this.perAmount );
	}
	
	
	/// <summary>
	/// ボスのアイテムの取得を要求し、完了処理に成功したとき
	/// ポイントラベルを表示する
	/// </summary>
	private static void RequestGetBossReward( int itemId, long itemKey, Vector3 pos, int amount )
	{
		// Id, position and amount are captured as values, so the label shows what the coin held
		// when dropped.
		SallySpecialStageController.Instance.railController.RequestGetBossReward( itemId, itemKey, () => {
			var point = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel<PointLabel_Ruby>( EffectType.E_PointLabel_Ruby );
			point.SetItem( pos, amount );
		});
		
	}
}

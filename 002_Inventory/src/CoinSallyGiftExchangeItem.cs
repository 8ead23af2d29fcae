/*
 * An exchange item coin keeps its item id and key in the save's stampId and uniqueKey fields. On
 * drop-in it plays a sound, records itself in the save's drop list and raises the temporary gift
 * count, but only while the sale bonus manager reports a Sally gift exchange.
 */
using UnityEngine;

/// <summary>
/// サリー限定コインに振り分けられる交換アイテムコイン
/// </summary>
public class CoinSallyGiftExchangeItem : CoinBase
{
	protected override void	Awake()
	{
		base.Awake();

		// Moves the rigidbody's center of mass two units below the pivot, which makes the coin
		// tend to settle upright.
		transform.rigidbody.centerOfMass = new Vector3(0, -2, 0);
	}
	
	public override void	Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		this.itemId	= serialize.stampId;
		this.itemKey	= serialize.uniqueKey;
	}
	
	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		
		serialize.uniqueKey = this.itemKey;
		serialize.stampId	= this.itemId;
	}
	
	/// <summary>
	/// コイン入投口が原点に戻りきった時の処理。
	/// </summary>
	public override void PostDropInCenter( bool inBasket )
	{
		// Outside the exchange, base drop handling, the sound and the recording are all skipped.
		if( ! GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange() ){
			return;
		}
		
		base.PostDropInCenter(inBasket);
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel, 1.0f);
		
		// Records this coin's id and key, then bumps the temporary gift count.
		GameSave.Instance.AddDropSallyGiftItemList(this.itemId, this.itemKey);
		
		GlobalService.Instance.SallyGiftExchange.IncreaseTempObtainGift();
	}
	
	protected override void	PlayGetScoreEffect(int coinGetScore)
	{
		GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel().SetSallyGift( transform.position, coinGetScore);
	}
	
	protected override void PlayFirstDropEffect()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel_Drop, 1.0f);
		
		GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect( SolreVel.EffectType.E_SallyGift_Drop, SolreVel.EffectParent.Parent3D );
		go.GetComponent<EffectRecycleController>().Play(transform.position, 1);
	}
}

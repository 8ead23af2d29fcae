/*
 * A wanted-photo item coin keeps its id and key in stampId and uniqueKey. On drop-in during the
 * detective event it plays a sound, raises the temporary wanted count and sends a get-item
 * request. Outside the event the drop is ignored, base handling included.
 */
using UnityEngine;

/// <summary>
/// サリー手配書の指名手配犯写真用コイン
/// </summary>
public class CoinSallyWanted : CoinBase
{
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
		if( ! GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent() )
		{
			return;
		}
	
		base.PostDropInCenter(inBasket);
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel, 1.0f);
		
		GlobalService.Instance.DetectiveSally.IncreaseTempObtainWantedItem();
		// The temporary count is raised before the request, which uses this coin's id and key.
		GlobalService.Instance.DetectiveSally.RequestDetectiveSallyGetItem(this.itemId, this.itemKey);
		
	}
	
	protected override void	PlayGetScoreEffect(int coinGetScore)
	{
		GetPoint_Label label = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();
		if( label != null ){
			label.SetSallyWantedType( transform.position, coinGetScore );
		}
	}
	
	
}

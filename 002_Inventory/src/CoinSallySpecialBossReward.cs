/*
 * A boss reward coin takes its look from its item id, because SetItem swaps in a material loaded
 * by the item enum's name. Loaded calls SetItem so that restored coins show the right material. On
 * drop it notifies the tutorial if one exists. It then asks the rail controller to grant the
 * reward, and shows the point label only in the completion callback. The base score effect and
 * base drop handling are not used.
 */
using UnityEngine;
using SolreVel;


public class CoinSallySpecialBossReward : CoinBase
{
	protected override void	Awake()
	{
		// コイン出口に挿入/抜去する時のフォースを無効。
	}
	
	public override void	Loaded( SerializeCoin serialize )
	{
		base.Loaded(serialize);
		SetItem( serialize.stampId, serialize.uniqueKey );
	}
	
	public override void	Save( SerializeCoin serialize )
	{
		base.Save(serialize);
		serialize.stampId	= this.itemId;
		serialize.uniqueKey	= this.itemKey;
	}
	
	
	
	protected override void	PlayGetScoreEffect( int coinGetScore )
	{
	}
	
	
	/// <summary>
	/// アイテム種別をセットし、テクスチャ等表示を切り替える。
	/// </summary>
	public override	void SetItem( int id, long key )
	{
		base.SetItem(id, key);
		
		var item = (EItemNum)itemId;
		
		// Destroys the current material instance before replacing it, so the copy Unity makes when
		// renderer.material is read is not left behind.
		GameObject.DestroyObject( renderer.material );
		// The path uses the enum's name, e.g. a value named X loads Coin_Item_X; an id with no
		// named value yields its number instead.
		renderer.material = GameUtility.LoadResources<Material>( string.Format( "AssetBundle/Coin/_Low/Coin_Item_{0}", item.ToString() ) );
	}
	
	/// <summary>
	/// コイン入投口が原点に戻りきった時の処理。
	/// </summary>
	public override void PostDropInCenter( bool inBasket )
	{
		if( GPBaseMain.Instance.tutorialManager != null ){
			GPBaseMain.Instance.tutorialManager.ObtainCoin( this );
		}
		
		RequestGetBossReward( this.itemId, this.itemKey, this.transform.position );
	}
	
	
	/// <summary>
	/// ボスのアイテムの取得を要求し、完了したときポイントラベルを表示する。
	/// </summary>
	private static void RequestGetBossReward( int itemId, long itemKey, Vector3 pos )
	{
		// The callback is static and captures id and position as values, not this coin.
		SallySpecialStageController.Instance.railController.RequestGetBossReward( itemId, itemKey, () => {
			var point = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel<PointLabel_SallySpecial_BossReward>( EffectType.E_PointLabel_SallySpecial_BossReward );
			point.SetItem( Inventory.InventoryController.ConvertItemIdToType((SolreVel.EItemNum)itemId), pos );
		} );
		
		
	}
}

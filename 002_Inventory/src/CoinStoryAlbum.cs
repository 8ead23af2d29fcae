/*
 * A coin shows one piece of a story album picture. Its item id picks a story and a piece index.
 * The story's parts texture is loaded once into a static cache that every such coin shares, and
 * the piece index sets the texture offset on the Front and Back renderers. On collection the coin
 * requests the item, passing a callback into the stage controller. Destroying any instance unloads
 * and clears the whole shared cache.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストーリーアルバムの一枚絵を取得するコイン
/// </summary>
public class CoinStoryAlbum : CoinBase
{
	/// <summary>
	/// 共通のstoryId毎のパーツの画像キャッシュ。
	/// </summary>
	private static Dictionary<int, Texture2D>	sharePartsTexs	= new Dictionary<int, Texture2D>();
	
	
	/// <summary>
	/// Sets the type without calling base.Awake.
	/// </summary>
	protected override void	Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_StoryAlbum;
	}
	
	public override void	Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		SetItem( serialize.stampId, serialize.uniqueKey );
	}
	
	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		
		serialize.uniqueKey = this.itemKey;
		serialize.stampId	= this.itemId;
	}
	
	protected override void	PlayGetCoinEffect()
	{
		base.PlayGetCoinEffect();
		
		// ChangeStateForStoryAlbum is passed as the request's callback.
		StoryAlbumPageModel.RequestGetItem( this.itemId, this.itemKey, NormalStageController.ChildInstance.ChangeStateForStoryAlbum );
		
	}

	protected override void	PlayGetScoreEffect(int coinGetScore)
	{
		GetPoint_Label label = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();
		if( label != null ){
			label.SetStoryAlbumType( transform.position, coinGetScore );
		}
	}
	
	/// <summary>
	/// アイテムIDからストーリーアルバムのパーツ情報をセットし、テクスチャ等表示を切り替える。
	/// </summary>
	public override	void	SetItem( int id, long key )
	{
		base.SetItem( id, key );
		
		// Example: itemId 54105 gives story (105)/100+1 = 2 and parts index 105%100-1 = 4.
		var storyIndex	= ConvertItemId2StoryId( this.itemId );
		var partsIdx	= ConvertItemId2PartsIndex( this.itemId );
		
		// ストーリーIDが共通のパーツの画像を参照するように操作。
		if( ! sharePartsTexs.ContainsKey(storyIndex) ){
			// The story number is padded to two digits, so story 2 loads
			// Coin_StoryAlbum_StoryParts02.
			sharePartsTexs.Add( storyIndex,
				GameUtility.LoadResources<Texture2D>( string.Format( "AssetBundle/Coin/_Low/Coin_StoryAlbum_StoryParts{0:00}", storyIndex ) ) );
		}
		var partsTex = sharePartsTexs[ storyIndex ];
		
		var front	= transform.FindRecursively( "Front" ).renderer.material;	// MaterialにアクセスするとCloneが生成されるので、粒度捨てて最後まで参照しない
		var back	= transform.FindRecursively( "Back" ).renderer.material;
		
		front.mainTexture	= partsTex;
		back.mainTexture	= partsTex;
		
		
		// front,back 共通の一部の画像を切り取るよう設定。
		var partsSize_w = front.mainTexture.width * ( 1f / 3f );
		// Pieces sit on a three-column grid: each is a third of the texture wide and a fixed 102
		// pixels high.
		var partsSize_h = 102f;
		
		// Column is index mod 3 and row is index div 3, so index 4 is column 1, row 1.
		var partsViewNo = new { x = partsIdx % 3, y = partsIdx / 3 };
		
		// Offsets are fractions of the texture size; on a 300x306 texture, cell (1,1) gives
		// (100/300, 102/306), about (0.333, 0.333).
		var offset		= new Vector2(
			partsSize_w * partsViewNo.x / front.mainTexture.width,
			partsSize_h * partsViewNo.y / front.mainTexture.height );
		
		front.mainTextureOffset	= offset;
		back.mainTextureOffset	= offset;
		
	}
	
	
	/// <summary>
	/// 共通のパーツの画像キャッシュを解放。
	/// </summary>
	void	OnDestroy()
	{
		// Copies the values before unloading each non-null texture, then clears the cache so the
		// next SetItem reloads from resources.
		var tmp = new List<Texture2D>( CoinStoryAlbum.sharePartsTexs.Values );

		foreach( var tex in tmp )
		{
			if( tex != null )
				Resources.UnloadAsset( tex );
		}
		
		CoinStoryAlbum.sharePartsTexs.Clear();
	}
	
	
	/// <summary>
	/// ストーリーアルバムの一枚絵の種類
	/// </summary>
	public static int ConvertItemId2StoryId( int itemId ){ return ( itemId - 54000 ) / 100 + 1; }
	
	/// <summary>
	/// ストーリーアルバムの一枚絵の指定の破片位置
	/// </summary>
	public static int ConvertItemId2PartsIndex( int itemId ){ return itemId % 100 - 1; }
	
	/// <summary>
	/// ストーリーアルバムの対応するゲーム
	/// </summary>
	public static SolreVel.GameID ConvertItemId2GameID( int itemId ){ return (SolreVel.GameID)( itemId % 100 ); }
}

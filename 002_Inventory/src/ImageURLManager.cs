/*
 * Keeps image URLs per id, turns them into materials that show each image, and hands those
 * materials to callers by id. The StartASync overloads register ids and URLs into UrlDataDic
 * through AddData, store one completion callback and start ImageLoad. ImageLoad loads every
 * still-unloaded entry from a cached PNG under persistentDataPath or from the network, and stores
 * the resulting material in MaterialDic. GetUserMaterial, FindWWW and IsLoaded read those results
 * and fall back to defaults. NoneSaveImageLoad is a separate path that downloads without writing
 * to disk, shares MaterialDic, and removes promotions whose image failed from the global promotion
 * list.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

//----------------------------------------------
//画像URLからUITextureにロードする処理
//----------------------------------------------
public class ImageURLManager : MonoBehaviour {

	/// <summary>
	/// Used only as a Substring offset: the first nine characters of a failed key are dropped
	/// before it is compared with a promotion id.
	/// </summary>
	private const int startPromotionId = 9;

	/// <summary>
	/// The default material is the template that every loaded image is copied into, and it is the
	/// fallback GetUserMaterial returns.
	/// </summary>
	private const string m_MaterialPath = "Materials/Thumbnail_NonUser";
	private const string m_InviteMaterialPath = "Materials/Thumbnail_User";
	private const string m_LineMaterialPath = "Materials/Thumbnail_Line";
	
	//画像取得CGIでエラーが発生した場合のURL
	private const string noImage = "http://images.game-host.example/404";
	/// <summary>
	/// Entries whose URL equals either placeholder are never downloaded and get a copy of the
	/// default material instead.
	/// </summary>
	private const string noImage2 = "http://images.portal-host.example/hsp/common/web/nomad_profile_100_05.png";
	
	//画像を読み込み、Materialを保持するクラス
	private Material materialForUnknow;			//デフォルト
	private Material materialForInvite;			//招待リストにいないユーザー
	private Material materialForLine;			//LINEからのユーザー
	
	public delegate void OnFinished();
	/// <summary>
	/// A single slot shared by all StartASync overloads, so a later call replaces the callback of
	/// an earlier, unfinished load.
	/// </summary>
	private OnFinished OnLoadFinished = null;
	
	//画像URLを保持するDictionaryクラス
	//Key:MemberNo
	private Dictionary<string,UrlData> UrlDataDic = new Dictionary<string,UrlData>();
	//Key:PromotionId
	private Dictionary<string, UrlData> UrlNoneSaveDataDic = new Dictionary<string, UrlData>();
	//Key:MemberNo
	private Dictionary<string,Material> MaterialDic = new Dictionary<string,Material>();

	//------------------------------------------------------
	// インスタンス
	//------------------------------------------------------
	private static ImageURLManager instance = null;

    /// <summary>
    /// Null until Awake of some instance has run; the last instance to wake becomes the one
    /// returned.
    /// </summary>
    public static ImageURLManager Instance
	{
		get { return instance; }
	}

	#region MonoBehaviour methods
	//------------------------
	// Init
	//------------------------
	public virtual void Awake()
	{
		// Materials are copied from resources once here, so the getters return the same objects
		// for the life of this component.
		instance = this;
		
		materialForUnknow = GameUtility.InstantiateResources<Material>( m_MaterialPath );
		materialForInvite = GameUtility.InstantiateResources<Material>( m_InviteMaterialPath );
		materialForLine = GameUtility.InstantiateResources<Material>( m_LineMaterialPath );
	}
	#endregion
	
	//-------------------------------------------------------
	// 画像ロード処理
	//-------------------------------------------------------
	private IEnumerator ImageLoad()
	{
		// Gifts
		// Invitations
		// Friends -> FriendList, SearchResultList
		Queue<UrlData> urlQueue = new Queue<UrlData>(); // Dictionaryは列挙時のコレクション変更を許可しないため一度キューに変換する

		// The same SyncRoot lock is taken by AddData, so no entry is added while this snapshot is
		// built. The queue is needed because the loop below yields, and the dictionary may grow
		// between frames.
		lock( ((ICollection)UrlDataDic).SyncRoot )
		{
			foreach( KeyValuePair< string, UrlData > pair in UrlDataDic )
			{
				UrlData urlData = pair.Value;
				// Only Unloaded entries are taken, and they are marked Loading at once, so an
				// overlapping ImageLoad or RefreshImage skips them instead of fetching them twice.
				if( UrlData.LoadState.Unloaded != urlData.loadState ) // 未ロード以外はスルー
				{
					continue;
				}
				urlData.loadState = UrlData.LoadState.Loading;
				urlQueue.Enqueue( urlData );
			}
		}

		while( 0 < urlQueue.Count )
		{
			UrlData urlData = urlQueue.Dequeue();

			if( null == urlData.texture )
			{
				//ダブルチェック
				Material m = null;
				// Placeholder URLs get a fresh copy of the default material without any request.
				if( urlData.imageURL.Equals ( noImage ) || urlData.imageURL.Equals ( noImage2 ) )
				{
					m = Instantiate( materialForUnknow ) as Material;
					if( !MaterialDic.ContainsKey( urlData.id ) )
					{
						MaterialDic.Add( urlData.id, m );
						urlData.loadState = UrlData.LoadState.Loaded;
					}
				}
				else
				{
					string fileName = urlData.id;
					// Guest keywords map to shared resource materials, which are stored as loaded
					// without touching disk or network.
					if( CheckGuestImage( urlData, out m ) )
					{
						urlData.loadState = UrlData.LoadState.Loaded;
						AddToMaterialDictionary( urlData.id, m );
					}
					else
					{
						//Local File Read
						WWW tempWWW;
						
						// A cached file is used only while it is less than two days old; otherwise
						// the image is downloaded again and the file rewritten.
						if( GameUtility.IsFileExists( fileName ) && !Expired( fileName ) )
						{
							tempWWW = new WWW( "file://" + Application.persistentDataPath + "/" + fileName );
							yield return tempWWW;
						}
						else
						{
							tempWWW = new WWW( urlData.imageURL );
							yield return tempWWW;
							
							//ダウンロードエラーが発生した場合
							if( !string.IsNullOrEmpty( tempWWW.error ) || null == tempWWW )
							{
								OcDebug.LogWarning ( string.Format( "|ImageLoad|{0}", tempWWW.error ) );
								urlData.texture = null;
								urlData.loadState = UrlData.LoadState.Loaded;
								AddToMaterialDictionary( urlData.id, null );
								continue;
							}
							else
							{
								//保存処理
								SaveTextureToFile( tempWWW.texture, fileName );
							}
						}
	
						//画像をセット
						tempWWW.texture.filterMode = FilterMode.Bilinear;
						urlData.texture = tempWWW.texture;
						urlData.loadState = UrlData.LoadState.Loaded;
						
						// Each image gets its own material copy, so setting mainTexture does not
						// change the shared default.
						m = Instantiate( materialForUnknow ) as Material;
						m.mainTexture = tempWWW.texture;
						
						AddToMaterialDictionary( urlData.id, m );
					}
				}
			}
		}
		
		//ロード終了
		if( null != OnLoadFinished )
		{
			OnLoadFinished();
		}
	}

	/// <summary>
	/// The first material stored for a key wins; a later one for the same key is ignored.
	/// </summary>
	private void AddToMaterialDictionary( string key, Material material )
	{
		lock( MaterialDic )
		{
			if( MaterialDic.ContainsKey( key ) ) return;
			
			MaterialDic.Add( key, material );
		}
	}

	//-------------------------------------------------------
	//Check GuestImage
	//-------------------------------------------------------
	private bool CheckGuestImage( UrlData urlData, out Material material )
	{
		switch ( urlData.imageURL )
		{
		case "MOON":
			material = GameUtility.LoadResources<Material>( "Materials/M_Atlas_moon_mask");
			break;
		case "CONY":
			material = GameUtility.LoadResources<Material>( "Materials/M_Atlas_cony_mask");
			break;
		case "EDWARD":
			material = GameUtility.LoadResources<Material>( "Materials/M_Atlas_edward_mask");
			break;
		default:
			material = null;
			return false;
		}
		return true;
	}
	
	public Material GetLineMaterial()
	{
		return materialForLine;
	}

	public Material GetInviteMaterial()
	{
		return materialForInvite;
	}

	/// <summary>
	/// Returns the default material when the id is empty, unknown, or stored with a null material
	/// after a failed download.
	/// </summary>
	public Material GetUserMaterial( string id )
	{
		if( string.IsNullOrEmpty( id ) )
		{
			return materialForUnknow;
		}

		if( MaterialDic.ContainsKey( id ) && MaterialDic[ id ] != null )
		{
			return MaterialDic[ id ];
		}
		else
		{
			return materialForUnknow;
		}
	}
	
	/// <summary>
	/// False for ids never registered through AddData; ids known only to the no-save path also give
	/// false.
	/// </summary>
	public bool IsLoaded( string id )
	{
		if( UrlDataDic.ContainsKey( id ) )
		{
			return UrlDataDic[ id ].IsLoaded();
		}

		return false;
	}
	
	//------------------------------------------------------
	// Path名とファイル名を指定しPNG保存
	//------------------------------------------------------
	private void SaveTextureToFile(Texture2D texture, string fileName)
	{
		// FileMode.Create overwrites an existing file, which also resets the last write time that
		// Expired checks.
		byte[] readBytes = texture.EncodeToPNG();
		
		using (FileStream fs = new FileStream(Application.persistentDataPath + "/" + fileName,
	     		FileMode.Create, FileAccess.Write))
		{
			using (BinaryWriter bw = new BinaryWriter(fs))
			{
				bw.Write(readBytes);
		        fs.Flush();
		        fs.Close();
				
			}
		}
	}
	
	//------------------------------------------------------
	// ファイルの期限チェック
	//------------------------------------------------------
	private bool Expired( string fileName )
	{
		// For example, a file written 50 hours ago is expired, while one written 47 hours ago is
		// still used.
		FileInfo info = new FileInfo( Application.persistentDataPath + "/" + fileName );
		DateTime day = info.LastWriteTime;
		day = day.AddDays( 2 );
		if( day.CompareTo( DateTime.Now ) < 0 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a texture only for images fetched from disk or network; placeholder, guest, failed
	/// and pending entries give null.
	/// </summary>
	public Texture2D FindWWW( string id )
	{
		Texture2D res = null;
		if( UrlDataDic.ContainsKey( id ) )
		{
			UrlData urlData =  UrlDataDic[ id ];
			if( null != urlData )
			{
				res = urlData.texture;
			}
		}
		return res;
	}
	
	//------------------------------------------------------
	// Url情報追加（保存しないバージョン）
	//------------------------------------------------------
	private void AddNoneSaveData( string id, string url )
	{
		// The first URL given for an id is kept, and entries with an empty id or URL are skipped.
		if( string.IsNullOrEmpty( id ) || string.IsNullOrEmpty( url ) ) 
		{
			return;
		}

		UrlData urlData = new UrlData();
		urlData.id = id;
		urlData.imageURL = url;
		if( !UrlNoneSaveDataDic.ContainsKey( id ) )
		{
			UrlNoneSaveDataDic.Add( id, urlData );
		}
	}

	
	//------------------------------------------------------
	// Url追加（ロードするバージョン） デフォルト引数のメソッドを作っていないので冗長な定義に
	//------------------------------------------------------
	public void AddData( string id, string url )
	{
		// Uses ROUND as the image state and MemberNo as the id type.
		AddData( id, url, UrlData.IMAGE_STATE.ROUND, UrlData.UrlIdType.MemberNo );
	}

	private void AddData( UrlData urlData )
	{
		if( null == urlData )
		{
			return;
		}

		AddData( urlData.id, urlData.imageURL, urlData.imageState, urlData.IdType );
	}

	/// <summary>
	/// Empty ids or URLs are dropped. A new URL for an id that is already known is ignored, because
	/// only the first registration is stored.
	/// </summary>
	private void AddData( string id, string url, UrlData.IMAGE_STATE imageState, UrlData.UrlIdType type )
	{
		if( string.IsNullOrEmpty( id ) || string.IsNullOrEmpty( url ) )
		{
			return;
		}

		lock( ((ICollection)UrlDataDic).SyncRoot )
		{
			if( !UrlDataDic.ContainsKey( id ) )
			{
				UrlData urlData = new UrlData();
				urlData.id = id;
				urlData.imageURL = url;
				urlData.imageState = imageState;
				urlData.IdType = type;

				UrlDataDic.Add( id, urlData );
			}
		}
	}
	
	//-------------------------------------------------------
	// 画像ロードの開始
	//-------------------------------------------------------
	public void StartASync( List<FriendDataBase> list, OnFinished loaded )
	{
		OnLoadFinished = loaded;
		
		//画像情報をセットしてくる
		if( null != list )
		{
			// Entries without an image URL are skipped; member numbers are turned into string
			// keys.
			foreach( FriendDataBase data in list )
			{
				if( string.IsNullOrEmpty( data.imageUrl ) )
				{
					continue;
				}
				
				AddData( data.memberNo.ToString(), data.imageUrl );
			}
		}
		
		StartCoroutine( ImageLoad() );
	}
	
	//メッセージ画像取得
	public void StartASync( List<MessageData> list, OnFinished loaded )
	{
		OnLoadFinished = loaded;
		
		//画像情報をセットしてくる
		if( null != list )
		{
			foreach( MessageData data in list )
			{
				if( string.IsNullOrEmpty( data.imageUrl ) )
				{
					continue;
				}
				
				AddData( data.senderId.ToString(), data.imageUrl );
			}
		}
		
		StartCoroutine( ImageLoad() );
	}

	//フレンドリスト
	public void StartASync( List<FriendData> list, OnFinished loaded )
	{
		OnLoadFinished = loaded;
		
		//画像情報をセットしてくる
		if( null != list )
		{
			foreach( FriendData data in list )
			{
				if( string.IsNullOrEmpty( data.imageUrl ) )
				{
					continue;
				}

				AddData( data.mid, data.imageUrl );
			}
		}

		StartCoroutine( ImageLoad() );
	}

	/// <summary>
	/// Null entries are dropped by AddData(UrlData), which copies image state and id type from each
	/// entry.
	/// </summary>
	public void StartASync( List<UrlData> list, OnFinished loaded )
	{
		OnLoadFinished = loaded;
		
		if( null != list )
		{
			foreach( UrlData data in list )
			{
				AddData( data );
			}
		}
		
		StartCoroutine( ImageLoad() );
	}
	
	//-------------------------------------------------------
	// 再読み込み
	//-------------------------------------------------------
	public void RefreshImage()
	{
		// Queues only entries still Unloaded, that is, ones added since the last run, and reuses
		// the callback from the last StartASync.
		StartCoroutine( ImageLoad() );
	}

	//-------------------------------------------------------
	// 保存しない画像読み込み
	//-------------------------------------------------------
	public IEnumerator NoneSaveImageLoad( List< UrlData > list )
	{
		foreach( UrlData urlData in list )
		{
			AddNoneSaveData( urlData.id, urlData.imageURL );
		}

		// Yielding on the nested coroutine lets the caller wait until every download has finished
		// and promotions have been pruned.
		yield return StartCoroutine( NoneSaveImageLoadCoroutine() );
	}

	private IEnumerator NoneSaveImageLoadCoroutine()
	{
		List<string> wrongImageDataPromotionIdList = new List<string>();

		foreach( KeyValuePair< string, UrlData > pair in UrlNoneSaveDataDic )
		{
			UrlData urlData = pair.Value;

			// MaterialDic is shared with ImageLoad, so an id that already has a material from
			// either path is not downloaded again.
			if( MaterialDic.ContainsKey( urlData.id ) )
			{
				continue;
			}

			// Downloads run one after another, each yielding until its request completes.
			WWW tempWWW = new WWW( urlData.imageURL );
			yield return tempWWW;

			//ダウンロードエラーが発生した場合
			if( !string.IsNullOrEmpty( tempWWW.error ) )
			{
				OcDebug.LogWarning( urlData.imageURL + " : " + tempWWW.error );
				wrongImageDataPromotionIdList.Add( urlData.id );
				continue;
			}
			
			//画像をセット
			tempWWW.texture.filterMode = FilterMode.Bilinear;
			urlData.texture = tempWWW.texture;
			
			Material m = Instantiate( materialForUnknow ) as Material;
			m.mainTexture = tempWWW.texture;
			AddToMaterialDictionary( urlData.id, m );
		}		

		// With no entries at all, every promotion except scroll notices is removed from the global
		// list.
		if( null == UrlNoneSaveDataDic || UrlNoneSaveDataDic.Count == 0 )
		{
			GlobalService.Instance.Promotion.Items.RemoveAll( item => item.promotionType != Promotion.PromotionType.SCROLL_NOTICE );
		}

		string id = string.Empty;

		foreach( string promotionId in wrongImageDataPromotionIdList )
		{
			id = promotionId.Substring( startPromotionId );

			// The list is walked backwards so that RemoveAt does not shift items that have not
			// been checked yet; scroll notices are never removed.
			for( int i = GlobalService.Instance.Promotion.Items.Count - 1; i >= 0; i-- )
			{
				if( GlobalService.Instance.Promotion.Items[ i ].promotionType == Promotion.PromotionType.SCROLL_NOTICE )
				{
					continue;
				}

				if( GlobalService.Instance.Promotion.Items[ i ].promotionId.ToString().Equals ( id ) )
				{
					GlobalService.Instance.Promotion.Items.RemoveAt( i );
				}
			}
		}

	}
	
	/// <summary>
	/// Same test as the lambda passed to RemoveAll above: true for any promotion that is not a
	/// scroll notice.
	/// </summary>
	private bool FindPromotionForId( Promotion promotion )
	{
	    return promotion.promotionType != Promotion.PromotionType.SCROLL_NOTICE;
	}

	/// <summary>
	/// Null for unknown ids, for null entries, and for images that have not downloaded or have
	/// failed.
	/// </summary>
	public Texture2D FindNoneSaveWWW( string id )
	{
		if( null == UrlNoneSaveDataDic )
		{
			return null;
		}

		if( UrlNoneSaveDataDic.ContainsKey( id ) )
		{
			UrlData urlData =  UrlNoneSaveDataDic[ id ];
			if( GameUtility.IsNull( urlData ) )
			{
				return null;
			}
			return urlData.texture;
		}
		else
		{
			return null;
		}
	}
}

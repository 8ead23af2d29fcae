using System.Collections.Generic;
using SolreVel;

/// <summary>
/// スタンプ管理クラス
/// </summary>
public class Collection
{
	private Dictionary<GameID,CollectionMachine>	stampCollectionDic;
	
	public Collection()
	{
		stampCollectionDic = new Dictionary<GameID,CollectionMachine>();
	}
	
	public Dictionary<GameID,CollectionMachine> MachineDic
	{
		get{ return stampCollectionDic; }
	}
	
	/// <summary>
	/// すべてのスタンプデータをリセット(消去)する
	/// </summary>
	private	void	Reset()
	{
		// Makes sure every GameID up to NormalMax has a machine before clearing, so the later lookups
		// succeed.
		for ( GameID id = GameID.Brown; id < GameID.NormalMax; ++id )
		{
			if ( ! stampCollectionDic.ContainsKey(id)){
				stampCollectionDic.Add( id, new CollectionMachine(id));
			}
			MachineDic[id].Clear();
		}
	}
	
	/// <summary>
	/// サーバーから受け取ったLDPデータを読み込む
	/// </summary>
	public	void	LoadData( List<DORTERIOStamp> stampList )
	{
		// データが無ければ何もしない
		if ( GameUtility.IsNull(stampList) ) return;

		Reset();
		
		stampList.ForEach( (DORTERIOStamp stamp) => {
			SetStampData(stamp);
		});
		
		// SetInit runs only after every stamp has been applied, so it sees the complete state.
		foreach( KeyValuePair<GameID, CollectionMachine> collection in stampCollectionDic)
		{
			collection.Value.SetInit();
		}
	}
	
	/// <summary>
	/// LDPの報酬再受取りクールタイムをセットする
	/// </summary>
	public void	SetRewardCoolTimeList( List<CollectionSetInfo> rewardTimeList )
	{
		if ( rewardTimeList == null ) return;
		
		foreach ( var time in rewardTimeList ) {
			// Throws when gameId has no machine; this relies on LoadData having created them
			// first.
			MachineDic[(GameID)time.gameId].NextRewardTime = time.useDate;
		}
	}
	
	/// <summary>
	/// スタンプを単体保存する
	/// </summary>
	/// <param name="stampData">Stamp data.</param>
	private	void	SetStampData( DORTERIOStamp stampData )
	{
		if ( GameUtility.IsNull(stampData) ) {
			return;
		}

		GameID	gameId		= CollectionInfo.ConvertPrizeIdToGameId( stampData.prizeId );
		int		cardIndex	= CollectionInfo.ConvertPrizeIdToCardIndex( stampData.prizeId );
		int		stampId		= CollectionInfo.ConvertPrizeIdToStampId( stampData.prizeId );
		
		// An ID from the server that Reset did not cover still gets its own machine.
		if ( false == stampCollectionDic.ContainsKey(gameId) ) {
			
			stampCollectionDic.Add( gameId, new CollectionMachine(gameId) );
		}
		
		stampCollectionDic[gameId].SetStamp( cardIndex, stampId, stampData.cnt );

	}
	
	/// <summary>
	/// 該当IDのスタンプを押しているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is already prize id the specified prizeId; otherwise, <c>false</c>.</returns>
	/// <param name="prizeId">Prize identifier.</param>
	public 	bool	IsAlreadyPrizeId( int prizeId )
	{
		GameID	gameId		= CollectionInfo.ConvertPrizeIdToGameId( prizeId );
		int		cardIndex	= CollectionInfo.ConvertPrizeIdToCardIndex( prizeId );
		int		stampId		= CollectionInfo.ConvertPrizeIdToStampId( prizeId );
		
		if ( false == stampCollectionDic.ContainsKey(gameId) ) {
			return false;
		}
		
		return stampCollectionDic[gameId].IsStamped( cardIndex, stampId );
	}
	
	/// <summary>
	/// 指定したIDのスタンプを押す
	/// </summary>
	/// <returns>The prize.</returns>
	/// <param name="prizeId">Prize identifier.</param>
	public 	int		AddPrize( int prizeId )
	{
		GameID	gameId		= CollectionInfo.ConvertPrizeIdToGameId( prizeId );
		int		cardIndex	= CollectionInfo.ConvertPrizeIdToCardIndex( prizeId );
		int		stampId		= CollectionInfo.ConvertPrizeIdToStampId( prizeId );
		
		// Returns -1 when the game has no machine, and nothing is recorded.
		if ( false == stampCollectionDic.ContainsKey(gameId) ) {
			return -1;
		}
		
		return stampCollectionDic[gameId].AddStamp( cardIndex, stampId );
	}
	
	/// <summary>
	/// 該当スタンプシリーズを完成させたことがあるか
	/// true:初めて完成させた状態を返す
	/// </summary>
	/// <returns><c>true</c> if this instance is first complete collection the specified machineId cardIndex; otherwise, <c>false</c>.</returns>
	/// <param name="machineId">Machine identifier.</param>
	/// <param name="cardIndex">Card index.</param>
	public 	bool		IsFirstCompleteCollection( GameID machineId, int cardIndex )
	{
		if ( false == stampCollectionDic.ContainsKey(machineId) ) {
			return false;
		}
		
		return stampCollectionDic[machineId].IsFirstCompleteCollection( cardIndex );
	}

	/// <summary>
	/// 該当スタンプシリーズを完成させたか
	/// true:完成させた状態を返す
	/// </summary>
	/// <param name="machineId">ゲームID(Stamp Table IDではない)</param>
	/// <param name="cardIndex"> スタンプカードシリーズ番号</param>
	/// <returns>trueなら【完成】</returns>
	public 	bool		IsCompleteCollection( GameID machineId, int cardIndex=0 )
	{
		if ( false == stampCollectionDic.ContainsKey(machineId) ) {
			return false;
		}
		
		return stampCollectionDic[machineId].IsCompleteCollection( cardIndex );

	}
	
	/// <summary>
	/// ユーザー毎のスタンプのトータル数
	/// </summary>
	/// <returns>The total stamp count.</returns>
	public 	int		GetUserTotalStampCount()
	{
		int		totalCount = 0;
		
		foreach( KeyValuePair<GameID, CollectionMachine> col in stampCollectionDic)
		{
			// Adds up the counts from every machine, including ones added through SetStampData.
			totalCount += col.Value.GetTotalStampCount();
		}
		
		return	totalCount;
	}
	
	/// <summary>
	/// ゲーム毎のスタンプ辞書中からゲームIDが所持しているか調べます。所持していたらtrueを、所持していなかったらfalseを返します。
	/// </summary>
	public	bool	IsContainMachine(GameID gameId)
	{
		return MachineDic.ContainsKey(gameId);
	}
}

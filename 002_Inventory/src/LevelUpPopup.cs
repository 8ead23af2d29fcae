/*
 * Shows the level-up reward popup, grants its rewards, then hands control back through a callback.
 * OpenManual reads the reward row for the current level into fields. It then starts a coroutine
 * that, after a short button lock, picks a one-item or two-item newbie reward layout. OK and Share
 * both lead to CloseAndReward, which either flies the newbie icons to their targets and adds those
 * items, or goes straight to closing. Closing fetches the item list from the server, may play a
 * staggered item-gain sequence, applies the list and ruby reward, may open follow-up popups, and
 * last calls the finish action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpPopup : MonoBehaviour
{
	/// <summary>
	/// The reward layout ("rewardType1" or "rewardType2") chosen in ShowNewbiePopupCoroutine;
	/// CloseAndReward looks up its balloon and title sprites, so it is only read when the first
	/// newbie reward id is nonzero.
	/// </summary>
	GameObject	newbieRewardSet;

	// Link
	UILabel mUserLevelLabel;
	UILabel mLevelUpChipRewardLabel;
	UILabel mLevelUpRubyRewardLabel;
	UILabel mLevelUpNewbieRewardLabel1;
	UILabel mLevelUpNewbieRewardLabel2;
	UISysFontLabel3 mLevelUpMent;

	UISprite mLevelUpNewbieRewaldIcon1;
	UISprite mLevelUpNewbieRewaldIcon2;
	
	/// <summary>
	/// Level shown and used as the reward-table row index, clamped in SetUILink to the number of
	/// experience rows.
	/// </summary>
	int mUserLevel = 0;

	// MasterData
	int mLevelUpRewardChip = 0;
	int mLevelUpRewardRuby = 0;
	int mLevelUpNewbieReward1ItemId = 0;
	int mLevelUpNewbieReward2ItemId = 0;

	int mLevelUpNewbieReward1Amount = 0;
	int mLevelUpNewbieReward2Amount = 0;
	/// <summary>
	/// Item list from the server response; it stays unassigned when the request fails, and
	/// ProcessCloseState writes it to the goods store either way.
	/// </summary>
	List<ItemData> rewardItemList = null;

	/// <summary>
	/// Called once at the very end of ProcessCloseState, after the popup is finished.
	/// </summary>
	private System.Action onFinishAction = null;

	/// <summary>
	/// SetUILink must run before the coroutine starts, because the coroutine branches on the newbie
	/// reward ids that SetUILink loads.
	/// </summary>
	public void OpenManual( System.Action finishAction )
	{
		onFinishAction = finishAction;

		SetUILink ();

		//	SE
		SoundDefine.Play( SoundDefine.SoundId.UI_LevelUp, 1.0f );
		StartCoroutine( ShowNewbiePopupCoroutine() );
	}

	IEnumerator ShowNewbiePopupCoroutine()
	{
	    GameObject newbieInfoSet = GameUtility.FindRecursively( transform, "LevelUpNewbieRewardSet", false );
		// Blocks OK and Share for the first 0.5 s, so the popup cannot be closed before its reward
		// layout is chosen.
		SetEnableButtonCollider( false );
		yield return new WaitForSeconds( 0.5f );
		// The colliders come back on in the same frame that the code below links the labels and
		// icons, so a click can never reach CloseAndReward with those fields still unset.
		SetEnableButtonCollider( true );

		// Only a set first reward makes the block visible; a second reward id without a first one
		// falls to the last branch, and the whole block is hidden.
		if( mLevelUpNewbieReward1ItemId != 0 && mLevelUpNewbieReward2ItemId != 0 )
		{
			newbieRewardSet = GameUtility.FindRecursively( transform, "rewardType2", false );
			newbieRewardSet.SetActive( true );

			SetNewbieRewardUILink( newbieRewardSet );

			newbieInfoSet.SetActive( true );
			mLevelUpNewbieRewaldIcon2.gameObject.SetActive( true );
			mLevelUpNewbieRewardLabel2.gameObject.SetActive( true );

			// The sprite name is the enum member name after a fixed prefix, e.g. an id equal to
			// EItemNum.Coin gives "levelup_n_Coin".
			GameUtility.SetSpriteProperty( mLevelUpNewbieRewaldIcon1,"levelup_n_"+ ((SolreVel.EItemNum)mLevelUpNewbieReward1ItemId).ToString(), true, null );
			GameUtility.SetSpriteProperty( mLevelUpNewbieRewaldIcon2,"levelup_n_"+ ((SolreVel.EItemNum)mLevelUpNewbieReward2ItemId).ToString(), true, null );
		}
		else if( mLevelUpNewbieReward1ItemId != 0 )
		{
			newbieRewardSet = GameUtility.FindRecursively( transform, "rewardType1", false );
			newbieRewardSet.SetActive( true );

			SetNewbieRewardUILink( newbieRewardSet );

			newbieInfoSet.SetActive( true );

			// The one-item layout may still contain the second label and icon, so they are hidden
			// explicitly.
			mLevelUpNewbieRewaldIcon2.gameObject.SetActive( false );
			mLevelUpNewbieRewardLabel2.gameObject.SetActive( false );

			GameUtility.SetSpriteProperty( mLevelUpNewbieRewaldIcon1,"levelup_n_"+((SolreVel.EItemNum)mLevelUpNewbieReward1ItemId).ToString(), true, null );
		}
		else
		{
			newbieInfoSet.SetActive( false );
		}
		yield break;
	}

	/// <summary>
	/// Resolves the two amount labels and two icons inside the chosen layout and writes the
	/// amounts. An amount of 3 shows "+3", and an amount of 0 still shows "+0". The icons must be
	/// linked here before the caller sets their sprites.
	/// </summary>
	void SetNewbieRewardUILink( GameObject newbieRewardSetObject )
	{
		// ラベル
		mLevelUpNewbieRewardLabel1 = GameUtility.FindRecursively<UILabel>( newbieRewardSetObject.transform, "LabelReward1" , false );
		mLevelUpNewbieRewardLabel1.text = "+"+mLevelUpNewbieReward1Amount.ToString();

		mLevelUpNewbieRewardLabel2 = GameUtility.FindRecursively<UILabel>( newbieRewardSetObject.transform, "LabelReward2" , false );
		mLevelUpNewbieRewardLabel2.text = "+"+mLevelUpNewbieReward2Amount.ToString();

		// スプライト
		mLevelUpNewbieRewaldIcon1 = GameUtility.FindRecursively( newbieRewardSetObject.transform, "Sprite (levelup_reward1)" , false ).GetComponent<UISprite>();
		mLevelUpNewbieRewaldIcon2 = GameUtility.FindRecursively( newbieRewardSetObject.transform, "Sprite (levelup_reward2)" , false ).GetComponent<UISprite>();

		// Starts the layout at half size and springs it back to full size over 0.3 s.
		newbieRewardSetObject.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
		iTween.ScaleTo( newbieRewardSetObject.gameObject, iTween.Hash(
			"scale", Vector3.one,
			"time", 0.3f,
			"easetype", iTween.EaseType.spring));
	}

	//　報酬獲得時の演出
	IEnumerator RewardAnimationCoroutine()
	{
		// Icon 1 flies for 1.0 s and icon 2 for 0.5 s; both then punch for 0.6 s and burst for 0.6
		// s. That is 2.2 s and 1.7 s in total, so the 2.5 s wait below outlasts both before the
		// items are added.
		if( mLevelUpNewbieReward1ItemId != 0 )
		{
			StartCoroutine( FlyRewardAnimationCoroutine( mLevelUpNewbieRewaldIcon1, GetTargetPosition( mLevelUpNewbieReward1ItemId ), 1.0f ) );
		}

		if( mLevelUpNewbieReward2ItemId != 0 )
		{
			StartCoroutine( FlyRewardAnimationCoroutine( mLevelUpNewbieRewaldIcon2, GetTargetPosition( mLevelUpNewbieReward2ItemId ), 0.5f ) );
		}
		yield return new WaitForSeconds( 2.5f );

		//	アイテム加算
		if( mLevelUpNewbieReward1ItemId != 0 )
		{
			AddRewardItem( (SolreVel.EItemNum)mLevelUpNewbieReward1ItemId, mLevelUpNewbieReward1Amount );
		}

		//	アイテム加算
		if( mLevelUpNewbieReward2ItemId != 0 )
		{
			AddRewardItem( (SolreVel.EItemNum)mLevelUpNewbieReward2ItemId, mLevelUpNewbieReward2Amount );
		}

		// The newbie items are added locally before the server item list is fetched and applied in
		// the later steps.
		ProcessDefaultRewardState();
		yield break;
	}

	IEnumerator FlyRewardAnimationCoroutine( UISprite effectIcon, Vector3 targetPos, float eventTime )
	{
		// The icon's parent object is what moves. It is reparented straight under the popup root,
		// so it no longer depends on any former ancestor that is deactivated next.
		GameObject effectSet = effectIcon.gameObject.transform.parent.gameObject;
		effectSet.transform.parent = gameObject.transform;

		GameUtility.SetActive( GameUtility.FindRecursively( transform, "LevelupPopupSet", false ), false );
		GameUtility.SetActive( GameUtility.FindRecursively( transform, "Sprite (Modal)", false ), false );

		// モーション設定
		TweenBezier bezier = TweenBezier.Begin( effectSet, eventTime, targetPos, false );
		// Both Bezier control points sit at the path's ends, the start position and the target.
		bezier.control1 = effectSet.transform.position;
		bezier.control2 = targetPos;
		
		// モーション再生を待機
		yield return new WaitForSeconds( eventTime );

		float scaleTime = 0.6f;
		iTween.PunchScale( effectSet, iTween.Hash( "x", 0.2f, "y", 0.2f, "time", scaleTime ) );
		yield return new WaitForSeconds( scaleTime );
		
		// 変身モーション再生
		effectIcon.enabled = false;
		GameObject	effectObj = GameUtility.FindRecursively( effectIcon.transform.parent, "E_PostGet" , false );
		effectObj.GetComponent< EffectRecycleController >().Play( effectIcon.transform.position, 1.0f, 0.0f, false, 0.25f, 0.25f );
		effectObj.SetActive( true );
 
		yield return new WaitForSeconds( 0.6f );

		effectSet.SetActive( false );

		yield break;
	}

	/// <summary>
	/// Shared by OK and by the share callback. With no first newbie reward (the set is hidden then)
	/// it goes straight to the server step; otherwise it hides the texts and plays the fly animation first.
	/// </summary>
	void CloseAndReward()
	{
		if( mLevelUpNewbieReward1ItemId == 0 )
		{
			ProcessDefaultRewardState();
		}
		else
		{
			mLevelUpNewbieRewardLabel1.gameObject.SetActive( false );
			mLevelUpNewbieRewardLabel2.gameObject.SetActive( false );
			GameUtility.FindRecursively( newbieRewardSet.transform, "Sprite (levelup_newuser_balloon)" , false ).SetActive( false );
			GameUtility.FindRecursively( newbieRewardSet.transform, "Sprite (levelUpNewuser_title)" , false ).SetActive( false );
	
			StartCoroutine( RewardAnimationCoroutine() );
		}
	}

	/// <summary>
	/// 通常報酬処理
	/// </summary>
	void ProcessDefaultRewardState()
	{
		// ポップアップを閉じる＆報酬の演出を再生
		LazyPopupManager.Instance.Close(SolreVel.PopupName.LevelUp, true);

		// 報酬受け取りをサーバーで管理する
		SceneManager.Instance.SetSallyLoading(true,false);
		// Both the success and the error path continue to ProcessTutorialRewardState; only success
		// replaces rewardItemList.
		DORTERIOGetItemList.Request(delegate ( ResGetItemList res )	// 処理が終わったら
			{
				SceneManager.Instance.SetSallyLoading(false,false);

				// 通信失敗時
				if (res.dozerResult.IsError() == true)
				{
					ProcessTutorialRewardState();
					return;
				}
				else
				{
					rewardItemList = res.itemList;
					ProcessTutorialRewardState();
					return;
				}
			}
		);
	}

	void ProcessTutorialRewardState()
	{
		// The tutorial gain sequence runs only when the first newbie reward id equals 999999; any
		// other value closes directly.
		if( mLevelUpNewbieReward1ItemId == 999999 )
		{
			StartCoroutine(CloseAndTutorialRewardCoroutine( rewardItemList ));
		}
		else
		{
			ProcessCloseState();
		}
	}

	/// <summary>
	/// チュートリアルのアイテム獲得演出
	/// </summary>
	System.Collections.IEnumerator CloseAndTutorialRewardCoroutine( List<ItemData> itemList )
	{
		GPBaseMain.Instance.inventoryController.UpdateOpenState();

		yield return new WaitForSeconds( 0.3f );

		// A null list is treated as empty. Each remaining item is written to the goods store, the
		// inventory is refreshed, and a basket effect appears at that item's target, 0.3 s apart.
		// For example, 4 items take about 1.5 s including the first wait.
		foreach (ItemData itemData in itemList ?? new List<ItemData>())
		{
			// スロットと金庫は除く
			if( itemData.itemId == (int)SolreVel.EItemNum.Slot ) continue;
			if( itemData.itemId == (int)SolreVel.EItemNum.GameMoney ) continue;
			if( itemData.itemId == (int)SolreVel.EItemNum.Coin ) continue;

			GlobalService.Instance.Goods.SetItemAmount( itemData );
			GPBaseMain.Instance.inventoryController.ResetItem();

			GameObject effect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect( SolreVel.EffectType.E_Basket_02, SolreVel.EffectParent.Parent2D );
			effect.transform.position = GetTargetPosition( itemData.itemId );

			yield return new WaitForSeconds( 0.3f );
		}

		ProcessCloseState();
	}

	/// <summary>
	/// Final step for every path. It applies the server item list, refreshes counters, and grants
	/// the ruby reward. It then queues follow-up popups, finishes the popup, and calls
	/// onFinishAction last.
	/// </summary>
	void ProcessCloseState()
	{
		GlobalService.Instance.Goods.SetItemList( rewardItemList );
		GlobalBtnManager.Instance.ResetNum();

		if( AppEnvironment.Instance.IsGameMode() )
		{
			// Coin and chip are synced only in game mode.
			GPBaseMain.Instance.SyncCoinAndChip();
		}

		// ルビー付与
		GlobalService.Instance.Goods.AddFreeRuby( mLevelUpRewardRuby );

		mLevelUpRewardChip = 0;

		if( AppEnvironment.Instance.IsNormalGameMode() )
		{
			// Reaching level 5 in normal game mode calls the jackpot manager's
			// SetJackpotLevelDistriction.
			if( mUserLevel == 5 )
				{
			NormalStageController.ChildInstance.gamePlay_JackpotManager.SetJackpotLevelDistriction();
			}
		}

		// TrySurpriseOpenPopup is handed over as a callback; when the call returns false, it is
		// invoked right away instead.
		if ( !StageUnlockData.Instance.OpenNotAlreadyGamePopup( TrySurpriseOpenPopup ) )
		{
			TrySurpriseOpenPopup();
		}

		// ポップアップ削除
		LazyPopupManager.Instance.Finish(SolreVel.PopupName.LevelUp);

		if( onFinishAction != null )
		{
			onFinishAction();
		}
	}

	private void TrySurpriseOpenPopup()
	{
		// Only levels 11 to 15 inclusive qualify, and only while the reserved item has not been
		// used. The item is marked used before the save. The sale popup opens in the save
		// callback, whatever save state it reports.
		if( 11 <= mUserLevel && mUserLevel <= 15 )
		{
			if( !AppEnvironment.Instance.PlayerPref.IsUsedReservedItem( ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT ) )
			{
				AppEnvironment.Instance.PlayerPref.UseReservedItem( ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT );
				GameSave.Instance.Save( ( saveState, saveRes )=>
				{
					LazyPopupManager.Instance.Open( SolreVel.PopupName.SurpriseSaleChance, null );
				} );
			}
		}
	}

	//==============================================================================
	// UIの割り当て
	//==============================================================================
	void SetUILink()
	{
		// Links the fixed labels, skins the popup for the base game, clamps the level, and loads
		// that level's reward row into the fields that every later step reads.
		mUserLevelLabel = GameUtility.FindRecursively<UILabel>( transform, "Label (Level)" , false );
		mLevelUpChipRewardLabel = GameUtility.FindRecursively<UILabel>( transform, "label_levelUpRewardChip" , false );
		mLevelUpRubyRewardLabel = GameUtility.FindRecursively<UILabel>( transform, "label_levelUpRewardRuby" , false );

		// The SallySpecial game uses its own atlases and color even when the base game differs.
		SolreVel.GameID BaseGameId = GlobalService.Instance.BaseGameId;
		if( GlobalService.Instance.CurrentGameId == SolreVel.GameID.SallySpecial )
		{
			BaseGameId = SolreVel.GameID.SallySpecial;
		}
		
		// AtlasBundle設定
		string atlasName = string.Format("Atlas_{0}Popup",BaseGameId);
		
		// The atlas name is built from the game id, e.g. "Atlas_{id}Popup" from the "Popup" bundle
		// and "Atlas_InGame_{id}" from the "Character" bundle.
		UIAtlas commonAtlas = AssetBundlePatchManager.Instance.Load<GameObject>( "Popup", atlasName ).GetComponent<UIAtlas>();
		UIAtlas inGameAtlas = AssetBundlePatchManager.Instance.Load<UIAtlas>( "Character", string.Format("Atlas_InGame_{0}",BaseGameId) );
		
		GameUtility.SetSpriteProperty( transform,"Sprite (Character)",string.Format("levelup_{0}",BaseGameId),true,commonAtlas );
		GameUtility.SetSpriteProperty( transform,"Sprite (contents_bg)",string.Format("contents_bg_"+BaseGameId),true,commonAtlas );
		
		GameUtility.SetSpriteProperty( transform,"Sprite (TitleBG)",string.Format("title_bg_"+BaseGameId),true,inGameAtlas );
		GameUtility.SetSpriteProperty( transform,"Sprite (Title)",string.Format("levelup_title_"+BaseGameId),true,inGameAtlas );

		mLevelUpMent = GameUtility.FindRecursively( transform, "label_levelUpCoinMent" , false ).GetComponent<UISysFontLabel3>();
		mLevelUpMent.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LevelUpReward);
		mLevelUpMent.color = GPBasePopupRoot.GetCharacterColor(BaseGameId);

		//　表示レベル
		int mLevelUpMaxCount = DataMap.GetInstance().GetExpFiledCount();
		// Clamps the level so the table lookup stays in range, e.g. level 120 with 100 experience
		// rows gives 100.
		mUserLevel = Mathf.Min( GPBaseMain.Instance.gamePlay_LevelManager.userLevel, mLevelUpMaxCount );

		mUserLevelLabel.text = mUserLevel.ToString();

		int levelUpPopupDataIndex = mUserLevel;

		//　レベルごとの報酬取得
		mLevelUpRewardChip = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Reward_Coin", levelUpPopupDataIndex );
		mLevelUpRewardRuby = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Reward_Ruby", levelUpPopupDataIndex );
		// An id of 0 in Add_Reward1 or Add_Reward2 means no newbie reward in that slot; every
		// later branch tests for 0.
		mLevelUpNewbieReward1ItemId = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Add_Reward1", levelUpPopupDataIndex );
		mLevelUpNewbieReward2ItemId = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Add_Reward2", levelUpPopupDataIndex );
		mLevelUpNewbieReward1Amount = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Count1", levelUpPopupDataIndex );
		mLevelUpNewbieReward2Amount = DontDestroy_Set.GetDataMap().GetIntData ( DataDefine.Tbl.LevelUpReward.ToString(), "Count2", levelUpPopupDataIndex );
		
		//　レベルごとの報酬表示
		mLevelUpChipRewardLabel.text = "+"+mLevelUpRewardChip.ToString();
		mLevelUpRubyRewardLabel.text = "+"+mLevelUpRewardRuby.ToString();
	}

	//　ボタン表示設定
	void SetEnableButtonCollider( bool enable )
	{
		// Enables or disables the colliders of both the OK and the Share button together.
		GameUtility.FindRecursively( gameObject.transform, "Button (Ok)", false ).collider.enabled = enable;
		GameUtility.FindRecursively( gameObject.transform, "Button (Share)", false ).collider.enabled = enable;
	}

	/// <summary>
	/// 報酬加算。
	/// </summary>
	void AddRewardItem(SolreVel.EItemNum itemId, int amount)
	{
		// itemIdに応じた処理を行う。
		switch (itemId)
		{
		// Chip and coin rewards go through ProcessReward; Wall30 and LongPush1 are added to the
		// stored count. Any other id is ignored here.
		case SolreVel.EItemNum.GameMoney:
		case SolreVel.EItemNum.Coin:
			GPBaseMain.Instance.ProcessReward( SolreVel.RewardType.LevelUpNewbie, amount , 0 );
			break;
			
		case SolreVel.EItemNum.Wall30:
		case SolreVel.EItemNum.LongPush1:
			int cnt = GlobalService.Instance.Goods.GetItemAmount((int)itemId);
			GlobalService.Instance.Goods.SetItemAmount((int)itemId, cnt + amount);
			
			GPBaseMain.Instance.inventoryController.ResetItem();
			break;
		}
	}

	/// <summary>
	/// Finds the world position a reward flies to or bursts at. Coin and chip use their boxes'
	/// TargetPosition, Tutorial4Package uses a fixed marker, and every other id uses its inventory
	/// slot.
	/// </summary>
	Vector3 GetTargetPosition( int itemId )
	{
		GameObject board1Object;
		Vector3 targetPos = Vector3.zero;

		switch( (SolreVel.EItemNum)itemId )
		{
		case SolreVel.EItemNum.Coin:
			board1Object = GameUtility.FindFast( "CoinBox", "FastFind" );
			targetPos = GameUtility.FindRecursively( board1Object.transform, "TargetPosition" , false ).transform.position;
			break;

		case SolreVel.EItemNum.GameMoney:
			board1Object = GameUtility.FindFast( "ChipBox", "FastFind" );
			targetPos = GameUtility.FindRecursively( board1Object.transform, "TargetPosition" , false ).transform.position;
			break;

		case SolreVel.EItemNum.Tutorial4Package:
			GameObject movingTargets = GameUtility.FindFast("MovingTargets", "FastFind");
			targetPos = GameUtility.FindRecursively( movingTargets , "JamesCollectionRewardPosition" , false ).transform.position;
			break;

		default:
			targetPos = GPBaseMain.Instance.inventoryController.GetSlotPosition( itemId );
			break;
		}
		
		return targetPos;
	}

	void OnClickOk()
	{
		//	SE
		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Normal );

		CloseAndReward();
	}

	void OnClickShare()
	{
		//	SE
		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Normal );

		string ArticleDesc = OCSendTimeLineShare.GetLocalizeDesc( OCSendTimeLineShare.TimeLineType.LevelUp );
		// The localized text gets the level as {0}, and CloseAndReward runs as the share callback,
		// so sharing also grants the rewards.
		OCSendTimeLineShare.ShareTimeLine( string.Format( ArticleDesc, mUserLevel ), OCSendTimeLineShare.TimeLineType.LevelUp, CloseAndReward );
	}
}

/*
 * Fills the user record popup with jackpot counts, a chain-combo badge, the name, avatar and
 * thumbnail frame, for either the local player or a friend. Awake caches the info labels and
 * localizes the titles. SetInit, called with each record, picks the My or Friend frame button by
 * comparing member numbers. Closing goes through TransitionManager, which calls OffUserRecord once
 * the slide-out ends. The cabinet buttons open popups using the stored record and friend data; the
 * frame cabinet first fetches the frame list from the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserRecordManager : BlockButtonController
{
	/// <summary>
	/// The combo count is zero-padded to two digits: 3 becomes "combo_s_03".
	/// </summary>
	private readonly string strCombo = "combo_s_{0:00}";	
	
	private UILabel				uLabelNumWinJackpot;
	private UILabel				uLabelNumTopReward;
	private UILabel				uLabelNumThisWeek;
	private UISprite			uSpriteChainCombo;
	
	private UITexture			thumbnailTexture;
	private ResGetUserRecord	userRecord;
	private FriendDataBase		userDatabase;
	private GameObject			selectedFrameBtnObj;		

	private void Awake()
	{
		InitUILink();
		OnLocalization();
	}

	private void InitUILink()
	{
		Transform	uInfoTransform;
		uInfoTransform = base.transform.FindChild( "MoveSet/U_Info" );
		uLabelNumWinJackpot = uInfoTransform.FindChild("Jackpot/label_NumTotalNum").GetComponent<UILabel>();
		uLabelNumTopReward = uInfoTransform.FindChild("Jackpot/label_NumTopReward").GetComponent<UILabel>();
		uLabelNumThisWeek = uInfoTransform.FindChild("Jackpot/label_NumThisWeek").GetComponent<UILabel>();
		uSpriteChainCombo = uInfoTransform.FindChild("ChainCombo/Sprite").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Runs in Awake and again on every SetInit, so the title atlases and label texts are applied
	/// afresh each time.
	/// </summary>
	private void OnLocalization()
	{
		Transform	uInfoTransform;
		UISprite	uSprite;
		
		uInfoTransform = base.transform.FindChild( "MoveSet/U_Info" );
		uSprite = GameUtility.FindRecursively( base.transform, "Sprite (Title)", false ).GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas( uSprite );
		
		// ジャックポットプレイ情報
		uSprite = uInfoTransform.FindChild("Jackpot/SpriteTitleLineJackpot").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas( uSprite );

		// チェインコンボ情報
		uSprite = uInfoTransform.FindChild("ChainCombo/SpriteChainComboTitle").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas( uSprite );
		
		UISysFontLabel3	uLabel;
		uLabel = uInfoTransform.FindChild("Jackpot/label_LastWeek").GetComponent<UISysFontLabel3>();
		uLabel.Text = MessageStr.GetLocalizationText( MessageStr.LocalizationId.RecordThisWeekText );
		OCLocalization.SetLocal( ref uLabel, 24, 22, new Vector3(20.0f, 20.0f, 1 ) );
		
		uLabel = uInfoTransform.FindChild("Jackpot/label_TopReward").GetComponent<UISysFontLabel3>();
		uLabel.Text = MessageStr.GetLocalizationText( MessageStr.LocalizationId.RecordTopReward );
		OCLocalization.SetLocal( ref uLabel, 24, 22, new Vector3(20.0f, 20.0f, 1 ) );
		
		uLabel = uInfoTransform.FindChild("Jackpot/label_Total").GetComponent<UISysFontLabel3>();
		uLabel.Text = MessageStr.GetLocalizationText( MessageStr.LocalizationId.RecordTotalText );
		OCLocalization.SetLocal( ref uLabel, 24, 22, new Vector3(20.0f, 20.0f, 1 ) );

		uLabel = uInfoTransform.FindChild("Jackpot/label_Ranking").GetComponent<UISysFontLabel3>();
		uLabel.Text = "empty";
	}

	public void SetInit( string userName, UITexture userMask, ResGetUserRecord resGetUserRecord, FriendDataBase friendData )
	{
		// Without a mask nothing is updated, and the popup keeps whatever the previous call filled
		// in.
		if( GameUtility.IsNull( new object[]{ userMask } ) )
		{
			return;
		}

		userRecord = resGetUserRecord;
		userDatabase = friendData;

		OnLocalization();

		// A null friendData is treated as another user's info here; the data part returns at the
		// null check below.
		bool isMyUserInfo = ( friendData != null && friendData.memberNo == GlobalService.Instance.Player.MemberNo );
		// Both frame buttons are hidden first, so only the one chosen below is shown.
		GameUtility.FindRecursively( base.transform, "Button (MyFrame)", false ).SetActive( false );
		GameUtility.FindRecursively( base.transform, "Button (FriendFrame)", false ).SetActive( false );
		selectedFrameBtnObj = GameUtility.FindRecursively( base.transform, (isMyUserInfo) ? "Button (MyFrame)" : "Button (FriendFrame)", false );
		selectedFrameBtnObj.SetActive( true );
		
		// Needs selectedFrameBtnObj, which is set just above.
		SetFrameSprite();
		
		// ユーザーネーム
		UISysFontLabel3 textLabel = GameUtility.FindRecursively<UISysFontLabel3>( selectedFrameBtnObj.transform, "Label (Name)", false );
		UISysFontLabel3 blackLabel = GameUtility.FindRecursively<UISysFontLabel3>( selectedFrameBtnObj.transform, "Label (NameShadow)", false );
		MessageStr.GetResizeText( textLabel, userName, MessageStr.maxTextLengthLarge );
		// The shadow copies the already resized text, so both labels show the same truncated name.
		blackLabel.Text = textLabel.Text;

		// アバター画像		
		thumbnailTexture = GameUtility.FindRecursively<UITexture>( selectedFrameBtnObj.transform, "Texture (Thumbnail)", false );
		// The thumbnail shares the mask's material instead of getting its own.
		thumbnailTexture.material = userMask.material;

		// With no friend data the method stops here: the name and avatar are set, but the counts
		// and combo keep their earlier values.
		if( GameUtility.IsNull( new object[]{ friendData } ) )
		{
			return;
		}
		
		UISprite collectionCabinetSprite = GameUtility.FindRecursively<UISprite>( base.transform, "Button (CollectionCabinet)/Sprite (Icon)", false );
		if( friendData.memberNo == GlobalService.Instance.Player.MemberNo )
		{
			collectionCabinetSprite.spriteName = "record_collection_player";
		}
		else
		{
			collectionCabinetSprite.spriteName = "record_collection_friend";
		}
		
		// 今週
		uLabelNumThisWeek.text = resGetUserRecord.currentWeekJackpotCount.ToString( "N0" );
		
		// 獲得数
		uLabelNumWinJackpot.text = resGetUserRecord.winJackpotCount.ToString( "N0" );
		
		// 最高獲得
		uLabelNumTopReward.text = resGetUserRecord.acceptMaxJackpotAmount.ToString( "N0" );
			
		// チェインコンボ
		SetChainCombo( resGetUserRecord.maxCombo );
	}

	private void SetFrameSprite()
	{
		GameObject frameAnchor = GameUtility.FindRecursively( selectedFrameBtnObj.transform, "FrameAnchor", false );
		// The old frame is released before a new one is spawned, so repeated SetInit calls don't
		// stack frames under the anchor.
		GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent( frameAnchor );
		if( userDatabase == null )
		{
			return;
		}
		
		GameObject obj = GameLobby_Main.Instance.SpawnThumbnailFrame( userDatabase.frameItemId );
		GameUtility.AddChild( frameAnchor, obj );
	}

	void OnDisable()
	{
		// Gives the frame back when the popup is disabled. The GameLobby_Main check covers the
		// case where the lobby is already gone.
		if( selectedFrameBtnObj != null )
		{
			GameObject frameAnchor = GameUtility.FindRecursively( selectedFrameBtnObj.transform, "FrameAnchor", false );
			if( GameLobby_Main.Instance != null )
			{
				GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent( frameAnchor );
			}
		}
	}
	
	private void SetChainCombo( int num )
	{
		// Zero or negative counts show as combo 1, which uses "combo_s_01".
		if( num <= 0 )
		{
			num = 1;
		}
		
		uSpriteChainCombo.gameObject.SetActive( true );
		uSpriteChainCombo.spriteName = string.Format( strCombo, num );
	}
	
	/// <summary>
	/// ステージのアンロック判定
	/// </summary>
	/// <returns></returns>
	private bool CheckGetStageOpenItem( List<ItemData> StageOpenItem, SolreVel.GameID gameId )
	{
		bool	bRet = false;
		
		// Brown needs no item; any other game needs an owned item with a positive amount whose id
		// matches that game's unlock item.
		if( gameId == SolreVel.GameID.Brown )
		{
			// 初級はアイテム不要
			return true;
		}

		for( int i = 0; i < StageOpenItem.Count; i++ )
		{
			if( StageOpenItem[i].itemId == StageUnlockDataBase.GetOpenStageItemIdForGameId( gameId) && StageOpenItem[i].GetAmount() > 0 )
			{
				bRet = true;
				break;
			}
		}
		
		return bRet;
	}
	/// <summary>
	/// ====================================================
	/// 	コールバック
	/// ====================================================
	/// </summary>
	public void Click_Btn_Cancel()
	{
		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Cancel, 1f );
		
		// TransitionManager is found by object name. If it is missing nothing closes; otherwise
		// OffUserRecord runs on this object after the slide-out.
		GameObject parent = GameObject.Find("TransitionManager");
		if ( null != parent )
		{
			parent.GetComponent<TransitionManager>().AutoEvent( base.gameObject, false, "OffUserRecord");
		}
	}

	public void OffUserRecord()
	{
		base.gameObject.SetActive( false );
	}
	
	private void OnClickCollectionCabinet()
	{
		CollectionCabinetPopup popup = LazyPopupManager.Instance.Open<CollectionCabinetPopup>(SolreVel.PopupName.CollectionCabinet, null);
		popup.OpenManual( userRecord, userDatabase );
	}
	
	private void OnClickFrameCabinet()
	{
		SceneManager.Instance.SetSallyLoading( true, false );
		
		DORTERIOFriendFrameList.Request( userDatabase.memberNo, delegate( ResUserFrameList res )
		{
			// The loading indicator is turned off before the error check, so it is cleared on both
			// paths.
			SceneManager.Instance.SetSallyLoading( false, false );
			if( res.dozerResult.IsError() )
			{
				PopUpManager.ShowNetworkErrorPopup( (PopUp_Text_OK.EventFunction)null, ServerStatus.Domain.NetworkProcessFailError );
				return;
			}
				
			ThumbnailFrameService service = null;
			// The player's own record reuses the global ThumbnailFrameService, while a friend's
			// record gets a new one filled from this response.
			if( userDatabase.memberNo == GlobalService.Instance.Player.MemberNo )
			{
				service = GlobalService.Instance.ThumbnailFrame;
			}
			else
			{
				service = new ThumbnailFrameService();
			}
			service.SetResponse( res );

			FrameCabinetPopup popup = LazyPopupManager.Instance.Open<FrameCabinetPopup>(SolreVel.PopupName.FrameCabinet, ()=>
			{
				// When the popup closes, the frame is redrawn only for the player's own record.
				if( userDatabase.memberNo == GlobalService.Instance.Player.MemberNo )
				{
					SetFrameSprite();
				}
			});
			popup.OpenManual( userDatabase, service );
		});
	}
}

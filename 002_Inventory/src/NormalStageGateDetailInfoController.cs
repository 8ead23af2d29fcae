/*
 * Drives the detail panel for one game's stamp collection, switching between four displays: coming
 * soon, locked, a completed card's reward, and the stamp grid of a card in progress. Awake caches
 * the panel's child objects, clones a stamp template into a row of mini stamps, and routes the
 * prev/next buttons to the click handlers by method name, so it must run before Reset. Reset picks
 * the display from the shared collection data in GlobalService, the count of the stage's open
 * item, and the current card index. Each display method toggles the cached objects, fills its
 * labels, then refreshes the title and page buttons. The click handlers move the card index by one
 * and call Reset again.
 */
using UnityEngine;

public class NormalStageGateDetailInfoController : MonoBehaviour {
	public GameGateDetailInfoController parent;
	/// <summary>
	/// The owner sets this before calling Reset. With Null, the lock display and the page-button
	/// refresh hide the title and both buttons.
	/// </summary>
	public SolreVel.GameID selectGameId = SolreVel.GameID.Null;

	GameObject lockObject;
	GameObject rewardObject;
	GameObject stampListObject;
	GameObject titleObject;

	/// <summary>
	/// Indexed by stamp slot and filled in Awake: each entry is the "open" child of one cloned
	/// stamp, and the sprite array holds the UISprite found under that child.
	/// </summary>
	GameObject[] arrayGoCollection;
	UISprite[] arraySpriteCollection;

	/// <summary>
	/// -1 means no card has been chosen yet. The first Reset for a game that has collection data
	/// replaces it with the machine's current card. The setter stores any value without clamping,
	/// so setting -1 again makes the next Reset re-read the current card.
	/// </summary>
	int currentCollectionCardIndex = -1;
	public int CurrentCollectionCardIndex {
		get {
			return currentCollectionCardIndex;
		}
		set {
			currentCollectionCardIndex = value;
		}
	}

	void Awake(){
		lockObject = GameUtility.FindRecursively(this.transform, "Lock", false);
		rewardObject = GameUtility.FindRecursively(this.transform, "Reward", false);
		stampListObject = GameUtility.FindRecursively(this.transform, "StampList", false);
		titleObject = GameUtility.FindRecursively(this.transform, "Title", false);
		
		arrayGoCollection = new GameObject[ CollectionInfo.MaxStampCount ];
		arraySpriteCollection = new UISprite[ CollectionInfo.MaxStampCount ];
		
		// The clones are made under StampList from this template, and the template itself is left
		// as it is.
		GameObject miniStampOriginalObject = GameUtility.FindRecursively(this.transform, "collect", false );
		for( int stampIndex = 0; stampIndex < CollectionInfo.MaxStampCount; stampIndex++ ){
			GameObject miniStampObject = NGUITools.AddChild( stampListObject, miniStampOriginalObject );
			miniStampObject.SetActive( true );
			miniStampObject.name = string.Format("collect_{0}", stampIndex );
			
			// Slots sit 50 units apart starting at x = -125, so slot 0 is at -125 and slot 5 at
			// 125.
			miniStampObject.transform.localPosition = new Vector3( -125 + 50 * stampIndex, 35, -30 );
			
			arrayGoCollection[stampIndex] = miniStampObject.transform.FindChild("open").gameObject;
			// Unity's GetComponentInChildren skips inactive objects by default, so the child is
			// switched on just long enough to find its sprite. It is then hidden until
			// ShowStampState turns it on.
			arrayGoCollection[stampIndex].SetActive( true );
			arraySpriteCollection[stampIndex] = arrayGoCollection[stampIndex].GetComponentInChildren<UISprite>();
			
			arrayGoCollection[stampIndex].SetActive( false );
		}
		
		// Only the enabled variant of each button is wired. UIButtonMessage calls the method named
		// in functionName on the target, so renaming either click handler silently breaks the
		// buttons.
		UIButtonMessage prevCollectionButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "PrevButton/Button (Enable)", false );
		UIButtonMessage nextCollectionButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "NextButton/Button (Enable)", false );
		
		prevCollectionButton.target = gameObject;
		prevCollectionButton.functionName = "OnClickPrevCollection";
		nextCollectionButton.target = gameObject;
		nextCollectionButton.functionName = "OnClickNextCollection";
	}

	public void Reset(){
		// A game with no collection entry goes to the coming-soon display, and the card index is
		// left untouched.
		if( !GlobalService.Instance.Collection.MachineDic.ContainsKey(selectGameId) ){
			ShowComingSoonState();
		}else{
			if (currentCollectionCardIndex == -1)
            {
                currentCollectionCardIndex = GlobalService.Instance.Collection.MachineDic[selectGameId].GetCurrentCardIndex();
            }

            // Brown is exempt from this check. Every other game needs at least one of its
            // open-stage items, or it shows as locked.
            int openItemCount = GlobalService.Instance.Goods.GetItemAmount(StageUnlockDataBase.GetOpenStageItemIdForGameId(selectGameId));
            if ((selectGameId != SolreVel.GameID.Brown) && (openItemCount <= 0))
            {
                ShowLockState();
            }
            else
            {
                if( GlobalService.Instance.Collection.IsCompleteCollection( selectGameId, currentCollectionCardIndex ) ){
                    ShowCompleteState();
                }else{
                    ShowStampState();
                }
            }
        }
	}
	
	/// <summary>
	/// The title stays hidden because SetCollectionTitle needs a collection entry, which this game
	/// lacks.
	/// </summary>
	void ShowComingSoonState(){
		lockObject.SetActive( true );
		stampListObject.SetActive( false );
		rewardObject.SetActive( false );
		titleObject.SetActive( false );
		
		UISysFontLabel3 infoLabel = GameUtility.FindRecursively<UISysFontLabel3>( lockObject, "Label (Lock Desc)", false );
		infoLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.EmptyOpenGameText);
		
		// With the game missing from MachineDic, this hides both page buttons.
		ChangeCollectionPageButton();
	}
	
	void ShowLockState(){
		lockObject.SetActive( true );
		stampListObject.SetActive( false );
		rewardObject.SetActive( false );
		titleObject.SetActive( true );
		
		UISysFontLabel3 infoLabel = GameUtility.FindRecursively<UISysFontLabel3>( lockObject, "Label (Lock Desc)", false );
		
		// With no game selected, the panel shows the generic empty text instead of a per-game
		// message.
		if( selectGameId == SolreVel.GameID.Null ){
			titleObject.SetActive( false );
			infoLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.EmptyOpenGameText);
			ChangeCollectionPageButton();
		} else {
			string message = MessageStr.GetStageStateComment( ( int )selectGameId );
			string charName = MessageStr.GetCharNameStr( selectGameId, 1 );
			
			// The stage message takes the character name as {0} and a line break as {1}.
			infoLabel.Text = string.Format( message, charName, "\n" );
			
			// This branch is reached from Reset only after the MachineDic entry has been
			// confirmed, which SetCollectionTitle depends on.
			SetCollectionTitle();
			ChangeCollectionPageButton();
		}
	}
	
	void ShowCompleteState(){
		stampListObject.SetActive( false );
		lockObject.SetActive( false );
		titleObject.SetActive( true );
		
		UISysFontLabel3 descLabel 		= GameUtility.FindRecursively<UISysFontLabel3>( rewardObject.transform, "Label (Desc)", false );
        UISysFontLabel3 descShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>( rewardObject.transform, "Label (DescShadow)", false );
        string rewardMessage = MessageStr.GetStageRewardComment( selectGameId, currentCollectionCardIndex );
        
        UISprite rewardIconSprite = GameUtility.FindRecursively<UISprite>( rewardObject.transform, "Sprite (Icon)", false );
        
	    // The sprite name uses the enum name and the 1-based card number, padded to two digits.
	    // For example, Brown at index 0 gives "Reward_Brown_th01", and index 9 gives "th10".
	    rewardIconSprite.spriteName  = string.Format("Reward_{0}_th{1:00}", selectGameId, currentCollectionCardIndex + 1 );
	    rewardIconSprite.MakePixelPerfect();
	    rewardIconSprite.cachedTransform.SetLocalScaleXY( 0.8f );
	    
	    // Only the first two cards have reward text. For any other index, both labels keep
	    // whatever text they already had.
	    switch( currentCollectionCardIndex ){
	    case 0:
                // For the first card, the amount comes from the "Reward" column, using the numeric
                // game id as the row. The message takes it as {0} and a line break as {1}.
                int pipeCount = DataMap.GetInstance().GetIntData( "Collection_Reward", "Reward", ( int )selectGameId );
                descLabel.Text = string.Format( rewardMessage, pipeCount, "\n" );
                descShadowLabel.Text = string.Format( rewardMessage, pipeCount, "\n" );
                break;
            case 1:
                 // The second card's row comes from a lookup, and the message takes the character
                 // name, time, item name and item value in that order.
                 int rowId = MessageStr.GetCollectionRewardRowId(selectGameId, currentCollectionCardIndex );
            
                int rewardTime = DataMap.GetInstance().GetIntData( "Collection_Reward", "Reward2_Time", rowId );
                int rewardItemId = DataMap.GetInstance().GetIntData( "Collection_Reward", "Reward2_Item", rowId );
                int rewardItemValue = DataMap.GetInstance().GetIntData( "Collection_Reward", "Reward2_Value", rowId );
            
                 string itemName = MessageStr.GetGoodsName( ( SolreVel.EItemNum )rewardItemId, false );
                 string rewardText = string.Format( rewardMessage,
                                                    MessageStr.GetCharNameStr( selectGameId, 1 ),
                                                    rewardTime,
                                                    itemName,
                                                    rewardItemValue );
            
                descLabel.Text = rewardText;
                descShadowLabel.Text = rewardText;
                break;
            default:

                break;
        }
	    
	    descLabel.UpdateTextPixel();
	    
	    // ローカライズ対応
	    OCLocalization.SetLocal( ref descLabel ,20, 18);
	    OCLocalization.SetLocal( ref descShadowLabel,20, 18);
	    
	    // The icon and the description are centred as one group with a gap of 10. The shadow label
	    // is then given the description's new x, so the two stay on top of each other.
	    GameUtility.SetHorizentalAlign(new System.Collections.Generic.List<GameObject>(){rewardIconSprite.gameObject, descLabel.gameObject}, SolreVel.HorizentalAlign.Center,10.0f);
        Vector3 shadowSpritePosition = descShadowLabel.gameObject.transform.localPosition;
        shadowSpritePosition.x = descLabel.transform.localPosition.x;
        descShadowLabel.gameObject.transform.localPosition = shadowSpritePosition;
        
	    // The reward object is shown only after its text and layout are set.
	    rewardObject.SetActive( true );
		
		SetCollectionTitle();
		ChangeCollectionPageButton();
	}
	
	void ShowStampState(){
		stampListObject.SetActive( true );
		lockObject.SetActive( false );
		rewardObject.SetActive( false );
		titleObject.SetActive( true );

		CollectionStampCard collectionCard = GlobalService.Instance.Collection.MachineDic[selectGameId].GetStampCard( currentCollectionCardIndex );

		// Only StampCountInPage slots are filled, so this count must not exceed MaxStampCount, the
		// size of the slot arrays. Each page index is converted to the card's stamp id before its
		// sprite name is requested.
		for( int index = 0; index < CollectionInfo.StampCountInPage; index++ ){
			int stampId = CollectionStampCard.ConvertStampIndexToId( index );
			
			GameUtility.SetSpriteProperty( arraySpriteCollection[index], collectionCard.GetMiniSpriteName(stampId), true, collectionCard.MiniAtlas );
			arrayGoCollection[index].gameObject.SetActive( true );
		}

		SetCollectionTitle();
		ChangeCollectionPageButton();
	}
	
	/// <summary>
	/// Indexes MachineDic directly, so it must only be called for a game that has a collection
	/// entry and a valid card index.
	/// </summary>
	void SetCollectionTitle(){
		CollectionStampCard collectionCard = GlobalService.Instance.Collection.MachineDic[ selectGameId ].GetStampCard(currentCollectionCardIndex);
		string messageFormat = MessageStr.GetLocalizationText( MessageStr.LocalizationId.CollectionSetName );
		
		// The format takes the card id as {0} and the collection name as {1}.
		string collectionTitle = string.Format( messageFormat, collectionCard.CardID, MessageStr.GetCollectionStr(collectionCard.MachineId, collectionCard.CardID) );
		
		UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (CollectionTitle)", false );
		UISysFontLabel3 titleShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (CollectionTitleShadow)", false );
		titleShadowLabel.Text = titleLabel.Text = collectionTitle;
	}
	
	void ChangeCollectionPageButton(){
		GameObject prevButtonObject = GameUtility.FindRecursively( transform, "PrevButton", false );
		GameObject nextButtonObject = GameUtility.FindRecursively( transform, "NextButton", false );
		
		if( selectGameId == SolreVel.GameID.Null ){
			prevButtonObject.SetActive( false );
			nextButtonObject.SetActive( false );
			return;
		}
		
		// Shows the button container and switches between its enabled and disabled children, so a
		// button at either end stays visible but cannot be pressed.
		System.Action<GameObject, bool> decideButtonState = (GameObject button, bool state ) => {
			button.SetActive( true );
			GameUtility.FindRecursively(button.transform, "Button (Enable)", false).SetActive( state );
			GameUtility.FindRecursively(button.transform, "Button (Disable)", false).SetActive( !state );
		};
		
		if( !GlobalService.Instance.Collection.MachineDic.ContainsKey( selectGameId ) ){
			prevButtonObject.SetActive( false );
			nextButtonObject.SetActive( false );
			return;
		}
		
		CollectionMachine machineData = GlobalService.Instance.Collection.MachineDic[ selectGameId ];
		// Prev is enabled above index 0, and next is enabled below cardNum - 1. With 3 cards,
		// index 0 disables prev and index 2 disables next.
		decideButtonState( prevButtonObject, 0 < currentCollectionCardIndex );
		decideButtonState( nextButtonObject, machineData.cardNum - 1 > currentCollectionCardIndex );
	}
	
	void OnClickPrevCollection(){
		// Clamped at 0, so pressing prev on the first card keeps the index at 0.
		currentCollectionCardIndex = Mathf.Max( 0, currentCollectionCardIndex - 1 );
		ChangeCollectionPageButton();
		
		// Reset re-evaluates the display for the new index, which may differ between cards, for
		// example complete versus stamps.
		Reset();
		SetCollectionTitle();
	}
	
	void OnClickNextCollection(){
		// Indexes MachineDic directly, which relies on the next button being wired and enabled
		// only when the game has a collection entry.
		CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[ selectGameId ];
		
		// Clamped to the last card. With cardNum 4, index 3 stays at 3.
		currentCollectionCardIndex = Mathf.Min( collectionMachine.cardNum -1, currentCollectionCardIndex + 1 );
		ChangeCollectionPageButton();
		
		Reset();
		SetCollectionTitle();
	}
}

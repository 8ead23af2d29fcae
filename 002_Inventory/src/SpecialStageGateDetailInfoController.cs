/*
 * Fills the gate detail panel for a special stage with a description, a sticker icon and a title.
 * Each value is read from the SpecialStageInfo table row whose Name matches the enum name of
 * selectGameId. Reset goes straight to the open display.
 */
using UnityEngine;

public class SpecialStageGateDetailInfoController : MonoBehaviour {
	public SolreVel.GameID selectGameId = SolreVel.GameID.Null;

	GameObject lockObject;
	GameObject rewardObject;
	GameObject titleObject;

	void Awake(){
		lockObject = GameUtility.FindRecursively(this.transform, "Lock", false);
		rewardObject = GameUtility.FindRecursively(this.transform, "Reward", false);
		titleObject = GameUtility.FindRecursively(this.transform, "Title", false);
	}

	public void Reset(){
		ShowOpenState();
	}

	void ShowLockState(){
		lockObject.SetActive( true );
		rewardObject.SetActive( false );
		titleObject.SetActive( true );

		UISysFontLabel3 infoLabel = GameUtility.FindRecursively<UISysFontLabel3>( lockObject, "Label (Locked)", false );
		// With no game selected, the panel hides the title and shows the generic empty text.
		if( selectGameId == SolreVel.GameID.Null ){
			titleObject.SetActive( false );
			infoLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.EmptyOpenGameText);

		} else {
			string message = MessageStr.GetStageStateComment( ( int )selectGameId );
			string charName = MessageStr.GetCharNameStr( selectGameId, 1 );

			// The stage message takes the character name as {0} and a line break as {1}.
			infoLabel.Text = string.Format( message, charName, "\n" );

			SetCollectionTitle();
		}
	}

	void ShowOpenState(){
		lockObject.SetActive( false );
		titleObject.SetActive( true );

		// The row is matched by enum name, so a game without a matching Name in the table has no
		// row to read.
		int rowId = DataMap.GetInstance().GetRowId("SpecialStageInfo", "Name", selectGameId.ToString());

		int descId = DataMap.GetInstance().GetIntData("SpecialStageInfo", "GateDescriptionLocalizeId", rowId);

		UISysFontLabel3 descLabel 		= GameUtility.FindRecursively<UISysFontLabel3>( rewardObject.transform, "Label (Desc)", false );
		UISysFontLabel3 descShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>( rewardObject.transform, "Label (DescShadow)", false );
		string description = MessageStr.GetLocalizationText(descId, false);
		descShadowLabel.Text = descLabel.Text = description;

		// ローカライズ対応
		OCLocalization.SetLocal( ref descLabel,20, 18);
		OCLocalization.SetLocal( ref descShadowLabel,20, 18);

		descLabel.UpdateTextPixel();

		UISprite rewardIconSprite = GameUtility.FindRecursively<UISprite>( rewardObject.transform, "Sprite (Icon)", false );
		// For example, "SmallSticker_" is followed by the enum name of the selected game.
		rewardIconSprite.spriteName = string.Format("SmallSticker_{0}", selectGameId);
		rewardIconSprite.MakePixelPerfect();

		// The shadow's x is copied from the description, so the two labels stay aligned.
		Vector3 shadowSpritePosition = descShadowLabel.gameObject.transform.localPosition;
		shadowSpritePosition.x = descLabel.transform.localPosition.x;
		descShadowLabel.gameObject.transform.localPosition = shadowSpritePosition;

		rewardObject.SetActive( true );

		SetCollectionTitle();
	}

	void SetCollectionTitle(){
		// Looks up the same row again by name, so this method does not depend on ShowOpenState
		// having run.
		int rowId = DataMap.GetInstance().GetRowId("SpecialStageInfo", "Name", selectGameId.ToString());

		int titleId = DataMap.GetInstance().GetIntData("SpecialStageInfo", "GateTitleLocalizeId", rowId);

		UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (Title)", false );
		UISysFontLabel3 titleShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (TitleShadow)", false );
		string title = MessageStr.GetLocalizationText(titleId, false);
		titleShadowLabel.Text = titleLabel.Text = title;
	}
}

/*
 * Shows the small dialogs layered over the gift exchange board: a not-enough-gifts notice and two
 * reward notices. Each one is a child object found by name under this one and driven through its
 * PopupTransition. The parent popup sets parentPopup before any dialog opens, and supplies the
 * gift name and the Reshake call. Each OK handler clears the static request guard of
 * SallyGiftExchangePopup, which lets box taps through again after a pick or a refused pick.
 */
using UnityEngine;

public class SallyGiftExchangeExceptionPopup : MonoBehaviour
{
	public SallyGiftExchangePopup parentPopup;
	
	private void OnClickOk_NotEnough ()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		// Clearing the shared guard here is what lets the player tap another box after being told
		// they lack gifts.
		SallyGiftExchangePopup.is_Requesting = false;
		ClosePopup ("Popup (NotEnough)");
	}
	
	private void OnClickOk_Reward ()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		SallyGiftExchangePopup.is_Requesting = false;
		// Either reward variant may be the one showing, so both are closed.
		ClosePopup ("Popup (Reward)");
		ClosePopup ("Popup (SSReward)");
		// Once the third box has been chosen, the parent fetches a fresh board from the server and
		// replays the shake.
		if(GlobalService.Instance.SallyGiftExchange.IsRemaindChoiceCount() == false)
		{
			parentPopup.Reshake();
		}
	}
	
	public void Open_NotEnough ()
	{
		OpenPopup ("Popup (NotEnough)");
		
		GameObject popup = GameUtility.FindRecursively (transform, "Popup (NotEnough)");
		LabelLocalization label = GameUtility.FindRecursively<LabelLocalization> (popup.transform, "MoveSet/Label (Description)");
		// The parameter is the gift name from the parent's data table lookup, so parentPopup must
		// already be set.
		label.SetTextParameter(parentPopup.GetGiftName());
	}
	
	public void Open_Reward (UserRewardBoxInfo choiceBoxInfo)
	{
		OpenPopup ("Popup (Reward)");
		
		GameObject popup = GameUtility.FindRecursively (transform, "Popup (Reward)");
		LabelLocalization label = GameUtility.FindRecursively<LabelLocalization> (popup.transform, "MoveSet/Label (Description)");
		label.SetTextParameter(MessageStr.GetGoodsName((SolreVel.EItemNum)choiceBoxInfo.itemId));
		
		UISprite sprite_item = GameUtility.FindRecursively<UISprite> (popup.transform, "MoveSet/Reward/Sprite (Item)");
		GameUtility.SetSpriteProperty (sprite_item, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)choiceBoxInfo.itemId), true);
		// Scales the item icon to 1.3 in X and Y, the same scale SetRewardItem uses on the board
		// slots.
		sprite_item.transform.SetLocalScaleXY (1.3f);
		
		UILabel label_amount = GameUtility.FindRecursively<UILabel> (popup.transform, "MoveSet/Reward/Label (Amount)");
		label_amount.text = string.Format ("x{0}", choiceBoxInfo.amount);

		// The sub-description is built from up to two parts: an extra line for FreeRuby rewards,
		// ending in a newline, and a last-choice note when no choices remain. With neither, the
		// label is set to an empty string.
		string addLocalText = string.Empty;
		if(choiceBoxInfo.itemId == (int)SolreVel.EItemNum.FreeRuby)
		{
			addLocalText = string.Format(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.SallyGiftEtc) + "\n");
		}
		if(GlobalService.Instance.SallyGiftExchange.IsRemaindChoiceCount() == false)
		{
			addLocalText += MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.SallyGiftLastChoice);
		}
		UISysFontLabel3 sublabel = GameUtility.FindRecursively<UISysFontLabel3> (popup.transform, "MoveSet/Label (SubDescription)");
		sublabel.Text = addLocalText;
	}
	
	public void Open_SSReward(UserRewardBoxInfo choiceBoxInfo)
	{
		OpenPopup ("Popup (SSReward)");
		
		GameObject popup = GameUtility.FindRecursively (transform, "Popup (SSReward)");
		LabelLocalization label = GameUtility.FindRecursively<LabelLocalization> (popup.transform, "MoveSet/Label (Description)");
		label.SetTextParameter(MessageStr.GetGoodsName((SolreVel.EItemNum)choiceBoxInfo.itemId));
		
		UISprite sprite_item = GameUtility.FindRecursively<UISprite> (popup.transform, "MoveSet/Reward/Sprite (Item)");
		UISprite sprite_medal = GameUtility.FindRecursively<UISprite> (popup.transform, "MoveSet/Reward/Sprite (Medal)");
		// Each of the three SS reward ids picks its own item and medal sprites; any other id
		// leaves both sprites as the prefab had them.
		switch(choiceBoxInfo.rewardId)
		{
		case SallyGiftRewardId.SS_RUBY_100:
			GameUtility.SetSpriteProperty (sprite_item, "gift_exchange_ruby", true);
			GameUtility.SetSpriteProperty(sprite_medal, "gift_exchange_1", true);
			break;
		case SallyGiftRewardId.SS_RUBY_50:
			GameUtility.SetSpriteProperty (sprite_item, "gift_exchange_ruby", true);
			GameUtility.SetSpriteProperty(sprite_medal, "gift_exchange_2", true);
			break;
		case SallyGiftRewardId.SS_WALL_10:
			GameUtility.SetSpriteProperty (sprite_item, "gift_exchange_wall", true);
			GameUtility.SetSpriteProperty(sprite_medal, "gift_exchange_3", true);
			break;
		}
		
		UILabel label_amount = GameUtility.FindRecursively<UILabel> (popup.transform, "MoveSet/Reward/Label (Amount)");
		label_amount.text = string.Format ("x{0}", choiceBoxInfo.amount);
		
		string addLocalText = string.Empty;
		if(choiceBoxInfo.itemId == (int)SolreVel.EItemNum.FreeRuby)
		{
			addLocalText = string.Format(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.SallyGiftEtc) + "\n");
		}
		if(GlobalService.Instance.SallyGiftExchange.IsRemaindChoiceCount() == false)
		{
			addLocalText += MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.SallyGiftLastChoice);
		}
		UISysFontLabel3 sublabel = GameUtility.FindRecursively<UISysFontLabel3> (popup.transform, "MoveSet/Label (SubDescription)");
		sublabel.Text = addLocalText;
	}
	
	private void OpenPopup (string popupName)
	{
		GameObject popup = GameUtility.FindRecursively (transform, popupName);
		popup.SetActive (true);
		// The object is activated first; the transition then opens it and deactivates it again
		// when it closes.
		popup.GetComponent<PopupTransition>().OpenAndDisableWhenClosed();
	}
	
	private void ClosePopup (string popupName)
	{
		GameObject popup = GameUtility.FindRecursively (transform, popupName);
		PopupTransition pt = popup.GetComponent<PopupTransition>();
		pt.Close ();
	}
}

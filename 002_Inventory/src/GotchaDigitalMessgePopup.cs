/*
 * Shows a message for an obtained digital item. SetItemInfo first resolves the UI, sets the sprite
 * "item_" plus the item id, and formats the localized text with the name and amount. OK closes the
 * popup and then runs onFinish.
 */
using UnityEngine;

/// <summary>
/// Gotchaデジタルメッセージ
/// </summary>
public class GotchaDigitalMessgePopup : MonoBehaviour
{
	/// <summary>
	/// 画像ファイル
	/// </summary>
	private UISprite mSpriteItem;
	/// <summary>
	/// メッセージ内容
	/// </summary>
	private UISysFontLabel3 mSysLabelContents;

	/// <summary>
	/// OKボタン
	/// </summary>
	private UIButtonMessage mButtonMessageCancle;

	public System.Action onFinish;

	void SetUILink ()
	{
		//画像ファイル
		this.mSpriteItem = GameUtility.FindRecursively<UISprite>(this.transform,"Sprite (item)");

		//メッセージ内容
		this.mSysLabelContents = GameUtility.FindRecursively<UISysFontLabel3>(this.transform,"Label (description)");
		
		// OKボタン
		this.mButtonMessageCancle = GameUtility.FindRecursively<UIButtonMessage>(this.transform,"U_btn_ok");
		// onFinish is read at click time, so it can be assigned after SetItemInfo. Calling
		// SetItemInfo again replaces this handler.
		mButtonMessageCancle.onAction = () =>
		{
			LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaDigitalItemGetPopup, false);
			if (onFinish != null)
			{
				onFinish();
			}
		};
	}

	/// <summary>
	/// Must be called before the popup is usable, since it is the only caller of SetUILink, which
	/// wires the OK button.
	/// </summary>
	public void SetItemInfo(int itemID, int itemAmount, string itemName)
	{
		SetUILink();
		GameUtility.SetSpriteProperty(this.mSpriteItem, 
		                              string.Format("item_{0}", itemID),
		                              true,
		                              null);
		
		mSysLabelContents.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaDigitalMessageText, OCLocalization.Language.Jp),
		                                       itemName,
		                                       itemAmount);
	}

}

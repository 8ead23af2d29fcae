/*
 * Fills a placeholder theme row with the game's head image and a coming-soon title built from the
 * character name for theme 1.
 */
using UnityEngine;

public class ThemeListItemComingSoon : MonoBehaviour
{
	public void SetThemeInfo(SolreVel.GameID gameId)
	{
		// Uses the enabled thumbnail atlas from the "Popup02" bundle, as ThemeListItem does for
		// unlocked themes.
		GameObject objAtlas = AssetBundlePatchManager.Instance.Load<GameObject>( "Popup02", string.Format("Atlas_SelectThemeThumbnail_{0}", gameId) );
		UISprite spriteThumbnail = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Thumbnail)");
		spriteThumbnail.atlas = objAtlas.GetComponent<UIAtlas>();
		spriteThumbnail.spriteName = string.Format("theme_img_head_{0}", gameId);
		spriteThumbnail.MakePixelPerfect();
		
		UISysFontLabel3 labelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Title)");
		UISysFontLabel3 labelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (TitleShadow)");
		string comingsoon = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ThemeComingSoon);
		// The localized text is a format string; the name fills its placeholder, and both the
		// title and shadow labels get the result.
		comingsoon = string.Format(comingsoon, MessageStr.GetCharNameStr(gameId, 1));
		labelTitle.Text = comingsoon;
		labelTitleShadow.Text = comingsoon;
	}
}

/*
 * Configures one row of a theme selection list. An enabled theme acts as a radio-style checkbox
 * among its siblings and reports selection through onStateChange. A locked theme disables the
 * checkbox, shows its lock and routes taps through UIButtonMessage to OnClickLock, which passes
 * the stored themeId to the lock callback. Text colors and the thumbnail atlas depend on whether
 * the theme is enabled.
 */
using UnityEngine;

public class ThemeListItem : MonoBehaviour
{
	public delegate void OnClickLockPopup(int themeId);
	private OnClickLockPopup onClickLockPopup;
	public delegate void OnStateChange(int themeId);
	private int themeId;
	
	/// <summary>
	/// Must run before any tap, since it stores themeId and the lock callback that OnClickLock
	/// uses.
	/// </summary>
	public void SetThemeInfo(GameObject popupObject, ThemeManager.StageTheme stageTheme, bool check, OnStateChange onStateChange, OnClickLockPopup onClickLock)
	{
		SolreVel.GameID gameId = (SolreVel.GameID)stageTheme.gameId;
		bool isEnable = stageTheme.IsEnable();
		themeId = stageTheme.themeId;
		onClickLockPopup = onClickLock;
		
		UICheckbox check_box = gameObject.GetComponent<UICheckbox>();
		check_box.enabled = isEnable;
		if (!isEnable)
		{
			SetDisableButton(popupObject);
		}
		else
		{
			// Using the parent as radioButtonRoot makes NGUI uncheck sibling rows when this one is
			// checked.
			check_box.radioButtonRoot = gameObject.transform.parent;
			check_box.isChecked = check;
			SetEnableButton(popupObject);
		}
		// With no callback, the checkbox's existing handler is left in place.
		if (onStateChange != null)
		{
			// The callback fires only when the row becomes checked, while the Selected highlight
			// fades in or out over 0.15 seconds either way.
			check_box.onStateChange = delegate(bool change) 
			{
				if (change)
				{
					onStateChange(stageTheme.themeId);
				}

				GameObject objSelected = GameUtility.FindRecursively(transform, "Selected");
				GameUtility.SetSpriteTweenAlphaRecursively(objSelected, change, 0.15f);
			};
		}
		
		UISysFontLabel3 labelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Title)");
		UISysFontLabel3 labelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (TitleShadow)");
		UISysFontLabel3 labelGetRole = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (GetRole)");
		labelTitle.Text = MessageStr.GetThemeTitle(gameId, stageTheme.themeId);
		labelTitleShadow.Text = MessageStr.GetThemeTitle(gameId, stageTheme.themeId);
		// The get-role text is a format string filled with the character name.
		labelGetRole.Text = string.Format(MessageStr.GetThemeGetRole(gameId, stageTheme.themeId), MessageStr.GetCharNameStr(gameId, stageTheme.themeId));
		labelGetRole.color = isEnable ? new Color(250f/255f, 219f/255f, 155f/255f) : new Color(225f/255f, 174f/255f, 122f/255f);
		labelTitle.color = isEnable ? new Color(255f/255, 255f/255, 255f/255) : new Color(244f/255, 213f/255, 167f/255);
		// A locked row's shadow stays black but drops to alpha 39/255.
		labelTitleShadow.color = isEnable ? new Color(0f/255, 0f/255, 0f/255) : new Color(0f/255, 0f/255, 0f/255, 39f/255);
		
		// Locked themes load the "_Disable" variant of the game's thumbnail atlas from the
		// "Popup02" bundle.
		string fmtResource = isEnable ? "Atlas_SelectThemeThumbnail_{0}" : "Atlas_SelectThemeThumbnail_{0}_Disable";
		GameObject objAtlas = AssetBundlePatchManager.Instance.Load<GameObject>( "Popup02", string.Format(fmtResource, gameId) );
		UISprite spriteThumbnail = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Thumbnail)");
		spriteThumbnail.atlas = objAtlas.GetComponent<UIAtlas>();
		// Theme 3 gives a suffix of "_th03".
		spriteThumbnail.spriteName = string.Format("stage_cover_s_{0}_th{1:00}", gameId, stageTheme.themeId);
		spriteThumbnail.MakePixelPerfect();
	}

	private void SetEnableButton(GameObject popupObject)
	{
		GameObject objCheckmark = GameUtility.FindRecursively(transform, "Checkmark");
		objCheckmark.SetActive(true);
		
		GameObject objLocked = GameUtility.FindRecursively(transform, "Locked");
		objLocked.SetActive(false);
		
		GameObject objSelected = GameUtility.FindRecursively(transform, "Selected");
		objSelected.SetActive(true);
		
		UIButtonMessage button = gameObject.GetComponent<UIButtonMessage>();
		// On an enabled row, the button message is off, so taps go only to the checkbox.
		button.enabled = false;
	}
	
	private void SetDisableButton(GameObject popupObject)
	{
		GameObject objCheckmark = GameUtility.FindRecursively(transform, "Checkmark");
		objCheckmark.SetActive(false);
		
		GameObject objSelected = GameUtility.FindRecursively(transform, "Selected");
		objSelected.SetActive(false);
		
		GameObject objUnSelected = GameUtility.FindRecursively(transform, "UnSelected");
		objUnSelected.SetActive(false);
		
		GameObject objLocked = GameUtility.FindRecursively(transform, "Locked");
		objLocked.SetActive(true);
		
		UIButtonMessage button = gameObject.GetComponent<UIButtonMessage>();
		// On a locked row, a tap sends "OnClickLock" to this object.
		button.enabled = true;
		button.target = gameObject;
		button.functionName = "OnClickLock";
	}
	
	/// <summary>
	/// Does nothing if no lock callback was given.
	/// </summary>
	private void OnClickLock()
	{
		if (onClickLockPopup != null)
		{
			onClickLockPopup(themeId);
		}
	}
}

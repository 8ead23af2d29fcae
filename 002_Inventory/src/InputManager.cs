/*
 * Watches for the Escape key and opens a quit confirmation popup, whose OK and close buttons call
 * Quit or ExitPopupCancel. It also holds helpers for choosing a language from the device locale
 * and drawing stacked debug buttons.
 */
using UnityEngine;

//------------------------------------------------------
// InputManager
//　入力関連のマネージャークラス
//------------------------------------------------------
public class InputManager : MonoBehaviour
{
	//ESCキーを押した時にポップアップが立ち上がっているか
	private bool escapePopUpOn = false;

	//-------------------------------------------------------
	// MonoBehaviour methodsOverride
	//-------------------------------------------------------
	void Awake()
	{
	}
	
	//-------------------------------------------------------
	// Private methodsOverride
	//-------------------------------------------------------
	//端末の言語に合わせて言語設定を変える処理
	private void SettingLanguage()
	{
		// TW and CN both map to Ta; any locale not listed falls back to English.
		switch( UnityStarFish.DeviceLocale.GetLanguageOrSimCountry() )
		{
		case UnityStarFish.DeviceLocale.Language.JA:
			AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Jp;
			break;
		case UnityStarFish.DeviceLocale.Language.TW:
			AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Ta;
			break;
		case UnityStarFish.DeviceLocale.Language.CN:
			AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Ta;
			break;
		case UnityStarFish.DeviceLocale.Language.TH:
			AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Th;
			break;
		default:
			AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Eng;
			break;
		}
	}

	void Update()
	{
		// GetKey is true on every frame while the key is held, so the escapePopUpOn flag is what
		// stops a second popup opening before the first is answered.
		if ( Input.GetKey(KeyCode.Escape) && !escapePopUpOn && !AppEnvironment.Instance.IsLoadingMode() )
		{
			ExitPopUpOn();
		}
	}

	bool AutoButton (ref int index, string text)
	{
		
		// Buttons stack upward from 70 percent of the screen height; with a height of 1000, index
		// 0 sits at y 700 and index 1 at 650. The index is advanced for the next call.
		float width = Screen.height - Screen.height * 0.3f;
		float hight = 50f;
		float fWidth = 100f;
		float fHight = 50f;
		GUI.contentColor = Color.white;
		return GUI.Button( new Rect( 0f, width - hight*index++, fWidth, fHight),text);
	}
	
	void ExitPopUpOn()
	{
		escapePopUpOn = true;

		string messageStr = MessageStr.GetLocalizationText (MessageStr.LocalizationId.PressBackButton);
		//MessageStrの書式指定変換
		messageStr = string.Format(messageStr, "\n");

		GameObject popupObj = PopUpManager.SetPopUpOn( messageStr, null);
		if( null != popupObj )
		{
			popupObj.GetComponent<PopUp_Text_OK>().SetEventFunctoion( Quit );
			popupObj.GetComponent<PopUp_Text_OK>().SetExitEventFunctoion( ExitPopupCancel );
			// The z of -2300 is set directly on the popup, keeping x and y unchanged.
			popupObj.transform.localPosition = new Vector3( popupObj.transform.localPosition.x, popupObj.transform.localPosition.y, -2300 );
		}
	}
	
	public void ExitPopupCancel()
	{
		// Clearing the flag lets the next Escape press open the popup again.
		escapePopUpOn = false;
	}
	
	public void Quit()
	{
		escapePopUpOn = false;
		Application.Quit();
	}
}

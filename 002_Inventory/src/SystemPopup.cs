/*
 * A modal system message box kept as one lazily found or created instance. Callers set the text,
 * optional OK and close callbacks and the OK button sprite, then call Show. Each button press
 * plays a sound, hides the panel, lifts the BlockButtonController block and runs the stored
 * callback. Callbacks are never cleared, so they carry over between uses until replaced.
 */
using UnityEngine;

public class SystemPopup : BlockButtonController
{
	private static SystemPopup instance = null;

	public static SystemPopup Instance
	{
		get
		{
			if(instance == null)
			{
				// Reuses a scene object named SystemPopup if one is found, otherwise instantiates
				// the prefab under the popup anchor at unit scale.
				GameObject go = GameObject.Find("SystemPopup");
				if(go == null)
				{
					go = GameUtility.InstantiateResources("Prefabs/Popup/Panel (System)");
					go.transform.parent = PopUpManager.GetPopupAnchor().transform;
					go.transform.localPosition = new Vector3(0.0f, 0.0f, -900.0f);
					go.transform.localScale = Vector3.one;
				}
				instance = go.GetComponent<SystemPopup>();
			}
			return instance;
		}
	}

	private UISysFontLabel3 contentText;

	private UIButtonMessage okButtonMsg;
	private UIButtonMessage closeButtonMsg;

	private Camera		myCamera;

	private System.Action okButtonEvent;
	private System.Action closeButtonEvent;

	private void Awake()
	{
		contentText = GameUtility.FindRecursively(transform, "Label (Content)", false).GetComponent<UISysFontLabel3>();

		okButtonMsg = GameUtility.FindRecursively(transform, "Button (Ok)", false).GetComponent<UIButtonMessage>();
		closeButtonMsg = GameUtility.FindRecursively(transform, "Button (Close)", false).GetComponent<UIButtonMessage>();

		// UIButtonMessage calls these method names on this object, which is how the buttons reach
		// OnOk and OnClose.
		okButtonMsg.target 		= gameObject;
		okButtonMsg.functionName = "OnOk";

		closeButtonMsg.target 		= gameObject;
		closeButtonMsg.functionName = "OnClose";

		// Starts hidden; Show activates it.
		gameObject.SetActive(false);

		OnLocalization();
		Reset();
	}

	private void OnLocalization()
	{
		UISprite okSp = okButtonMsg.transform.FindChild("eng_ok").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(okSp);
	}

	public void SetBtnSpriteGoMode()
	{
		UISprite btnSp = okButtonMsg.transform.FindChild("eng_ok").GetComponent<UISprite>();
		
		btnSp.spriteName = "eng_go";
		btnSp.MakePixelPerfect();
	}

	public void SetBtnSpriteOkMode()
	{
		UISprite btnSp = okButtonMsg.transform.FindChild("eng_ok").GetComponent<UISprite>();
		
		btnSp.spriteName = "eng_ok";
		btnSp.MakePixelPerfect();
	}

	public void SetOkEvent(System.Action okEvent)
	{
		okButtonEvent = okEvent;
	}

	public void SetCloseEvent(System.Action closeEvent)
	{
		closeButtonEvent = closeEvent;
	}

	public void OnClose()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1);

		gameObject.SetActive(false);
		BlockButtonController.UnBlock();

		// Only the close path restores the OK sprite; OnOk and OnGo leave a Go sprite in place
		// until Reset or another SetBtnSpriteOkMode call.
		SetBtnSpriteOkMode();

		// The callback runs after hiding, so if it shows the popup again, that new state is not
		// undone here.
		if(closeButtonEvent != null)
			closeButtonEvent();
	}

	public void OnOk()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1);

		BlockButtonController.UnBlock();
		gameObject.SetActive(false);

		if(okButtonEvent != null)
			okButtonEvent();
	}

	/// <summary>
	/// Behaves exactly as OnOk, running the same stored OK callback.
	/// </summary>
	public void OnGo()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1);

		BlockButtonController.UnBlock();
		gameObject.SetActive(false);
		
		if(okButtonEvent != null)
			okButtonEvent();
	}

	public void SetContentText(string text)
	{
		// Does nothing while the label is unassigned, as before Awake has run.
		if(null == contentText)
			return;

		contentText.Text = text;
	}

	public void Show()
	{
		OnLocalization();
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The close button stays hidden until Reset shows it again.
	/// </summary>
	public void SetDisableClose()
	{
		closeButtonMsg.gameObject.SetActive(false);
	}

	public void Reset()
	{
		closeButtonMsg.gameObject.SetActive(true);
		SetBtnSpriteOkMode();
	}
}

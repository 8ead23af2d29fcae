/*
 * Generic confirmation popup with an OK button, an optional cancel button and exit callbacks.
 * Awake puts it in OK mode and hides cancel. Start pauses the game, renames the object, hands it
 * to a TransitionManager if one exists and localizes the button sprites. PopUpOK runs the OK
 * callbacks and then destroys the popup. PopUpExit runs the exit callbacks, plays the cancel sound
 * and destroys it. The event adjusters swap the normal OK button for an event variant with a sale
 * or bonus belt.
 */
using UnityEngine;

public class PopUp_Text_OK : BlockButtonController {

	public UILabel contentText;

	public delegate void EventFunction();
	/// <summary>
	/// Runs when OK is pressed; when no handler is attached, EventOk unblocks input instead.
	/// </summary>
	private event EventFunction buttonEvent;
	/// <summary>
	/// Runs from PopUpExit, and from OnDestroy when still set; DestroyObject clears it first, so
	/// after PopUpOK or PopUpExit it does not run again on destroy.
	/// </summary>
	private event EventFunction exitButtonEvent;

	enum ButtonType{
		Ok,
		Go,
		Retry
	}
	private ButtonType buttonType;

	// Use this for initialization
	void Awake()
	{
		buttonType = ButtonType.Ok;
		// SetLocalization returns without changes when the OK button or its eng_ok child is
		// missing.
		SetBtnSpriteOkMode();

		Transform cancelBtn = transform.FindChild("MoveSet/U_btn_cancel");
		if(cancelBtn == null)	return;
		cancelBtn.gameObject.SetActive(false);
	}


	// Use this for initialization
	void Start () {
		// Paired with TryGameResume in DestroyObject.
		GPBaseGamePause.TryGamePause();

		gameObject.name = "PopUp";

		GameObject transitionObj = GameObject.Find("TransitionManager");

		if(null != transitionObj)
		{
			transitionObj.GetComponent<TransitionManager>().AutoEvent(gameObject, true);
		}

		SetLocalization();
		GameObject engObj = GameUtility.FindRecursively(transform, "eng_request");
		if(null != engObj)
		{
			UISprite engSprite = engObj.GetComponent<UISprite>();
			SpriteLocalizationManager.Instance.SetLocalizationAtlas(engSprite);
			// Each time Start runs, the sprite's scale is multiplied by 0.7, e.g. 1 becomes 0.7.
			engSprite.transform.localScale *= 0.7f;
		}
	}

	private void SetLocalization()
	{
		Transform okBtn = transform.FindChild("MoveSet/U_btn_ok");
		if(okBtn == null)	return;
		okBtn = okBtn.FindChild("eng_ok");
		if(okBtn == null)	return;
		UISprite okSprite = okBtn.GetComponent<UISprite>();

		// For Ok and Go, any language other than Jp falls through to the eng sprite; Retry uses
		// one sprite for every language.
		if(buttonType == ButtonType.Ok){
			switch (AppEnvironment.Instance.PlayerPref.Language) {
			case OCLocalization.Language.Jp:
				okSprite.spriteName = "jp_ok";
				break;
			case OCLocalization.Language.Eng:
			default:
				okSprite.spriteName = "eng_ok";
				break;
			}
		}
		else if(buttonType == ButtonType.Go) {
			switch (AppEnvironment.Instance.PlayerPref.Language) {
			case OCLocalization.Language.Jp:
				okSprite.spriteName = "jp_go";
				break;
			case OCLocalization.Language.Eng:
			default:
				okSprite.spriteName = "eng_go";
				break;
			}
		}
		else if(buttonType == ButtonType.Retry) {
			okSprite.spriteName = "bt_text_retry";
		}
		// Resizes the sprite to its source pixel size, since the swapped sprites can differ in
		// size.
		okSprite.MakePixelPerfect();
	}

	public void SetBtnSpriteGoMode()
	{
		buttonType = ButtonType.Go;
		SetLocalization();
	}


	public void SetBtnSpriteOkMode()
	{
		buttonType = ButtonType.Ok;
		SetLocalization();
	}

	public void SetBtnSpriteRetryMode()
	{
		buttonType = ButtonType.Retry;
		SetLocalization();
	}


	public void SetEventFunctoion(EventFunction ef)
	{
		Transform cancelBtn = transform.FindChild("MoveSet/U_btn_cancel");
		if(cancelBtn != null)
			cancelBtn.gameObject.SetActive(true);
		// Each call adds another handler, and all added handlers run in order on OK; a null
		// callback still turns cancel on.
		if(ef != null) buttonEvent += new EventFunction(ef);
	}

	public void AdjustCoinEvent(int index)
	{
		bool isSale = GlobalService.Instance.SaleBonusMgr.IsCoinSale(index) ;
		bool isBonus = GlobalService.Instance.SaleBonusMgr.IsCoinBonus(index) ;

		// Sale is checked first, so an index that is both on sale and on bonus shows only the sale
		// belt.
		if (isSale)
		{
			SetEventSale();
		}

		else if (isBonus)
		{
			SetEventBonus();
		}
	}

	private GameObject SetButtonStateEvent()
	{
		GameObject eventBtn = null;
		GameObject normalBtn = null;
		normalBtn = GameUtility.FindRecursively(transform, "U_btn_ok");
		eventBtn = GameUtility.FindRecursively(transform, "U_btn_ok(event)");

		normalBtn.SetActive(false);
		eventBtn.SetActive(true);

		return eventBtn;
	}

	/// <summary>
	/// 코인 Sale 표시 
	/// </summary>
	private void SetEventSale()
	{
		GameObject eventBtn = SetButtonStateEvent();
		UISprite beltSprite = GameUtility.FindRecursively<UISprite>(eventBtn,"Sprite (event)");
		
		beltSprite.spriteName = "belt_sale";
		beltSprite.MakePixelPerfect();
	}

	/// <summary>
	/// 코인 Bonus 표시
	/// </summary>
	private void SetEventBonus()
	{
		GameObject eventBtn = SetButtonStateEvent();
		UISprite beltSprite = GameUtility.FindRecursively<UISprite>(eventBtn,"Sprite (event)");
		
		beltSprite.spriteName = "belt_bonus";
		beltSprite.MakePixelPerfect();
	}

	/// <summary>
	/// 루비용   Sale or Bonus 이벤트 표시
	/// </summary>
	public void AdjustRubyEvent(int index)
	{
		// Only a bonus belt is shown for ruby; there is no sale branch.
		bool isBonus = GlobalService.Instance.SaleBonusMgr.IsRubyBonus(index) ;

		if (isBonus)
		{
			SetEventBonus();
		}
	}

	/// <summary>
	/// 취소 등 특별히 실행되어야 할 경우 무조건 호출되는 함수.
	/// </summary>
	public void SetExitEventFunctoion( PopUp_Text_OK.EventFunction ef)
	{
		// Handlers accumulate across calls; adding null leaves the event unchanged.
		exitButtonEvent += new PopUp_Text_OK.EventFunction(ef);
	}

	public void SetCancelOff()
	{
		Transform cancelBtn = transform.FindChild("MoveSet/U_btn_cancel");
		if(cancelBtn != null)
			cancelBtn.gameObject.SetActive(false);
	}

	public void SetCancelOn()
	{
		Transform cancelBtn = transform.FindChild("MoveSet/U_btn_cancel");
		if(cancelBtn != null)
			cancelBtn.gameObject.SetActive(true);		
	}


	void OnDestroy()
	{
		// Input is always unblocked here; exit callbacks run here only if DestroyObject has not
		// already cleared them.
		BlockButtonController.UnBlock();

		if(exitButtonEvent != null)
		{
			exitButtonEvent();
		}	
	}


	public void PopUpExit()
	{
		if(exitButtonEvent != null)
		{
			exitButtonEvent();
		}			

		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1.0f);

		BlockButtonController.UnBlock();
		
		DestroyObject();
	}

	public void DestroyObject()
	{
        // Clearing both events before Destroy keeps the later OnDestroy from invoking the exit
        // callbacks a second time.
        buttonEvent = null;
        exitButtonEvent = null;

		GPBaseGamePause.TryGameResume();

		try
		{
			if(gameObject != null) Destroy(gameObject);
		}
		catch(System.Exception error)
		{
			// Any exception thrown by Destroy is logged as a warning rather than passed on.
			Debug.LogWarning(error.ToString());
		}
	}

	public void EventOk()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);

		if(buttonEvent != null)
		{
			buttonEvent();
		}
		else
		{
			// With a handler attached, unblocking happens only later, in OnDestroy, when the popup
			// is destroyed.
			BlockButtonController.UnBlock();
		}
	}


	public void PopUpOK()
	{
		// The OK handlers run before destruction, so they can still use the popup and its
		// children.
		EventOk();
		DestroyObject();
	}

	public void SetContentText(string text)
	{
	}

	
}

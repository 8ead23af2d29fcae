/*
 * Opens the gacha error popup, with one public method for each gacha error type, and draws a debug
 * button menu for testing it. Each Open...Alarm method records its type in mGachaExceptionType and
 * calls OpenAlarm. OpenAlarm opens the shared exception popup through LazyPopupManager and passes
 * it the type, plus title and grade text when there is any. OnGUI draws the debug buttons only
 * when AppEnvironment.IsShowCheatButton() is true. mDemoButtonState picks which button set
 * appears, and AutoButton stacks the buttons up the right edge of the screen.
 */
using UnityEngine;
using System;

public class GotchaExceptionPopup : MonoBehaviour {
	/// <summary>
	/// Holds the first instance to run Awake; later instances never replace it, so Instance stays
	/// null until one has woken.
	/// </summary>
	private static GotchaExceptionPopup instance;
	protected enum DemoButtonState{
		Close,
		Normal,
		Share,
		ExceptionPopup,
		GachaRun,
	}
	public enum GachaExceptionType{
		CanNotUse,
		Expire,
		Abusing,
		NotEnoughTicket,
		NotEnoughChip,
		OverPlay,
	}
	private GachaExceptionType mGachaExceptionType;
	/// <summary>
	/// Starts at Normal, so the debug menu opens on its root buttons instead of the single Open
	/// button.
	/// </summary>
	protected DemoButtonState mDemoButtonState = DemoButtonState.Normal;

	public static GotchaExceptionPopup Instance{get{return instance;}}

	private void Awake () {
		if(null == instance){
			instance = this;
		}
	}

	/// <summary>
	/// Title and grade default to empty; only OpenExpireAlarm passes real values, taken from the
	/// machine info.
	/// </summary>
	private void OpenAlarm(GachaExceptionType gachaExceptionType,string gachaTitle = "",string gachaGrade = ""){
		var manager = LazyPopupManager.Instance.Open<GotchaExceptionManager>(SolreVel.PopupName.GotchaExceptionPopup);
		manager.OpenPopup(gachaExceptionType,gachaTitle,gachaGrade);
	}

	public void OpenCantUseAlarm(){
		mGachaExceptionType = GachaExceptionType.CanNotUse;
		OpenAlarm(mGachaExceptionType);
	}

	public void OpenExpireAlarm(GachaMachineInfo info){
		mGachaExceptionType = GachaExceptionType.Expire;
		OpenAlarm(mGachaExceptionType,info.gachaTitleText,info.gachaGradeText);
	}

	public void OpenAbusingAlarm(){
		mGachaExceptionType = GachaExceptionType.Abusing;
		OpenAlarm(mGachaExceptionType);
	}

	public void OpenNotEnoughTicketAlarm(){
		mGachaExceptionType = GachaExceptionType.NotEnoughTicket;
		OpenAlarm(mGachaExceptionType);
	}

	public void OpenNotEnoughChipAlarm(){
		mGachaExceptionType = GachaExceptionType.NotEnoughChip;
		OpenAlarm(mGachaExceptionType);
	}

	public void OpenOverPlayAlarm(){
		mGachaExceptionType = GachaExceptionType.OverPlay;
		OpenAlarm(mGachaExceptionType);
	}

	private void OnGUI(){
		// All debug buttons are hidden unless the environment enables cheat buttons.
		if(false == AppEnvironment.IsShowCheatButton()){
			return;
		}
		// Starts at 2 so the first button sits two slots above the anchor line; each AutoButton
		// call increments it and moves the next button up one slot.
		var buttonIndex = 2;
		if(mDemoButtonState == DemoButtonState.Close){
			if(AutoButton(ref buttonIndex,"Open")){
				mDemoButtonState = DemoButtonState.Normal;
			}
		}
		else if(mDemoButtonState == DemoButtonState.Normal){
			if(AutoButton(ref buttonIndex,"Exception")){
				mDemoButtonState = DemoButtonState.ExceptionPopup;
			}
			if(AutoButton(ref buttonIndex,"share")){
				mDemoButtonState = DemoButtonState.Share;
			}
			if(AutoButton(ref buttonIndex,"GachaRunCheat")){
				mDemoButtonState = DemoButtonState.GachaRun;
			}
			if(AutoButton(ref buttonIndex,"Hooking popup")){
				LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"Back")){
				mDemoButtonState = DemoButtonState.Close;
			}
		}
		else if(mDemoButtonState == DemoButtonState.ExceptionPopup){	
			if(AutoButton(ref buttonIndex,"Can't Use")){
				OpenCantUseAlarm();
			}
			if(AutoButton(ref buttonIndex,"Expire")){
				// Uses the currently selected machine for the title and grade text.
				OpenExpireAlarm(GotchaManager.Instance.GetSelectedGotchaMachine());
			}
			if(AutoButton(ref buttonIndex,"Abusing")){
				OpenAbusingAlarm();
			}
			if(AutoButton(ref buttonIndex,"Not Enough Ticket")){
				OpenNotEnoughTicketAlarm();
			}
			if(AutoButton(ref buttonIndex,"Not Enough Chip")){
				OpenNotEnoughChipAlarm();
			}
			if(AutoButton(ref buttonIndex,"Over Play")){
				OpenOverPlayAlarm();
			}
			if(AutoButton(ref buttonIndex,"Back")){
				mDemoButtonState = DemoButtonState.Normal;
			}
		}
		else if(mDemoButtonState == DemoButtonState.Share){
			if(AutoButton(ref buttonIndex,"share1")){
				LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"share2")){
				LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"share3")){
				LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"share4")){
				LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"share5")){
				LazyPopupManager.Instance.Open<GotchaShare>(SolreVel.PopupName.GotchaShareHookingPopup);
			}
			if(AutoButton(ref buttonIndex,"Back")){
				mDemoButtonState = DemoButtonState.Normal;
			}
		}
		else if(mDemoButtonState == DemoButtonState.GachaRun){
			if(AutoButton(ref buttonIndex,"FreePointRun")){
				GotchaPopup.Instance.FreePointRunDemo();
			}
			if(AutoButton(ref buttonIndex,"Complete1PrizeRun")){
				GotchaPopup.Instance.Complete1PrizeRunDemo();
			}
			if(AutoButton(ref buttonIndex,"Back")){
				mDemoButtonState = DemoButtonState.Normal;
			}
		}
	}
	/// <summary>
	/// Draws one button and advances index. Its y is axis minus 40 times index, so each later call
	/// sits 40 pixels higher on screen.
	/// </summary>
	private bool AutoButton(ref int index,string text){
		// This is 35% of the screen height. For example, at a height of 1000 the axis is 350, so
		// index 2 gives y 270 and index 3 gives y 230.
		float axis  = Screen.height  - Screen.height * 0.65f;
		float space = 40;
		float width = 120;
		float height = 40;
		GUI.contentColor = Color.white;
		// The post-increment means the caller's index moves on even when the button is not
		// pressed. The x position keeps a 10-pixel margin from the right edge.
		return GUI.Button(new Rect(Screen.width -(width + 10f),axis - space * index++, width, height), text);
	}
}

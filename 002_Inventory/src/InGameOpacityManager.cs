/*
 * Shows a tutorial overlay that pauses the game and pulses one button until it is tapped, then
 * hides the overlay, resumes the game and runs the caller's callback once.
 */
using System;
using UnityEngine;

public class InGameOpacityManager : MonoBehaviour
{
	GameObject goTutorialBackPanel;
	GameObject goTutorialText;
	GameObject goTutorialCoinBasket;
	
	private Action onFinish = null;
	
	void Awake()
	{
		this.goTutorialBackPanel 	= transform.FindChild("Camera/Anchor/Sprite (back_panel)").gameObject;
		this.goTutorialText 		= transform.FindChild ( "Camera/Anchor/Panel (Text)" ).gameObject;
		this.goTutorialCoinBasket 	=  transform.FindChild ( "Camera/Anchor/Panel (Center)" ).gameObject;
	}
	
	public void ShowCoinBtnOn( bool On, Action action )
	{
		// The camera follows On, but the child panels below are reset every time, so hiding still
		// leaves them in the coin-basket state.
		transform.FindChild("Camera").gameObject.SetActive (On);
		
		onFinish = action;
		
		goTutorialBackPanel.SetActive(false);
		goTutorialCoinBasket.SetActive(true);
		goTutorialText.SetActive(false);
		
		if ( On )
		{
			GPBaseGamePause.TryGamePause();
			
			UIButtonMessage masking1 = transform.FindChild("Camera/Anchor/Panel (Center)/Masking1 (Texture)").GetComponent<UIButtonMessage>();
			// Ping-pong looping keeps the button pulsing until the overlay is hidden.
			iTween.PunchScale( masking1.gameObject, iTween.Hash( "x", 40f, "y", 40f , "time", 0.9f, "looptype", iTween.LoopType.pingPong ) );
			
			masking1.target = gameObject;
			masking1.functionName = "OnFinished";
		}
	}
	
	void OnFinished()
	{
		transform.FindChild("Camera").gameObject.SetActive (false);
		
		GPBaseGamePause.TryGameResume();
		
		if ( onFinish != null )
		{
			onFinish();
			
			// The callback is cleared after running, so a second tap cannot run it twice.
			onFinish = null;
		}
	}
}

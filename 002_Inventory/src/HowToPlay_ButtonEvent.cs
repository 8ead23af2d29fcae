/*
 * Button handlers for a how-to-play screen: back reopens the Setting popup, and left and right
 * only log.
 */
using UnityEngine;

public class HowToPlay_ButtonEvent : MonoBehaviour {
	
	public void BackButtonEvent(){
		Debug.Log("BackButtonEvent()");
		LazyPopupManager.Instance.Open(SolreVel.PopupName.Setting);
	}
	
	public void LeftMoveButton(){
		Debug.Log("LeftMoveButton()");
	}
	
	public void RightMoveButton(){
		Debug.Log("RightMoveButton()");
	}
}

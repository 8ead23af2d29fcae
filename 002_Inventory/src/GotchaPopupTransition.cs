/*
 * Runs the open and close animation of a gacha popup. Open hides every child panel and the modal
 * sprite, then tweens a black fade sprite up to 0.8 alpha; when that tween ends, OnPreFadeEnd
 * fades the background and panels in. Close fades the background and panels out through the
 * base-class helpers. PreFade(false) tweens the fade sprite back to 0 and reports the end through
 * OnCloseCompleteTransitionTween.
 */
using UnityEngine;

public class GotchaPopupTransition : PopupTransition
{
	//=========================================================
	public GotchaPopupTransition() { }
	
	//------------------------------------
	public override void Open() {
		// Open only starts the pre-fade; the panels become visible later, in OnPreFadeEnd, after
		// the fade sprite tween completes.
		PreFade(true);
	}
	
	//------------------------------------
	public override void Close() {
		BgFade (false, 1f, 0f, 0.8f);
		FadePanel (false);
	}
	
	private void PreFade(bool fadeIn) {
		UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel panel in panels) {
			// GetComponentsInChildren also returns the root's own panel, which is skipped so that
			// the popup itself stays visible while its children are hidden.
			if(panel.gameObject == gameObject) {
				continue;
			}
			if(fadeIn) {
				panel.alpha = 0f;
			}
		}
		
		Transform modalSpriteTran = gameObject.transform.FindChild("Sprite (Modal)");
		
		// Without a modal sprite the method returns before any tween starts, so OnPreFadeEnd never
		// runs and the panels stay hidden.
		if(null == modalSpriteTran) {
			return;
		}
		
		if(fadeIn) {
			modalSpriteTran.GetComponent<UISprite>().alpha = 0f;
		}
		
		Transform fadeSpriteTran = gameObject.transform.FindChild("Sprite (Fade)");
		
		if( null == fadeSpriteTran) {
			return;
		}
		
		if(fadeIn) {
			// The fade sprite starts as fully transparent black, so the tween runs from 0 up to
			// 0.8.
			fadeSpriteTran.GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0f);	
				
			SetSmoothAlpha(fadeSpriteTran.gameObject, TransitionTime, 0.8f, 
							new UITweener.OnFinished(OnPreFadeEnd), UITweener.Method.EaseIn);
		} else {
			SetSmoothAlpha(fadeSpriteTran.gameObject, TransitionTime, 0f, 
							new UITweener.OnFinished(OnCloseCompleteTransitionTween), UITweener.Method.EaseOut);
		}
		
	}
	
	private void OnPreFadeEnd(UITweener tweener) {
		BgFade (true, 1f, 0f, 1f);
		FadePanel(true);
	}
	
	private void OnFadeEnd(UITweener tweener) {
		PreFade(false);
	}
	
}

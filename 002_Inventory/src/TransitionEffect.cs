/*
 * Plays popup transitions with iTween: a quick black camera fade to half and back, bounce and
 * spring slides, a back-eased slide out, and scale in and out. Most effects also fade a background
 * sprite that sits beside the target. Completion callbacks are passed to iTween as a method name
 * plus a target object, so endFunc must name a method on that object. The fade object is created
 * once and reused by later calls.
 */
using UnityEngine;
using System.Collections;

public class TransitionEffect : MonoBehaviour
{
	/// <summary>
	/// Created on first use by iTween.CameraFadeAdd and reused afterwards.
	/// </summary>
	private GameObject		goFade;
	
	/// <summary>
	/// 黒いのフェードイン アウトする処理
	/// </summary>
	public void FadeInOut( GameObject target )
	{
		FadeInOut( target, null );
	}

	public void FadeInOut( GameObject target, string endFunc )
	{
		if( null == goFade )
		{
			goFade = iTween.CameraFadeAdd();
		}
		
		// The fade is parented to the 2D UI camera and takes its layer, so it is drawn by that
		// camera.
		GameObject parent = GameObject.Find("UI Root (2D)").transform.FindChild("Camera").gameObject;
		if( null == parent )
		{
			return;
		}
		
		if( target.name.Equals( "PopUp" ))
		{
			// For "PopUp", the popup's own UICamera object also gets a GUILayer, which a camera
			// needs to draw GUITexture objects such as the fade.
			GameObject panel = target.GetComponentInChildren<UICamera>().gameObject;
			if( null == panel.GetComponent<GUILayer>() )
			{
				panel.AddComponent<GUILayer>();
			}
		}
		
		if( null == parent.GetComponent<GUILayer>() )
		{
			parent.AddComponent<GUILayer>();
		}
		
		goFade.layer = parent.layer;
		goFade.transform.parent = parent.transform;
		// A fixed 1000 by 1136 quad whose pixel inset starts at the screen centre.
		goFade.transform.localScale = new Vector3( 1000, 1136, 1 );
		goFade.GetComponent<GUITexture>().pixelInset = new Rect( Screen.width * 0.5f, Screen.height * 0.5f, goFade.transform.localScale.x, goFade.transform.localScale.y );
		goFade.transform.localPosition = Vector3.zero;
		// Starts fully transparent; FadeInOutAni drives the visible fade.
		goFade.GetComponent<GUITexture>().color = new Color( 0f, 0f, 0f, 0f );
		
		StartCoroutine( FadeInOutAni( target, endFunc ) );
	}
	
	private void BgFade( GameObject target, bool fadeIn )
	{
		// The background is looked up among the target's siblings, and its first child holds the
		// sprite that is tweened.
		Transform bg = target.transform.parent.FindChild("U_common_back");
		if( null != bg )
		{
			bg = bg.GetChild(0);
		}
		if( null != bg )
		{
			if( fadeIn )
			{
				bg.GetComponent<UISprite>().color = new Color( 255.0f, 255.0f, 255.0f, 0.0f );
				// Fading in tweens alpha from 0 up to 0.8 over 0.5 seconds.
				TweenAlpha.Begin( bg.gameObject, 0.5f, 0.8f );
			}
			else
			{
				bg.GetComponent<UISprite>().color = new Color( 255.0f, 255.0f, 255.0f, 200f );
				// Fading out tweens alpha down to 0 over 0.5 seconds.
				TweenAlpha.Begin( bg.gameObject, 0.5f, 0.0f );
			}
		}
	}
	
	private IEnumerator FadeInOutAni( GameObject target, string endFunc )
	{
		BgFade( target, true );
		iTween.CameraFadeTo(iTween.Hash( "amount", 0.5f, "time", 0.1f ));
		// Darkens by half in 0.1 s, waits 0.15 s so that finishes, then fades back. The callback
		// is passed only when endFunc is non-empty.
		yield return new WaitForSeconds( 0.15f );
		goFade.GetComponent<GUITexture>().color = new Color( 0f, 0f, 0f, 0f );
		if( endFunc == null || endFunc.Equals( string.Empty ) )
		{
			iTween.CameraFadeFrom(iTween.Hash( "amount", 0f, "time", 0.1f ));
		}
		else
		{
			iTween.CameraFadeFrom(iTween.Hash( "amount", 0f, "time", 0.1f ,
				"oncomplete", endFunc,
				"oncompletetarget", target ));
		}
	}

	/// <summary>
	/// 跳ねて表示する
	/// </summary>
	public void MoveBounce( GameObject target )
	{
		// Starts 2 units below the current position and bounces up into place.
		iTween.MoveFrom( target, 	iTween.Hash( "y", -2,
			"speed", 2,
			"easetype", iTween.EaseType.easeOutBounce));
	}
	
	/// <summary>
	/// バネのように動いて表示
	/// </summary>
	public void MoveFromSpring( GameObject target, bool up )
	{
		BgFade( target, true );
		int vec = 2;
		// With up true the offset is -2, so the target rises from below into place.
		if( up ){ vec *= -1; }
		target.transform.localPosition = Vector3.zero;
		iTween.MoveFrom( target, iTween.Hash( "y", vec, "speed", 4, "easetype", iTween.EaseType.spring ));
	}
	
	/// <summary>
	/// 最終地点からバックで表示
	/// </summary>
	public void MoveByBack( GameObject target, bool down, GameObject endTarget, string endFunc )
	{
		BgFade( target, false );
		int vec = 2;
		if( down ){ vec *= -1; }
		target.transform.localPosition = Vector3.zero;
		// Without an endTarget no callback is registered, even if endFunc is set.
		if( endTarget == null )
		{
			iTween.MoveBy( target, iTween.Hash( "y", vec, "speed", 5, "easetype", iTween.EaseType.easeInBack ));
		}
		else
		{
			iTween.MoveBy( target, iTween.Hash( "y", vec, "speed", 5, "easetype", iTween.EaseType.easeInBack,
				"oncomplete", endFunc,
				"oncompletetarget", endTarget ));
		}
	}
	
	/// <summary>
	/// 大きくなって表示
	/// </summary>
	public void ScaleFromVisible( GameObject target )
	{
		BgFade( target, true );
		// Resetting to full scale first makes ScaleFrom end at size 1, even after an earlier
		// ScaleToUnVisible shrank the target.
		target.transform.localScale = new Vector3( 1, 1, 1 );
		if( null != target )
		{
			iTween.ScaleFrom( target, iTween.Hash( "scale", new Vector3( 0.1f, 0.1f, 0.1f ), "time", 0.5f, "easetype", iTween.EaseType.spring ));
		}
	}
	
	/// <summary>
	/// 消えていく
	/// </summary>
	public void ScaleToUnVisible( GameObject target, GameObject endTarget, string endFunc )
	{
		BgFade( target, false );
		target.transform.localScale = new Vector3( 1, 1, 1 );
		if( null != target )
		{
			iTween.ScaleTo( target, iTween.Hash( "scale", new Vector3( 0.001f, 0.001f, 0.001f ), "time", 0.5f, "easetype", iTween.EaseType.easeInBack,
				"oncomplete", endFunc,
				"oncompletetarget", endTarget ));
		}
	}
}

/*
 * Plays the gacha machine's effects and controls touch input while they run. Awake finds the child
 * objects, hides the touch-blocking modal object and makes a tap on the illustration hide the New
 * mark. PlayShake runs the shake sequence and calls its callback partway through. PlayFlyHeart
 * sends a heart effect either to the machine or to the gauge. FlyHeartTo turns the modal off at
 * its end, while the shake sequence leaves it on. SetInteractionEnable and SetTouchSkip both drive
 * that same modal object, with opposite meaning.
 */
using System;
using System.Collections;
using UnityEngine;

public class GotchaMachine : MonoBehaviour {
	public enum Type {
		OnlyChip   ,
		OnlyTicket ,
	}

	private enum HeartTo {
		Machine,
		Gage   ,
	}

	private GameObject shakerParticleGroup = null;
	private GameObject illust = null;
	private GameObject modalObject = null;
	private GameObject alphaAplySet = null;
	private UISprite mUISpriteCapsuleAll = null;
	private UISprite mUISpriteCapsuleAll2 = null;
	/// <summary>
	/// Holds only the latest PlayShake callback; a second call before the first one fires replaces
	/// it.
	/// </summary>
	private Action onFinished = null;


	// Use this for initialization
	void Awake () {
		alphaAplySet = GameUtility.FindRecursively(transform,"AlphaApplySet",false);
		shakerParticleGroup = GameUtility.FindRecursively(transform, "GotchaShake",false);
		illust = GameUtility.FindRecursively(transform,"Button (Illust)",false);
		modalObject = GameUtility.FindRecursively(transform,"TouchSkip (Modal)",false);
		mUISpriteCapsuleAll = GameUtility.FindRecursively<UISprite>(alphaAplySet,"Sprite (gacha_capsul_all)",false);
		mUISpriteCapsuleAll2 = GameUtility.FindRecursively<UISprite>(alphaAplySet,"Sprite (gacha_capsul_all2)",false);

		// Touch starts enabled; an active modal object blocks input.
		modalObject.SetActive(false);

		if (illust != null) {
			UIButtonMessage buttonMessage = illust.AddComponent<UIButtonMessage>();
			// Tapping the illustration clears the New mark that FlyHeartTo shows for machine
			// parts.
			buttonMessage.onAction = () => { ShowNewMark(false); };
		}
	}
		
	/// <summary>
	/// The argument is the inverse of the modal state: passing false activates the modal and blocks
	/// touch.
	/// </summary>
	public void SetInteractionEnable(bool isEnable) {
		modalObject.SetActive(!isEnable);
	}

	/// <summary>
	/// 外部オブジェクトへのアニメの通知.
	/// </summary>
	/// <param name="finishAction">Shakeアニメーションの終了のイベントハンドラ</param>
	public void PlayShake(Action finishAction){
		onFinished = finishAction;
		StartCoroutine(ShakeCoroutine());
	}


	public void PlayFlyHeart(int prizeId,bool isNewPart){
		if(isNewPart){
			StartCoroutine(FlyHeartTo(prizeId,HeartTo.Machine));
		}
		else{
			StartCoroutine(FlyHeartTo(prizeId,HeartTo.Gage));
		}
	}

	private void SetCapsuleAllAlpha(float val){
		GameUtility.SetWidgetAlpha(mUISpriteCapsuleAll2,val);
		// Sets the alpha both through the widget helper and on the sprite colour. Only the second
		// capsule sprite fades.
		mUISpriteCapsuleAll2.color = new Color(mUISpriteCapsuleAll2.color.r,mUISpriteCapsuleAll2.color.g,mUISpriteCapsuleAll2.color.b,val);
	}

	/// <summary>
	/// Runs for about 1.1 seconds. The modal is activated and the full capsule sprite is swapped
	/// for the second one, which fades out over 0.1 seconds. Particles start after that fade, and
	/// the callback fires about 0.6 seconds in. After another 0.5 seconds the visuals are restored,
	/// but the modal is left active.
	/// </summary>
	private IEnumerator ShakeCoroutine(){
		modalObject.SetActive(true);
		mUISpriteCapsuleAll.gameObject.SetActive(false);
		mUISpriteCapsuleAll2.gameObject.SetActive(true);
		float capsuleAllAlphaTime = 0.1f;
		// iTween calls SetCapsuleAllAlpha by name for each value from 1 to 0, so that method's
		// name must stay as it is.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", capsuleAllAlphaTime, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "SetCapsuleAllAlpha"));
		GameUtility.SetSpriteTweenAlphaRecursively(illust,false,0.15f);
		SoundDefine.Play(SoundDefine.SoundId.UI_Gacha_Shake);
		yield return new WaitForSeconds(capsuleAllAlphaTime);
		shakerParticleGroup.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(shakerParticleGroup.transform);
		yield return new WaitForSeconds(0.5f);
		SoundDefine.Stop(SoundDefine.SoundId.UI_Gacha_Shake);

		// The callback is optional; a null finish action just skips it.
		if (onFinished != null) {
			onFinished();
		}

		// Resets the second capsule to full alpha so the next shake starts its fade from 1.
		yield return new WaitForSeconds(0.5f);
		GameUtility.SetSpriteTweenAlphaRecursively(illust,true,0.15f);
		GameUtility.StopParticleSystemRecursively(shakerParticleGroup.transform);
		shakerParticleGroup.SetActive(false);
		mUISpriteCapsuleAll.gameObject.SetActive(true);
		mUISpriteCapsuleAll2.gameObject.SetActive(false);
		GameUtility.SetWidgetAlpha(mUISpriteCapsuleAll2,1f);
	}

	/// <summary>
	/// Waits 0.05 seconds, then picks the heart effect pair for the target. The machine pair is
	/// "E_Gotcha_heart" and the gauge pair ends in "01".
	/// </summary>
	private IEnumerator FlyHeartTo(int prizeId,HeartTo heartTo){
		yield return new WaitForSeconds(0.05f);
		GameObject E_Gotcha_heart = null;
		GameObject E_Gotcha_heart_in = null;
		if(heartTo == HeartTo.Machine){
			E_Gotcha_heart = GameUtility.FindRecursively(transform,"E_Gotcha_heart",false);
			E_Gotcha_heart_in = GameUtility.FindRecursively(transform,"E_Gotcha_heart_in",false);
		}
		else{
			E_Gotcha_heart = GameUtility.FindRecursively(transform,"E_Gotcha_heart01",false);
			E_Gotcha_heart_in = GameUtility.FindRecursively(transform,"E_Gotcha_heart_in01",false);
		}
		// Shows the prize id on the heart's order label.
		UILabel orderLabel = GameUtility.FindRecursively<UILabel>(E_Gotcha_heart.transform,"Label (Order)",false);
		orderLabel.text = prizeId.ToString();
		E_Gotcha_heart.SetActive(true);
		E_Gotcha_heart_in.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(E_Gotcha_heart.transform);
		GameUtility.PlayParticleSystemRecursively(E_Gotcha_heart_in.transform);
		SoundDefine.Play(SoundDefine.SoundId.UI_Gacha_Parts);
		yield return new WaitForSeconds(2.1f);
		// A machine target ends after 2.65 seconds, with a 0.5-second punch-scale of the
		// illustration and a New mark. A gauge target ends after 2.15 seconds and refreshes the
		// gacha popup's slider and buttons instead.
		if(heartTo == HeartTo.Machine){
			iTween.PunchScale(illust,iTween.Hash("x",0.4f,"y",0.4f,"time",0.5f));
			yield return new WaitForSeconds(0.5f);
		}
		else {
			GotchaPopup.Instance.RefreshSliderInfo();
			GotchaPopup.Instance.RefreshButtonInfo(false);
		}
		// マシンへのパーツ獲得の場合のみNewマークを付ける
		if (heartTo == HeartTo.Machine) {
			ShowNewMark(true);
		}
		GameUtility.StopParticleSystemRecursively(E_Gotcha_heart.transform);
		GameUtility.StopParticleSystemRecursively(E_Gotcha_heart_in.transform);
		E_Gotcha_heart.SetActive(false);
		E_Gotcha_heart_in.SetActive(false);
		modalObject.SetActive(false);
	}

	/// <summary>
	/// Assumes a "NewMark" child under AlphaApplySet.
	/// </summary>
	private void ShowNewMark(bool show) {
		GameObject newMarkObj = GameUtility.FindRecursively(alphaAplySet, "NewMark", false);
		newMarkObj.SetActive(show);

		// Includes inactive children and sets every widget to opaque white, so the mark is fully
		// visible whatever alpha it had before.
		UIWidget[] newMarkWidgetList = newMarkObj.transform.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in newMarkWidgetList) {
			widget.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Unlike SetInteractionEnable, true here activates the modal and blocks touch.
	/// </summary>
	public void SetTouchSkip(bool isEnable){
		modalObject.SetActive(isEnable);
	}
}

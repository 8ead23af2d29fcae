/*
 * Shows the jackpot win popup. OpenManual fills the labels, wires the share and close buttons back
 * to this object by method name, starts the particle effect and jackpot music, and picks the star
 * sprite. For a triple-seven win it first shows the amount without the bonus and hides the
 * buttons. A coroutine then plays the reveal and brings the buttons back. Both buttons end in
 * OnCloseJackpotDirection, which stops the effect, closes the popup through LazyPopupManager and
 * then runs the stored finish callback.
 */
using UnityEngine;
using System.Collections;
using System;


public class JackpotWinnerPopup : MonoBehaviour {

	/// <summary>
	/// Found in OpenManual and null until then, which OnCloseJackpotDirection checks before
	/// stopping it.
	/// </summary>
	GameObject effectObject;
	/// <summary>
	/// Holds the full amount, including any bonus; the share text and the reveal both read it.
	/// </summary>
	long jackpotAmount = 0;
	Action onFinish;
	
	public void OpenManual(bool bTripleSeven, long amount,Action  finish)
	{
		onFinish = finish;
		jackpotAmount = amount;
		SoundDefine.PlayVoice(SoundDefine.VoiceType.Jackpot);
		SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Jackpot);
		UISprite sprStar = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (Star)");
		UILabel labelScore = GameUtility.FindRecursively<UILabel>(gameObject, "Label (Score)");
		labelScore.font.dynamicFontSize = 88;
		labelScore.shrinkToFit = true;
		UIButtonMessage btnShare = GameUtility.FindRecursively<UIButtonMessage>(gameObject, "Button (Share)");
		btnShare.target = gameObject;
		// UIButtonMessage calls the handler by this name, so the string must match the method
		// names below.
		btnShare.functionName = "OnShareJackpotDirection";
		UIButtonMessage btnClose = GameUtility.FindRecursively<UIButtonMessage>(gameObject, "Button (Close)");
		btnClose.target = gameObject;
		btnClose.functionName = "OnCloseJackpotDirection";
		UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Desc)");
		descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LineJackpotDesc);
		UISysFontLabel3 explainLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Explain)");
		explainLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LineJackpotExplain);
		effectObject = GameUtility.FindRecursively(gameObject, "E_Jackpot");
		effectObject.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(effectObject.transform);
		
		sprStar.spriteName = (bTripleSeven ? "star_777" : "star_Sally");
		sprStar.MakePixelPerfect();
		
		if(bTripleSeven)
		{
			int additionValue = DataMap.GetInstance().GetIntData("GameInfo", "Value", 42);	// 777일 경우 보너스 점수가 추가됩니다. 42로 설정되어 있는 값.
			// Example: an amount of 1000 with an addition of 100 shows 900 here, and the coroutine
			// later sets 1000.
			labelScore.text = (amount - additionValue).ToString();
			
			// These stay hidden until the reveal ends, so they can't close the popup
			// mid-animation.
			btnShare.gameObject.SetActive(false);
			btnClose.gameObject.SetActive(false);
			descLabel.gameObject.SetActive(false);
			
			PlayJackpot777Plus();
		}
		else
		{
			labelScore.text = amount.ToString();
		}
	}
	
	void OnShareJackpotDirection()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		
		string timelineDesc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.Jackpot);

				
        // The localized text takes the amount as {0}, and the share's completion callback closes
        // the popup.
        OCSendTimeLineShare.ShareTimeLine(string.Format(timelineDesc, this.jackpotAmount), OCSendTimeLineShare.TimeLineType.Jackpot, () => {
            this.OnCloseJackpotDirection();
        }, string.Empty);
		
	}
	
	void OnCloseJackpotDirection()
	{
		if(null != effectObject)
		{
			GameUtility.StopParticleSystemRecursively(effectObject.transform);
			effectObject.SetActive(false);
		}
		
		// Close is issued before onFinish runs, so the callback sees the popup already closing.
		LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotWinner);
		GameUtility.CallSafeDelegate(onFinish);

        StageUnlockData.Instance.OpenNotAlreadyGamePopup(null);
	}

	void PlayJackpot777Plus()
	{
		StartCoroutine(Jackpot777PlusCoroutine());
	}

	IEnumerator Jackpot777PlusCoroutine()
	{
		// Timeline: wait 2 s, play the triple-seven animation, wait 1.3 s, show the full score,
		// wait 0.2 s, show the breakdown label, wait 0.5 s, then bring back the hidden controls,
		// about 4 s in all.
		yield return new WaitForSeconds(2f);
		
		// Play  777DIRECTION
		GameObject tripleSevenDirection = GameUtility.FindRecursively(transform, "TripleSeven");
		tripleSevenDirection.SetActive(true);
		tripleSevenDirection.animation.Play();
		
		yield return new WaitForSeconds(1.3f);
		
		UILabel jackpotScoreLabel = GameUtility.FindRecursively<UILabel>(gameObject, "Label (Score)");
		jackpotScoreLabel.text = this.jackpotAmount.ToString();
		
		yield return new WaitForSeconds(0.2f);
		
		// UI MOVE
		int additionValue = DataMap.GetInstance().GetIntData("GameInfo", "Value", 42);
		UISysFontLabel3 additionScoreLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (AdditionScore)");
		additionScoreLabel.gameObject.SetActive(true);
		// Reads the same addition value as OpenManual, so both show a matching split, e.g. (900 +
		// 100).
		additionScoreLabel.Text = string.Format("({0} + {1})", this.jackpotAmount - additionValue, additionValue);
		
		
		yield return new WaitForSeconds(0.5f);
		
		// Play UI Move
		UIButtonMessage shareBtnMsg = GameUtility.FindRecursively<UIButtonMessage>(gameObject, "Button (Share)");
		shareBtnMsg.gameObject.SetActive(true);
		UIButtonMessage closeBtnMsg = GameUtility.FindRecursively<UIButtonMessage>(gameObject, "Button (Close)");
		closeBtnMsg.gameObject.SetActive(true);
		UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Desc)");
		descLabel.gameObject.SetActive(true);		
	}
}

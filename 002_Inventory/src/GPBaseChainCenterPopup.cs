/*
 * Shows a centre popup announcing a chain combo number, then hides it automatically after a
 * pause-aware wait and a close animation. It reports the popup's visibility to AppEnvironment.
 * Start locates the panel and hides it. PopupOn closes any other popup, plays the open transition,
 * starts the AutoActiveOff timer and draws the coin. ArrangePopup cancels that timer and hides the
 * popup at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SolreVel;

public class GPBaseChainCenterPopup : MonoBehaviour
{
	private const float waitPopupOffTime = 0.3f;
	private Transform tsRewardCenterPopup;
	private GameObject mGoChainComboClear;
	/// <summary>
	/// Seconds the popup stays up before its close animation starts; the wait goes through
	/// AppEnvironment so that popup pauses extend it.
	/// </summary>
	private float waitPopupTime = 2.0f;
	
	void Start()
	{
		GameObject panel = GameObject.Find("U_mainChainCombo");
		if (panel == null)
			return;

		// If the panel is missing, the method returns before this point, the popup transform stays
		// null, and PopupOn and PopupOff do nothing.
		tsRewardCenterPopup = panel.transform.FindChild("ChainRewardCenter");
		mGoChainComboClear = GameUtility.FindRecursively(tsRewardCenterPopup, "E_Chaincombo");
		mGoChainComboClear.SetActive(false);
		
		if (tsRewardCenterPopup == null)
			return;
		tsRewardCenterPopup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 現在表示しているポップアップがあれば、退避処理する
	/// </summary>
	public void ArrangePopup()
	{
		// Stopping by name only works because PopupOn starts AutoActiveOff with its string name.
		StopCoroutine("AutoActiveOff");
		PopupOff();
	}
	
	private void PopupOff(){
		
		if (tsRewardCenterPopup == null)
			return;
		tsRewardCenterPopup.gameObject.SetActive(false);

		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.ChainCenterPopup, false);
	}
	
	public void PopupOn(int chainComboId)
	{
		if (tsRewardCenterPopup == null)
			return;

		AppEnvironment.Instance.ArrangePopup(PopupName.Null);	//表示中のポップアップを消す
		
		// Root
		PopupTransition popupTransition = tsRewardCenterPopup.GetComponent<PopupTransition>();
		if (popupTransition != null)
		{
			// The inner MoveSet scale is reset to 1 before opening, so the transition starts from
			// full size.
			popupTransition.transform.FindChild("MoveSet").localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			popupTransition.Open();
		}

		StartCoroutine("AutoActiveOff", tsRewardCenterPopup.gameObject);
		
		//setactiveの前に描かないとバグる
		SetSprite(chainComboId);
		
		mGoChainComboClear.SetActive(false);
		
		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.ChainCenterPopup, true);
	}
	
	private void SetSprite(int chainComboId){
		//Textureのセット-------------
		if (tsRewardCenterPopup != null)
		{
			tsRewardCenterPopup.gameObject.SetActive(true);
			
			UISprite sprChainRewardCenterCoin = GameUtility.FindRecursively<UISprite>(tsRewardCenterPopup, "Sprite (ChainComboCoin)");
			UILabel chainComboCount = GameUtility.FindRecursively<UILabel>(tsRewardCenterPopup, "Label (ChainComboCount)");
			UISprite mChainComboBorder = GameUtility.FindRecursively<UISprite>(tsRewardCenterPopup, "Sprite(bg)");
			UISprite mChainComboClearBorder = GameUtility.FindRecursively<UISprite>(tsRewardCenterPopup, "Sprite(bgClear)");
			
			chainComboCount.text = chainComboId.ToString();
			// The coin sprite changes every ten combos: ids 1 to 10 give chaincombo_01, 11 to 20
			// give chaincombo_02, and 50 gives chaincombo_05.
			sprChainRewardCenterCoin.spriteName = string.Format("chaincombo_{0:00}", ((chainComboId-1)/10)+1);
			
			//clearでなのcoinの場合
			if(chainComboId == GPBaseChainCombo.GetMaxChainCoinCount())
			{
				mChainComboBorder.gameObject.SetActive(false);
				mChainComboClearBorder.gameObject.SetActive(true);
			}
			else
			{
				mChainComboBorder.gameObject.SetActive(true);
				mChainComboClearBorder.gameObject.SetActive(false);
			}
			
			sprChainRewardCenterCoin.MakePixelPerfect();
		}
	}
	
	IEnumerator AutoActiveOff(GameObject go)
	{
		//ポップアップの一時停止を考慮して待つ
		yield return StartCoroutine(AppEnvironment.Instance.WaitPopUpPause(waitPopupTime));
		
		//演出を止める前にCloseアニメーションをかける
		PopupTransition popupTransition = go.transform.GetComponent<PopupTransition>();
		if (popupTransition != null)
		{
			popupTransition.Close();
		}
		
		yield return new WaitForSeconds(waitPopupOffTime);	//Closeアニメーションの時間分待って非表示にする
		
		PopupOff();
	}
}

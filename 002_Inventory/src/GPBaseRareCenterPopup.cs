/*
 * Shows a centered rare-item popup for about two seconds and then closes it. SetPopupType must be
 * called before PopupOn. PopupOn loads the prefab, sets its sprites from the type, marks the popup
 * state as shown, opens the transition, plays particles and starts PopupProcess, which waits,
 * closes the transition and calls PopupOff. ArrangePopup is registered with AppEnvironment for
 * this object's lifetime and stops the process and removes the popup early.
 */
using UnityEngine;
using System.Collections;

public class GPBaseRareCenterPopup : MonoBehaviour, IGPCenterPopup
{
	private const string mLocalPath = "Prefabs/GamePlay/";
	private const string mPrefabPath = "Panel (RareCenterPopup)";
	private const float mWaitPopupOffTime = 0.3f;
	
	private GameObject mPopupSet = null;
	
	private UISprite mIllustSprite = null;
	private UISprite mTextSprite = null;
	
	/// <summary>
	/// Seconds the popup holds before closing, exposed through EffectTerm.
	/// </summary>
	private readonly float mEffectTerm = 2.0f;
	
	private GPBaseRareItemManager.RareItemType mRareItemType;
	
	private GameObject mParticleEffect = null;
	
	public float EffectTerm
	{
		get { return mEffectTerm; }
	}
	
	void Start()
	{
		AddEvent();
	}

	void OnDestroy()
	{
		RemoveEvent();
	}
	
	void AddEvent()
	{
		AppEnvironment.Instance.AddArrangePopupEvent(new AppEnvironment.ArrangePopupDelegate(ArrangePopup));
	}
	
	void RemoveEvent()
	{
		// A new delegate for the same method on the same object compares equal, so this removes
		// the one added in AddEvent.
		AppEnvironment.Instance.RemoveArrangePopupEvent(new AppEnvironment.ArrangePopupDelegate(ArrangePopup));
	}

	public void PopupOn()
	{
		// Runs before mPopupSet is reassigned. If the arrange event reaches this object's handler,
		// an earlier popup it still holds is closed first.
		AppEnvironment.Instance.ArrangePopup(SolreVel.PopupName.Null);

		mPopupSet = GPBasePopupRoot.LoadAssetBundleLazy(mPrefabPath, Vector3.zero, Vector3.one);
		
		SetUILink();
		SetUIInfo();
		
		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.RareCenterPopup, true);
		
		PopupTransitionOpen();
		
		StartCoroutine("PopupProcess");

		GameUtility.PlayParticleSystemRecursively(mPopupSet.transform);
	}
	
	/// <summary>
	/// Stops the particles, clears the shown state and destroys the prefab. mPopupSet is not
	/// cleared, but after the destroy, Unity's null check in ArrangePopup treats it as null.
	/// </summary>
	public void PopupOff()
	{
		GameUtility.StopParticleSystemRecursively(mPopupSet.transform);
		
		mPopupSet.SetActive(false);
		
		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.RareCenterPopup, false);

		if (null != mPopupSet)
		{
			mPopupSet.SetActive(false);
			
			mIllustSprite = null;
			mTextSprite = null;

			GPBasePopupRoot.UnloadLazy(mPopupSet);
		}
	}
	
	public void SetUILink()
	{
		mIllustSprite = GameUtility.FindRecursively(mPopupSet.transform, "Sprite (EffectImg_Slot)", false).GetComponent<UISprite>();
		mTextSprite = GameUtility.FindRecursively(mPopupSet.transform, "Sprite (EffectText_Slot)", false).GetComponent<UISprite>();
	}
	
	public void SetUIInfo()
	{
		// Sprite names come from the enum member's name, so a type named T uses "rare_illust_T"
		// and "rare_text_T".
		mIllustSprite.spriteName = "rare_illust_" + mRareItemType.ToString();
		mTextSprite.spriteName = "rare_text_" + mRareItemType.ToString();
		
		mIllustSprite.MakePixelPerfect();
		mTextSprite.MakePixelPerfect();
	}
	
	public void ArrangePopup()
	{
		if (null != mPopupSet)
		{
			StopCoroutine("PopupProcess");
			
			PopupOff();
		}
	}
	
	public void SetPopupType(GPBaseRareItemManager.RareItemType rareItemType)
	{
		mRareItemType = rareItemType;
	}

	void PopupTransitionOpen()
	{
		PopupTransition popupTransition = mPopupSet.GetComponent<PopupTransition>();
		
		if (popupTransition != null)
		{
			// Resets the MoveSet scale to 1 before opening and gives the transition a time of
			// mWaitPopupOffTime (0.3 s).
			GameUtility.FindRecursively(popupTransition.transform.transform, "MoveSet", false).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			popupTransition.TransitionTime = mWaitPopupOffTime;
			popupTransition.Open();
		}
	}
	
	void PopupTransitionClose()
	{
		PopupTransition popupTransition = mPopupSet.GetComponent<PopupTransition>();
		
		if (popupTransition != null)
		{
			popupTransition.Close();
		}
	}
	
	/// <summary>
	/// Waits EffectTerm (2 s) through WaitPopUpPause, then closes. PopupOff follows 0.2 s later
	/// (0.3 - 0.1), which is 0.1 s shorter than the transition time set in PopupTransitionOpen.
	/// </summary>
	private IEnumerator PopupProcess()
	{
		yield return StartCoroutine(AppEnvironment.Instance.WaitPopUpPause(EffectTerm));

		PopupTransitionClose();
		
		yield return new WaitForSeconds(mWaitPopupOffTime - 0.1f);

		PopupOff();
	}
}

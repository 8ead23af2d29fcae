/*
 * Shows progress toward a free gacha run: the user's ticket count against the selected machine's
 * freeTicketRunCount, as a slider and as labels. There are two display sets: the normal slider,
 * and a max set whose two label groups alternate every half second while the count is full. Awake
 * links the widgets and initializes them, OnEnable refreshes, and IncreaseSliderValue punches the
 * slider before switching sets.
 */
using System.Collections;
using UnityEngine;

public class GotchaSliderInfo : MonoBehaviour
{
	GameObject mGoSliderPoint = null;
	GameObject mGoSliderPointMax = null;
	GameObject mGoLaelSet0 = null;
	GameObject mGoLaelSet1 = null;
	
	UISlider mSlider = null;
	UILabel mUILabelGoalPointNormal = null;
	
	UILabel mUILabelUserPointNormal = null;
	UILabel mUILabelGoalPointFull0 = null;
	
	UILabel mUILabelUserPointFull0 = null;
	UILabel mUILabelGoalPointFull1 = null;
	
	UILabel mUILabelUserPointFull1 = null;
	
	int mFreeMaxCount = 0;
	int mUserCount = 0;
	
	/// <summary>
	/// This flag keeps SliderEffectCoroutine looping while it is true.
	/// </summary>
	bool mIsSliderFull = false;
	
	//=========================================================
	public bool IsSliderFull { get {return mIsSliderFull;} }
	
	//=========================================================
	void Awake() {
		SetUILink();
		SetUIInfo();
	}
	
	void OnEnable() {
		RefreshInfo();
	}
	
	//=========================================================
	private void RefreshInfo() {
		SetSliderValue();
		ChangeSliderSet();
	}
	
	public void IncreaseSliderValue() {
		
		SetSliderValue();
		
		// iTween calls ChangeSliderSet by name on this object after the 0.5 s punch, so the switch
		// to the full set waits for the animation. Renaming that method would silently break the
		// switch.
		iTween.PunchScale(mGoSliderPoint, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.5f, "oncomplete", "ChangeSliderSet", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Shows the normal set whatever the count is, and leaves mIsSliderFull unchanged.
	/// </summary>
	public void EmptySlider() {
		SetSliderValue();
		mGoSliderPoint.SetActive(true);
		mGoSliderPointMax.SetActive(false);
	}
	
	private void SetSliderValue() {
		
		GachaMachineInfo gachaMachineInfo = GotchaManager.Instance.GetSelectedGotchaMachine();
		// With no machine selected, the counts and labels keep their previous values, but the full
		// check below still runs on them.
		if(null != gachaMachineInfo) {
			mFreeMaxCount = gachaMachineInfo.freeTicketRunCount;
			// The ticket item is taken from the second pay entry, so payInfoList needs at least
			// two entries.
			mUserCount = GlobalService.Instance.Goods.GetGotchaTicketAmount(gachaMachineInfo.payInfoList[1].payItemId);
			
			// 노멀모드
			mUILabelGoalPointNormal.text =  mFreeMaxCount.ToString();
			mUILabelUserPointNormal.text = mUserCount.ToString();
		
			// Full 모드 0
			mUILabelGoalPointFull0.text =  mFreeMaxCount.ToString();
			mUILabelUserPointFull0.text = mUserCount.ToString();
			
			// Full 모드 1
			mUILabelGoalPointFull1.text =  mFreeMaxCount.ToString();
			mUILabelUserPointFull1.text = mUserCount.ToString();
			
			// The slider value is the fraction of the goal reached. For example, 3 tickets of 10
			// gives 0.3, and more tickets than the goal gives a value above 1.
			mSlider.sliderValue = (float)mUserCount/(float)mFreeMaxCount;
		}
		
		// The free button is punched every time the values are set while the count is full,
		// including on each refresh.
		if(mUserCount >= mFreeMaxCount) {
			GotchaPopup.Instance.StartFreeButtonPunch();
		}
	}
	
	private void ChangeSliderSet() {
		
		if(mUserCount >= mFreeMaxCount) {
			mIsSliderFull = true;
			mGoSliderPoint.SetActive(false);
			mGoSliderPointMax.SetActive(true);
			// Stopping first keeps repeated full refreshes from running two blink loops. The
			// string form is needed so that StopCoroutine can find the routine started by name.
			StopCoroutine("SliderEffectCoroutine");
			StartCoroutine("SliderEffectCoroutine");
		} else {
			mIsSliderFull = false;
			mGoSliderPoint.SetActive(true);
			mGoSliderPointMax.SetActive(false);	
		}
	}
	
	private IEnumerator SliderEffectCoroutine() {
		// 100% 텍스트 깜빡이는 처리 
		while(mIsSliderFull) {
			yield return new WaitForSeconds(0.5f);
			mGoLaelSet1.SetActive(true);
			mGoLaelSet0.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			mGoLaelSet1.SetActive(false);
			mGoLaelSet0.SetActive(true);
		}
		yield return null;
	}
	
	private void SetUILink() {
		mGoSliderPoint = GameUtility.FindRecursively(this.transform, "Slider (FreePoint)", false);
		mGoSliderPointMax = GameUtility.FindRecursively(this.transform, "Slider (FreePointMax)", false);
		UISlider uiSlider = GameUtility.FindRecursively<UISlider>(mGoSliderPoint, "Slider (FreePoint)", false);
		// Normal 모드
		mSlider = uiSlider;
		GameObject goLabelSet = mGoSliderPoint;
		mUILabelGoalPointNormal = GameUtility.FindRecursively<UILabel>(goLabelSet, "Label (GoalPoint)", false);
		mUILabelUserPointNormal = GameUtility.FindRecursively<UILabel>(goLabelSet, "Label (UserPoint)", false);
		
		// Full 모드
		mGoLaelSet0 = GameUtility.FindRecursively(mGoSliderPointMax, "labelSet0", false);
		mGoLaelSet1 = GameUtility.FindRecursively(mGoSliderPointMax, "labelSet1", false);
		mUILabelGoalPointFull0 = GameUtility.FindRecursively<UILabel>(mGoLaelSet0, "Label (GoalPoint)", false);
		mUILabelUserPointFull0 = GameUtility.FindRecursively<UILabel>(mGoLaelSet0, "Label (UserPoint)", false);
		
		mUILabelGoalPointFull1 = GameUtility.FindRecursively<UILabel>(mGoLaelSet1, "Label (GoalPoint)", false);
		mUILabelUserPointFull1 = GameUtility.FindRecursively<UILabel>(mGoLaelSet1, "Label (UserPoint)", false);	
	}
	
	private void SetUIInfo() {
		// The normal set is shown before the first refresh; RefreshInfo then switches to the max
		// set if the count is already full.
		mGoSliderPoint.SetActive(true);
		mGoSliderPointMax.SetActive(false);
		
		RefreshInfo();
	}
}

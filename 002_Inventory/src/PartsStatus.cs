/*
 * Holds a part's id and its heart-on, heart-off and new-mark objects, and switches them on or off.
 * Only the new mark and the heart-on object are null-checked; the heart-off object must be set
 * when heart-on is.
 */
using UnityEngine;

public class PartsStatus
{
	private string mPartID;
	
	private GameObject mGoHeartOn;
	private GameObject mGoHeartOff;
	private GameObject mGoNewMark;
	
	//========================================
	public PartsStatus(string partsID, GameObject goHeartOn, GameObject goHeartOff, GameObject goNewMark) {
		mPartID = partsID;
		mGoHeartOn = goHeartOn;
		mGoHeartOff = goHeartOff;
		mGoNewMark = goNewMark;
	}
	
	public string PartID {
		get {return mPartID;}
	}
	
	//========================================
	public void SetObjectOff() {
		// SetObjectOff hides both hearts and, if present, the new mark.
		mGoHeartOn.SetActive(false);
		mGoHeartOff.SetActive(false);
		
		if(null != mGoNewMark) {mGoNewMark.SetActive(false);}
	}
	
	public void SetHeartOn(bool isEnable) {
		if(null == mGoHeartOn) {return;}
		mGoHeartOn.SetActive(isEnable);
		// The two hearts are always set to opposite states.
		mGoHeartOff.SetActive(!isEnable);
	}
	
	public void SetNewMark(bool isEnable) {
		if(null == mGoNewMark) {return;}
		mGoNewMark.SetActive(isEnable);
	}
}

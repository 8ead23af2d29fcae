/*
 * Positions a transform by number size: the offset is addVector times the truncated base-10 log of
 * logNum, so 999 gives 2 steps and 1234 gives 3. Values of zero or below are treated as 1, giving
 * no offset.
 */
using UnityEngine;

public class RepositionManager : MonoBehaviour {
	
	public static void SetPositionXForLogNumLabel(UISprite targetSprite, float originalx, float addx, float logNum)
	{
		SetPositionForLogNumLabel(targetSprite.transform, new Vector3(originalx, targetSprite.transform.localPosition.y, targetSprite.transform.localPosition.z), new Vector3(addx, 0, 0), logNum);
	}

	public static void SetPositionXForLogNumLabel(Transform tm, float originalx, float addx, double logNum) {
		SetPositionForLogNumLabel(tm, new Vector3(originalx, tm.localPosition.y, tm.localPosition.z), new Vector3(addx, 0, 0), logNum);
	}

	public static void SetPositionForLogNumLabel(Transform tm, Vector3 originalVector , Vector3 addVector , double logNum) {
		if(logNum <= 0) { logNum = 1; }
		int mulCnt = (int)Mathf.Log10((float)logNum);
		tm.localPosition = originalVector + addVector * mulCnt;			
	}
}

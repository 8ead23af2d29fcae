/*
 * Moves an object sideways by one step per extra decimal digit of a number: the step count is the
 * truncated base-10 log, so 12345 gives 4 steps of addx from originalx.
 */
using UnityEngine;

public class ObjectRepositionManager : MonoBehaviour {
	
	public static void SetPositionXForLogNumLabel(GameObject targetObj, float originalx, float addx, float logNum)
	{
		SetPositionForLogNumLabel(targetObj, new Vector3(originalx, targetObj.transform.localPosition.y, targetObj.transform.localPosition.z), new Vector3(addx, 0, 0), logNum);
	}
	public static void SetPositionForLogNumLabel(GameObject targetObj, Vector3 originalVector , Vector3 addVector , float logNum)
	{
		int mulCnt = (int)Mathf.Log10(logNum);
		targetObj.transform.localPosition = originalVector + addVector * mulCnt;			
	}
}

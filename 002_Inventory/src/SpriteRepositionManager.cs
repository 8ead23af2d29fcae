/*
 * Shifts a UISprite by a fixed step for each decimal digit of a count past the first, so a sprite
 * placed beside a number label moves as the number grows.
 */
using UnityEngine;

/// <summary>
/// 数量ごとにスプライトの位置を調整するスクリプト
/// </summary>
public class SpriteRepositionManager : MonoBehaviour
{
	public static void SetPositionXForLogNumLabel(UISprite targetSprite, float originalx, float addx, float logNum)
	{
		SetPositionForLogNumLabel(targetSprite, new Vector3(originalx, targetSprite.transform.localPosition.y, targetSprite.transform.localPosition.z), new Vector3(addx, 0.0f, 0.0f), logNum);
	}

	public static void SetPositionForLogNumLabel(UISprite targetSprite, Vector3 originalVector, Vector3 addVector, float logNum)
	{
		// Truncating Log10 gives the digit count minus one. For example, 7 gives 0 and 1500 gives
		// 3, so with addx 10 the sprite sits 30 units from originalx.
		int logX10 = (int)Mathf.Log10(logNum);
		targetSprite.transform.localPosition = originalVector + addVector * (float)logX10;
	}
}

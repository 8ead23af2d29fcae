// Stand-in for NGUI's UIRoot: the top of the UI, laid out for a base width.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int baseWidth = 640;

	/// <summary>
	/// The UI height that keeps the base width across the screen.
	/// </summary>
	public int activeHeight { get { return Mathf.CeilToInt((float)baseWidth * Screen.height / Screen.width); } }
}

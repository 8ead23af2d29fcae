// Stand-in for NGUI's UISlider: a bar showing a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	/// <summary>
	/// The size of the whole bar.
	/// </summary>
	public Vector2 fullSize = Vector2.zero;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp(value, 0f, 1f); } }
}

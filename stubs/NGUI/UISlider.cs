// Stand-in for NGUI's UISlider: a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp(value, 0f, 1f); } }
}

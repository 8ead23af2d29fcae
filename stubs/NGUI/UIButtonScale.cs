// Stand-in for NGUI's UIButtonScale: grows the button while it is pressed and gives it back its
// scale, Scale, when released.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Vector3 Scale;

	void Awake()
	{
		Scale = transform.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (enabled)
		{
			transform.localScale = isPressed ? Scale * 1.05f : Scale;
		}
	}
}

// Stand-in for NGUI's UICamera: the camera that takes the UI events. No input is read here; an
// enabled UICamera is the current one.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera current;
	public static Camera currentCamera;

	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.Return;

	void OnEnable()
	{
		current = this;
		currentCamera = GetComponent<Camera>();
	}

	void OnDisable()
	{
		if (current == this)
		{
			current = null;
			currentCamera = null;
		}
	}
}

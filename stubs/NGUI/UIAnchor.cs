// Stand-in for NGUI's UIAnchor: keeps the camera its object is placed against.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

// Stand-in for NGUI's UIImageButton: a button that takes presses while its collider is on.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider col = collider; return col != null && col.enabled; }
		set { Collider col = collider; if (col != null) col.enabled = value; }
	}
}

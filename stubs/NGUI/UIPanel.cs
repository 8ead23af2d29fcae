// Stand-in for NGUI's UIPanel: the owner of the widgets under it, with its alpha and clip area
// (centre x, y and size z, w in the panel's space). Nothing is drawn or culled.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>
	/// Asks for the widgets to be culled again; as nothing is drawn, there is nothing to do.
	/// </summary>
	public void SetCulled()
	{
	}
}

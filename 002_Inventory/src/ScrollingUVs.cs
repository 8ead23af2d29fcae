/*
 * Scrolls the texture offset of one material on this renderer once delayTimeSec has passed. For
 * example, a rate of (1,0) pushes x past 1 about a second later. Offset and timer then reset, so
 * the delay repeats before each pass.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	public string textureName = "_MainTex";
	public int materialIndex = 0;
	private Vector2 uvOffset = Vector2.zero;
	private float mTime = 0;
	private bool bActive = false;
	
	public float delayTimeSec = 1f;

	void LateUpdate()
	{
		mTime += Time.deltaTime;
		if (mTime >= delayTimeSec)
		{
			uvOffset += (uvAnimationRate * Time.deltaTime);
			// The offset keeps advancing while the renderer is disabled; it is only not written to
			// the material.
			if (GetComponent<Renderer>().enabled)
			{
				GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
			}
			if (uvOffset.x > 1 || uvOffset.y > 1)
			{
				mTime = 0;
				uvOffset = Vector2.zero;
			}
		}
	}
}

/*
 * Records the screen's long-to-short side ratio and its orientation at Start, and uses them to
 * size full-screen panels in 640-wide units with a 4-unit margin.
 */
using UnityEngine;

public class GPBaseResolutionController : MonoBehaviour
{
	public GameObject timeOverPanel;

	public GameObject innerGlowPanel;

	public GameObject movingGlowPanel;

	public GameObject commonPanel;

	public GameObject warningPanel;

	private const float fixedWidth = 640f;

	private const float fixedHeight = 1136f;

	private const float safePixel = 4f;

	private float sizedHeight;

	private float screenRatio;

	private bool isTall;

	private void Start()
	{
		if ((float)Screen.height > (float)Screen.width)
		{
			screenRatio = (float)Screen.height / (float)Screen.width;
			isTall = true;
		}
		else
		{
			screenRatio = (float)Screen.width / (float)Screen.height;
			isTall = false;
		}
	}

	public void SetActiveCommonPanal(bool isEnable)
	{
		commonPanel.SetActive(isEnable);
	}

	/// <summary>
	/// Tall screens get width 644 and height 640 × ratio + 4, so 1080×2340 gives a ratio of 2.1667
	/// and a height of about 1390.7; other screens get a fixed 644×1140.
	/// </summary>
	private void SetPanelScale(GameObject panelObject)
	{
		if (isTall)
		{
			panelObject.transform.localScale = new Vector3(fixedWidth + safePixel, fixedWidth * screenRatio + safePixel, 1f);
		}
		else
		{
			panelObject.transform.localScale = new Vector3(fixedWidth + safePixel, fixedHeight + safePixel, 1f);
		}
	}

	private void SetPanelScale2(GameObject panelObject)
	{
		if (!(panelObject == null))
		{
			panelObject.transform.localScale = new Vector3(Screen.width + safePixel, Screen.height + safePixel, 1f);
		}
	}
}

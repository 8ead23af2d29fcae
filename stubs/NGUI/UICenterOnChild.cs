// Stand-in for NGUI's UICenterOnChild: on Recenter, finds the child nearest the centre of the
// draggable panel's clip area and springs the panel to centre it; onDragFinished is called once
// it is there.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onDragFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null) return;
		Transform panelTrans = drag.transform;
		UIPanel panel = drag.GetComponent<UIPanel>();
		Vector4 clip = panel != null ? panel.clipRange : new Vector4(0f, 0f, 0f, 0f);
		Vector3 center = new Vector3(clip.x, clip.y, 0f);

		Transform closest = null;
		Vector3 closestOffset = Vector3.zero;
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 offset = NGUITools.PositionIn(panelTrans, t, Vector3.zero) - center;
			offset.z = 0f;
			if (closest == null || offset.magnitude < closestOffset.magnitude)
			{
				closest = t;
				closestOffset = offset;
			}
		}
		if (closest == null) return;

		mCenteredObject = closest.gameObject;
		SpringPanel.Begin(drag.gameObject, panelTrans.localPosition - closestOffset, 8f).onFinished = onDragFinished;
	}
}

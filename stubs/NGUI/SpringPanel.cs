// Stand-in for NGUI's SpringPanel: moves a panel to a target position over a few frames, keeping
// its clip area in place, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	Vector3 target = Vector3.zero;
	float strength = 10f;
	internal OnFinished onFinished;

	UIDraggablePanel mDrag;

	void Update()
	{
		Vector3 offset = target - transform.localPosition;
		bool arrived = offset.magnitude <= 0.01f;
		if (!arrived) offset = offset * Mathf.Min(1f, strength * Time.deltaTime);

		if (mDrag == null) mDrag = GetComponent<UIDraggablePanel>();
		mDrag.MoveRelative(offset);

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

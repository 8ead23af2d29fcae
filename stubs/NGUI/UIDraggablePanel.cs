// Stand-in for NGUI's UIDraggablePanel: a panel whose contents scroll inside its clip area.
// Moving it shifts the panel and moves its clip area back, so the view stays put and the contents
// slide. There is no dragging here, so it has no momentum.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	/// <summary>
	/// The contents are larger than the clip area, so they can scroll.
	/// </summary>
	protected bool mShouldMove = false;

	/// <summary>
	/// The box around the widgets under the panel, in the panel's space.
	/// </summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				Vector3 min = Vector3.zero;
				Vector3 max = Vector3.zero;
				bool found = false;
				foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
				{
					Vector3 scale = w.cachedTransform.localScale;
					Vector2 size = w.relativeSize;
					Vector2 offset = w.pivotOffset;
					Vector3 corner0 = NGUITools.PositionIn(mTrans, w.cachedTransform, new Vector3(offset.x * size.x * scale.x, offset.y * size.y * scale.y, 0f));
					Vector3 corner1 = corner0 + new Vector3(size.x * scale.x, -size.y * scale.y, 0f);
					for (int i = 0; i < 2; ++i)
					{
						Vector3 p = (i == 0) ? corner0 : corner1;
						if (!found) { min = p; max = p; found = true; }
						min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
						max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
					}
				}
				mBounds = new Bounds((min + max) * 0.5f, max - min);
			}
			return mBounds;
		}
	}

	void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public virtual void Start()
	{
		UpdateShouldMove();
	}

	void UpdateShouldMove()
	{
		if (mPanel == null) return;
		Vector3 size = bounds.size;
		Vector4 clip = mPanel.clipRange;
		mShouldMove = size.x > clip.z || size.y > clip.w;
	}

	public void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		if (mPanel != null)
		{
			Vector4 clip = mPanel.clipRange;
			clip.x -= relative.x;
			clip.y -= relative.y;
			mPanel.clipRange = clip;
		}
	}

	/// <summary>
	/// Scrolls back to the start: the contents' left and top edges to the clip area's, along each
	/// way they can scroll.
	/// </summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		if (mPanel == null) return;
		Bounds b = bounds;
		Vector4 clip = mPanel.clipRange;
		Vector3 offset = Vector3.zero;
		if (b.size.x > clip.z) offset.x = (clip.x - clip.z * 0.5f) - (b.center.x - b.size.x * 0.5f);
		if (b.size.y > clip.w) offset.y = (clip.y + clip.w * 0.5f) - (b.center.y + b.size.y * 0.5f);
		MoveRelative(offset);
		UpdateShouldMove();
	}
}

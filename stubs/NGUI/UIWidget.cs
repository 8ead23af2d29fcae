// Stand-in for NGUI's UIWidget: the base of every NGUI element. It keeps colour, depth, pivot,
// material and texture; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth = 0;
	[SerializeField] Material mMat;
	Texture mTex;
	Transform mTrans;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	// Without its material art (a widget of a placeholder, say) the material is a blank one of its own.
	public Material material { get { return mMat ?? (mMat = new Material { name = "Material" }); } set { mMat = value; mTex = null; } }

	/// <summary>
	/// The texture set here, else the material's.
	/// </summary>
	public Texture mainTexture
	{
		get
		{
			if (mTex != null) return mTex;
			return mMat != null ? mMat.mainTexture : null;
		}
		set { mTex = value; }
	}

	/// <summary>
	/// Where the widget's corner lies from its origin, in widget units: x 0 (left) to -1 (right),
	/// y 0 (top) to 1 (bottom).
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}

	/// <summary>
	/// Size in units of the transform's scale (a sprite is one unit: its scale is its size).
	/// </summary>
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

	/// <summary>
	/// Puts the widget on whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = (float)System.Math.Round(pos.x);
		pos.y = (float)System.Math.Round(pos.y);
		cachedTransform.localPosition = pos;
	}
}

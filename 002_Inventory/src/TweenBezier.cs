/*
 * An NGUI tween that moves a transform along a cubic Bezier curve from from to to, shaped by two
 * control points. UITweener supplies the eased factor to OnUpdate, which writes the curve point to
 * the world or local position depending on isLocal.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position along the bezier curves.
/// </summary>
[AddComponentMenu("NGUI/Tween/Bezier")]
public class TweenBezier : UITweener
{
	public bool isLocal = false;
	public int userValue = 0;
	
	public Vector3 from;
	public Vector3 to;
	
	public Vector3 control1;
	public Vector3 control2;

	private Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>
	
	public Vector3 position { get { return isLocal ? cachedTransform.localPosition : cachedTransform.position; }
	    set { if (isLocal) cachedTransform.localPosition = value; else cachedTransform.position = value; } }
	
	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// A factor of 0 lands on from and a factor of 1 lands on to.
		position = CalculateBezierPoint(factor, from, control1, control2, to);
	}
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenBezier Begin (GameObject go, float duration, Vector3 pos, bool isLocal = true)
	{
		TweenBezier comp = UITweener.Begin<TweenBezier>(go, duration);
		comp.isLocal = isLocal;
		// The start is taken from the object's current position, while control1 and control2 keep
		// whatever values the component already holds.
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}
	
	/// <summary>
	/// Bernstein form u³p0 + 3u²t p1 + 3ut² p2 + t³p3; at t = 0.5 each end point weighs 0.125 and
	/// each control point 0.375.
	/// </summary>
	public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1f - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;
		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;
				
		return p;
	}

	#region Debug

	void OnSelectedDrawGizmos()
	{
		Gizmos.DrawSphere( TranslateScale(from), 0.1f );
		Gizmos.DrawSphere( TranslateScale(control1), 0.1f );
		Gizmos.DrawSphere( TranslateScale(control2), 0.1f );
		Gizmos.DrawSphere( TranslateScale(to), 0.1f );

		float t = 0;
		Vector3 last = TranslateScale(from);
		while(true)
		{
			Vector3 now = CalculateBezierPoint( t, TranslateScale(from), TranslateScale(control1), TranslateScale(control2), TranslateScale(to) );
			Gizmos.DrawLine( last, now );
			last = now;
			
			// The exit test comes after drawing, so the final segment reaches a t slightly above
			// 1.
			if( t > 1)
				break;
			t += 0.1f;
		}
	}

	Vector3	TranslateScale(Vector3 pos)
	{
		return new Vector3(pos.x / cachedTransform.localScale.x, pos.y / cachedTransform.localScale.y, pos.z / cachedTransform.localScale.z);
	}

	#endregion
}

// Stand-in for NGUI's NGUITools: helpers for making, finding and removing UI objects.
using UnityEngine;

public static class NGUITools
{
	static float mGlobalVolume = 1f;

	public static float soundVolume { get { return mGlobalVolume; } set { mGlobalVolume = value; } }

	/// <summary>
	/// A new empty child, at the parent's origin and on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent);
		return go;
	}

	/// <summary>
	/// A copy of the prefab, made a child at the parent's origin and on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(go, parent);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).ToString();
		return go.AddComponent<T>();
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		// Taken out of its parent at once, so the parent's children no longer count it.
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		// A blank placeholder has whatever is asked of it, so one that an object up the chain
		// holds is looked for first.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] held = t.gameObject.GetComponents<T>();
			if (held.Length > 0) return held[0];
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// A point given in t's space, from t's position, in the space of root (an ancestor of t).
	/// </summary>
	internal static Vector3 PositionIn(Transform root, Transform t, Vector3 local)
	{
		Vector3 p = t.localPosition + local;
		for (Transform parent = t.parent; parent != null && parent != root; parent = parent.parent)
		{
			Vector3 s = parent.localScale;
			p = parent.localPosition + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		return p;
	}
}

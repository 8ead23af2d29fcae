// Stand-in for NGUI's UIGrid: lays its active children out in a row or a column of cells,
// in child order or sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	/// <summary>
	/// Off: the grid leaves its children where they are (someone else places them).
	/// </summary>
	public bool repositionEnable = true;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!repositionEnable) return;

		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * i, 0f, depth) :
				new Vector3(0f, -cellHeight * i, depth);
		}
	}
}

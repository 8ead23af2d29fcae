using UnityEngine;

[ExecuteInEditMode]
public class RendererSortingLayer : MonoBehaviour {
	public bool isIncludeInActive = false;

	public string sortingLayerName;
	public int sortingOrder;

	// Use this for initialization
	void Start () {
		// The own renderer comes first. The child search also includes this object, which then
		// gets set twice.
		SetSortingLayer(GetComponent<Renderer>());

		if(isIncludeInActive)
		{
			// GetComponentsInChildren with true also returns inactive children, as the
			// flag's name suggests.
			Renderer[] arrayRenderer = GetComponentsInChildren<Renderer>(true);
			for(int i = 0; i < arrayRenderer.Length; ++i)
			{
				SetSortingLayer(arrayRenderer[i]);
			}
		}
	}

	void SetSortingLayer(Renderer renderer)
	{
		if(renderer != null)
		{
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingOrder;
		}
	}
}

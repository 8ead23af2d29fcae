/*
 * Opens a popup prefab as a child of this button's great-grandparent, so the button must sit three
 * levels deep; the popup is placed at z -100.
 */
using UnityEngine;

public class PopUpBtn : MonoBehaviour {

	public GameObject	SendPopUp;		//열릴 팝업 창

	private GameObject	rootPanel;

	public void ShowPurchasePopUp()
	{
		rootPanel = base.gameObject.transform.parent.parent.parent.gameObject;
		
		GameObject go = NGUITools.AddChild( rootPanel, SendPopUp);			// 보여줄팝업을 넣어준다.
		go.transform.localPosition = new Vector3( go.transform.localPosition.x, go.transform.localPosition.y, -100.0f);
	}
}

/*
 * Keeps a UI effect over a moving 3D target and pulses its alpha without end. Each frame, Update
 * places it at the target's converted 2D position plus Offset. Two iTween callbacks restart each
 * other, fading from 1 to 0 and back every half second. Detach hands the object back to the coin
 * queue's effect pool.
 */
using UnityEngine;


public class AttachedEffect : MonoBehaviour 
{
	private Transform cacheTrans;
	private UIWidget[] widgets;

	public Transform TargetTrans { get; set; }
	public Vector3 Offset { get; set; }

	// Use this for initialization
	void Awake () 
	{
		cacheTrans = transform;
		Offset = Vector3.zero;
	}	
	
	// Use this for initialization
	void Start () 
	{
		widgets = GetComponentsInChildren<UIWidget>();

		OnShowComplete();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// TargetTrans must be set before the first frame update because it is read every frame.
		cacheTrans.position = GPBaseMain.Instance.Convert3Dto2D(TargetTrans.position) + Offset;	
	}

	public void Detach()
	{
		GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(gameObject);		
	}

	private void OnShowComplete()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "easetype", "Linear", "onupdate", "SetAlpha", "oncomplete", "OnHideComplete"));
	}

	private void OnHideComplete()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "easetype", "Linear", "onupdate", "SetAlpha", "oncomplete", "OnShowComplete"));
	}

	private void SetAlpha(float alpha)
	{
		GameUtility.SetWidgetAlpha(widgets, alpha);
	}
}

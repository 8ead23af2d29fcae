/*
 * Once any button is selected, stops every child UIButtonMessageOptional, inactive ones included,
 * from sending messages, and turns them back on after two end-of-frame waits.
 */
using UnityEngine;
using System.Collections;


public class ButtonSelecter : MonoBehaviour
{
	private UIButtonMessageOptional[] buttonMessages;
	
	private void Awake()
	{
		buttonMessages = transform.GetComponentsInChildren<UIButtonMessageOptional>(true);
	}
	
	public void OnButtonSelect(GameObject selectedButton)
	{
		foreach(UIButtonMessageOptional item in buttonMessages)
		{
			item.isMessageOn = false;
		}
		
		StartCoroutine(OnReset());
	}
	
	public IEnumerator OnReset()
	{
		// Wait until the end of the frame to reset the button's state
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		foreach(UIButtonMessageOptional item in buttonMessages)
		{
			item.isMessageOn = true;
		}
	}
}

/*
 * Holds Click_Btn_Cancel, a cancel handler whose body is empty.
 */
using UnityEngine;

public class RequestListButton : MonoBehaviour {

	void Click_Btn_Cancel()
	{

	}
}

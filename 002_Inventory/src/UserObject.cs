/*
 * A component that attaches an arbitrary object and an integer to a GameObject.
 */
using UnityEngine;

public class UserObject : MonoBehaviour
{
	[HideInInspector]
	public object Data;
	public int IntegerValue;
}

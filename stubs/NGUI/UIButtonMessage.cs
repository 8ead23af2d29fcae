// Stand-in for NGUI's UIButtonMessage: when its object is clicked, pressed or released (as the
// trigger says), it runs onAction or sends functionName to the target (and with includeChildren,
// to all the target's children). triggerLocked, set by a subclass once it has sent, is cleared when a new touch presses
// the button, so one tap sends once and the next tap may send again.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;
	public System.Action onAction;
	public bool triggerLocked = false;

	protected virtual void Start()
	{
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			triggerLocked = false;
		}
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			Send();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	protected virtual void Send()
	{
		if (onAction != null)
		{
			onAction();
			return;
		}
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
			{
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

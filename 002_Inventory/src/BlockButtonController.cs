using UnityEngine;

/// <summary>
/// One lock shared by every button handler: BlockCheck takes it, so a second press is refused
/// until UnBlock releases it (after the action, or when a popup or scene takes over).
/// </summary>
public class BlockButtonController : MonoBehaviour
{
	static bool isBlock = false;

	public static bool IsBlock
	{
		get { return isBlock; }
	}

	/// <summary>
	/// True when the lock was free and is now taken by this press; false while it is held.
	/// </summary>
	public static bool BlockCheck(GameObject button = null)
	{
		if (isBlock)
		{
			return false;
		}

		isBlock = true;
		return true;
	}

	public static void UnBlock()
	{
		isBlock = false;
	}
}

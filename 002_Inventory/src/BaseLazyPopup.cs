/*
 * Base popup component with empty lifecycle, open and close hooks for subclasses to override;
 * WaitForOpen returns false.
 */
using UnityEngine;


public class BaseLazyPopup : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void OpenPopup()
	{
	}

	public virtual void ClosePopup()
	{
	}

	public virtual bool WaitForOpen()
	{
		return false;
	}
}

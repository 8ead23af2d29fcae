// Stand-in for NGUI's UICheckbox: a checked state that a click flips. Checking one of a radio
// group (the checkboxes under radioButtonRoot) unchecks the others; a change calls onStateChange.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public Transform radioButtonRoot;
	public bool startsChecked = true;
	public OnStateChange onStateChange;

	bool mChecked = false;
	bool mSet = false;
	bool mStarted = false;

	/// <summary>
	/// Once started, a radio checkbox is unchecked only by checking another of its group.
	/// </summary>
	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
	}

	void Start()
	{
		mStarted = true;
		// A state given before the start wins over startsChecked.
		if (!mSet) Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		mSet = true;
		if (mChecked == state) return;
		mChecked = state;

		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
			{
				if (cb != this) cb.Set(false);
			}
		}
		if (onStateChange != null) onStateChange(state);
	}
}

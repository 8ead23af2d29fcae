// Stand-in for NGUI's UIInput: a text field shown through its label. While selected it takes
// typed text (OnInput) or the touch keyboard's, and on Return it submits: onSubmit, then
// functionName sent to eventReceiver.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public delegate void OnSubmit(string inputString);

	public static UIInput current;

	public UILabel label;
	public int maxChars = 0;
	public string caratChar = "|";
	public Validator validator;
	public TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;
	public bool isPassword = false;
	public bool autoCorrect = false;
	public bool useLabelTextAtStart = false;
	public Color activeColor = Color.white;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	/// <summary>
	/// Sent to eventReceiver when the field is selected.
	/// </summary>
	public string selectedFunctionName = "OnSelected";
	public OnSubmit onSubmit;

	protected string mText = "";
	protected string mDefaultText = "";
	protected Color mDefaultColor = Color.white;
	protected UIWidget.Pivot mPivot = UIWidget.Pivot.Left;
	protected float mPosition = 0f;
	protected TouchScreenKeyboard mKeyboard;
	protected bool mDoInit = true;
	bool mSelected = false;

	public virtual string defaultText
	{
		get
		{
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			if (label.text == mDefaultText) label.text = value;
			mDefaultText = value;
		}
	}

	public virtual string text
	{
		get
		{
			if (mDoInit) Init();
			return mText;
		}
		set
		{
			if (mDoInit) Init();
			mText = value;

			if (label != null)
			{
				if (string.IsNullOrEmpty(value)) value = mDefaultText;
				label.text = selected ? value + caratChar : value;
				label.showLastPasswordChar = selected;
				label.color = (selected || value != mDefaultText) ? activeColor : mDefaultColor;
			}
		}
	}

	/// <summary>
	/// Selecting or leaving the field sends it OnSelect.
	/// </summary>
	public bool selected
	{
		// Here selected is a flag of its own, unlike NGUI, where it reads and sets
		// UICamera.selectedObject; setting it here sends OnSelect straight to this object.
		get
		{
			return mSelected;
		}
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			SendMessage("OnSelect", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void Init()
	{
		if (mDoInit)
		{
			mDoInit = false;
			if (label == null) label = GetComponentInChildren<UILabel>();

			if (label != null)
			{
				if (useLabelTextAtStart) mText = label.text;
				mDefaultText = label.text;
				mDefaultColor = label.color;
				mPivot = label.pivot;
				mPosition = label.cachedTransform.localPosition.x;
			}
			else
			{
				enabled = false;
			}
		}
	}

	void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();

		if (label != null && enabled && NGUITools.GetActive(gameObject))
		{
			if (isSelected)
			{
				mText = (!useLabelTextAtStart && label.text == mDefaultText) ? "" : label.text;
				label.color = activeColor;

				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					mKeyboard = TouchScreenKeyboard.Open(mText, type, autoCorrect);
				}
				UpdateLabel();

				if (eventReceiver != null)
					eventReceiver.SendMessage(selectedFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if (mKeyboard != null) mKeyboard.active = false;
				if (string.IsNullOrEmpty(mText))
				{
					label.text = mDefaultText;
					label.color = mDefaultColor;
				}
				else label.text = mText;

				label.showLastPasswordChar = false;
				RestoreLabel();
			}
		}
	}

	void Update()
	{
		if (mKeyboard != null)
		{
			if (mText != mKeyboard.text)
			{
				mText = "";
				foreach (char c in mKeyboard.text)
				{
					char ch = validator != null ? validator(mText, c) : c;
					if (ch != 0) mText += ch;
				}
				if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
				if (mText != mKeyboard.text) mKeyboard.text = mText;
				UpdateLabel();
			}

			if (mKeyboard.done)
			{
				mKeyboard = null;
				Submit();
			}
		}
	}

	/// <summary>
	/// In NGUI, UICamera sends OnInput with the typed text; the stub's UICamera reads no input, so
	/// text comes only from a direct call or the touch keyboard.
	/// </summary>
	protected virtual void OnInput(string input)
	{
		if (mDoInit) Init();

		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
			Append(input);
		}
	}

	protected virtual void Append(string input)
	{
		foreach (char c in input)
		{
			if (c == 8)
			{
				// Backspace
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (c == '\r' || c == '\n')
			{
				Submit();
				return;
			}
			else if (c >= ' ')
			{
				char ch = validator != null ? validator(mText, c) : c;
				if (ch == 0) continue;
				mText += ch;
				SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}
		}
		UpdateLabel();
	}

	void Submit()
	{
		current = this;
		if (onSubmit != null) onSubmit(mText);
		if (eventReceiver == null) eventReceiver = gameObject;
		eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
		selected = false;
	}

	/// <summary>
	/// Unlike NGUI, this stub does not trim the text to the label's width or move its pivot, so a
	/// long entry is shown whole and RestoreLabel only puts back what Init saved.
	/// </summary>
	protected virtual void UpdateLabel()
	{
		if (mDoInit) Init();
		if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);

		string processed = isPassword ? new string('*', mText.Length) : mText;
		label.text = selected ? processed + Input.compositionString + caratChar : processed;
		label.showLastPasswordChar = selected;
	}

	protected virtual void RestoreLabel()
	{
		if (label != null)
		{
			label.pivot = mPivot;
			Vector3 pos = label.cachedTransform.localPosition;
			pos.x = mPosition;
			label.cachedTransform.localPosition = pos;
		}
	}
}

using UnityEngine;

public class UIInputLimitedWidth : UIInput
{

	public UISysFontLabel3 uiSyslabel3;

	public override string text
	{
		get
		{
			if(mDoInit)
			{
				Init();
			}
			return mText;
		}

		set
		{
			if(mDoInit)
			{
				Init();
			}

			mText = value;
			if(uiSyslabel3 != null)
			{
				if(string.IsNullOrEmpty(value))
				{
					value = mDefaultText;
				}
				uiSyslabel3.Text = selected ? value + caratChar : value;
				uiSyslabel3.showLastPasswordChar = selected;
				uiSyslabel3.color = (selected || value != mDefaultText) ? activeColor : mDefaultColor;
			}
		}
	}

	public override string defaultText
	{
		get
		{
			return mDefaultText;
		}

		set
		{
			if(uiSyslabel3.Text == mDefaultText) uiSyslabel3.Text = value;
			mDefaultText = value;
		}
	}

	protected override void Init()
	{
		if(mDoInit)
		{
			mDoInit = false;
			if(uiSyslabel3 == null) uiSyslabel3 = GetComponentInChildren<UISysFontLabel3>();

			if(uiSyslabel3 != null)
			{
				if(useLabelTextAtStart)mText = uiSyslabel3.Text;
				mDefaultText = uiSyslabel3.Text + "\n";
				mDefaultColor = uiSyslabel3.color;
				mPivot = uiSyslabel3.pivot;
				mPosition = uiSyslabel3.cachedTransform.localPosition.x;
			}
			else
			{
				enabled = false;
			}
		}
	}

	void OnSelect (bool isSelected)
	{
		if(mDoInit) Init();

		if (uiSyslabel3 != null && enabled && NGUITools.GetActive(gameObject))
		{
			if (isSelected)
			{
				mText = (!useLabelTextAtStart && uiSyslabel3.Text == mDefaultText) ? "" : uiSyslabel3.Text;
				uiSyslabel3.color = activeColor;

				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
				{
					if ( isPassword ) mKeyboard = TouchScreenKeyboard.Open(mText, TouchScreenKeyboardType.Default, false, false, true);
					else mKeyboard = TouchScreenKeyboard.Open(mText, type, autoCorrect);
				}
				else
				{
					Input.imeCompositionMode = IMECompositionMode.On;
					Transform t = uiSyslabel3.cachedTransform;
					Vector3 viewCoord = uiSyslabel3.pivotOffset;
					viewCoord.y += uiSyslabel3.relativeSize.y;
					viewCoord = t.TransformPoint(viewCoord);
					Input.compositionCursorPos = UICamera.currentCamera.WorldToScreenPoint(viewCoord);
				}

				UpdateLabel();

				if (null != eventReceiver)
					eventReceiver.SendMessage(selectedFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if (mKeyboard != null) mKeyboard.active = false;
				if (string.IsNullOrEmpty(mText))
				{
					uiSyslabel3.Text = mDefaultText;
					uiSyslabel3.color = mDefaultColor;
				}
				else uiSyslabel3.Text = mText;
				uiSyslabel3.showLastPasswordChar = false;
				Input.imeCompositionMode = IMECompositionMode.Off;
				RestoreLabel();
			}
		}
	}

	void CheckLineWidth() {
		if(uiSyslabel3.MaxWidthPixels > 0) {
			mText = uiSyslabel3.font.WrapText(mText, uiSyslabel3.MaxWidthPixels / uiSyslabel3.cachedTransform.localScale.x, uiSyslabel3.maxLineCount, true, UIFont.SymbolStyle.Uncolored);
		}
	}


	protected override void OnInput (string input)
	{
		if(mDoInit) Init();

		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
		
			#if UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8
			if (Application.platform == RuntimePlatform.Android) return;
			if (Application.platform == RuntimePlatform.IPhonePlayer) return;
			#endif
			
			Append(input);
		}
	}

	protected override void Append (string input)
	{
		for (int i = 0, imax = input.Length; i < imax; ++i)
		{
			char ch = input[i];

			if (ch == 8) // Backspace
			{
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (ch == '\r' || ch == '\n')
			{
				if ((UICamera.current.submitKey0 == KeyCode.Return || UICamera.current.submitKey1 == KeyCode.Return ) && (!uiSyslabel3.IsMultiLine|| !(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))))
				{
					current = this;
					mText += "\n";

					if (onSubmit != null) onSubmit(mText);
					if (eventReceiver == null) eventReceiver = this.gameObject;
					eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
					UIInput.current = null;
					selected = false;
					return;
				}

				if (validator != null) ch = validator(mText, ch);

				if (ch == 0)
				{
					continue;
				}

				if (ch == '\n' || ch == '\r')
				{
					if(uiSyslabel3.IsMultiLine) mText += '\n';
				}
				else
				{
					mText += ch;
				}
				SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}
			else if (ch >= ' ')
			{
				if (validator != null)
				{
					ch = validator(mText, ch);
					if (ch == 0) continue;
				}

				mText += ch;
				CheckLineWidth();
				SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}
		}

		UpdateLabel();
	}
	void Update ()
	{
		if (mKeyboard != null)
		{
			string t = mKeyboard.text;
			if (mText != t)
			{
				mText = "";
				for (int i = 0; i < t.Length; ++i)
				{
					char ch = t[i];
					if (validator != null) ch = validator(mText, ch);
					if (ch != 0) mText += ch;
				}
				if(maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
				
				CheckLineWidth();
				
				if (mText != t) mKeyboard.text = mText;
				UpdateLabel();
			}

			if (mKeyboard.done)
			{
				mKeyboard = null;

				UIInput.current = this;
				if (onSubmit != null) onSubmit(mText);
				if (eventReceiver == null) eventReceiver = this.gameObject;
				eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				UIInput.current = null;
				selected = false;
			}
		}
	}

	protected override void UpdateLabel()
	{
		if(mDoInit) Init();

		if(maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);

		if (uiSyslabel3.font != null)
		{
			string processedText;
			
			if ( isPassword && selected ) 
			{
				processedText = "";
				for (int i = 0, imax = mText.Length; i < imax; ++i)
				{
					processedText += "*";
				}
				processedText += Input.compositionString + caratChar;
			}
			else processedText = (selected ? mText + Input.compositionString + caratChar : mText);
			
			if(uiSyslabel3.IsMultiLine)
			{
				processedText = uiSyslabel3.font.WrapText(processedText, uiSyslabel3.MaxWidthPixels / uiSyslabel3.cachedTransform.localScale.x, 0, true, UIFont.SymbolStyle.None);
			}
			else
			{
				string eolText = uiSyslabel3.font.GetEndOfLineThatFits(processedText, uiSyslabel3.MaxWidthPixels / uiSyslabel3.cachedTransform.localScale.x, true, UIFont.SymbolStyle.None);
				
				if(eolText != processedText)
				{
					processedText = eolText;
					Vector3 lPos = uiSyslabel3.cachedTransform.localPosition;
					lPos.x = mPosition + uiSyslabel3.MaxWidthPixels;
					if (mPivot == UIWidget.Pivot.Left) uiSyslabel3.pivot = UIWidget.Pivot.Right;
					else if (mPivot == UIWidget.Pivot.TopLeft) uiSyslabel3.pivot = UIWidget.Pivot.TopRight;
					else if (mPivot == UIWidget.Pivot.BottomLeft) uiSyslabel3.pivot = UIWidget.Pivot.BottomRight;
					uiSyslabel3.cachedTransform.localPosition = lPos;
				}
				else RestoreLabel();
			}
			
			processedText += "\n";
			
			uiSyslabel3.Text = processedText;
			uiSyslabel3.showLastPasswordChar = selected;
		}
	}

	protected override void RestoreLabel()
	{
		if (uiSyslabel3 != null)
		{
			uiSyslabel3.pivot = mPivot;
			Vector3 lPos = uiSyslabel3.cachedTransform.localPosition;
			lPos.x = mPosition;
			uiSyslabel3.cachedTransform.localPosition = lPos;
		}
	}
}

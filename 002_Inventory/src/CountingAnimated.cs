/*
 * Animates a label toward a target number one digit at a time, lowest digit first; each digit
 * advances by two per frame and wraps past 9. Update starts the coroutine whenever no animation
 * runs and the shown number differs from the target, so a target set mid-run is reached by a
 * second run. SetDirectNumber jumps straight to a value.
 */
using UnityEngine;
using System.Collections;

public class CountingAnimated : MonoBehaviour 
{
	public delegate void OnCount(ulong number);
	public OnCount onCounting;
	public OnCount onFinished;
	
	[SerializeField]
	private UILabel numberLabel = null;
	
	private ulong displayNumber = 0;
	private ulong targetNumber = 0;
	private bool mIsWorking = false;
	private string format;

	public bool IsWorking
	{
		get
		{
			return mIsWorking;
		}
	}

	public ulong DisplayNumber
	{
		get
		{
			return displayNumber;
		}
	}

	public ulong TargetNumber
	{
		set
		{
			targetNumber = value;
		}
	}

	public string Format
	{
		set
		{
			format = value;
		}
	}

	void Awake()
	{
		if(null == numberLabel)
		{
			numberLabel = this.gameObject.GetComponent<UILabel>();
		}
	}

	void Update()
	{
		// 정수 변경
		if(!mIsWorking && displayNumber != targetNumber)
		{
			StartCoroutine(AnimateCountCoroutine());
		}
	}

	public void SetDirectNumber(ulong number)
	{
		if(null == numberLabel)
		{
			numberLabel = this.gameObject.GetComponent<UILabel>();
		}

		numberLabel.text = number.ToString("N0");
		displayNumber = number;
	}

	public void SetAnimateNumber(ulong number)
	{
		targetNumber = number;
	}

	public void SyncLabel()
	{
		if(null == numberLabel)
		{
			return;
		}
		
		// Reads the shown text back, accepting thousands separators; if parsing fails the
		// displayed number becomes 0.
		ulong.TryParse(numberLabel.text, System.Globalization.NumberStyles.Number, null, out displayNumber);
	}

	//-----------------------private-function----------------------------------//
	/// <summary>
	/// 정수의 자릿수 체크
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	private int GetDigit(ulong number)
	{
		// Counts decimal digits; 0 counts as one.
		return number.ToString().Length;
	}

	/// <summary>
	/// 정수를 숫자 1개마다 분리해서 배열화한다.
	/// </summary>
	/// <param name="number"></param>
	/// <param name="array"></param>
	private void ConvertIntToArrayNumber(ulong number, ref int[] array)
	{
		// Writes digits from the least significant upward into slots 0, 1 and so on; higher slots
		// keep their zeros, as does every slot when the number is 0.
		int index = 0;
		
		while(number != 0)
		{
			array[index++] = (int)(number % 10);
			number = number / 10;
		}
	}

	/// <summary>
	/// 배열 숫자를 합쳐서 ulong으로 만듭니다.
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	private ulong ConvertArrayNumberToInt(int[] number)
	{
		int length = number.Length;
		int index = 0;
		ulong multiplier = 1;
		ulong result = 0;
		
		for(; index < length; ++index)
		{
			result += (ulong)number[index] * multiplier;
			multiplier *= 10;
		}
		
		return result;
	}

	private IEnumerator AnimateCountCoroutine()
	{
		mIsWorking = true;

		int maxDigit = Mathf.Max(GetDigit(displayNumber), GetDigit(targetNumber));
		int[] tempSrcNumber = new int[maxDigit];
		int[] tempDstNumber = new int[maxDigit];

		ConvertIntToArrayNumber(displayNumber, ref tempSrcNumber);
		ConvertIntToArrayNumber(targetNumber, ref tempDstNumber);

		int currDigit = 0;

		while(maxDigit > currDigit)
		{
			int increaseValue = 2;
			// Forward distance on a 0 to 9 wheel: 7 to 3 gives 6, shown as 9, 1, 3 over three
			// frames.
			int betweenValue = (tempDstNumber[currDigit] - tempSrcNumber[currDigit] + 10) % 10;			
			
			for(int i = 0; i < betweenValue;)
			{
				yield return null;

				tempSrcNumber[currDigit] = (tempSrcNumber[currDigit] + increaseValue) % 10;
				displayNumber = ConvertArrayNumberToInt(tempSrcNumber);

				PrintNumber(displayNumber);
				i += increaseValue;
			}

			// Steps of two can pass the digit on odd distances: 2 to 5 shows 4 and then 6, so the
			// digit is set exactly here.
			tempSrcNumber[currDigit] = tempDstNumber[currDigit];
			displayNumber = ConvertArrayNumberToInt(tempSrcNumber);

			PrintNumber(displayNumber);
			
			++currDigit;
		}
		
		// onFinished runs while IsWorking is still true.
		if(onFinished != null)
		{
			onFinished(displayNumber);
		}

		mIsWorking = false;
	}

	private void PrintNumber(ulong displayNumber)
	{
		if(onCounting != null)
		{
			onCounting(displayNumber);
		}
		
		if(null != numberLabel)
		{
			if(format != null)
			{
				// The format string gets the number as argument 0.
				numberLabel.text = string.Format(format, displayNumber);
			}
			else
			{
				numberLabel.text = displayNumber.ToString("N0");
			}
		}
	}
}

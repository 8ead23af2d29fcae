/*
 * Drives the two result boxes under a jackpot spin. Each box is a JackpotSpinValue holding three
 * sprites found by name under the children "info0" and "info1", and one state switch sets which
 * sprites show and which images they use. SetUILink must run first, because every other public
 * method indexes mJackpotSpinValue. SetUIInfo makes the left box unknown and the right box
 * blocked. SetSpinEndInfo reveals the left letter and opens the right box as unknown.
 * SetSpinBetEndInfo or SetNoSpinInfo then changes only the right box.
 */
using UnityEngine;

public class GPBaseJackpotSpinUnderInfo : MonoBehaviour
{
	private enum JackpotSpinResultBoxState
	{
		Block = 0,
		Unknown,
		Known,
		NoSpin
	}

	/// <summary>
	/// Positions are used as indices into mJackpotSpinValue, so Left (0) maps to "info0" and Right
	/// (1) maps to "info1".
	/// </summary>
	private enum JackpotSpinResultPos
	{
		Left = 0,
		Right
	}

	/// <summary>
	/// Sprites of one box: the box image, an overlay that holds the question or no-spin mark, and
	/// the letter image.
	/// </summary>
	public class JackpotSpinValue
	{
		public UISprite baseSprite;
		public UISprite resultStateSprite;
		public UISprite letterSprite;
	}

	private JackpotSpinValue[] mJackpotSpinValue;
	private GameObject[] mInfoObject;

	public void SetUILink(GameObject underInfoSet)
	{
		mInfoObject = new GameObject[2];

		var InfoParentObj = GameUtility.FindRecursively(underInfoSet.transform, "info", false);
		// The array length comes from the child count of the "info" object, but the loop fills
		// only indices 0 and 1. That child count must be at least 2, or the store at
		// mJackpotSpinValue[idx] goes out of range.
		mJackpotSpinValue = new JackpotSpinValue[InfoParentObj.transform.childCount];

		for(int idx = 0; idx < mInfoObject.Length; ++idx)
		{
			mInfoObject[idx] = GameUtility.FindRecursively(underInfoSet.transform, "info" + idx, false);

			var jackpotSpinValue = new JackpotSpinValue();
			jackpotSpinValue.baseSprite = GameUtility.FindRecursively<UISprite>(mInfoObject[idx].transform, "Sprite (jackpotspin_under_box)", false);
			jackpotSpinValue.letterSprite = GameUtility.FindRecursively<UISprite>(mInfoObject[idx].transform, "Sprite (jackpotspin_type)", false);
			jackpotSpinValue.resultStateSprite = GameUtility.FindRecursively<UISprite>(mInfoObject[idx].transform, "Sprite (jackpotspin_contents)", false);

			mJackpotSpinValue[idx] = jackpotSpinValue;
		}
	}

	public void SetUIInfo()
	{
		// Starting layout before any spin result is known.
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Left], JackpotSpinResultBoxState.Unknown);
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Right], JackpotSpinResultBoxState.Block);
	}

	public void SetSpinEndInfo(SolreVel.SpinRewardType mResultType, int spinResultValue)
	{
		// The result value becomes a sprite name, for example "a" from ConvertJackpotLetter
		// becomes "jackpotspin_type_A". The mResultType argument is not read.
		string spriteName = SetJackpotLetterSpriteName(spinResultValue);
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Left], JackpotSpinResultBoxState.Known, spriteName);
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Right], JackpotSpinResultBoxState.Unknown);
	}

	public void SetNoSpinInfo()
	{
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Right], JackpotSpinResultBoxState.NoSpin);
	}

	public void SetSpinBetEndInfo(float spinBetResultValue)
	{
		// The float is cast to int, which truncates toward zero, so 2.9f becomes letter value 2.
		SetSpinBetEndInfoJackpot((int)spinBetResultValue);
	}
	
	public void SetSpinBetEndInfo(int spinBetResultValue)
	{
		SetSpinBetEndInfoJackpot(spinBetResultValue);
	}

	private void SetSpinBetEndInfoJackpot(int spinResultValue)
	{
		string spriteName = SetJackpotLetterSpriteName(spinResultValue);
		SetJackpotSpinUnderBoxState(ref mJackpotSpinValue[(int)JackpotSpinResultPos.Right], JackpotSpinResultBoxState.Known, spriteName);
	}

	private string SetJackpotLetterSpriteName(int spinResultValue)
	{
		// The int is reinterpreted as a SolreVel.JackpotAlphabetType, so the caller's value must
		// match that enum's numbering.
		string spriteName = GameUtility.ConvertJackpotLetter((SolreVel.JackpotAlphabetType)spinResultValue);
		spriteName = "jackpotspin_type_" + spriteName.ToUpper();

		return spriteName;
	}
	
	/// <summary>
	/// Every case sets the active flag of all three sprites, so the previous state of the box is
	/// fully overwritten. resultImageName is read only in the Known case.
	/// </summary>
	private void SetJackpotSpinUnderBoxState(ref JackpotSpinValue jackpotSpinValue, JackpotSpinResultBoxState jackpotSpinResultBoxState, string resultImageName = "")
	{
		switch(jackpotSpinResultBoxState)
		{
			case JackpotSpinResultBoxState.Block:
				jackpotSpinValue.baseSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.gameObject.SetActive(false);
				jackpotSpinValue.letterSprite.gameObject.SetActive(false);

				jackpotSpinValue.baseSprite.spriteName = "jackpotspin_under_boxBlock";
				break;
				
			case JackpotSpinResultBoxState.Unknown:
				jackpotSpinValue.baseSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.spriteName = "jackpotspin_under_question";
				jackpotSpinValue.letterSprite.gameObject.SetActive(false);

				jackpotSpinValue.baseSprite.spriteName = "jackpotspin_under_boxOpen";
				// Resizes the overlay to the sprite just assigned, so the mark keeps its own size
				// after a sprite swap.
				jackpotSpinValue.resultStateSprite.MakePixelPerfect();
				break;
				
			case JackpotSpinResultBoxState.Known:
				jackpotSpinValue.baseSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.gameObject.SetActive(false);
				jackpotSpinValue.letterSprite.gameObject.SetActive(true);
				
				jackpotSpinValue.baseSprite.spriteName = "jackpotspin_under_boxOpen";
				jackpotSpinValue.letterSprite.spriteName = resultImageName;
				// Sizes the letter widget to whichever letter sprite was just assigned.
				jackpotSpinValue.letterSprite.MakePixelPerfect();
				break;
				
			case JackpotSpinResultBoxState.NoSpin:
				jackpotSpinValue.baseSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.gameObject.SetActive(true);
				jackpotSpinValue.resultStateSprite.spriteName = "jackpotspin_under_nospin";
				jackpotSpinValue.letterSprite.gameObject.SetActive(false);

				jackpotSpinValue.baseSprite.spriteName = "jackpotspin_under_boxOpen";
				jackpotSpinValue.resultStateSprite.MakePixelPerfect();
				break;
				
			default :
				// Reached only for a value outside the four named states, such as an unchecked int
				// cast.
				OcDebug.LogWarning("Undefined jackpotSpinResultBoxState: " + jackpotSpinResultBoxState.ToString());
				break;
		}
	}
} // GPBaseJackpotSpinUnderInfo

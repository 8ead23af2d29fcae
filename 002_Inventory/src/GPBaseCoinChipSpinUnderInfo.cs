/*
 * Drives a four-slot strip for the coin/chip spin. Slot 0 shows the reward kind, slot 1 the won
 * amount, slot 2 the bet multiplier and slot 3 their product, with multiply and equal marks
 * between them. SetUILink must run first. SetUIInfo resets the strip, SetSpinEndInfo shows and
 * stores the amount, and SetNoSpinInfo or SetSpinBetEndInfo then fill slots 2 and 3 from it.
 */
using UnityEngine;

/// <summary>
/// Gameplay 하단의 코인 칩 스핀 정보
/// </summary>
public class GPBaseCoinChipSpinUnderInfo : MonoBehaviour
{
	/// <summary>
	/// Faded _alpha sprites at reset, solid ones once a result is shown.
	/// </summary>
	private UISprite	mMarkEqual;
	private UISprite	mMarkMulti;

	/// <summary>
	/// Indexed by slot: entry 0 has coinSprite but no infoLabel, while entries 1 to 3 have
	/// infoLabel but no coinSprite.
	/// </summary>
	private SpinValue[]		mSpinValue;
	private GameObject[]	mInfoObject;

	/// <summary>
	/// Amount from the last SetSpinEndInfo, or 0 after SetUIInfo.
	/// </summary>
	private int mSpinResultValue;

	public class SpinValue
	{
		public UISprite baseSprite;
		public UISprite questionSprite;
		public UILabel	infoLabel;
		public UISprite coinSprite;
	}
	
	/// <summary>
	/// 인스턴스 연결
	/// </summary>
	public void SetUILink(GameObject underInfoSet)
	{
		mInfoObject = new GameObject[4];
		mSpinValue	= new SpinValue[4];
		for(int i = 0; i < mSpinValue.Length; ++i)
		{
			// Children are found by fixed path and name, so a renamed or missing object makes the
			// chained .transform throw.
			mInfoObject[i] = underInfoSet.transform.Find("spinInfo/info/info" + i).transform.gameObject;
			var info = new SpinValue ();
			info.baseSprite = mInfoObject[i].transform.FindChild("Sprite (spin_under_base)").transform.gameObject.GetComponent<UISprite>();
			info.questionSprite = mInfoObject[i].transform.FindChild("Sprite (spin_under_question)").transform.gameObject.GetComponent<UISprite>();
			if (i == 0)
			{
				info.coinSprite = mInfoObject[i].transform.FindChild("Sprite (spin_under_coin)").transform.gameObject.GetComponent<UISprite>();
			}
			else
			{
				info.infoLabel = mInfoObject[i].transform.FindChild("Label").transform.gameObject.GetComponent<UILabel>();
			}
			mSpinValue[i] = info;
		}

		mMarkEqual = underInfoSet.transform.Find("spinInfo/Sprite (spin_under_equal)").transform.gameObject.GetComponent<UISprite>();
		mMarkMulti = underInfoSet.transform.Find("spinInfo/Sprite (spin_under_multiplication)").transform.gameObject.GetComponent<UISprite>();
	}

	/// <summary>
	/// 리셋 상태 정보 표시
	/// </summary>
	public void SetUIInfo()
	{
		for(int i = 0; i < 4; ++i)
		{
			// Slots 0 and 1 start under a question mark, while slots 2 and 3 start blank on the
			// second box style.
			if (i < 2)
			{
				mSpinValue[i].questionSprite.gameObject.SetActive(true);

				if (i != 0)
					mSpinValue[i].baseSprite.spriteName = "spin_under_box1";
				else
				{
					mSpinValue[i].baseSprite.spriteName = "spin_under_circle";
					mSpinValue[i].coinSprite.gameObject.SetActive(false);
					mSpinValue[i].coinSprite.MakePixelPerfect();
				}
			}
			else
			{
				mSpinValue[i].questionSprite.gameObject.SetActive(false);
				mSpinValue[i].baseSprite.spriteName = "spin_under_box2";
			}

			// Slot 0 has no label and is skipped here.
			if (null != mSpinValue[i].infoLabel)
			{
				mSpinValue[i].infoLabel.gameObject.SetActive(false);
			}

			mSpinValue[i].baseSprite.MakePixelPerfect();
		}

		mMarkEqual.spriteName = "spin_under_equal_alpha";
		mMarkMulti.spriteName = "spin_under_multiplication_alpha";

		mMarkEqual.MakePixelPerfect();
		mMarkMulti.MakePixelPerfect();

		mSpinResultValue = 0;
	}

	/// <summary>
	/// 결과 정보 표시
	/// </summary>
	public void SetSpinEndInfo(SolreVel.SpinRewardType resultType, int spinResultValue)
	{
		// Slot 0 swaps its question mark for a chip or coin sprite. Slots 2 and 3 go back to
		// question marks until a bet is given.
		mSpinValue[0].coinSprite.gameObject.SetActive(true);
		mSpinValue[0].questionSprite.gameObject.SetActive(false);

		if (resultType == SolreVel.SpinRewardType.Chip)
			mSpinValue[0].coinSprite.spriteName = "spin_under_chip";
		else
			mSpinValue[0].coinSprite.spriteName = "spin_under_coin";

		mSpinValue[1].infoLabel.gameObject.SetActive(true);
		mSpinValue[1].infoLabel.text = spinResultValue.ToString();
		mSpinValue[1].questionSprite.gameObject.SetActive(false);

		mSpinValue[2].questionSprite.gameObject.SetActive(true);
		mSpinValue[2].baseSprite.spriteName = "spin_under_box1";

		mSpinValue[3].questionSprite.gameObject.SetActive(true);
		mSpinValue[3].baseSprite.spriteName = "spin_under_box1";

		mMarkEqual.spriteName = "spin_under_equal";
		mMarkMulti.spriteName = "spin_under_multiplication";

		mMarkEqual.MakePixelPerfect();
		mMarkMulti.MakePixelPerfect();

		// A bet method called after SetUIInfo and before this line would show 0 in slot 3.
		mSpinResultValue = spinResultValue;
	}

	/// <summary>
	/// 베팅 스핀을 하지 않았을 때 (기본 1배로 설정)
	/// </summary>
	public void SetNoSpinInfo()
	{
		// With a fixed multiplier of 1, an amount of 30 shows 1 and 30.
		float defalutBet = 1;
		int inGameResultValue = (int)(mSpinResultValue * defalutBet);

		mSpinValue[2].questionSprite.gameObject.SetActive(false);
		mSpinValue[2].infoLabel.gameObject.SetActive(true);
		mSpinValue[2].infoLabel.text = defalutBet.ToString();

		mSpinValue[3].questionSprite.gameObject.SetActive(false);
		mSpinValue[3].infoLabel.gameObject.SetActive(true);
		mSpinValue[3].infoLabel.text = inGameResultValue.ToString();
	}

	/// <summary>
	/// 보상 베팅용 호출 오버로딩(=float)
	/// </summary>
	public void SetSpinBetEndInfo(float spinBetResultValue)
	{
		// Both overloads share the float path, so an int bet is widened.
		SetSpinBetEndInfoCoinChip (spinBetResultValue);
	}

	/// <summary>
	/// 보상 베팅용 호출 오버로딩(=int)
	/// </summary>
	public void SetSpinBetEndInfo(int spinBetResultValue)
	{
		SetSpinBetEndInfoCoinChip (spinBetResultValue);
	}

	/// <summary>
	/// 보상 베팅 정보
	/// </summary>
	/// <param name="spinBetResultValue">코인 / 칩</param>
	private void SetSpinBetEndInfoCoinChip(float spinBetResultValue = 1)
	{
		// The cast truncates: an amount of 5 with a bet of 2.5 gives 12.5, shown as 12.
		int inGameResultValue = (int)(mSpinResultValue * spinBetResultValue);

		mSpinValue[2].questionSprite.gameObject.SetActive(false);
		mSpinValue[2].infoLabel.gameObject.SetActive(true);
		mSpinValue[2].infoLabel.text = spinBetResultValue.ToString();

		mSpinValue[3].questionSprite.gameObject.SetActive(false);
		mSpinValue[3].infoLabel.gameObject.SetActive(true);
		mSpinValue[3].infoLabel.text = inGameResultValue.ToString();
	}
}

/*
 * Plays a jewel flight in a popup that is loaded lazily for each run. SpinJuwelMoveStartOnBottom
 * starts at the normal position, shows the start message, rises and ends by moving the camera to
 * Top. The two sky methods start high, show a coin/chip or jackpot result message and end by
 * moving the camera to Bottom. Each flight is a chain of iTween moves whose oncomplete callbacks,
 * looked up by name on this component, start the next step; the last step unloads the popup.
 * SetSpinType must be called before a flight, because it selects which message set is wired and
 * which body texture is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPBaseJuwelFlyEffect : MonoBehaviour
{
	/// <summary>
	/// Sky flight heights: MoveFrom starts at 6000 and lands on mJuwelFlySkyPos.y (5000), and after
	/// the wait the jewel moves to 3800.
	/// </summary>
	private const float mJuwelFlySkyTopPos    = 6000f;
	private const float mJuwelFlySkyBottomPos = 3800f;
	/// <summary>
	/// Seconds the jewel hovers between arriving and leaving, on both flights.
	/// </summary>
	private const float mJuwelWaitTime        = 0.6f;
	private const string mPrefabPath          = "Panel (JuwelFly)";

	/// <summary>
	/// Values are indices into the message arrays, and Max is their length.
	/// </summary>
	public enum JuwelMentState
	{
		SpinStart = 0,
		SpinNoBet,
		SpinBet,
		Max
	}

	private readonly Vector3 mJuwelFlyNormalPos = new Vector3(0f, 0f, -30f);
	private readonly Vector3 mJuwelFlySkyPos    = new Vector3(0f, 5000f, -30f);
	/// <summary>
	/// Holds the coin/chip reward computed in SpinJuwelMoveStartOnSkyCoinChip until
	/// SetJuwelResultMentCoinChip writes it to the label.
	/// </summary>
	private readonly EncryptInt mEncryptReward  = new EncryptInt();

	private GameObject mJuwelFlyObj;
	private GameObject[] mJuwelMentObjs;
	private GameObject[] mNormalJuwelMentObjs;
	private GameObject[] mJackpotJuwelMentObjs;
	private GameObject mJuwelBodyObj;

	/// <summary>
	/// Indexed by the integer value of mSpinType, so the entries must line up with the SpinType
	/// values of CoinChipSpin and JackpotSpin.
	/// </summary>
	private string[] mJuwelBodyName = new string[] { "Jewely_Body", "JewelyJackpot_Body" };
	private SolreVel.SpinRewardType mRewardType;
	private JuwelMentState mJuwelMentState;
	private SolreVel.SpinType mSpinType;

	/// <summary>
	/// Every flight's final callback calls CameraMoveTo on this, so it must be set before a flight
	/// finishes.
	/// </summary>
	public GPBaseCameraControl cameraController;

	public void SetSpinType(SolreVel.SpinType spinType)
	{
		mSpinType = spinType;
	}
	
	private void PopupOn()
	{
		// The popup is loaded and re-linked on every flight, and it is unloaded at the end of each
		// flight, so the links never outlive one run.
		mJuwelFlyObj = GPBasePopupRoot.LoadAssetBundleLazy(mPrefabPath, Vector3.zero, Vector3.one);
		SetUILink();
		SetUIInfo();
	}

	private void SetUILink()
	{
		// Only the message array for the current spin type is rebuilt. The other array keeps
		// whatever an earlier flight left in it, or null.
		switch(mSpinType)
		{
			case SolreVel.SpinType.CoinChipSpin:
				SetCoinChipUILink();
				break;
			case SolreVel.SpinType.JackpotSpin:
				SetJackpotUILink();
				break;
			default:
				break;
		}

		// The body object is always found as "Jewely_Body"; the spin type changes only its
		// texture, in SetUIInfo.
		mJuwelBodyObj = GameUtility.FindRecursively(mJuwelFlyObj.transform, "Jewely_Body", false);
	}

	private void SetUIInfo()
	{
		// Loads "Textures/Jewely_Body" for CoinChipSpin or "Textures/JewelyJackpot_Body" for
		// JackpotSpin, indexed by mSpinType.
		Texture2D juwelBodyTexture = GameUtility.InstantiateResources<Texture2D>("Textures/" + mJuwelBodyName[(int)mSpinType]);
		mJuwelBodyObj.renderer.material.mainTexture = juwelBodyTexture;
	}

	private void JuwelMentObjOff()
	{
		switch(mSpinType)
		{
			case SolreVel.SpinType.CoinChipSpin:
				JuwelMentObjOffCoinChip();
				break;
			case SolreVel.SpinType.JackpotSpin:
				JuwelMentObjOffJackpot();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Hides every message for the current type, points mJuwelMentObjs at that type's set and shows
	/// the one requested.
	/// </summary>
	private void AdjustJuwelMent(JuwelMentState juwelMentState)
	{
		JuwelMentObjOff();

		switch(mSpinType)
		{
			case SolreVel.SpinType.CoinChipSpin:
				mJuwelMentObjs = mNormalJuwelMentObjs;

				break;
			case SolreVel.SpinType.JackpotSpin:
				mJuwelMentObjs = mJackpotJuwelMentObjs;
				break;
			default:
				break;
		}

		// For any spin type other than the two handled, mJuwelMentObjs keeps its previous value.
		mJuwelMentObjs[(int)juwelMentState].SetActive(true);
	}

	private void SetJackpotUILink()
	{
		mJackpotJuwelMentObjs = new GameObject[(int)JuwelMentState.Max];
		mJackpotJuwelMentObjs[(int)JuwelMentState.SpinStart] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "JackpotSpinStart", false);
		mJackpotJuwelMentObjs[(int)JuwelMentState.SpinNoBet] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "JackpotSpinNoBet", false);
		mJackpotJuwelMentObjs[(int)JuwelMentState.SpinBet] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "JackpotSpinBet", false);
	}

	private void JuwelMentObjOffJackpot()
	{
		for(int idx = 0; idx < mJackpotJuwelMentObjs.Length; ++idx)
		{
			mJackpotJuwelMentObjs[idx].SetActive(false);
		}
	}

	private void SetJuwelResultMentJackpot(JuwelMentState juwelMentState, List<JackpotLetter> rewardLetters)
	{
		// A null letter list hides the first letter sprite. Otherwise SpinBet reads two letters,
		// so the list needs at least two entries; other states read one.
		UISprite jackpotLetterSps = GameUtility.FindRecursively<UISprite>(mJackpotJuwelMentObjs[(int)juwelMentState].transform, "Sprite (jackpot0)", false);
		if( null == rewardLetters )
		{
			jackpotLetterSps.gameObject.SetActive(false);
		}
		else
		{
			jackpotLetterSps.spriteName = "jackpot_ce_" + GameUtility.ConvertJackpotLetter(rewardLetters[0].letterId);
			jackpotLetterSps.MakePixelPerfect();

			if(JuwelMentState.SpinBet == juwelMentState)
			{
				UISprite jackpotLetterSps2 = GameUtility.FindRecursively<UISprite>(mJackpotJuwelMentObjs[(int)juwelMentState].transform, "Sprite (jackpot1)", false);
				jackpotLetterSps2.spriteName = "jackpot_ce_" + GameUtility.ConvertJackpotLetter(rewardLetters[1].letterId);
				jackpotLetterSps2.MakePixelPerfect();
			}
		}
	}

	public void SpinJuwelMoveStartOnSkyJackpot(JuwelMentState juwelMentState, SolreVel.SpinRewardType eventType, List<JackpotLetter> rewardLetters)
	{
		PopupOn();

		mRewardType = eventType;
		// The resting position is set first, because MoveFrom tweens from y 6000 back to this
		// stored position.
		mJuwelFlyObj.transform.localPosition = mJuwelFlySkyPos; 
		SetJuwelResultMentJackpot(juwelMentState, rewardLetters);
		mJackpotJuwelMentObjs[(int)juwelMentState].SetActive(true);

		// Stops any tween still running on the popup from an earlier flight before the new chain
		// starts.
		iTween.Stop(mJuwelFlyObj);
		iTween.MoveFrom(mJuwelFlyObj, iTween.Hash("y", mJuwelFlySkyTopPos, "islocal", true, "time", 1f, "oncomplete", "SpinJuwelWaitStartOnSky", "oncompletetarget", gameObject));
	}

	private void SetCoinChipUILink()
	{
		mNormalJuwelMentObjs = new GameObject[(int)JuwelMentState.Max];
		mNormalJuwelMentObjs[(int)JuwelMentState.SpinStart] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "SpinStart", false);
		mNormalJuwelMentObjs[(int)JuwelMentState.SpinNoBet] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "SpinNoBet", false);
		mNormalJuwelMentObjs[(int)JuwelMentState.SpinBet] = GameUtility.FindRecursively(mJuwelFlyObj.transform, "SpinBet", false);
	}
	
	private void JuwelMentObjOffCoinChip()
	{
		for(int idx = 0; idx < mNormalJuwelMentObjs.Length; ++idx)
		{
			mNormalJuwelMentObjs[idx].SetActive(false);
		}
	}

	private void SetJuwelResultMentCoinChip(GameObject juwelMentObj)
	{
		// FindChild looks only at direct children, so these labels must sit directly under the
		// message object.
		UILabel juwelResultLabel = juwelMentObj.transform.FindChild("labelResultFront").gameObject.GetComponent<UILabel>();
		UISprite juwelCoinIconSps = juwelMentObj.transform.FindChild("Sprite (spin_CoinIcon)").gameObject.GetComponent<UISprite>();

		// A Chip reward shows the chip icon; every other reward type shows the coin icon.
		juwelCoinIconSps.spriteName = mRewardType == SolreVel.SpinRewardType.Chip? "spin_ChipIcon" : "spin_CoinIcon";
		juwelResultLabel.text = mEncryptReward.Value.ToString();
	}

	public void SpinJuwelMoveStartOnSkyCoinChip(JuwelMentState juwelMentState, SolreVel.SpinRewardType rewardType, EncryptInt spinResult, EncryptFloat spinBetRate)
	{
		PopupOn();

		mRewardType = rewardType;
		mJuwelFlyObj.transform.localPosition = mJuwelFlySkyPos;
		mJuwelMentState = juwelMentState;

		// Reward is the product truncated to int. For example, 150 × 1.5 gives 225, and 7 × 1.5 =
		// 10.5 gives 10.
		mEncryptReward.Value = (int)(spinResult.Value * spinBetRate.Value);

		// Only SpinBet fills the multiplication labels; the other states show just the result
		// label set below.
		switch(mJuwelMentState)
		{
			case JuwelMentState.SpinBet :
				SetJuwelBetMentCoinChip(mNormalJuwelMentObjs[(int)mJuwelMentState], spinResult.Value, spinBetRate.Value); 
				break;
		}

		SetJuwelResultMentCoinChip(mNormalJuwelMentObjs[(int)mJuwelMentState]); 
		mNormalJuwelMentObjs[(int)mJuwelMentState].SetActive(true);

		iTween.Stop(mJuwelFlyObj);
		iTween.MoveFrom(mJuwelFlyObj, iTween.Hash("y", mJuwelFlySkyTopPos, "islocal", true, "time", 1f, "oncomplete", "SpinJuwelWaitStartOnSky", "oncompletetarget", gameObject));
	}

	private void SetJuwelBetMentCoinChip(GameObject juwelMentObj, int spinResult, float spinBetRate)
	{
		UILabel juwelCoinAmountLabel = juwelMentObj.transform.FindChild("labelCoinAmount").gameObject.GetComponent<UILabel>();
		UILabel juwelCoinAmountBackLabel = juwelMentObj.transform.FindChild("labelCoinAmountBack").gameObject.GetComponent<UILabel>();
		UISprite juwelCoinIconSps = juwelMentObj.transform.FindChild("Sprite (spin_CoinIcon)").gameObject.GetComponent<UISprite>();
		
		juwelCoinIconSps.spriteName = mRewardType == SolreVel.SpinRewardType.Chip? "spin_ChipIcon" : "spin_CoinIcon";
		// Shows the factors before multiplying, for example "150 x 1.5". The back label copies the
		// same text.
		juwelCoinAmountLabel.text = spinResult + " x " + spinBetRate;
		juwelCoinAmountBackLabel.text = juwelCoinAmountLabel.text;
	}

	public void SpinJuwelMoveStartOnBottom()
	{
		PopupOn();

		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel_Wing, 1.0f);

		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.SpinPopup, true);
		// Takes the pause lock "CameraControl"; this class does not release it.
		GPBaseGamePause.LockPause("CameraControl");

		mJuwelFlyObj.transform.localPosition = mJuwelFlyNormalPos;
		AdjustJuwelMent(JuwelMentState.SpinStart);

		iTween.Stop(mJuwelFlyObj);
		// The jewel rises from y -1000 to its stored y of 0.
		iTween.MoveFrom(mJuwelFlyObj, iTween.Hash("y", -1000, "islocal", true, "time", 1f, "oncomplete", "SpinJuwelWaitStartOnBottom", "oncompletetarget", gameObject));
	}

	private void SpinJuwelWaitStartOnBottom()
	{
		// Tweens from y 0 to the current y, which is also 0, so nothing moves. The tween only
		// delays the next callback by mJuwelWaitTime.
		iTween.MoveFrom(mJuwelFlyObj, iTween.Hash("y", 0, "islocal", true, "time", mJuwelWaitTime, "oncomplete", "SpinJuwelWaitEndOnBottom", "oncompletetarget", gameObject));
	}

	private void SpinJuwelWaitEndOnBottom()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_Up_2, 1.0f);
		// Leaves upward to y 1000 before the popup is unloaded.
		iTween.MoveTo(mJuwelFlyObj, iTween.Hash("y", 1000f, "islocal", true, "time", 1f, "oncomplete", "SpinJuwelMoveEndOnBottom", "oncompletetarget", gameObject));
	}

	private void SpinJuwelMoveEndOnBottom()
	{
		JuwelMentObjOff();
		cameraController.CameraMoveTo(GPBaseCameraControl.CameraPos.Top);
		GPBasePopupRoot.UnloadLazy(mJuwelFlyObj);
	}

	private void SpinJuwelWaitStartOnSky()
	{
		// The same no-movement delay as on the bottom flight, from 5000 to the current 5000.
		iTween.MoveFrom(mJuwelFlyObj, iTween.Hash("y", mJuwelFlySkyPos.y, "islocal", true, "time", mJuwelWaitTime, "oncomplete", "SpinJuwelWaitEndOnSky", "oncompletetarget", gameObject));
	}

	private void SpinJuwelWaitEndOnSky()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_Up_2, 1.0f);
		// Descends to 3800 before the popup is unloaded.
		iTween.MoveTo(mJuwelFlyObj, iTween.Hash("y", mJuwelFlySkyBottomPos, "islocal", true, "time", 1f, "oncomplete", "SpinJuwelMoveEndOnSky", "oncompletetarget", gameObject));
	}

	private void SpinJuwelMoveEndOnSky()
	{
		JuwelMentObjOff();
		cameraController.CameraMoveTo(GPBaseCameraControl.CameraPos.Bottom);
		GPBasePopupRoot.UnloadLazy(mJuwelFlyObj);
	}
} // GPBaseJuwelFlyEffect

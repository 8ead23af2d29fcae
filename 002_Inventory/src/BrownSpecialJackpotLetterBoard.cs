/*
 * Coordinates the special stage's jackpot letter board, its rotating display and the stage-wide
 * win effects. Awake wires child components and scene objects and gives the display its back
 * reference before Start refreshes it. PushGetLetter marks a letter and either refreshes the
 * display or, when the service reports the jackpot complete, runs the win sequence. That sequence
 * is a pause lock, a 1 s animation, the win effect, and a popup whose close clears letters, pays
 * the reward and resets board and display. WinEffectOn and WinEffectOff switch the effect sets and
 * start or stop the stage colour flashing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BrownSpecialJackpotLetterBoard : JackpotLetterBoard
{
	[NonSerialized] public BrownSpecialJackpotLetterController letterController;
	public BrownSpecialJackpotLightController lightController;

	BrownSpecialJackpotDisplay display;
	/// <summary>
	/// Name under which the game pause is locked during the win animation; LockPause and
	/// UnlockPause must use the same string.
	/// </summary>
	private const string pauseLockName = "JackpotManager";

	private GameObject winEffectObj;

	private GameObject jackpotWinEffectSet;
	private GameObject stageSpotlightEffectSet;

	private Renderer stageRenderer;
	/// <summary>
	/// Colours cycled on the stage materials during the win effect; if the list is empty, Awake
	/// fills it with eleven default colours.
	/// </summary>
	[SerializeField]
	private List<Color> stageMaterialColorList;

	#region ------------ life cycle

	void Awake()
	{
		display = gameObject.GetComponentInChildren<BrownSpecialJackpotDisplay>();
		// Must be set before the display's first RefreshJackpotLetter, which reads
		// letterBoard.letterController.
		display.letterBoard = this;
		letterController = gameObject.GetComponentInChildren<BrownSpecialJackpotLetterController>();
		lightController = gameObject.GetComponentInChildren<BrownSpecialJackpotLightController>();

		winEffectObj = GameUtility.FindRecursively(gameObject, "JackpotWinAnimation");

		jackpotWinEffectSet = GameUtility.FindFast("JackpotWinEffect");
		// Effect sets start in the normal state, with the win effects hidden and the spotlight
		// shown.
		jackpotWinEffectSet.SetActive(false);

		stageSpotlightEffectSet = GameUtility.FindFast("StageSpotLightEffect");
		stageSpotlightEffectSet.SetActive(true);

		GameObject stageObj = GameUtility.FindFast("O_main_back_001");
		stageRenderer = stageObj.GetComponent<Renderer>();

		if (stageMaterialColorList.Count == 0)
		{
			stageMaterialColorList = new List<Color>();
			stageMaterialColorList.Add(Color.blue);
			stageMaterialColorList.Add(Color.black);
			stageMaterialColorList.Add(Color.clear);
			stageMaterialColorList.Add(Color.cyan);
			stageMaterialColorList.Add(Color.gray);
			stageMaterialColorList.Add(Color.green);
			stageMaterialColorList.Add(Color.grey);
			stageMaterialColorList.Add(Color.magenta);
			stageMaterialColorList.Add(Color.red);
			stageMaterialColorList.Add(Color.white);
			stageMaterialColorList.Add(Color.yellow);
		}
	}

	void Start()
	{
		// The display queue is still empty here, so DisplayOn starts nothing; RefreshJackpotLetter
		// queues the three panels and starts the rotation.
		display.DisplayOn();
		display.RefreshJackpotLetter();

		SetStageColor(Color.white);
	}

	#endregion

	public void PushGetLetter(SolreVel.JackpotAlphabetType letterType)
	{
		letterController.SetGetLetter(letterType);

		// completeJackpot is read after the letter is set; when it is true the display is not
		// refreshed here but in the win popup's close callback.
		if (BrownSpecialStageService.Instance.completeJackpot)
		{
			ShowJackpotWin();
		}
		else
		{
			display.RefreshJackpotLetter();
		}
	}

	private void ShowJackpotWin()
	{
		GPBaseMain.Instance.ArrangePopup(SolreVel.PopupName.Null);

		// The reward amount is read now and passed into the coroutine, so later changes in the
		// service do not alter what is paid.
		StartCoroutine(JackpotWinCoroutine(BrownSpecialStageService.Instance.rewardJackpotAmount));
	}

	private IEnumerator JackpotWinCoroutine(int jackpotAmount)
	{
		// Pause stays locked only for the 1 s animation and is released before the popup opens.
		GPBaseGamePause.LockPause(pauseLockName);

		winEffectObj.SetActive(true);
		winEffectObj.GetComponent<tk2dSpriteAnimator>().Play();

		yield return new WaitForSeconds(1f);

		winEffectObj.SetActive(false);

		// 잭팟 획득 이펙트 시작
		WinEffectOn();

		GPBaseGamePause.UnlockPause(pauseLockName);

		// This callback runs only when the winner popup closes: letters are cleared in the
		// service, the music changes, the reward is paid, and the board and display are reset.
		BrownSpecialJackpotWinPopup winnerPopup = LazyPopupManager.Instance.Open<BrownSpecialJackpotWinPopup>(SolreVel.PopupName.JackpotWinner, () => {

			BrownSpecialStageService.Instance.ClearJackpotLetter();

			// 배경음 변경
			SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_BrownSpecial_Drop_Jackpot_Coin);

			// 획득 코인 지급
			GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.JackpotAlphabet, jackpotAmount);

			// 잭팟 문자 갱신
			letterController.ResetLetter();

			display.RefreshJackpotLetter();
		});
		winnerPopup.OpenManual(false, jackpotAmount);
	}

	public void WinEffectOn()
	{
		jackpotWinEffectSet.SetActive(true);
		stageSpotlightEffectSet.SetActive(false);

		// Started by name so WinEffectOff can stop it with StopCoroutine(string), which only stops
		// coroutines started through the string overload.
		StartCoroutine("ChangeStageMaterialColorAnimation");
	}

	public void WinEffectOff()
	{
		jackpotWinEffectSet.SetActive(false);
		stageSpotlightEffectSet.SetActive(true);

		StopCoroutine("ChangeStageMaterialColorAnimation");

		// Restores white, the same colour Start sets.
		SetStageColor(new Color(1f, 1f, 1f, 1f));
		SoundDefine.PlayGameBGM();
	}

	private IEnumerator ChangeStageMaterialColorAnimation()
	{
		int iColor = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.2f);

			SetStageColor(stageMaterialColorList[iColor]);

			// Applies the next colour every 0.2 s and wraps after the last one; with the eleven
			// default colours a full cycle takes 2.2 s. The loop runs until WinEffectOff stops it.
			iColor = (++iColor) % stageMaterialColorList.Count;
		}
	}

	private void SetStageColor(Color color)
	{
		// Sets _Color on the shared materials, so every renderer sharing those materials changes
		// too, not just this stage object.
		for (int i = 0; i < stageRenderer.sharedMaterials.Length; ++i)
		{
			stageRenderer.sharedMaterials[i].SetColor("_Color", color);
		}
	}


	public override Transform GetLetterTransform(SolreVel.JackpotAlphabetType letterType)
	{
		// Letter positions come from the letter controller; the board adds no offset of its own.
		return letterController.GetLetterTransform(letterType);
	}
}

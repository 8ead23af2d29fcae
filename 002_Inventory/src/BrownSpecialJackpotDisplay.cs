/*
 * Rotates three panels of jackpot information on a child display: current jackpot score, win count
 * and accumulated coin total. displayQueue holds the panels still to show. StartDisplay animates
 * the head panel in with iTween, MoveCenterComp holds it and moves it out, and MoveLeftComp hides
 * it and starts the next panel. When the queue is empty, MoveLeftComp calls RefreshJackpotLetter
 * instead, which reloads values from BrownSpecialStageService and queues all three panels again.
 * The rotation therefore never stops by itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BrownSpecialJackpotDisplay : MonoBehaviour
{
	/// <summary>
	/// These values are also array indices into mJackpotDisplaySet and centerWaitTimes, and each
	/// name must match a child object's name; Max is the array length.
	/// </summary>
	private enum DisplayState
	{
		CurrentScore,
		WinCount,
		AccumulatedScore,
		Max,
	}

	/// <summary>
	/// Queue entry naming which panel to show; Letter defaults to Coin_JackpotLetter_L when no
	/// letter is given.
	/// </summary>
	private struct DisplayInfo
	{
		public DisplayState State;
		public SolreVel.JackpotAlphabetType Letter;
		public DisplayInfo(DisplayState state, SolreVel.JackpotAlphabetType letter = SolreVel.JackpotAlphabetType.Coin_JackpotLetter_L)
		{
			State = state;
			Letter = letter;
		}
	}

	/// <summary>
	/// Assigned by BrownSpecialJackpotLetterBoard in its Awake; RefreshJackpotLetter dereferences
	/// it, so it must be set before the first refresh.
	/// </summary>
	[NonSerialized] public BrownSpecialJackpotLetterBoard letterBoard;

	private GameObject[] mJackpotDisplaySet;
	private GameObject currDisplayObj;
	/// <summary>
	/// Seconds each panel holds in the centre, indexed by DisplayState, with one entry per shown
	/// panel.
	/// </summary>
	private float[] centerWaitTimes = new float[] { 3.0f, 3.0f, 3.0f };
	
	private Queue<DisplayInfo> displayQueue;
	/// <summary>
	/// True from StartDisplay until MoveLeftComp or ResetDisplay; DisplayOn checks it to avoid
	/// starting a second animation.
	/// </summary>
	private bool mIsMoving;
	private List<SolreVel.JackpotAlphabetType> prevLetterList;
	private List<SolreVel.JackpotAlphabetType> currLetterList;
	/// <summary>
	/// prevJackpotScore is the score last shown and currJackpotScore the latest from the service;
	/// their difference drives the increase label.
	/// </summary>
	private long prevJackpotScore;
	private long currJackpotScore;
	private int scaleInOutCount;

	#region ------------ life cycle

	void Awake()
	{
		displayQueue = new Queue<DisplayInfo>();
		prevLetterList = new List<SolreVel.JackpotAlphabetType>();
		currLetterList = new List<SolreVel.JackpotAlphabetType>();

		mJackpotDisplaySet = new GameObject[(int)DisplayState.Max];
		// Panels are found by the enum names "CurrentScore", "WinCount" and "AccumulatedScore", so
		// renaming either the enum values or the objects breaks the lookup.
		mJackpotDisplaySet[(int)DisplayState.CurrentScore] = GameUtility.FindRecursively(gameObject, DisplayState.CurrentScore.ToString());
		mJackpotDisplaySet[(int)DisplayState.WinCount] = GameUtility.FindRecursively(gameObject, DisplayState.WinCount.ToString());
		mJackpotDisplaySet[(int)DisplayState.AccumulatedScore] = GameUtility.FindRecursively(gameObject, DisplayState.AccumulatedScore.ToString());

		// Initial state
		foreach (int letter in BrownSpecialStageService.Instance.letterList)
		{
			currLetterList.Add((SolreVel.JackpotAlphabetType)letter);
		}
		// Both scores start equal, so the first CurrentScore panel shows no increase.
		prevJackpotScore = currJackpotScore = BrownSpecialStageService.Instance.jackpotAmount;
	}

	#endregion

	/// <summary>
	/// Starts the queue head only when nothing is animating; with an empty queue it does nothing.
	/// </summary>
	public void DisplayOn()
	{
		if (mIsMoving == false)
			StartDisplay();
	}

	/// <summary>
	/// Snapshots letters and score and updates the letter board. It then abandons any panel
	/// mid-animation and restarts the rotation from CurrentScore.
	/// </summary>
	public void RefreshJackpotLetter()
	{
		prevLetterList.Clear();
		prevLetterList.AddRange(currLetterList);
		currLetterList.Clear();
		
		foreach (int letter in BrownSpecialStageService.Instance.letterList)
		{
			currLetterList.Add((SolreVel.JackpotAlphabetType)letter);
		}
		currJackpotScore = BrownSpecialStageService.Instance.jackpotAmount;

		// 잭팩 문자 갱신
		letterBoard.letterController.UpdateLetter();

		//디스플레이 갱신
		ResetDisplay();
		// Clearing before enqueueing keeps a refresh during a rotation from leaving stale or
		// duplicate entries.
		displayQueue.Clear();
		displayQueue.Enqueue(new DisplayInfo(DisplayState.CurrentScore));
		displayQueue.Enqueue(new DisplayInfo(DisplayState.WinCount));
		displayQueue.Enqueue(new DisplayInfo(DisplayState.AccumulatedScore));
		StartDisplay();
	}

	private void ResetDisplay()
	{
		mIsMoving = false;
		if (null != currDisplayObj)
		{
			iTween.Stop(currDisplayObj);
			currDisplayObj.SetActive(false);
			currDisplayObj = null;
		}
	}

	private void StartDisplay()
	{
		if (displayQueue.Count == 0)
			return;

		// Peek leaves the entry at the head, where both callbacks read it again; only MoveLeftComp
		// removes it.
		DisplayInfo dpInfo = displayQueue.Peek();

		mIsMoving = true;
		currDisplayObj = mJackpotDisplaySet[(int)dpInfo.State];
		currDisplayObj.SetActive(true);
		// Each panel starts below at local y -100, rises to y 5 in 1 s after a 0.2 s delay, and
		// then MoveCenterComp is invoked on this object.
		currDisplayObj.transform.localPosition = new Vector3(0f, -100f, 0f);
		// Move Center
		iTween.MoveTo(currDisplayObj, iTween.Hash("y", 5, "delay", 0.2f, "time", 1.0f, "islocal", true
							, "oncomplete", "MoveCenterComp", "oncompletetarget", gameObject)
						);

		// Contents are filled immediately, while the panel is still rising.
		DisplayContentsSetting(dpInfo);
	}

	void MoveCenterComp()
	{
		// Holds the panel for its centerWaitTimes entry (3 s), then moves it up to y 100 in 1 s.
		// One panel takes 0.2 + 1 + 3 + 1 = 5.2 s, so a full rotation of three takes about 15.6 s.
		// iTween finds this method and MoveLeftComp by name through oncomplete, so renaming them
		// breaks the rotation.
		DisplayState state = displayQueue.Peek().State;

		// Delay and Move
		iTween.MoveTo(currDisplayObj, iTween.Hash("y", 100, "time", 1.0f, "delay", this.centerWaitTimes[(int)state]
						, "islocal", true, "oncomplete", "MoveLeftComp", "oncompletetarget", gameObject)
					);
	}

	void MoveLeftComp()
	{
		mIsMoving = false;
		currDisplayObj.SetActive(false);
		currDisplayObj = null;
		// The finished entry is removed only here.
		displayQueue.Dequeue();

		if (displayQueue.Count == 0)
		{
			// With the queue empty, values are reloaded and all three panels requeued, which
			// restarts the cycle.
			RefreshJackpotLetter();
		}
		else
		{
			StartDisplay();
		}
	}

	/// <summary>
	/// Writes the score with N0 grouping, so 1234567 appears as "1,234,567" under a comma-grouping
	/// culture. When the score rose, the up label shows "A" followed by the difference and joins
	/// the row. For example, prev 1000 and curr 1500 give "A500".
	/// </summary>
	private void SetNextCurrentScore(DisplayInfo dpInfo)
	{
		List<GameObject> gameObjects = new List<GameObject>();

		GameObject tempObj = mJackpotDisplaySet[(int)DisplayState.CurrentScore];
		UISprite sprite = GameUtility.FindRecursively<UISprite>(tempObj.transform, "Sprite (Coin)", false);
		UILabel label = GameUtility.FindRecursively<UILabel>(tempObj.transform, "Label (Score)", false);
		UILabel upScoreLabel = GameUtility.FindRecursively<UILabel>(tempObj.transform, "Label (UpScore)", false);
		
		upScoreLabel.gameObject.SetActive(false);
		label.text = currJackpotScore.ToString("N0");
		gameObjects.Add(sprite.gameObject);
		gameObjects.Add(label.gameObject);

		if (currJackpotScore > prevJackpotScore)
		{
			upScoreLabel.gameObject.SetActive(true);
			upScoreLabel.text = "A"+(currJackpotScore - prevJackpotScore);
			gameObjects.Add(upScoreLabel.gameObject);
		}

		// 정렬
		if (gameObjects.Count != 0)
		{
			// Centres the row, then shifts the coin sprite 5 left and, when shown, the increase
			// label 10 right.
			GameUtility.SetHorizentalAlign(gameObjects, SolreVel.HorizentalAlign.Center, 0f);
			GameUtility.SetOffsetLocalPosition(gameObjects[0].transform, new Vector3(-5f, 0f, 0f));
			if (gameObjects.Count==3)
			{
				GameUtility.SetOffsetLocalPosition(gameObjects[2].transform, new Vector3(10f, 0f, 0f));
			}
		}

		// prev catches up after display, so an unchanged score on the next cycle shows no increase
		// label.
		this.prevJackpotScore = currJackpotScore;
	}

	private void SetNextWinCount(DisplayInfo dpInfo)
	{
		List<GameObject> gameObjects = new List<GameObject>();

		GameObject tempObj = mJackpotDisplaySet[(int)DisplayState.WinCount];

		UISprite sprite = GameUtility.FindRecursively<UISprite>(tempObj.transform, "Sprite (Coin)", false);
		UILabel label = GameUtility.FindRecursively<UILabel>(tempObj.transform, "Label (Score)", false);
		// The win count is read straight from the service at display time rather than from the
		// snapshot taken in RefreshJackpotLetter.
		label.text = BrownSpecialStageService.Instance.jackpotTotalCount.ToString("N0");
		gameObjects.Add(sprite.gameObject);
		gameObjects.Add(label.gameObject);

		// 정렬
		if (gameObjects.Count != 0)
		{
			GameUtility.SetHorizentalAlign(gameObjects, SolreVel.HorizentalAlign.Center, 0f);
			GameUtility.SetOffsetLocalPosition(gameObjects[0].transform, new Vector3(-5f, 0f, 0f));
		}
	}

	private void SetNextAccumulatedScore(DisplayInfo dpInfo)
	{
		List<GameObject> gameObjects = new List<GameObject>();

		GameObject tempObj = mJackpotDisplaySet[(int)DisplayState.AccumulatedScore];

		UISprite sprite = GameUtility.FindRecursively<UISprite>(tempObj.transform, "Sprite (Coin)", false);
		UILabel label = GameUtility.FindRecursively<UILabel>(tempObj.transform, "Label (Score)", false);
		// The accumulated total is likewise read from the service when the panel is shown.
		label.text = BrownSpecialStageService.Instance.jackpotCointTotalCount.ToString("N0");
		gameObjects.Add(sprite.gameObject);
		gameObjects.Add(label.gameObject);

		// 정렬
		if (gameObjects.Count != 0)
		{
			GameUtility.SetHorizentalAlign(gameObjects, SolreVel.HorizentalAlign.Center, 0f);
			GameUtility.SetOffsetLocalPosition(gameObjects[0].transform, new Vector3(-5f, 0f, 0f));
		}
	}

	/// <summary>
	/// Picks the filler for the panel; a state without a case, such as Max, fills nothing.
	/// </summary>
	private void DisplayContentsSetting(DisplayInfo dpInfo)
	{
		switch(dpInfo.State)
		{
		case DisplayState.CurrentScore :
			SetNextCurrentScore(dpInfo);
			break;
			
		case DisplayState.WinCount :
			SetNextWinCount(dpInfo);
			break;
			
		case DisplayState.AccumulatedScore :
			SetNextAccumulatedScore(dpInfo);
			break;
		}
	}
}

/*
 * Runs the normal-mode jackpot letter board. Awake adds the letter, display and light components
 * to this object and looks up the scene objects it needs. Start shows or hides the board by player
 * level and turns on syncing. While syncing is on and play is not interrupted, Update asks
 * JackpotManager for jackpot data every 50 counted seconds and refreshes the display when the
 * reply arrives. A win plays a one-second animation under a global pause lock, switches on the
 * jackpot sky, then opens a winner popup whose callback grants the reward, plays the queued gifts,
 * clears the letters and restores the day scenery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalJackpotLetterBoard : JackpotLetterBoard {

	/// <summary>
	/// Seconds of counted frame time between jackpot requests; Update compares elapsedTimeSync
	/// against it.
	/// </summary>
	private const int waitResetJackpotTime = 50;
    
    // Global Pause
	private const string pauseLockName = "JackpotManager";

    /// <summary>
    /// These three are added by AddComponent in Awake on this same GameObject, so they are null
    /// until Awake has run.
    /// </summary>
    [NonSerialized] public NormalJackpotLetterController gamePlay_JackpotLetterControl;
    [NonSerialized] public NormalJackpotDisplay gamePlay_JackpotDisplay;
    [NonSerialized] public NormalJackpotLightController gamePlay_JackpotLightControl;
    
	protected UISprite mJackpotScorePanel;
	protected GameObject mJackpotBackLight;
	protected GameObject mJackpotBackPanel;

	protected GameObject mJackpotDozerBar;
	protected GameObject mDayCloud;

    protected GameObject mJackpotWinAnim;
    protected GameObject mJackpotSky;

	protected string mJackpotOriginTexName;

    /// <summary>
    /// Set by ShowJackpot and read later by the popup callback and the log call, where it is cast
    /// to int; the unchecked cast drops the high bits of values above int.MaxValue.
    /// </summary>
    private long jackpotAmount;

	// Notify
	public List<ItemData> sallyGiftList = new List<ItemData>();

    private void Awake() {
        gamePlay_JackpotLetterControl = gameObject.AddComponent<NormalJackpotLetterController>();
        gamePlay_JackpotDisplay = gameObject.AddComponent<NormalJackpotDisplay>();
        gamePlay_JackpotLightControl = gameObject.AddComponent<NormalJackpotLightController>();

        mJackpotScorePanel = GameUtility.FindFast("Sprite (Backboard)", FindOptions.FastFind).GetComponent<UISprite>();
        mJackpotWinAnim = GameUtility.FindFast("U_JackpotCountSet", FindOptions.FastFind).transform.FindChild("JackpotWinAnimation").gameObject;
        mJackpotBackLight = GameUtility.FindFast("O_Fever", FindOptions.FastFind);
        mJackpotBackPanel = GameUtility.FindFast("O_main_back_001", FindOptions.FastFind);
        mJackpotDozerBar = GameUtility.FindFast("O_dozer_bar", FindOptions.FastFind);
        mDayCloud = GameUtility.FindFast("O_Cloud", FindOptions.FastFind);
        mJackpotSky = GameUtility.FindRecursively(mJackpotBackPanel.transform, "Jackpot_Sky");

        // The atlas and the sprite name both come from BaseGameId, so the backboard matches the
        // current base game; MakePixelPerfect then resizes the sprite to the new art.
        GameObject textureBundle = AssetBundlePatchManager.Instance.LoadPrefab("Character", string.Format("Atlas_InGame_{0}", GlobalService.Instance.BaseGameId));
        mJackpotScorePanel.atlas = textureBundle.GetComponent<UIAtlas>();
        mJackpotScorePanel.spriteName = string.Format("JackpotCount_{0}", GlobalService.Instance.BaseGameId);
		
		mJackpotScorePanel.MakePixelPerfect();
		mJackpotBackLight.SetActive(false);
		mJackpotSky.SetActive(false);

		// InitialLetterCheck
		elapsedTimeSync = waitResetJackpotTime;
    }

    /// <summary>
    /// Awake has already added gamePlay_JackpotDisplay by the time this runs, and
    /// SetJackpotLevelDistriction uses it.
    /// </summary>
    private void Start() {
		// SetDistriction
		SetJackpotLevelDistriction();
		
		// StartSync
		StartSync();
	}

	/// <summary>
	/// Pause and Resume only flip the sync flag and keep elapsedTimeSync, so counting resumes where
	/// it stopped; below level 5 Resume does nothing, because StartSync checks the level again.
	/// </summary>
	public void Pause() {
		StopSync();
	}
	public void Resume() {
		StartSync();
	}

	#region jackpotSetting
	/// <summary>
	/// Below level 5 the rank button is hidden, the lock sprite shown and the display turned off.
	/// From level 5 the button is wired through UIButtonMessage to call OnOpenJackpotDisplayRank by
	/// name, so renaming that method breaks the button.
	/// </summary>
	public void SetJackpotLevelDistriction() {
		GameObject jackpotRoot = GameUtility.FindFast("U_JackpotCountSet", FindOptions.FastFind);
		GameObject jackpotButton = GameUtility.FindRecursively(jackpotRoot.transform, "Button (JackpotRank)");
		GameObject jackpotLevelLock = GameUtility.FindRecursively(jackpotRoot.transform, "Sprite (open_level_01)");
		if(IsJackpotLetterShowCondition()) {
			jackpotButton.SetActive(true);
			UIButtonMessage openJackpotDisplayMessage = jackpotButton.GetComponent<UIButtonMessage>();
			openJackpotDisplayMessage.target = gameObject;
			openJackpotDisplayMessage.functionName = "OnOpenJackpotDisplayRank";
			jackpotLevelLock.SetActive(false);
			gamePlay_JackpotDisplay.DisplayOn();
			gamePlay_JackpotDisplay.RefreshJackpotLetter(false);
		} else {
			jackpotButton.SetActive(false);
			jackpotLevelLock.SetActive(true);
			gamePlay_JackpotDisplay.DisplayOff();
		}
	}

	/// <summary>
	/// Taps are ignored while the game is paused, so the rank popup cannot open during a pause.
	/// </summary>
	void OnOpenJackpotDisplayRank() {
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true) {
			return;
		}
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		LazyPopupManager.Instance.Open(SolreVel.PopupName.JackpotDisplayRank);
	}
	#endregion

	/// <summary>
	/// The letters are cleared only when the cheer popup runs its callback.
	/// </summary>
	public void ShowFriendJackpot(DORTERIOJackpotWinnger winner) {
		JackpoptCheerUpPopup cheerup = LazyPopupManager.Instance.Open<JackpoptCheerUpPopup>(SolreVel.PopupName.JackpotWinFriend);
		cheerup.OpenManual(winner, delegate{
			ResetJackpotInfo();
		});
	}
	
	/// <summary>
	/// The amount goes into a field because the coroutine and the popup callback read it later; a
	/// second call before the popup closes overwrites it.
	/// </summary>
	public void ShowJackpot(long amount, bool bTripleSeven) {
        jackpotAmount = amount;
		StartCoroutine(WinJackpotEffect(bTripleSeven));
	}
	
	IEnumerator WinJackpotEffect(bool bTripleSeven) {
		// The lock covers only the one-second letter animation and is released before the popup
		// opens.
		GPBaseGamePause.LockPause(pauseLockName);

		// 레터 달성 애니메이션
		mJackpotWinAnim.SetActive(true);
		mJackpotWinAnim.GetComponent<tk2dSpriteAnimator>().Play();
		yield return new WaitForSeconds(1f);
		mJackpotWinAnim.SetActive(false);
		
		JackpotEffectOn();
		GPBaseGamePause.UnlockPause(pauseLockName);

		// Popup Open
		JackpotWinnerPopup winnerPopup = LazyPopupManager.Instance.Open<JackpotWinnerPopup>(SolreVel.PopupName.JackpotWinner);
		// Inside the callback, the reward and the gifts are handled first; only then are the
		// letters cleared and the normal sky restored.
		winnerPopup.OpenManual(bTripleSeven, jackpotAmount, delegate() {
			// Open callback	
			CheckScoreAniEnd();
			ResetJackpotInfo();
			JackpotEffectOff();
		});

		// GSL
		if(bTripleSeven) {
			// A triple-seven win is logged with no letter list. Otherwise the display fills a new
			// list with the letters the player holds.
			GlobalService.Instance.GameStateLog.AddGameStateWowJackpot((int)jackpotAmount, null);
		} else {
			List<SolreVel.JackpotAlphabetType> myLetterList = new List<SolreVel.JackpotAlphabetType>();
			gamePlay_JackpotDisplay.GetMyLetterList(ref myLetterList);
			GlobalService.Instance.GameStateLog.AddGameStateWowJackpot((int)jackpotAmount, myLetterList);
		}
	}
	
	/// <summary>
	/// Grants the reward, hands the collected gifts to the stage controller, then empties
	/// sallyGiftList so the same gifts are not played again on the next win.
	/// </summary>
	private void CheckScoreAniEnd () {
		// Reward
		GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.JackpotAlphabet, (int)jackpotAmount);

		// Add SallyGift In reward animation end
		NormalStageController.ChildInstance.PlaySallyGift(sallyGiftList);
		sallyGiftList.Clear();
	}
	
	/// <summary>
	/// JackpotEffectOn and JackpotEffectOff are mirror images: the back light and sky come on and
	/// the day clouds go off, and the reverse.
	/// </summary>
	private void JackpotEffectOn() {
		mJackpotBackLight.SetActive(true);
		mDayCloud.SetActive(false);
		mJackpotSky.SetActive(true);
		mJackpotSky.animation.Play();
	}
	
	private void JackpotEffectOff() {
		mJackpotBackLight.SetActive(false);
		mDayCloud.SetActive(true);
		mJackpotSky.animation.Stop();
		mJackpotSky.SetActive(false);
	}
	
	private void ResetJackpotInfo() {
		gamePlay_JackpotLetterControl.ClearLetter();
	}
	
#region JackpotSyncSystem
	/// <summary>
	/// Awake seeds this with 50, so the first frame that counts sends a request at once.
	/// </summary>
	private float elapsedTimeSync;
	private bool isStart;

	public void StartSync() {
		if(IsJackpotLetterShowCondition() == false) {
			return;
		}
		isStart = true;
	}

	public void StopSync() {
		isStart = false;
	}
	
	/// <summary>
	/// Time is not added while sync is stopped, during a UI event or outside game mode, so those
	/// stretches do not count toward the 50 seconds.
	/// </summary>
	private void Update() {
		if(isStart == false) {
			return;
		}
		// Check Pause
        if (LD_HSPController.Instance.IsUiEvent()) {
            return;
        }
        if (AppEnvironment.Instance.IsGameMode() == false) {
            return;
        }
		// Example: at 60 frames per second, about 3000 counted frames add up to 50 seconds.
		elapsedTimeSync += Time.deltaTime;
		if(elapsedTimeSync < waitResetJackpotTime) {
			return;
		}
		// The count resets before the request goes out, so the next request comes 50 counted
		// seconds later whenever the reply arrives; the display refreshes in the reply callback.
		elapsedTimeSync = 0f;
		
		// Request
		JackpotManager.Instance.RequestGetJackpot(() => { gamePlay_JackpotDisplay.RefreshJackpotLetter(true); });
	}
	
	/// <summary>
	/// Sets the count to zero, which puts off the next request by a full 50 seconds.
	/// </summary>
	public void ResetJackpotTimer() {
		elapsedTimeSync = 0;
	}
#endregion
	
#region Static Methods
	/// <summary>
	/// Subtracts 100 to turn a letter value into a board position: 100 gives index 0 and 110 gives
	/// index 10, the last of the controller's 11 slots.
	/// </summary>
	public static int ConvertAlphabetToIndex (SolreVel.JackpotAlphabetType type) {
		return ((int)type - 100);
	}

	/// <summary>
	/// The same level-5 check controls both whether the board is shown and whether syncing may
	/// start.
	/// </summary>
	public static bool IsJackpotLetterShowCondition() {
		return (GlobalService.Instance.Player.Level >= 5);
	}
#endregion
	
	public override Transform GetLetterTransform(SolreVel.JackpotAlphabetType letterType) {
        return gamePlay_JackpotLetterControl.GetLetterTransform(letterType);
	}
}

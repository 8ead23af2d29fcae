/*
 * Shows a reward popup during chain combo play and hides it after a timed wait that does not count
 * paused time. Start finds the popup under a scene object, sets the title sprite for the player's
 * language and hides the popup. ComboRewardOn fills the popup by reward type, opens it and starts
 * AutoActiveOff. ComboRewardOff closes the popup early, but only when its coin type matches the
 * one stored by the last ComboRewardOn. The fields waitPopupTime and dropCoinType are set by
 * ComboRewardOn and read later by the coroutines.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// チェインコンボゲーム中表示ポップアップ(N専用)
/// </summary>
public class GPBaseChainComboPopup : MonoBehaviour { 

	/// <summary>
	/// Delay between starting the close transition and deactivating the popup, used by both
	/// AutoActiveOff and ComboRewardOff.
	/// </summary>
	private const float waitPopupOffTime = 0.3f;				// チェインコンボポップアップOFFウエイト時間
	/// <summary>
	/// Seconds of display added per dropped coin when ComboRewardOn computes waitPopupTime.
	/// </summary>
	private const float dropCoinTime     = 0.2f;				// コインドロップカウント

	// 報酬ポップアップ
	private Transform tsRewardPopup;								// 報酬ポップアップ
	private GameObject mGoFeverEventPopup;
	private GameObject mGoRewardPopupBg;
	private GameObject mGoBgShine;
	
	/// <summary>
	/// Coin type of the last reward shown; ComboRewardOff acts only when it is asked for this same
	/// type.
	/// </summary>
	private SolreVel.CoinType dropCoinType;

	/// <summary>
	/// Display length read by AutoActiveOff on each loop step; every ComboRewardOn call overwrites
	/// it.
	/// </summary>
	private float waitPopupTime = 5.0f;								// チェインコンボポップアップON時間

	// ----------------------------------------------------------------------
	// コンストラクタ
	// ----------------------------------------------------------------------
	public GPBaseChainComboPopup()  {
	}

	// ----------------------------------------------------------------------
	// 開始
	// ----------------------------------------------------------------------
	private void Start() {

		// ポップアップ参照
		GameObject popupObject = GameObject.Find("U_mainChainCombo");
		// When the scene object is missing, tsRewardPopup stays null, so ComboRewardOn returns at
		// its null check and ComboRewardOff does nothing.
		if (popupObject==null) {
			return;
		}

		// 報酬ポップアップの参照
		tsRewardPopup = popupObject.transform.FindChild("ChainRewardBoard");

		mGoFeverEventPopup = GameUtility.FindRecursively(tsRewardPopup, "EventSet", false);
		mGoRewardPopupBg = GameUtility.FindRecursively(tsRewardPopup, "Sprite (chain_Reward_bg)", false);
		mGoBgShine = GameUtility.FindRecursively(tsRewardPopup, "O_BGShine_Slot", false);

		mGoFeverEventPopup.SetActive(false);

		// ポップアップ
		if (tsRewardPopup==null) {
			return;
		}

		// タイトル部分
		UISprite title = tsRewardPopup.FindChild("MoveSet/Sprite(title)").GetComponent<UISprite>();

		// 言語別にスプライトを変更
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp) {
			title.spriteName = "chain_RewardText_jp";
		}
		else {
			title.spriteName = "chain_RewardText";
		}

		title.MakePixelPerfect();
			
		// The popup stays hidden until ComboRewardOn activates it.
		tsRewardPopup.gameObject.SetActive(false);
	}

	// ----------------------------------------------------------------------
	// 報酬ON
	// ----------------------------------------------------------------------
	public void ComboRewardOn( GPBaseParcialPopup.ParcialContentsType type, int chainComboId, int dropAmount) {
		if (dropAmount != 0) {
			// For example, dropAmount 10 gives 0.2 * 10 + 1.5 = 3.5 seconds, while zero falls back
			// to 5 seconds.
			waitPopupTime = dropCoinTime * dropAmount + 1.5f;
		}
		else {
			waitPopupTime = 5.0f;
		}

		// 報酬ポップアップの参照
		Transform rewardPopup = tsRewardPopup;
		if (rewardPopup==null) {
			return;
		}
			
		UISprite name = rewardPopup.FindChild("MoveSet/Sprite(item)").GetComponent<UISprite>();
		UISysFontLabel3 text = rewardPopup.FindChild("MoveSet/Label(itemText)").GetComponent<UISysFontLabel3>();		// NGUIのテキストでは行間調整が出来ないので独自のフォントを使用

		// Shower, Shake and any type not listed here share the plain coin reward.
		switch (type) {
		case GPBaseParcialPopup.ParcialContentsType.ChainComboClearBonus:
			dropCoinType = SolreVel.CoinType.O_Coin_ChipBox100;
			name.spriteName = "chain_Reward_clear";
			text.Text = MessageStr.GetParcialPopupText((int)MessageStr.ParcialPopupTextType.RewardBonus_ClearBoard);
			break;

		case GPBaseParcialPopup.ParcialContentsType.ChainComboChip:
			dropCoinType = SolreVel.CoinType.O_Coin_Chip;
			name.spriteName = "chain_Reward_chip";
			text.Text = MessageStr.GetParcialPopupText((int)MessageStr.ParcialPopupTextType.RewardBonus_SpinChip);
			break;

		case GPBaseParcialPopup.ParcialContentsType.ChainComboShower:
		case GPBaseParcialPopup.ParcialContentsType.ChainComboShake:
		default:
			dropCoinType = SolreVel.CoinType.O_Coin_1;
			name.spriteName = "chain_Reward_coin";
			text.Text = MessageStr.GetParcialPopupText((int)MessageStr.ParcialPopupTextType.RewardBonus_Coin);
			break;
		}

		// With no fever panel, the background keeps its narrow width and the shine is centred.
		// Otherwise the background is widened and the shine is moved left to make room for the
		// fever panel.
		if (IsIgnoreChainComboFeverEvent()) {
			mGoRewardPopupBg.transform.localScale = new Vector3(263, 188, 1);
			mGoBgShine.transform.localPosition = new Vector3(0f, 0f, 0f);
			mGoFeverEventPopup.SetActive(false);
		}
		else {
			mGoRewardPopupBg.transform.localScale = new Vector3(382, 188, 1);
			mGoBgShine.transform.localPosition = new Vector3(-63f, 0f, 0f);

			// The fever sprite name is built from the rewardId of the first chain event entry.
			string spriteName = string.Format("chain_Reward_Fever_{0}", GlobalService.Instance.SaleBonusMgr.ChainEventInfoList[0].rewardId);

			mGoFeverEventPopup.SetActive(true);
			GameUtility.SetSpriteProperty(GameUtility.FindRecursively<UISprite>(mGoFeverEventPopup, "Sprite (chain_Reward_Fever)", false), spriteName, true);
		}

		name.MakePixelPerfect();

		rewardPopup.gameObject.SetActive(true);

		// ポップアップ演出
		PopupTransition pop = rewardPopup.GetComponent<PopupTransition>();
		if (pop != null) {
			// MoveSet scale is set to one before Open, as it also is after each close.
			pop.transform.FindChild("MoveSet").localScale = Vector3.one;
			pop.Open();
		}

		// Each call starts a new AutoActiveOff. One that is already running keeps its own timer
		// but reads the updated waitPopupTime.
		StartCoroutine(AutoActiveOff(rewardPopup.gameObject));
		NormalStageController.ChildInstance.gamePlay_ChainCenterPopup.PopupOn(chainComboId);
	}

	// ----------------------------------------------------------------------
	// フィーバータイム中の表示はすり抜け
	// ----------------------------------------------------------------------
	private bool IsIgnoreChainComboFeverEvent() {
		// 通常のチェインコンボであれば無視
		if (!GlobalService.Instance.SaleBonusMgr.IsChainComboFeverEvent(GlobalService.Instance.CurrentGameId)) {
			// Returns true, hiding the fever panel, when the current game has no chain combo fever
			// event.
			return true;
		}

		// 5面以下かつランダム一文字報酬であれば無視
		if (GlobalService.Instance.Player.Level < 5 && GlobalService.Instance.SaleBonusMgr.ChainEventInfoList[0].rewardId == ChainComboFeverRewardId.RANDOM_LETTER) {
			// Players below level 5 do not see the fever panel for the random-letter reward.
			return true;
		}

		return false;
	}

	// ----------------------------------------------------------------------
	// 一時停止ウエイト
	// ----------------------------------------------------------------------
	private IEnumerator WaitForPause() {
		// Polls every 0.1 seconds for as long as the game stays paused.
		while (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			yield return new WaitForSeconds(0.1f);
		}
	}

	// ----------------------------------------------------------------------
	// 演出停止
	// ----------------------------------------------------------------------
	private IEnumerator AutoActiveOff(GameObject go) {
		// 経過時間
		float effectTimer = 0;
		// The timer moves forward 0.1 seconds per step, and only after the pause wait ends, so
		// paused time is not counted. With waitPopupTime at 3.5, this takes about 35 steps.
		while (effectTimer < waitPopupTime) {
			yield return StartCoroutine(WaitForPause());
			yield return new WaitForSeconds(0.1f);
			effectTimer += 0.1f ;
		}

		PopupTransition popupTransition = go.transform.GetComponent<PopupTransition>();
		if (popupTransition != null) {
			popupTransition.Close();
		}
		// Waiting here lets the close transition play before the object is deactivated.
		yield return new WaitForSeconds(waitPopupOffTime);
		go.SetActive(false);
		if (popupTransition != null) {
			popupTransition.transform.FindChild("MoveSet").localScale = Vector3.one;
		}
	}

	// ----------------------------------------------------------------------
	// 報酬OFF
	// ----------------------------------------------------------------------
	public IEnumerator ComboRewardOff(SolreVel.CoinType coinType) {
		
		// A different coin type leaves the popup as it is, and the coroutine just yields once.
		if (dropCoinType == coinType) {
			// ポップアップOffはStartに入れている

			// 報酬ポップアップの参照
			GameObject rewaedPopup = (tsRewardPopup != null) ? tsRewardPopup.gameObject : null;
			if ( rewaedPopup != null) {
				// ポップアップ演出
				PopupTransition pop = rewaedPopup.transform.GetComponent<PopupTransition>();
				if (pop != null) {
					pop.Close();
				}

				yield return new WaitForSeconds(waitPopupOffTime);

				rewaedPopup.SetActive(false);
				if (pop != null) {
					pop.transform.FindChild("MoveSet").localScale = Vector3.one;
				}
			}
		}

		// The final yield makes the iterator yield at least once on every path, including when the
		// coin type does not match.
		yield return null;
	}
}

/*
 * Drops coins onto the pusher board over time, and also drops jackpot letters and gift items
 * through coroutines. Callers queue amounts with the Start methods, and each unpaused Update
 * releases coins from every nonzero counter at a fixed interval until that counter reaches zero.
 * Keyed ShowerState and ChainRewardShowerState entries hold reward lists, so each coin they drop
 * can be tagged with the next reward. Every drop asks the coin queue's GetCoin for a coin and
 * hands it to the dozer plate; when GetCoin returns null, the counter stays as it is and the drop
 * is tried again on a later interval. Save stores the counters and the two dictionary references
 * in SaveGameState, and Load restarts each nonzero shower through the same Start methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pacing and tagging state for one daily mission reward shower. It is keyed by shower type name
/// and is serializable, so it can be kept in SaveGameState.
/// </summary>
[Serializable]
public class ShowerState
{
	/// <summary>
	/// Seconds that must build up in elapsedTime before the next coin drops.
	/// </summary>
	public float dropTime;
	/// <summary>
	/// Start methods set this to 1.0, so with a dropTime of 1.0 the first coin drops on the first
	/// unpaused frame.
	/// </summary>
	public float elapsedTime;
	/// <summary>
	/// Coins still to drop; the entry is removed on the Update after this reaches zero.
	/// </summary>
	public int count;
	/// <summary>
	/// Position in missionRewardHistoryList of the reward to attach to the next dropped coin; it
	/// advances only after a successful drop.
	/// </summary>
	public int index;
	public GameObject coinMakerBox;
	public ParticleSystem particleEffect;
	public SolreVel.CoinType coinType;
	public List<LineDailyMissionRewardHistory> missionRewardHistoryList;
}

/// <summary>
/// Same pacing as ShowerState, but for chain combo fever rewards, with rewardId stamped onto every
/// tagged coin.
/// </summary>
[Serializable]
public class ChainRewardShowerState
{
	public float dropTime;
	public float elapsedTime;
	public int count;
	public int index;
	public GameObject coinMakerBox;
	public ParticleSystem particleEffect;
	public SolreVel.CoinType coinType;
	public List<ItemData> chainComboFeverReward;
	public ChainComboFeverRewardId rewardId;
}

public class CoinShower : MonoBehaviour
{
	/// <summary>
	/// Delay in seconds between starting a shower and its first sound.
	/// </summary>
	private const float soundDelayTime = 0.5f;
	/// <summary>
	/// Minimum seconds between drop ticks for every fixed counter except the chip box one.
	/// </summary>
	private const float droppedTime = 0.1f;
	/// <summary>
	/// Chip box coins drop at most once per second.
	/// </summary>
	private const float droppedChipBoxTime = 1.0f;
	/// <summary>
	/// Number of coins the plate coin shower tries to drop in each tick.
	/// </summary>
	private const int mOnceCoinDropCount = 3;
	private const int mOnceChipDropCount = 3;

	/// <summary>
	/// Returns the same list that JackpotShower consumes, so changes made through it affect the
	/// letters still pending.
	/// </summary>
	public List<JackpotLetter> LettersForShower
	{
		get {
			return jackpotLetters;
		}
	}

	/// <summary>
	/// Found in Start. Their collider bounds define the areas coins spawn in.
	/// </summary>
	private GameObject coinMakerBoxNormal;
	private GameObject coinMakerBoxRare100;

	private ParticleSystem mShowerParticleJackpot;
	private ParticleSystem mShowerParticleRare100;

	private bool isPause = false;
	/// <summary>
	/// Flipped on each zigzag bot call, so those calls alternate between two column offsets.
	/// </summary>
	private bool isZig = false;

	/// <summary>
	/// Per-counter timers; each resets to zero when a tick fires.
	/// </summary>
	private float elapsedTimeCoinShowerOnBar = 0;
	private float elapsedTimeCoinShowerOnPlate = 0;
	private float elapsedTimeChipShowerOnBar = 0;
	private float elapsedTimeChipShowerOnPlate = 0;
	private float elapsedTimeJackpotCoinShower = 0;
	private float elapsedTimeChipBox100ShowerOnPlate = 0;

	/// <summary>
	/// Coins left to drop per counter. Start methods add to these, so overlapping showers add up.
	/// </summary>
	private int countJackpotCoin = 0;
	private int countCoinOnBar = 0;
	private int countChipOnBar = 0;
	private int countCoinOnPlate = 0;
	private int countChipOnPlate = 0;
	private int countChipBox100OnPlate = 0;

	private List<JackpotLetter> jackpotLetters;
	/// <summary>
	/// Invoked once each time the jackpot counter drops to zero.
	/// </summary>
	public Action onFinishedByJackpot;

	/// <summary>
	/// Keys are ShowerType member names; GetDropPos parses them back to choose the drop area.
	/// </summary>
	Dictionary<string, ShowerState> mShowerInfoDictionary = new Dictionary<string, ShowerState>();
	Dictionary<string, ChainRewardShowerState>  mChainFeverShowerInfoDictionary = new Dictionary<string, ChainRewardShowerState>();
	/// <summary>
	/// Gift items waiting to be dropped by SallyGiftShower, taken from the front.
	/// </summary>
	List<ItemData> sallyGiftList = new List<ItemData>();


	/// <summary>
	/// The particle references are found here, before any Start runs, because Start switches them
	/// off; the maker boxes are looked up in Start.
	/// </summary>
	void Awake()
	{
		jackpotLetters = new List<JackpotLetter>();

		mShowerParticleJackpot = GameUtility.FindFast("Particle (JackpotShower)", "FastFind").GetComponent<ParticleSystem>();
		mShowerParticleRare100 = GameUtility.FindFast("Particle (RareShower)", "FastFind").GetComponent<ParticleSystem>();
	}

	// Use this for initialization
	void Start()
	{
		coinMakerBoxNormal = GameUtility.FindFast("Coin_ShowerBox", "FastFind");
		coinMakerBoxRare100 = GameUtility.FindFast("Coin_Shower100Box", "FastFind");
		mShowerParticleJackpot.gameObject.SetActive(false);
		mShowerParticleRare100.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (isPause) {
			return;
		}
		UpdateCoinShowerOnBar();
		UpdateCoinShowerOnPlate();
		UpdateJackpotCoinShower();
		UpdateChipShowerOnBar();
		UpdateChipShowerOnPlate();
		UpdateChipBox100OnPlate();
		// Keys are copied into a list first because UpdateObjectShower removes finished entries,
		// and removing while enumerating Keys directly would throw.
		if((mShowerInfoDictionary != null) && (mShowerInfoDictionary.Count > 0))
		{
			List<string> keyList = new List<string>(mShowerInfoDictionary.Keys);
			foreach(var showerType in keyList)
			{
				UpdateObjectShower(showerType, mShowerInfoDictionary[showerType]);
			}
		}
		if((mChainFeverShowerInfoDictionary != null) && (mChainFeverShowerInfoDictionary.Count > 0))
		{
			List<string> keyList = new List<string>(mChainFeverShowerInfoDictionary.Keys);
			foreach(var showerType in keyList)
			{
				UpdateObjectShower(showerType, mChainFeverShowerInfoDictionary[showerType]);
			}
		}
	}

	/// <summary>
	/// ジャックポットドロップシーケンスパーティクル on/off
	/// </summary>
	/// <param name="isEnable">If set to <c>true</c> is effect.</param>
	public void SetEffectJackpot(bool isEnable)
	{
		mShowerParticleJackpot.gameObject.SetActive(isEnable);
	}

	/// <summary>
	/// 100枚以上ドロップシーケンスパーティクル on/off
	/// </summary>
	/// <param name="isEnable">If set to <c>true</c> is effect.</param>
	public void SetEffectRare100(bool isEnable)
	{
		mShowerParticleRare100.gameObject.SetActive(isEnable);
	}

	/// <summary>
	/// Save.
	/// </summary>
	/// <param name="saveState">Save state.</param>
	public void Save(SaveGameState saveState)
	{
		saveState.jackpotCoinShower = countJackpotCoin;
		saveState.coinShowerOnBar = countCoinOnBar;
		saveState.chipShowerOnBar = countChipOnBar;
		saveState.coinShowerOnPlate = countCoinOnPlate;
		saveState.chipShowerOnPlate = countChipOnPlate;
		saveState.chipBox100ShowerOnPlate = countChipBox100OnPlate;
		saveState.showerInfoDictionary = mShowerInfoDictionary;
		saveState.chainFeverShowerInfoDictionary = mChainFeverShowerInfoDictionary;
	}

	/// <summary>
	/// To load!
	/// </summary>
	/// <param name="gameState">Game state.</param>
	public void Load(SaveGameState gameState)
	{
		// Each nonzero counter is replayed through its Start method, so the sounds and particle
		// effects start again along with the count.
		if (0 < gameState.jackpotCoinShower) {
			StartJackpotCoinShower(gameState.jackpotCoinShower);
		}

		if (0 < gameState.coinShowerOnBar) {
			StartCoinShowerOnBar(gameState.coinShowerOnBar);
		}

		if (0 < gameState.chipShowerOnBar) {
			StartChipShowerOnBar(gameState.chipShowerOnBar);
		}

		if (0 < gameState.coinShowerOnPlate) {
			StartCoinShowerOnPlate(gameState.coinShowerOnPlate);
		}

		if (0 < gameState.chipShowerOnPlate) {
			StartChipShowerOnPlate(gameState.chipShowerOnPlate);
		}

		if (0 < gameState.chipBox100ShowerOnPlate) {
			StartChipBox100ShowerOnPlate(gameState.chipBox100ShowerOnPlate);
		}
		// Mission showers resume with their saved dropTime; the overload rebuilds index from the
		// list length and the remaining count.
		foreach(KeyValuePair<string, ShowerState> showerInfo in  gameState.showerInfoDictionary)
		{
			if (0 < showerInfo.Value.count) {
				StartMissionRewardShower(showerInfo.Value.coinType, showerInfo.Key, showerInfo.Value.count, showerInfo.Value.missionRewardHistoryList, showerInfo.Value.dropTime);
			}
		}
		foreach(KeyValuePair<string, ChainRewardShowerState> showerInfo in  gameState.chainFeverShowerInfoDictionary)
		{
			if (0 < showerInfo.Value.count) {
				StartShortGoalRewardShower(showerInfo.Value.coinType, showerInfo.Key, showerInfo.Value.count, showerInfo.Value.chainComboFeverReward, showerInfo.Value.rewardId, showerInfo.Value.dropTime);
			}
		}
	}

	public void Pause()
	{
		isPause = true;
	}

	public void Resume()
	{
		isPause = false;
	}

	/// <summary>
	/// コインシャワーのサウンド遅延再生
	/// </summary>
	IEnumerator StartCoinShowerSoundCoroutine()
	{
		yield return new WaitForSeconds(soundDelayTime);
		SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Shower);
	}
	
	/// <summary>
	/// コインシャワーのサウンド遅延再生
	/// </summary>
	IEnumerator StartCoinShowerSoundCoroutineOnPlate()
	{
		SoundDefine.PlayVoice(SoundDefine.VoiceType.Good);
		yield return new WaitForSeconds(soundDelayTime);
		// Plays the voice at once, then after 0.5 s the shower sound twice, one second apart.
		for (int i = 0; i < 2; i++) {
			SoundDefine.Play(SoundDefine.SoundId.UI_100_CoinShower);
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Queues chain combo fever rewards as one shower, one coin per reward item.
	/// </summary>
	public void StartShortGoalRewardShower(List<ItemData> chainComboFeverReward, List<ChainComboFeverEventRewardInfo> chainEventInfoList)
	{
		// An empty reward list returns before chainEventInfoList[0] is read.
		if(chainComboFeverReward.Count == 0)
		{
			return;
		}
		
		// The coin type and shower type come from the ChainComboFever table row for the first
		// event's rewardId. The coin type string must name a SolreVel.CoinType member, or
		// Enum.Parse throws.
		int recID   = DataMap.GetInstance().GetIDByCondition("ChainComboFever", "RewardID", chainEventInfoList[0].rewardId.ToString());
		string coinType = DataMap.GetInstance().GetStrData("ChainComboFever", "CoinType", recID);
		string showerType = DataMap.GetInstance().GetStrData("ChainComboFever", "ShowerType", recID);
		SolreVel.CoinType coin = (SolreVel.CoinType)Enum.Parse(typeof(SolreVel.CoinType), coinType);

		if(mChainFeverShowerInfoDictionary.ContainsKey(showerType))
		{
			// If a shower of this type is already running, rewards are appended and count is
			// raised to cover them.
			mChainFeverShowerInfoDictionary[showerType].chainComboFeverReward.AddRange(chainComboFeverReward);
			mChainFeverShowerInfoDictionary[showerType].count += chainComboFeverReward.Count;
		}
		else
		{
			ChainRewardShowerState showerInfo = new ChainRewardShowerState();

			showerInfo.coinType = coin;
			showerInfo.elapsedTime = 1.0f;
			showerInfo.dropTime = 1.0f;
			showerInfo.count = chainComboFeverReward.Count;
			// The caller's list is stored directly, so later AddRange calls on this entry also
			// grow that list.
			showerInfo.chainComboFeverReward = chainComboFeverReward;
			showerInfo.rewardId = chainEventInfoList[0].rewardId;

			mChainFeverShowerInfoDictionary.Add(showerType, showerInfo);
		}
	}

	/// <summary>
	/// Used by Load to rebuild a chain shower from saved state.
	/// </summary>
	public void StartShortGoalRewardShower(SolreVel.CoinType coinType, string showerType, int amount, List<ItemData> chainComboFeverReward, ChainComboFeverRewardId rewardId, float dropTimeGab = 1.0f)
	{
		// When an entry already exists, the rewards are appended but count is left unchanged.
		if(mChainFeverShowerInfoDictionary.ContainsKey(showerType))
		{
			mChainFeverShowerInfoDictionary[showerType].chainComboFeverReward.AddRange(chainComboFeverReward);
		}
		else
		{
			ChainRewardShowerState showerInfo = new ChainRewardShowerState();

			showerInfo.coinType = coinType;
			showerInfo.elapsedTime = 1.0f;
			showerInfo.dropTime = 1.0f;
			showerInfo.count = amount;
			// The remaining count marks the tail of the list. For example, 5 rewards with 2 left
			// gives index 3, so drops resume at the first untagged reward.
			showerInfo.index = chainComboFeverReward.Count - amount;
			showerInfo.chainComboFeverReward = chainComboFeverReward;
			showerInfo.rewardId = rewardId;

			mChainFeverShowerInfoDictionary.Add(showerType, showerInfo);
		}
	}

	/// <summary>
	/// The mission counterpart of the list overload above, using the DailyMissionReward table row
	/// of the first entry's rewardId.
	/// </summary>
	public void StartMissionRewardShower(List<LineDailyMissionRewardHistory> missionRewardInfoList)
	{
		int recID   = DataMap.GetInstance().GetIDByCondition("DailyMissionReward", "RewardEnumID", missionRewardInfoList[0].rewardId.ToString());
		string coinType = DataMap.GetInstance().GetStrData("DailyMissionReward", "CoinType", recID);
		string showerType = DataMap.GetInstance().GetStrData("DailyMissionReward", "ShowerType", recID);
		SolreVel.CoinType coin = (SolreVel.CoinType)Enum.Parse(typeof(SolreVel.CoinType), coinType);

		if(mShowerInfoDictionary.ContainsKey(showerType))
		{
			mShowerInfoDictionary[showerType].missionRewardHistoryList.AddRange(missionRewardInfoList);
			mShowerInfoDictionary[showerType].count += missionRewardInfoList.Count;
		}
		else
		{
			ShowerState showerInfo = new ShowerState();

			showerInfo.coinType = coin;
			showerInfo.elapsedTime = 1.0f;
			showerInfo.dropTime = 1.0f;
			showerInfo.count = missionRewardInfoList.Count;
			showerInfo.missionRewardHistoryList = missionRewardInfoList;

			mShowerInfoDictionary.Add(showerType, showerInfo);
		}
	}

	/// <summary>
	/// Used by Load to rebuild a mission shower.
	/// </summary>
	public void StartMissionRewardShower(SolreVel.CoinType coinType, string showerType, int amount, List<LineDailyMissionRewardHistory> missionRewardInfoList, float dropTimeGab = 1.0f)
	{
		// When an entry already exists, only count is raised; the saved list is not merged.
		if(mShowerInfoDictionary.ContainsKey(showerType))
		{
			mShowerInfoDictionary[showerType].count += amount;
		}
		else
		{
			ShowerState showerInfo = new ShowerState();

			showerInfo.coinType = coinType;
			showerInfo.elapsedTime = 1.0f;
			showerInfo.dropTime = dropTimeGab;
			showerInfo.count = amount;
			// For example, 4 history entries with 1 coin left gives index 3, the last entry.
			showerInfo.index = missionRewardInfoList.Count - amount;
			showerInfo.missionRewardHistoryList = missionRewardInfoList;

			mShowerInfoDictionary.Add(showerType, showerInfo);
		}
	}
	
	/// <summary>
	/// Every call starts a new delayed sound, so overlapping calls play overlapping sounds.
	/// </summary>
	public void StartChipShowerOnBar(int amount)
	{
		// コインシャワーのサウンド遅延再生
		StartCoroutine(StartCoinShowerSoundCoroutine());

		countChipOnBar += amount;
	}

	public void StartCoinShowerOnBar(int amount)
	{
		// コインシャワーのサウンド遅延再生
		StartCoroutine(StartCoinShowerSoundCoroutine());

		countCoinOnBar += amount;
	}

	public void StartCoinShowerOnPlate(int amount)
	{
		// StopCoroutine with a string stops only coroutines that were started with the same
		// string, so both calls use the name. This restarts the voice instead of stacking it.
		StopCoroutine("StartCoinShowerSoundCoroutineOnPlate");
		StartCoroutine("StartCoinShowerSoundCoroutineOnPlate");
		countCoinOnPlate += amount;

		// 100枚以上コインドロップシーケンスのエフェクト
		SetEffectRare100(true);
	}

	public void StartChipShowerOnPlate(int amount)
	{
		StopCoroutine("StartCoinShowerSoundCoroutineOnPlate");
		StartCoroutine("StartCoinShowerSoundCoroutineOnPlate");
		countChipOnPlate += amount;

		// 100枚以上コインドロップシーケンスのエフェクト
		SetEffectRare100(true);
	}

	/// <summary>
	/// No sound or effect is started for chip box showers.
	/// </summary>
	public void StartChipBox100ShowerOnPlate(int amount)
	{
		countChipBox100OnPlate += amount;
	}

	public void StartJackpotCoinShower(int amount)
	{
		// コインシャワーのサウンド遅延再生
		StartCoroutine(StartCoinShowerSoundCoroutine());
		countJackpotCoin += amount;

		// ジャックポットシーケンスのエフェクトボタン
		SetEffectJackpot(true);
	}

	public bool IsJackpotCoinShower()
	{
		return countJackpotCoin > 0;
	}

	private void UpdateCoinShowerOnBar()
	{
		if (countCoinOnBar <= 0) {
			return;
		}

		// Time builds up only while the counter is nonzero and the component is unpaused.
		elapsedTimeCoinShowerOnBar += Time.deltaTime;
		if (elapsedTimeCoinShowerOnBar < droppedTime) {
			return;
		}

		// Resetting to zero throws away any overshoot, so ticks depend on frame rate. At 30 fps
		// three frames sum to about 0.0999 s, so a coin drops every fourth frame, about 0.133 s
		// apart.
		elapsedTimeCoinShowerOnBar = 0;
		// A failed drop leaves the counter as it is; since the timer was already reset, the retry
		// comes a full interval later.
		if (!DropCoin(SolreVel.CoinType.O_Coin_1, GetSequencePosOnBar())) {
			return;
		}

		//バーンドロップ終了したらガイド削除
		if( (--countCoinOnBar == 0) && (AppEnvironment.Instance.IsNormalGameMode()) ) {
			StartCoroutine( NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOff(SolreVel.CoinType.O_Coin_1) );
		}
	}

	private void UpdateCoinShowerOnPlate()
	{
		if (countCoinOnPlate <= 0) {
			return;
		}

		elapsedTimeCoinShowerOnPlate += Time.deltaTime;
		if (elapsedTimeCoinShowerOnPlate < droppedTime) {
			return;
		}

		elapsedTimeCoinShowerOnPlate = 0;
		// Up to three coins drop per tick. For example, 100 coins take 34 ticks: 33 full ticks of
		// 3 coins, then one more coin.
		for (int i = 0; i < mOnceCoinDropCount; i++) {
			if (!DropCoin(SolreVel.CoinType.O_Coin_1, GetSequencePosOnPlate())) {
				// One failed drop ends this tick; the coins not yet dropped wait for the next
				// tick.
				return;
			}

			// The Rare100 effect is shared with the chip plate shower, so whichever counter
			// reaches zero first switches it off.
			if (--countCoinOnPlate == 0) {
				// 100枚以上コインドロップシーケンスのエフェクト終了
				SetEffectRare100(false);
				break;
			}
		}
	}

	private void UpdateJackpotCoinShower()
	{
		if (countJackpotCoin <= 0) {
			return;
		}

		elapsedTimeJackpotCoinShower += Time.deltaTime;
		if (elapsedTimeJackpotCoinShower < droppedTime) {
			return;
		}

		elapsedTimeJackpotCoinShower = 0;
		// Jackpot coins use the bar drop area.
		if (!DropCoin(SolreVel.CoinType.O_Coin_1, GetSequencePosOnBar())) {
			return;
		}

		if (--countJackpotCoin == 0) {
			// ジャックポットシーケンスのエフェクトボタン終了
			SetEffectJackpot(false);

			if (onFinishedByJackpot != null) {
				onFinishedByJackpot();
			}
		}
	}

	private void UpdateChipShowerOnBar()
	{
		if (countChipOnBar <= 0) {
			return;
		}
		
		elapsedTimeChipShowerOnBar += Time.deltaTime;
		if (elapsedTimeChipShowerOnBar < droppedTime) {
			return;
		}
		
		elapsedTimeChipShowerOnBar = 0;
		if (!DropCoin(SolreVel.CoinType.O_Coin_Chip, GetSequencePosOnBar())) {
			return;
		}
		
		//バーンドロップ終了したらガイド削除
		if( (--countChipOnBar == 0) && (AppEnvironment.Instance.IsNormalGameMode()) ) {
			StartCoroutine( NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOff(SolreVel.CoinType.O_Coin_Chip) );
		}
	}

	/// <summary>
	/// Unlike plate coins, plate chips drop one per tick.
	/// </summary>
	private void UpdateChipShowerOnPlate()
	{
		if (countChipOnPlate <= 0) {
			return;
		}

		elapsedTimeChipShowerOnPlate += Time.deltaTime;
		if (elapsedTimeChipShowerOnPlate < droppedTime) {
			return;
		}

		elapsedTimeChipShowerOnPlate = 0;
		if (!DropCoin(SolreVel.CoinType.O_Coin_Chip, GetSequencePosOnPlate())) {
			return;
		}

		if (--countChipOnPlate == 0) {
			// 100枚以上コインドロップシーケンスのエフェクト終了
			SetEffectRare100(false);
		}
	}

	/// <summary>
	/// Drops one chip box per second into the plate area.
	/// </summary>
	private void UpdateChipBox100OnPlate()
	{
		if (countChipBox100OnPlate <= 0) {
			return;
		}
		
		elapsedTimeChipBox100ShowerOnPlate += Time.deltaTime;
		if (elapsedTimeChipBox100ShowerOnPlate < droppedChipBoxTime) {
			return;
		}
		
		elapsedTimeChipBox100ShowerOnPlate = 0;
		if (!DropCoin(SolreVel.CoinType.O_Coin_ChipBox100, GetSequencePosOnPlate())) {
			return;
		}
		
		//バーンドロップ終了したらガイド削除
		if( (--countChipBox100OnPlate == 0) && (AppEnvironment.Instance.IsNormalGameMode()) ) {
			StartCoroutine( NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOff(SolreVel.CoinType.O_Coin_1) );
		}
	}

	private void UpdateObjectShower(string showerType, ChainRewardShowerState chainRewardShowerState)
	{
		// A finished entry is removed here, one frame after its last drop, or right away if it was
		// added with a zero count.
		if (chainRewardShowerState.count <= 0) {
			mChainFeverShowerInfoDictionary.Remove(showerType);
			if(mChainFeverShowerInfoDictionary.Count == 0)
			{
				mChainFeverShowerInfoDictionary.Clear();
			}
			return;
		}

		chainRewardShowerState.elapsedTime += Time.deltaTime;
		if (chainRewardShowerState.elapsedTime < chainRewardShowerState.dropTime) {
			return;
		}
		
		chainRewardShowerState.elapsedTime = 0;
		// The drop area depends on the shower type name this entry is keyed by.
		Vector3 pos = GetDropPos(showerType);

		// On failure, count and index stay as they are, so the same reward is retried after the
		// next interval.
		if (!DropChainRewardCoin(chainRewardShowerState.coinType, pos, chainRewardShowerState.chainComboFeverReward, chainRewardShowerState.index, chainRewardShowerState.rewardId)) {
			return;
		}
		
		chainRewardShowerState.count--;
		// index moves forward together with count, so each dropped coin takes the next reward in
		// the list.
		chainRewardShowerState.index++;
	}

	private void UpdateObjectShower(string showerType, ShowerState showerState)
	{
		if (showerState.count <= 0) {
			mShowerInfoDictionary.Remove(showerType);
			if(mShowerInfoDictionary.Count == 0)
			{
				mShowerInfoDictionary.Clear();
			}
			return;
		}
		
		showerState.elapsedTime += Time.deltaTime;
		if (showerState.elapsedTime < showerState.dropTime) {
			return;
		}
		
		showerState.elapsedTime = 0;
		Vector3 pos = GetDropPos(showerType);

		if (!DropDailyRewardCoin(showerState.coinType, pos, showerState.missionRewardHistoryList, showerState.index)) {
			return;
		}
		
		showerState.count--;
		showerState.index++;
	}

	private Vector3 GetDropPos(string showerTypeStr)
	{
		Vector3 pos = Vector3.zero;
		// A name that is not a ShowerType member makes Enum.Parse throw.
		ShowerType showerType = (ShowerType)Enum.Parse(typeof(ShowerType), showerTypeStr);
		switch (showerType) {
		// Only CoinOnBar and ChipOnBar use the bar area; every other type falls to the plate area.
		case ShowerType.CoinOnBar: case ShowerType.ChipOnBar:
			pos = GetSequencePosOnBar();
			break;
		default:
			pos = GetSequencePosOnPlate();
			break;
		}
		return pos;
	}

	/// <summary>
	/// Drops every coin in the same call, in a grid 5 wide and 10 high, so at most 50 coins drop
	/// and any amount above that is ignored. For example, 7 fills row 0 with 5 coins and puts 2 in
	/// row 1.
	/// </summary>
	public void StartCoinShowerOneShot(int amount, SolreVel.CoinType coinType)
	{
		// コインシャワーのサウンド遅延再生
		StartCoroutine(StartCoinShowerSoundCoroutine());
		for (int i = 0; i < 10; i++) {
			for(int j = 0;j < 5; j++) {
				if (--amount < 0) {
					// This exits only the inner loop, but amount stays negative, so each later row
					// breaks at once. DropCoin results are ignored, so failed drops are not
					// retried.
					break;
				}
				DropCoin(coinType, GetRandomPos(j, i));
			}
		}
	}

	public void StartOneShotBot(int coinAmount, bool zigzag)
	{
		if (zigzag) {
			isZig = !isZig;
		}

		const float COIN_DIAMETER = 0.17f;
		for (int i = 0; i < 10; i++) {
			for(int j = 0;j < 5; j++) {
				if (--coinAmount < 0) {
					break;
				}

				Vector3 pos = GetRandomPos(j, i);
				if (isZig) {
					// Shifts each coin by half a diameter, 0.085, on alternate zigzag calls.
					pos.x += COIN_DIAMETER * 0.5f;
				}

				DropCoin(SolreVel.CoinType.O_Coin_1, pos);
			}
		}
	}

	private bool DropDailyRewardCoin(SolreVel.CoinType coinType, Vector3 pos, List<LineDailyMissionRewardHistory> missionRewardHistoryList, int index)
	{
		GameObject coinObj = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, pos);
		if (null == coinObj) {
			return false;
		}

		GPBaseMain.Instance.dozerPlate.AddCoinOnDozer(coinObj);
		CoinBase coinBase = coinObj.GetComponent<CoinBase>();
		// Only coins whose category is MissionReward get reward data, taken from the list at
		// index.
		if(coinBase.coinCategory == SolreVel.CoinCategory.MissionReward && missionRewardHistoryList[index] != null)
		{
			coinBase.historyId = missionRewardHistoryList[index].historyId;
			coinBase.missionRewardId = missionRewardHistoryList[index].missionRewardId;
			coinBase.rewardType = SolreVel.CoinRewardType.DailyMissionReward;
		}
		if(coinType == SolreVel.CoinType.O_Coin_Ruby2)
		{
			// The per-coin amount comes from the daily mission info, and the coin component is
			// treated as CoinRuby2.
			CoinRuby2 coinRuby2 = coinBase as CoinRuby2;
			//1枚単価設定
			coinRuby2.PerAmount = GlobalService.Instance.DailyMission.DailyMissionInfo.perAmount;
		}
		return true;
	}

	private bool DropChainRewardCoin(SolreVel.CoinType coinType, Vector3 pos, List<ItemData> chainComboFeverReward, int index, ChainComboFeverRewardId rewardId)
	{
		GameObject coinObj = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, pos);
		if (null == coinObj) {
			return false;
		}
		
		GPBaseMain.Instance.dozerPlate.AddCoinOnDozer(coinObj);
		CoinBase coinBase = coinObj.GetComponent<CoinBase>();
		if(coinBase.coinCategory == SolreVel.CoinCategory.MissionReward && chainComboFeverReward[index] != null)
		{
			// The reward's itemKey is stored in historyId, and the type is marked as a chain combo
			// event reward.
			coinBase.historyId = chainComboFeverReward[index].itemKey;
			coinBase.chainComboRewardId = rewardId;
			coinBase.rewardType = SolreVel.CoinRewardType.ChainComboEventReward;
		}

		if(coinType == SolreVel.CoinType.O_Coin_Ruby2)
		{
			CoinRuby2 coinRuby2 = coinBase as CoinRuby2;
			//1枚単価設定
			coinRuby2.PerAmount = GlobalService.Instance.SaleBonusMgr.ChainEventInfoList[0].perAmount;
		}
		return true;
	}

	/// <summary>
	/// Returns false when the queue gives no coin, which is the signal the Update methods use to
	/// retry.
	/// </summary>
	private bool DropCoin(SolreVel.CoinType coinType, Vector3 pos)
	{
		GameObject coinObj = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, pos);
		if (null == coinObj) {
			return false;
		}

		GPBaseMain.Instance.dozerPlate.AddCoinOnDozer(coinObj);
		return true;
	}

	private Vector3 GetSequencePosOnBar()
	{
		// The box is switched on only while its collider bounds are read, because a disabled
		// collider reports empty bounds; it is switched off again before returning.
		coinMakerBoxNormal.SetActive(true);
		Vector3 pos = coinMakerBoxNormal.gameObject.transform.position;
		pos.x += SetRandValue(coinMakerBoxNormal.collider.bounds.size.x);
		// x is randomized within the box width, while z is fixed, so bar coins fall along one
		// line.
		pos.z = 2.280852f;
		coinMakerBoxNormal.SetActive(false);
		return pos;
	}

	private Vector3 GetSequencePosOnPlate()
	{
		return GetSequencePos(coinMakerBoxRare100);
	}

	/// <summary>
	/// Gives a random point within the box footprint on x and z, keeping the box's own height.
	/// </summary>
	private Vector3 GetSequencePos(GameObject coinMakerBox)
	{
		coinMakerBox.SetActive(true);
		Vector3 pos = coinMakerBox.transform.position;
		pos.x += SetRandValue(coinMakerBox.collider.bounds.size.x);
		pos.z += SetRandValue(coinMakerBox.collider.bounds.size.z);
		coinMakerBox.SetActive(false);
		return pos;
	}

	/// <summary>
	/// 指定された座標から-１００〜１００の間をランダム取得し、小数点2桁以下隠す
	/// </summary>
	/// <returns>The rand value.</returns>
	/// <param name="boxPosValue">Box position value.</param>
	private float SetRandValue(float boxPosValue)
	{
		// Works in hundredths. For example, a width of 1.5 gives a range of 75, and the integer
		// drawn between -75 and 75 becomes an offset between -0.75 and 0.75 in 0.01 steps.
		float range = boxPosValue / 2 * 100;
		int value = (int)DzWell512Random.Next(-(int)range, (int)range);
		return value * 0.01f;
	}

	/// <summary>
	/// 連続コイン落としでコインの座標をずらして返す関数
	/// </summary>
	private Vector3 GetRandomPos(int x, int y)
	{
		// Grid slots, not random ones: x is the column and y the row.
		coinMakerBoxNormal.SetActive(true);
		Vector3 pos = coinMakerBoxNormal.gameObject.transform.position;

		// The z is 0.1 less than the fixed z used by GetSequencePosOnBar.
		pos.z = 2.180852f;

		const float COIN_DIAMETER = 0.17f;
		const float COIN_H = 0.041f;
		// Columns start at 0.6 of the box width left of centre. For example, a width of 1.0 puts
		// the five columns at -0.6 through 0.08 in steps of 0.17, and each row is raised by one
		// coin thickness of 0.041.
		float x_start = coinMakerBoxNormal.gameObject.collider.bounds.size.x * -0.6f;

		pos.x += x_start + x * COIN_DIAMETER;
		pos.y += y * COIN_H;

		coinMakerBoxNormal.SetActive(false);
		return pos;
	}

	public void PlayJackpotShower()
	{
		// Restarting by name keeps one jackpot letter coroutine running at a time.
		StopCoroutine("JackpotShower");
		StartCoroutine("JackpotShower");
	}

	public void AddJackpotShowerList(List<JackpotLetter> letterList)
	{
		if (letterList == null) {
			return;
		}
		jackpotLetters.AddRange(letterList);
	}

	/// <summary>
	/// Takes letters from the front every 0.2 s. Count is checked on each pass, so letters added
	/// while it runs are dropped too, and the effect switches off once the list is empty.
	/// </summary>
	private IEnumerator JackpotShower()
	{
		SetEffectJackpot(true);
		while (jackpotLetters.Count > 0) {
			JackpotLetter letter = jackpotLetters[0];
			jackpotLetters.Remove(letter);
			CoinJackpotLetter jackpotCoin = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_JackpotLetter, -1).GetComponent<CoinJackpotLetter>();
			jackpotCoin.SetLetter(letter.itemKey, letter.letterId, -1);

			yield return new WaitForSeconds(0.2f);
		}
		SetEffectJackpot(false);
	}

	public void PlaySallyGift()
	{
		StopCoroutine("SallyGiftShower");
		StartCoroutine("SallyGiftShower");
	}

	public void AddSallyGiftList(List<ItemData> list)
	{
		if (list == null || list.Count == 0) {
			return;
		}
		// Stops any running gift drop; the queued items wait until PlaySallyGift is called again.
		StopCoroutine("SallyGiftShower");
		sallyGiftList.AddRange(list);
	}

	/// <summary>
	/// Drops one queued gift item every 0.2 s until the list is empty, creating each one through
	/// MakeSpecialCoinObject with its itemId and itemKey.
	/// </summary>
	private IEnumerator SallyGiftShower()
	{
		while (sallyGiftList.Count > 0) {
			ItemData item = sallyGiftList[0];
			sallyGiftList.Remove(item);
			GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallyGiftExchangeItem, item.itemId, item.itemKey);
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}

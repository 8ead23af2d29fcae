/*
 * Runs the base-game slot machine: points wait in mSlotPoint, shown as lit slotCount lamps and a
 * gauge pointer shifted right per point. Whenever the game is unpaused, no spin is running and
 * points remain, Update spends one point and StartSlotWork asks the server for a spin. The
 * response callback checks the returned machine and result types and turns a mismatch or error
 * into a loss. AfterSlotMachineRunCallback then saves the outcome in instanceSlotState, maps it to
 * a SolreVel.SlotType and starts the reels. Once all three reels report back, CheckSlotPoint plays
 * the result effects and GiveResult grants the reward, clears mIsSlotWorking and clears the saved
 * state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ベースゲームスロットマシーンのコントロールを行うSlotControl
/// </summary>
public class GPBaseSlotControl : MonoBehaviour {
	/// <summary>
	/// Reel animators. StartSlotRolling gives reel i the symbol values[i] from a three-element
	/// array, and OnSlotMoveFinished waits for three completions, so three reels are expected here.
	/// </summary>
	public SlotMotionBase[] slotMotions;
	/// <summary>
	/// Gauge lamps: slotCount[i] is lit for each i below mSlotPoint. AddSlotPoint can raise the
	/// count to mSlotPointMax and light index mSlotPointMax - 1, so the array needs at least that
	/// many entries.
	/// </summary>
	public GameObject[] slotCount;
	private GameObject mSlotCountPointer;
	private int mSlotPoint = 0;
	/// <summary>
	/// Upper bound for mSlotPoint. StartSlotRolling also passes this value as the data-map index
	/// for the reel stop delay.
	/// </summary>
	private const int mSlotPointMax = 10;
	/// <summary>
	/// Set in StartSlotWork before the request and cleared in GiveResult. While it is true, Update
	/// and AddSlotPoint do not start another spin.
	/// </summary>
	protected bool mIsSlotWorking = false;
	private GameObject mSlotLight = null;
	/// <summary>
	/// Key passed on with the granted reward. AfterSlotMachineRunCallback sets it from the item
	/// key, or from the history key for chance, jackpot-spin and event results.
	/// </summary>
	protected long mItemKey = 0;
	public GPBaseSlotPopup gamePlay_SlotPopup;
	
	/// <summary>
	/// Outcome of the current spin, set in AfterSlotMachineRunCallback and read by CheckSlotPoint.
	/// It starts each mapping as SlotLosing.
	/// </summary>
	private SolreVel.SlotType selectedSlotType;
	/// <summary>
	/// Number of reels that have stopped in the current spin. It is reset to zero when the third
	/// one reports.
	/// </summary>
	private int finishedSlotCount = 0;
	/// <summary>
	/// World position of the gauge pointer at zero points, captured in Awake. Every pointer move is
	/// an offset from this point, so the moves never accumulate.
	/// </summary>
	private Vector3 slotCountPointerPos;
	/// <summary>
	/// Machine type actually sent with the last request, after the before-run handlers had a chance
	/// to change it. The response's slotType is compared against it.
	/// </summary>
	private SlotMachineType requestSlotMachineType;
	/// <summary>
	/// Pointer x step per point. For example, 3 points place the pointer 0.18 to the right of
	/// slotCountPointerPos.
	/// </summary>
	private float mSlotCountPosXGab = 0.06f;
	/// <summary>
	/// Length in seconds of the light and punch effects. GPBaseSlotPopup also uses it for how long
	/// the popup stays up.
	/// </summary>
	private readonly float effectTerm = 2.0f;

	// 通常スロット情報
	protected int mItemId = -1;
	
	// セーブ用スロット情報
	public SaveSlotState instanceSlotState = new SaveSlotState();

	// デバッグモード
	private bool mIsSlotDebugMode = false;
	/// <summary>
	/// Result wanted in debug mode. Responses with any other result are dropped and the spin is
	/// requested again.
	/// </summary>
	private SlotMachineResultType mDebugResultType = SlotMachineResultType.LOSE;
	
	/// <summary>
	/// スロット結果演出
	/// </summary>
	public float EffectTerm { get{return effectTerm;} }

	/// <summary>
	/// スロットの稼働状況
	/// </summary>	
	public bool IsSlotWorking{
		get { return mIsSlotWorking; }
	}

	/// <summary>
	/// スロット付与値
	/// </summary>	
	public int SlotPoint{
		get { return mSlotPoint; }
		// Clamps only from above: assigning 15 stores 10, while a negative value is stored
		// unchanged.
		set { mSlotPoint = Mathf.Min(mSlotPointMax, value); }
	}

	//====リクエスト前のコールバック
	public delegate void BeforeSlotMachineRunDelegate(ref SlotMachineType type);
	/// <summary>
	/// Raised before each request with the machine type passed by ref, so a subscriber can replace
	/// the type that is sent.
	/// </summary>
	private event BeforeSlotMachineRunDelegate onBeforeSlotMachineRunEvent;

	/// <summary> 初期化 </summary>
	void Awake()
	{
		// The popup component is added to this same GameObject at runtime, so each control owns
		// exactly one popup.
		gamePlay_SlotPopup = this.gameObject.AddComponent<GPBaseSlotPopup>();

		// スロットライト
		if (null == mSlotLight){
			// The light is looked up only when it is not already assigned, and it starts hidden
			// until SpinLightEffect turns it on.
			mSlotLight = GameObject.Find("E_main_light_02");
			mSlotLight.SetActive(false);
		}

		// The pointer is the "Gage" child of the slots object. Its starting position becomes the
		// zero-point baseline.
		mSlotCountPointer = GameObject.Find("O_Roullette_Slots").transform.FindChild("Gage").gameObject;
		slotCountPointerPos = mSlotCountPointer.transform.position;

		foreach ( var motion in slotMotions ) {
			// Every reel reports its stop to the same handler, which counts them.
			motion.OnFinished = OnSlotMoveFinished;
		}
	}
	
	void Start()
	{
		// Shows the Cony collection badge once when the scene starts, if that reward was already
		// claimed.
		ApplyConyCollectionReward();
	}

	/// <summary>
	/// Rebuilds the gauge from mSlotPoint, for example after Load. If a spin was pending in the
	/// saved state, its stored result is replayed; otherwise a new spin is requested. With zero
	/// points nothing happens, even when the saved state is marked as playing.
	/// </summary>
	public void StartSlot()
	{
		if(mSlotPoint > 0)
		{
			for(int i = 0; i < mSlotPoint; i++){
				slotCount[i].SetActive(true);
			}
			
			MoveToRightSlotPointerPos(mSlotPoint);

			if(instanceSlotState.isPlaying) 
			{
				//====スロット待ちのときはゲーム復帰した時開始を
				mIsSlotWorking = true;
				// The saved result is replayed without a new server request and without spending a
				// point. The working flag is set first so Update does not start a second spin.
				AfterSlotMachineRunCallback(instanceSlotState.slotType, instanceSlotState.resultType, instanceSlotState.prizeId, instanceSlotState.itemKey, instanceSlotState.key);
			}
			else
			{
				// Unlike RestartSlot, this path starts a spin without decrementing mSlotPoint.
				StartSlotWork();
			}
		}
	}

	/// <summary>
	/// スロットのポインター移動
	/// </summary>
	private void MoveToRightSlotPointerPos(int index)
	{
		Vector3 pos = slotCountPointerPos;
		// Example: index 4 gives x = base x + 0.24. The y and z values stay at the baseline.
		pos.x += mSlotCountPosXGab * index;
		mSlotCountPointer.transform.position = pos;   
	}

	/// <summary>
	/// ゲーム再開時のロード処理
	/// </summary>	
	public void Load(SaveSlotState state)
	{
		// Copies into the existing state object. StartSlot later reads isPlaying from this copy to
		// decide whether to replay the pending result.
		instanceSlotState.DeepCopy(state);
	}
	/// <summary>
	/// スロットポイントを増やす関数
	/// </summary>
	public void AddSlotPoint()
	{
		// When idle and unpaused, the new point starts a spin directly and is never stored.
		// Otherwise it is queued. Once the queue is full, further points are dropped.
		if (false == mIsSlotWorking && false == GPBaseMain.Instance.gamePlay_GamePause.isGamePaused){
			StartSlotWork();
		}
		else if (mSlotPoint >= mSlotPointMax){
			// 可視化ポイント
			mSlotPoint = mSlotPointMax;
		}
		else{
			// After this step mSlotPoint is at least 1, so index mSlotPoint - 1 is valid. Example:
			// going from 2 to 3 lights slotCount[2] and moves the pointer to +0.18.
			mSlotPoint = Mathf.Max(mSlotPoint + 1, 0);

			// ゲージ初期化
			slotCount[mSlotPoint - 1].SetActive(true);
			// ゲージ移動
			MoveToRightSlotPointerPos(mSlotPoint);
		}
	}

	/// <summary>
	/// スロット結果判定
	/// </summary>	
	public IEnumerator CheckSlotPoint()
	{
		// On a win, the popup and the light and punch coroutines run, and SpinLightEffect grants
		// the reward when it ends. On a loss, the code waits a data-driven delay plus any pause
		// time and then grants the result directly.
		if (selectedSlotType != SolreVel.SlotType.SlotLosing)
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Perfect);
			// アニメ情報
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation((selectedSlotType == SolreVel.SlotType.SlotEvent)? GPBase2DAnimation.AniType.SlotGood : GPBase2DAnimation.AniType.SlotGet);
			gamePlay_SlotPopup.StartSlotResultPopup(selectedSlotType);
			// Started by name with the slot type as its single argument. The light coroutine is
			// the one that later calls GiveResult.
			StartCoroutine("SpinLightEffect", selectedSlotType);
			StartCoroutine("SpinPunchEffect");
		}
		else 
		{
			// アニメ情報
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();

			// The delay is a data-map integer times 0.1 seconds, so a value of 5 waits 0.5 s.
			yield return new WaitForSeconds(DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 11) * 0.1f);
			// Holds the result back while the game is paused.
			yield return StartCoroutine("WaitForPause");
			
			GiveResult(selectedSlotType);
		}
	}

	void Update()
	{
		// A new spin starts only when the game is unpaused, no spin is running and at least one
		// point is queued.
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused){
			return;
		}

		if (true == mIsSlotWorking) {
			return;
		}

		if (mSlotPoint <= 0){
			return;
		}

		// Runs at most once per frame, and mIsSlotWorking then blocks further calls until the
		// result has been given.
		RestartSlot();
	}

	/// <summary>
	/// スロット再起動
	/// </summary>
	private void RestartSlot()
	{
		if (mSlotPoint > 0){
			// Spends a point before the request. Example: going from 3 to 2 turns off slotCount[2]
			// and moves the pointer back to +0.12.
			mSlotPoint--;
			slotCount[mSlotPoint].SetActive(false);

			MoveToRightSlotPointerPos(mSlotPoint);

			StartSlotWork();
		}
	}

	/// <summary>
	/// スロットの激しい当たり演　ライト点滅
	/// </summary>
	private IEnumerator SpinLightEffect(SolreVel.SlotType slotType)
	{
		// スロットライト
		mSlotLight.SetActive(true);
		// Time advances in 0.1 s steps, and pauses are waited out between steps, so paused time
		// does not count. With EffectTerm 2.0 this takes about 20 steps.
		float effectTimer = 0.0f;
		
		while (effectTimer < EffectTerm) {
			yield return new WaitForSeconds(0.1f);
			yield return StartCoroutine("WaitForPause");
			effectTimer += 0.1f;
		}
		
		mSlotLight.SetActive(false);

		// Winning results are granted here, after the light effect, so a win is granted only once
		// its effect has finished.
		GiveResult(slotType);
	}

	/// <summary> スロットのパンチアニメーション処理 </summary>
	private IEnumerator SpinPunchEffect()
	{
		PunchAnimationOn();

		// Uses the same step timing as the light effect, so the punch animation stops at about the
		// same time.
		float effectTimer = 0.0f;

		while(effectTimer < EffectTerm)
		{
			yield return StartCoroutine("WaitForPause");
			yield return new WaitForSeconds(0.1f);
			effectTimer += 0.1f;
		}

		PunchAnimationOff();
	}

	private void PunchAnimationOn()
	{
		// Starts the punch animation on every reel in slotMotions.
		for(int i = 0; i < slotMotions.Length; i++)
		{
			slotMotions [i].PlayPunchAnimation();
		}
	}
	
	private void PunchAnimationOff()
	{
		// Stops the punch animation on every reel, reversing PunchAnimationOn.
		for(int i = 0; i < slotMotions.Length; i++)
		{
			slotMotions [i].StopPunchAnimation();
		}
	}

	//====リール当たり処理
	private void GiveResult(SolreVel.SlotType slotType)
	{
		int slotValue = 0;
		// Clearing the flag first lets Update start the next queued spin on a following frame.
		mIsSlotWorking = false;

		switch (slotType)
		{
		//====報酬ゲット
		case SolreVel.SlotType.SlotBox:				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_ChipBox, -1, 0); break;
		// Capsule and story album rewards carry the server's item id and key. The box, jewel and
		// magnet rewards pass -1 and 0 instead.
		case SolreVel.SlotType.SlotCapsule:			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Capsule, mItemId, mItemKey); break;
		case SolreVel.SlotType.SlotStoryAlbum: 		GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_StoryAlbum, mItemId, mItemKey); break;
		case SolreVel.SlotType.SlotJuwel:			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SpinJewely, -1, 0); break;
		case SolreVel.SlotType.SlotJackpotJuwel:	GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_JackpotJuwel, -1, mItemKey); break;
		case SolreVel.SlotType.SlotMagnet: 			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Magnet, -1, 0); break;
		case SolreVel.SlotType.SlotChance: 
			SoundDefine.PlayVoice(SoundDefine.VoiceType.Chance);
			// For a chance result, mItemKey holds the history key, which
			// AfterSlotMachineRunCallback substituted.
			NormalStageController.ChildInstance.gamePlayChanceDirection.StartChoice(mItemKey);
			break;

		//====コイン性能変更
		case SolreVel.SlotType.SlotBig:			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get); slotValue = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 17); GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Big, slotValue); break;
		// The strength or duration of the coin change comes from the data map. The big-coin and
		// chip-change cases follow the same pattern with different indexes.
		case SolreVel.SlotType.SlotLong:		SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get); slotValue = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 18); GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Long, slotValue); break;
		case SolreVel.SlotType.SlotChipChange: 	SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get); slotValue = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 54); GPBaseMain.Instance.dozerPlate.ChangeCoinsType(SolreVel.CoinType.O_Coin_Chip, slotValue); break;
			
		//====コイン増減値
		case SolreVel.SlotType.Slot15:	GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineChip, 15, 0);  break; 
		case SolreVel.SlotType.Slot25:	GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineCoin, 25, 0); break; 
		case SolreVel.SlotType.Slot7:
			// Counts the win, then applies the starting jackpot amount and the jackpot amount that
			// the response saved in instanceSlotState, before paying out the reward.
			JackpotManager.Instance.WinJackpotCount++;
			JackpotManager.Instance.ApplyJackpotData(instanceSlotState.initJackpotAmount, null, null, null); 
			GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.Jackpot, (int)instanceSlotState.jackpotAmount, 0);
			break; 
		case SolreVel.SlotType.SlotShake: NormalStageController.ChildInstance.gamePlay_Shaker.BigCoinShake(); break;
			
		//====敵出現
		case SolreVel.SlotType.SlotEvent:
			// The obstacle type depends on the current game id, and the obstacle receives the
			// reward key together with that game id.
			SolreVel.CoinType obstacleType = CoinBaseObstacle.ConvertGameIdToObstacleType(GlobalService.Instance.CurrentGameId);
			GameObject obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(obstacleType);
			obstacle.GetComponent<CoinBaseObstacle>().SetRewardKey(mItemKey, (int)GlobalService.Instance.CurrentGameId);

			// アニメ情報
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break; 

		//====デティクティブ敵出現
		case SolreVel.SlotType.SlotDetectiveSally:
			// Checked again at grant time, so if the event is no longer running the result gives
			// nothing.
			if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent()) {
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallyWanted, mItemId, mItemKey);
			}
			break;
			
		//====ハズレ
		case SolreVel.SlotType.SlotLosing:
			// アニメ情報
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break;

		// Any other slot type only returns the character to its idle animation.
		default:
			// アニメ情報
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break;
		}
		
		// サリーギフト獲得
		if (null != instanceSlotState.sallyGiftDropList && instanceSlotState.sallyGiftDropList.Count > 0) {
			// Gift drops from the response are played after every result, losses included.
			NormalStageController.ChildInstance.PlaySallyGift(instanceSlotState.sallyGiftDropList);
		}
	
		// デイリーミッション
		GlobalService.Instance.DailyMission.SlotReslut(slotType);
		
		// Clearing the state here stops a later StartSlot from replaying a result that was already
		// granted.
		instanceSlotState.Clear();
	}

	private SlotMachineType GetSlotMachineType()
	{
		// Maps the 1-based base game id onto consecutive enum members. Example: BaseGameId 3 gives
		// SLOT_DEFAULT_1 + 2.
		SlotMachineType slotType = SlotMachineType.SLOT_DEFAULT_1 + ((int)GlobalService.Instance.BaseGameId - 1); //ベースゲームの0スタート
		if (GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Cony, 0))
		{//1stコニーコレクションが完了しているなら
			// A completed first Cony collection switches to the SLOT_CONY family, offset by base game
			// in the same way.
			slotType = SlotMachineType.SLOT_CONY_1 + ((int)GlobalService.Instance.BaseGameId - 1); //ベースゲームの0スタート
		}
		
		return slotType;
	}

	/// <summary>
	/// スロット開始
	/// </summary>
	private void StartSlotWork()
	{
		// Set before the request so Update does not start another spin while the response is
		// pending.
		mIsSlotWorking = true;

		var gameId = GlobalService.Instance.BaseGameId;
		requestSlotMachineType = GetSlotMachineType();

		// Handlers may rewrite requestSlotMachineType, and the response is checked against the
		// rewritten value.
		if (null != onBeforeSlotMachineRunEvent) { onBeforeSlotMachineRunEvent(ref requestSlotMachineType); }

		DORTERIOSlotMachineRun.Request(gameId, requestSlotMachineType, DORTERIOSlotMachineRunCallback);
	}

	/// <summary>
	/// スロットデバッグモード時のみデバックメニュー側から呼んで下さい
	/// </summary>
	/// <param name="isSlotDebugMode"></param>
	/// <param name="debugResultType"></param>
	public void SetSpinDebugMode(bool isSlotDebugMode, SlotMachineResultType debugResultType = SlotMachineResultType.LOSE)
	{
		// Each call goes through AddSlotPoint. The first call may start a spin if the machine is
		// idle, and the rest fill the gauge up to the cap.
		for (int i = 0; i < mSlotPointMax; i++)
		{
			AddSlotPoint();
		}
		mIsSlotDebugMode = isSlotDebugMode;
		mDebugResultType = debugResultType;
	}



	//
	//===== LDPD関連 =====
	//

	/// <summary>
	/// スロット結果取得
	/// </summary>
	private void DORTERIOSlotMachineRunCallback(ResSlotMachineRun res)
	{
		// A failed request becomes a loss with zero ids and keys.
		if (res.dozerResult.IsSuccess())
		{
			if (mIsSlotDebugMode)
			{
				// Repeats the request until the wanted result arrives. mIsSlotWorking stays true
				// throughout.
				if (res.resultType != mDebugResultType)
				{
					StartSlotWork();
					return;
				}
			}
			
			// ジャックポット情報消しこまないように更新
			if (res.jackpotWinner != null) {
				// Jackpot values are updated only when a winner is reported, so earlier values are
				// kept otherwise.
				instanceSlotState.jackpotAmount = res.jackpotWinner.jackpotAmount;
				instanceSlotState.initJackpotAmount = res.jackpotAmount;
			}

			// The drop list is replaced on every successful response, never added to.
			instanceSlotState.sallyGiftDropList.Clear();
			if (null != res.sallyGiftDropList) {
				instanceSlotState.sallyGiftDropList.AddRange(res.sallyGiftDropList);
			}

			// Checks run in this order: machine-type mismatch, result outside SLOT_15 to
			// SLOT_EVENT, then the default-machine rule. Each forced loss uses a freshly computed
			// machine type.
			if (res.slotType != requestSlotMachineType)
			{
				OcDebug.LogWarning(string.Format("SlotMachineType have different({0} != {1})", res.slotType, GetSlotMachineType() ));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			}
			else if ((int)res.resultType < (int)SlotMachineResultType.SLOT_15 ||
				(int)res.resultType > (int)SlotMachineResultType.SLOT_EVENT)
			{
				// resultTypeが範囲外の場合はありえないので強制ハズレにしておく、
				OcDebug.LogWarning(string.Format("Invalid resultType {0})", res.resultType));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			}
			else if (res.slotType == SlotMachineType.SLOT_DEFAULT_1 &&
				(int)res.resultType > (int)SlotMachineResultType.SLOT_EVENT)
			{
				// ベースゲーム1で範囲外の値が来た場合は強制ハズレにしておく、
				OcDebug.LogWarning(string.Format("SlotMachineType {0} can't get resultTyep {1})", res.slotType, res.resultType));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			}
			else
			{
				AfterSlotMachineRunCallback(res.slotType, res.resultType, res.prizeId, res.itemKey, res.key);
			}
		}
		else
		{
			// エラー時はハズレ
			AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, 0, 0, 0);
		}
	}

	/// <summary>
	/// Saves the outcome first, so StartSlot can replay it after a reload. It then maps the server
	/// result to a reel symbol and starts the reels.
	/// </summary>
	private void AfterSlotMachineRunCallback(SlotMachineType slotType, SlotMachineResultType slotResultType, int itemId, long itemKey, long historyKey)
	{
		instanceSlotState.isPlaying         = true;
		instanceSlotState.slotType          = slotType;
		instanceSlotState.resultType        = slotResultType;
		instanceSlotState.prizeId           = itemId;
		instanceSlotState.itemKey           = itemKey;
		instanceSlotState.key               = historyKey;

		// アニメ情報
		GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation(GPBase2DAnimation.AniType.SlotGo);

		// Any result that is not mapped below stays a loss.
		selectedSlotType = SolreVel.SlotType.SlotLosing;
		mItemId          = itemId;
		mItemKey         = itemKey;

		// For type 0 or either spin type, only a warning is logged and no reels start.
		if (slotType != 0 &&
			slotType != SlotMachineType.SPIN_BET &&
			slotType != SlotMachineType.SPIN_DEFAULT)
		{
			switch (slotResultType)
			{
			case SlotMachineResultType.JACKPOT               : selectedSlotType = SolreVel.SlotType.Slot7;                  break; // 7が３つ
			case SlotMachineResultType.LOSE                  : selectedSlotType = SolreVel.SlotType.SlotLosing;             break; // ハズレ
			case SlotMachineResultType.SLOT_15               : selectedSlotType = SolreVel.SlotType.Slot15;                 break; // チップ+15
			case SlotMachineResultType.SLOT_25               : selectedSlotType = SolreVel.SlotType.Slot25;                 break; // チップ+25
			case SlotMachineResultType.SLOT_BIG              : selectedSlotType = SolreVel.SlotType.SlotBig;                break; // デブチップ
			case SlotMachineResultType.SLOT_BOX              : selectedSlotType = SolreVel.SlotType.SlotBox;                break; // 宝箱
			case SlotMachineResultType.SLOT_CAPSULE          : selectedSlotType = SolreVel.SlotType.SlotCapsule;            break; // カプセル
			case SlotMachineResultType.SLOT_STORY_ALBUM_ITEM : selectedSlotType = SolreVel.SlotType.SlotStoryAlbum;         break; // ストーリーアルバム
			case SlotMachineResultType.SLOT_CHANCE           : selectedSlotType = SolreVel.SlotType.SlotChance; 
				// Chance, jackpot-spin and event results give the history key to GiveResult in
				// place of the item key.
				mItemKey = historyKey; /* regular item use */											   break; // チャンス
			case SlotMachineResultType.SLOT_JUWEL            : selectedSlotType = SolreVel.SlotType.SlotJuwel;              break; // ブループリント
			case SlotMachineResultType.SLOT_JACKPOT_SPIN     : 
				selectedSlotType = SolreVel.SlotType.SlotJackpotJuwel; 
				mItemKey = historyKey; /* regular item use */                                              break; // ブループリント(Jackpot) 
			case SlotMachineResultType.SLOT_LONG             : selectedSlotType = SolreVel.SlotType.SlotLong;               break; // 厚み
			case SlotMachineResultType.SLOT_MAGNET           : selectedSlotType = SolreVel.SlotType.SlotMagnet;             break; // マグネット
			case SlotMachineResultType.SLOT_SHAKE            : selectedSlotType = SolreVel.SlotType.SlotShake;              break; // シェイク
			case SlotMachineResultType.SLOT_CHIPCHANGE
				                                             : selectedSlotType = SolreVel.SlotType.SlotChipChange;         break; // コイン交換
			case SlotMachineResultType.SLOT_EVENT            :
				// This game has no obstacle, so an event result becomes a loss.
				if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.Brown) {
					OcDebug.LogWarning("BrownGame doesn't have obstacle" );
					selectedSlotType = SolreVel.SlotType.SlotLosing;
				}
				else {
					selectedSlotType = SolreVel.SlotType.SlotEvent; 
					mItemKey = historyKey; // regular item use
				}
				break; // おじゃま
			case SlotMachineResultType.SLOT_DETECTIVE_SALLY_ITEM : 
				// The Detective Sally result counts only while its sale event is active; otherwise
				// it becomes a loss.
				if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
				{
					selectedSlotType = SolreVel.SlotType.SlotDetectiveSally; // デティクティブサリー追加
				}
				else
				{
					selectedSlotType = SolreVel.SlotType.SlotLosing;
				}
				break; // デティクティブサリー追加
			default                                          :
				OcDebug.LogWarning("SlotMachineResultType Undefine : " + slotResultType.ToString());
				selectedSlotType = SolreVel.SlotType.SlotLosing;
				break;
			}
			
			// スキップ対象のものはハズレにする
			if (SlotMotionBase.IsSkipSlotType(selectedSlotType) && !mIsSlotDebugMode)
			{
				// Types that the reels skip are turned into losses unless debug mode is on.
				selectedSlotType = SolreVel.SlotType.SlotLosing;
			}

			// Logs the final symbol, after the skip rule has been applied.
			GlobalService.Instance.GameStateLog.AddGameStateSlotmachineResult(selectedSlotType);

			// スロット回転処理
			StartSlotRolling();
		}
		else
		{
			OcDebug.LogWarning(string.Format("Miss Slotmachine slotResultType : {0}, slotType : {1}", slotResultType, slotType));
		}
	}
	/// <summary>
	/// Starts all three reels on one random symbol. Reel 3 is always rerolled until it differs from
	/// reel 1. Reel 2 is rerolled too when randomValue is 0; otherwise it keeps matching reel 1.
	/// </summary>
	public static SolreVel.SlotType[] SetLosingValue( int randomValue )
	{
		SolreVel.SlotType[] slotValues = new SolreVel.SlotType[3];
		slotValues[0] = slotValues[1] = slotValues[2] = SlotMotionBase.GetRandomSlotType();
		
		// randomValueが0なら2つ目も別の絵柄にする
		if ( randomValue == 0 )
		{
			while (slotValues[1] == slotValues[0])
			{
				slotValues[1] = SlotMotionBase.GetRandomSlotType();
			}
		}
		
		while (slotValues[2] == slotValues[0])
		{
			slotValues[2] = SlotMotionBase.GetRandomSlotType();
		}
		OcDebug.LogVerbose(string.Format("Random Slot = {0}, {1}, {2}", slotValues[0], slotValues[2], slotValues[1]));
		
		return slotValues;
	}
	
	/// <summary>
	/// ポーズ中は待機する
	/// </summary>
	private IEnumerator WaitForPause()
	{
		// Checks the pause flag every 0.1 s until the game resumes.
		while (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// スロット回転処理
	/// </summary>
	private void StartSlotRolling()
	{
		// Reel i stops after i times this delay. For example, a data value of 8 gives stops at 0,
		// 0.8 and 1.6 s.
		float slotStopTimer = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", mSlotPointMax) * 0.1f;

		int random = (int)DzWell512Random.Next(0, 2);
		// Only the third reel receives this flag. On a loss, the same nonzero value also leaves
		// reels 1 and 2 matching.
		bool isStage4Avoidance = (random == 0) ? false : true;

		SolreVel.SlotType[] values = null;
		if(selectedSlotType == SolreVel.SlotType.SlotLosing) 
		{
			values = SetLosingValue(random);
		}
		else
		{
			values = new SolreVel.SlotType[3]{ selectedSlotType, selectedSlotType, selectedSlotType };
		}

		int count = slotMotions.Length;
		for (int i = 0; i < count; i++)
		{
			slotMotions[i].StartRolling(slotStopTimer * i, values[i], i == 2 && isStage4Avoidance);
		}
	}

	/// <summary>
	/// スロットの移動終了コールバック
	/// </summary>
	private void OnSlotMoveFinished(){
		// The counter is reset before the check starts, ready for the next spin.
		if ( ++finishedSlotCount >= 3 ) {
			finishedSlotCount = 0;
			StartCoroutine(CheckSlotPoint());	
		}
	}

	/// <summary>
	/// 1stコイン報酬取得済みの表現を適用する
	/// </summary>	
	public void ApplyConyCollectionReward(){
		// Does nothing unless stamp card 0 of the Cony collection has been rewarded.
		if ( !GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Cony].GetStampCard(0).IsRewarded )
		{
			return;
		}
		
		GameObject collect1stRewrd = GameUtility.FindFast("Collect1stRewrdBadge","FastFind");
		GameObject bustup = GameUtility.FindRecursively(collect1stRewrd, "Sprite (ConyReward)", false);
		bustup.SetActive(true);
	}
	
	//スロット呼び出しの直前に呼んで下さい
	public void RegiesterBeforeSlotMachineRun( BeforeSlotMachineRunDelegate slotMachineRunDelegate )
	{
		// Handlers run in StartSlotWork, just before the request is sent.
		onBeforeSlotMachineRunEvent += slotMachineRunDelegate;
	}
	//登録した場合は必ずslot発動後に登録解除して下さい
	public void UnregiesterBeforeSlotMachineRun( BeforeSlotMachineRunDelegate slotMachineRunDelegate )
	{
		// Removes a handler registered through RegiesterBeforeSlotMachineRun.
		onBeforeSlotMachineRunEvent -= slotMachineRunDelegate;
	}
}

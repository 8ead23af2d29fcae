/*
 * Runs the normal slot machine's spin cycle, one spin per gauge point. When a point is available,
 * the machine is idle and the game is not paused, StartSpin sends a run request to the server. The
 * response is checked and mapped to a reel outcome, and after the win or loss presentation the
 * outcome's reward is applied. `_isWorking` is the shared busy flag: StartSpin sets it, GiveResult
 * clears it, and points that arrive while it is set wait in slotGauge. `instanceSlotState` carries
 * the current spin through these steps, lets StartSlotMachine replay a spin that is still marked
 * as playing, and is cleared once the result is given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NormalSlotMachine : BaseSlotMachine
{
	/// <summary>
	/// Key passed along with the reward for the current spin. It is the response's item key, but
	/// chance, jackpot-spin and event outcomes replace it with the history key.
	/// </summary>
	protected long mItemKey = 0;
	/// <summary>
	/// Machine type sent with the last request, after EventBeforeSlotMachineRun may have changed it
	/// through `ref`. The callback compares the response's slot type against this value.
	/// </summary>
	private SlotMachineType requestSlotMachineType;
	
	/// <summary>
	/// Prize id of the current spin, -1 until the first result arrives. Capsule, story album and
	/// Detective Sally coins are made with it.
	/// </summary>
	protected int mItemId = -1;
	
	protected override void OnAwake ()
	{
		base.OnAwake();
	}
	
	void Start()
	{
		ApplyConyCollectionReward();
	}
	
	/// <summary>
	/// If the saved state says a spin is still playing, it replays that saved result without a new
	/// request and marks the machine busy. Otherwise it spends one gauge point on a fresh spin, and
	/// does nothing when the gauge is at zero.
	/// </summary>
	public override void StartSlotMachine()
	{
		base.StartSlotMachine();
		
		if (instanceSlotState.isPlaying) {
			_isWorking = true;
			AfterSlotMachineRunCallback(instanceSlotState.slotType, instanceSlotState.resultType, instanceSlotState.prizeId, instanceSlotState.itemKey, instanceSlotState.key);
		}
		else if (slotGauge.Point > 0) {
			slotGauge.Decrease();
			StartSpin();
		}
	}
	
	/// <summary>
	/// The base class's finishing work runs first. The coroutine then shows the win or loss
	/// presentation and ends by calling GiveResult.
	/// </summary>
	protected override void Finish()
	{
		base.Finish();
		StartCoroutine(CheckSlotPoint());
	}
	
	/// <summary>
	/// A new point starts a spin at once only when the machine is idle and the game is unpaused.
	/// Otherwise the point is banked in the gauge, and Update spends it later.
	/// </summary>
	public override void AddSlotPoint()
	{
		base.AddSlotPoint();
		
		if (_isWorking == false && GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == false) {
			StartSpin();
		}
		else {
			slotGauge.Increase();
		}
	}
	
	/// <summary>
	/// Polls every frame and spends at most one banked point per spin, because StartSpin sets
	/// `_isWorking` and that blocks later frames until GiveResult clears it.
	/// </summary>
	void Update()
	{
		if(GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			return;
		}
					
		if (_isWorking) {
			return;
		}
		
		if (slotGauge.IsEmpty()) {
			return;
		}
		
		slotGauge.Decrease();
		
		StartSpin();
	}
	
	protected override void StartSpin()
	{
		base.StartSpin();
		
		_isWorking = true;
		
		SolreVel.GameID gameId = GlobalService.Instance.BaseGameId;
		
		requestSlotMachineType = GetSlotMachineType();
		
		// The hook may rewrite the machine type, so the value stored in requestSlotMachineType is
		// the one actually sent.
		EventBeforeSlotMachineRun(ref requestSlotMachineType);
		DORTERIOSlotMachineRun.Request(gameId, requestSlotMachineType, DORTERIOSlotMachineRunCallback);
	}
	
	/// <summary>
	/// Applies the reward for the outcome picked in AfterSlotMachineRunCallback, using mItemId and
	/// mItemKey stored there. The busy flag is cleared first, so Update can start the next banked
	/// spin.
	/// </summary>
	private void GiveResult(SolreVel.SlotType slotType)
	{
		int reward = 0;
		
		_isWorking = false;
		
		switch(slotType)
		{
		case SolreVel.SlotType.SlotBox:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_ChipBox, -1, 0);
			break;
		case SolreVel.SlotType.SlotCapsule:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Capsule, mItemId, mItemKey);
			break;
		case SolreVel.SlotType.SlotStoryAlbum:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_StoryAlbum, mItemId, mItemKey);
			break;
		case SolreVel.SlotType.SlotJuwel:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SpinJewely, -1, 0);
			break;
		case SolreVel.SlotType.SlotJackpotJuwel:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_JackpotJuwel, -1, mItemKey);
			break;
		case SolreVel.SlotType.SlotMagnet:
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Magnet, -1, 0);
			break;
		case SolreVel.SlotType.SlotChance:
			SoundDefine.PlayVoice(SoundDefine.VoiceType.Chance);
			NormalStageController.ChildInstance.gamePlayChanceDirection.StartChoice(mItemKey);
			break;
		case SolreVel.SlotType.SlotBig:
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get);
			// The amount comes from row 17 of the GameInfo table's Value column and is passed
			// straight to ChangeCoinsState. The Long and ChipChange cases do the same with rows 18
			// and 54.
			reward = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 17);
			GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Big, reward);
			break;
		case SolreVel.SlotType.SlotLong:
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get);
			reward = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 18);
			GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Long, reward);
			break;
		case SolreVel.SlotType.SlotChipChange:
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Get);
			reward = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 54);
			GPBaseMain.Instance.dozerPlate.ChangeCoinsType(SolreVel.CoinType.O_Coin_Chip, reward);
			break;
		case SolreVel.SlotType.Slot15:
			GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineChip, 15, 0);
			break;
		case SolreVel.SlotType.Slot25:
			GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineCoin, 25, 0);
			break;
		case SolreVel.SlotType.Slot7:
			// A jackpot raises the win count, applies the initial jackpot amount saved from the
			// response, then pays jackpotAmount truncated to int.
			JackpotManager.Instance.WinJackpotCount++;
			JackpotManager.Instance.ApplyJackpotData(instanceSlotState.initJackpotAmount, null, null, null);
			GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.Jackpot, (int)instanceSlotState.jackpotAmount, 0);
			break;
		case SolreVel.SlotType.SlotShake:
			NormalStageController.ChildInstance.gamePlay_Shaker.BigCoinShake();
			break;
		case SolreVel.SlotType.SlotEvent:
			// The obstacle type is derived from the current game id. The fetched obstacle receives
			// the reward key, which here holds the history key.
			SolreVel.CoinType obsType = CoinBaseObstacle.ConvertGameIdToObstacleType(GlobalService.Instance.CurrentGameId);
			GameObject obsObj = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(obsType);
			obsObj.GetComponent<CoinBaseObstacle>().SetRewardKey( mItemKey, (int)GlobalService.Instance.CurrentGameId );
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break;
		case SolreVel.SlotType.SlotDetectiveSally:
			// The event check is repeated here because the mapping step ran earlier. If the event
			// is no longer active, this outcome gives nothing.
			if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallyWanted, mItemId, mItemKey);
			}
			break;
		case SolreVel.SlotType.SlotLosing:
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break;
		default:
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			break;
		}
		
		// Sally gifts saved from the server response play whatever the slot outcome was.
		if (instanceSlotState.sallyGiftDropList != null && instanceSlotState.sallyGiftDropList.Count > 0)
		{
			NormalStageController.ChildInstance.PlaySallyGift(instanceSlotState.sallyGiftDropList);
		}
		
		GlobalService.Instance.DailyMission.SlotReslut(slotType);
		
		// Clearing the state ends the spin, so StartSlotMachine will not replay it.
		instanceSlotState.Clear();
	}
	
	/// <summary>
	/// For a win it plays the win sound, animation and popup, then waits for the WinEffect
	/// coroutine. For a loss it clears the state, waits 2.5 seconds, then keeps waiting in
	/// 0.1-second steps while the game is paused. Both paths end in GiveResult.
	/// </summary>
	public IEnumerator CheckSlotPoint()
	{
		if (selectedSlotType != SolreVel.SlotType.SlotLosing) 
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Perfect);
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation( selectedSlotType == SolreVel.SlotType.SlotEvent ? GPBase2DAnimation.AniType.Coupon : GPBase2DAnimation.AniType.WinMiddleTime );
			
			NormalSlotMachineWinPopup winPopup = LazyPopupManager.Instance.Open<NormalSlotMachineWinPopup>(SolreVel.PopupName.SlotMachineWinPopup, null);
			
			winPopup.OpenManual( selectedSlotType );
			
			// The coroutine is started by name, so a method named WinEffect must exist on this
			// component.
			yield return StartCoroutine("WinEffect", selectedSlotType);
		}
		else
		{
			GPBaseMain.Instance.gamePlay_2DAnimation.PlayIdle();
			
			instanceSlotState.Clear();
			
			yield return new WaitForSeconds(2.5f);
			
			while (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) 
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		GiveResult(selectedSlotType);
	}
	
	/// <summary>
	/// Maps the base game id onto consecutive machine-type entries. For example, game id 3 gives
	/// SLOT_DEFAULT_1 + 2, or SLOT_CONY_1 + 2 once the Cony collection is complete.
	/// </summary>
	private SlotMachineType GetSlotMachineType()
	{
		SlotMachineType slotType = (SlotMachineType)((int)SlotMachineType.SLOT_DEFAULT_1 + (int)GlobalService.Instance.BaseGameId - 1);
		
		if ( GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Cony) )
		{
			slotType = (SlotMachineType)((int)SlotMachineType.SLOT_CONY_1 + (int)GlobalService.Instance.BaseGameId - 1);
		}
		
		return slotType;
	}
	
	
	/// <summary>
	/// A failed request becomes a loss with zero ids. In debug mode the spin is re-requested until
	/// the result matches mDebugResultType. A machine type that differs from the request, or a
	/// result outside 6 to 25 (for example 5), is also turned into a loss, while the response's
	/// prize id and keys are kept.
	/// </summary>
	private void DORTERIOSlotMachineRunCallback(ResSlotMachineRun res)
	{
		if (res.dozerResult.IsSuccess()) 
		{
			if(mIsSlotDebugMode && res.resultType != mDebugResultType)
			{
				StartSpin();
				return;
			}
			
			// Jackpot amounts are stored only when the response names a winner, and GiveResult
			// later reads them for Slot7.
			if(res.jackpotWinner != null)
			{
				instanceSlotState.jackpotAmount = res.jackpotWinner.jackpotAmount;
				instanceSlotState.initJackpotAmount = res.jackpotAmount;
			}
			// The list is cleared before it is refilled, so gifts from an earlier spin never carry
			// over.
			instanceSlotState.sallyGiftDropList.Clear();
			
			if (GameUtility.IsNotNull(res.sallyGiftDropList))
			{
				instanceSlotState.sallyGiftDropList.AddRange(res.sallyGiftDropList);
			}
			
			if (res.slotType != requestSlotMachineType) 
			{
				OcDebug.LogWarning(string.Format ("SlotMachineType have different({0} != {1})", res.slotType, GetSlotMachineType()));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			}
			else if ((int)res.resultType < 6 || (int)res.resultType > 25) 
			{
				OcDebug.LogWarning(string.Format ("Invalid resultType {0})", res.resultType));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			} 
			else if (res.slotType == SlotMachineType.SLOT_DEFAULT_1 && (int)res.resultType > 25) 
			{
				OcDebug.LogWarning(string.Format ("SlotMachineType {0} can't get resultTyep {1})", res.slotType, res.resultType));
				AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, res.prizeId, res.itemKey, res.key);
			}
			else
			{
				AfterSlotMachineRunCallback(res.slotType, res.resultType, res.prizeId, res.itemKey, res.key);
			}
		}
		else
		{
			AfterSlotMachineRunCallback(GetSlotMachineType(), SlotMachineResultType.LOSE, 0, 0, 0);
		}
	}
	
	/// <summary>
	/// Saves the result into instanceSlotState before anything else, so an interrupted spin can be
	/// replayed. It then turns the server result into selectedSlotType, which defaults to a loss.
	/// For slot type 0, SPIN_BET or SPIN_DEFAULT it only logs a warning and plays no reels.
	/// </summary>
	private void AfterSlotMachineRunCallback(SlotMachineType slotType, SlotMachineResultType slotResultType, int itemId, long itemKey, long historyKey)
	{
		// instanceSlotState
		instanceSlotState.isPlaying = true;
		instanceSlotState.slotType = slotType;
		instanceSlotState.resultType = slotResultType;
		instanceSlotState.prizeId = itemId;
		instanceSlotState.itemKey = itemKey;
		instanceSlotState.key = historyKey;
		
		GPBaseMain.Instance.gamePlay_2DAnimation.PlayAnimation(GPBase2DAnimation.AniType.SlotGo);
		
		selectedSlotType = SolreVel.SlotType.SlotLosing;
		
		mItemId = itemId;
		mItemKey = itemKey;
		
		if (slotType  != 0    &&
		    slotType  != SlotMachineType.SPIN_BET	      &&
		    slotType  != SlotMachineType.SPIN_DEFAULT	  ) 
		{
			switch (slotResultType)
			{
			case SlotMachineResultType.JACKPOT:
				selectedSlotType = SolreVel.SlotType.Slot7;
				break;
			case SlotMachineResultType.LOSE :
				selectedSlotType = SolreVel.SlotType.SlotLosing;
				break;
			case SlotMachineResultType.SLOT_15 :
				selectedSlotType = SolreVel.SlotType.Slot15;
				break;
			case SlotMachineResultType.SLOT_25 :
				selectedSlotType = SolreVel.SlotType.Slot25;
				break;
			case SlotMachineResultType.SLOT_BIG :
				selectedSlotType = SolreVel.SlotType.SlotBig;
				break;
			case SlotMachineResultType.SLOT_BOX :
				selectedSlotType = SolreVel.SlotType.SlotBox;
				break;
			case SlotMachineResultType.SLOT_CAPSULE :
				selectedSlotType = SolreVel.SlotType.SlotCapsule;
				break;
			case SlotMachineResultType.SLOT_STORY_ALBUM_ITEM :
				selectedSlotType = SolreVel.SlotType.SlotStoryAlbum;
				break;
			case SlotMachineResultType.SLOT_CHANCE :
				selectedSlotType = SolreVel.SlotType.SlotChance;
				mItemKey = historyKey;
				break;
			case SlotMachineResultType.SLOT_JUWEL :
				selectedSlotType = SolreVel.SlotType.SlotJuwel;
				break;
			case SlotMachineResultType.SLOT_JACKPOT_SPIN :
				selectedSlotType = SolreVel.SlotType.SlotJackpotJuwel;
				mItemKey = historyKey;
				break;
			case SlotMachineResultType.SLOT_LONG :
				selectedSlotType = SolreVel.SlotType.SlotLong;
				break;
			case SlotMachineResultType.SLOT_MAGNET :
				selectedSlotType = SolreVel.SlotType.SlotMagnet;
				break;
			case SlotMachineResultType.SLOT_SHAKE :
				selectedSlotType = SolreVel.SlotType.SlotShake;
				break;
			case SlotMachineResultType.SLOT_CHIPCHANGE :
				selectedSlotType = SolreVel.SlotType.SlotChipChange;
				break;
			case SlotMachineResultType.SLOT_EVENT :
				// Brown has no obstacle to carry the reward, so an event result there becomes a
				// loss.
				if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.Brown)
				{
					OcDebug.LogWarning("BrownGame doesn't have obstacle");
					selectedSlotType = SolreVel.SlotType.SlotLosing;
				}
				else
				{
					selectedSlotType = SolreVel.SlotType.SlotEvent;
					mItemKey = historyKey;
				}
				break;
			// This outcome is honoured only while the Detective Sally event runs, and otherwise it
			// becomes a loss.
			case SlotMachineResultType.SLOT_DETECTIVE_SALLY_ITEM :
				if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
				{
					selectedSlotType = SolreVel.SlotType.SlotDetectiveSally;
				}
				else
				{
					selectedSlotType = SolreVel.SlotType.SlotLosing;
				}
				break;
			default :
				OcDebug.LogWarning("SlotMachineResultType Undefine : " + slotResultType.ToString());
				selectedSlotType = SolreVel.SlotType.SlotLosing;
				break;
			}
			
			// 스킵될 슬롯 확률로 나왔을 경우 꽝으로 변환
			if (SlotMotionBase.IsSkipSlotType(selectedSlotType) && !mIsSlotDebugMode)
			{
				selectedSlotType = SolreVel.SlotType.SlotLosing;
			}
			
			// The logged value is the final outcome, after the skip-type conversion above.
			GlobalService.Instance.GameStateLog.AddGameStateSlotmachineResult(selectedSlotType);
			
			// 얘가 돌면서 GiveResult해준다.
			PlayReelAnimation();
		}
		else
		{
			OcDebug.LogWarning(string.Format("Miss Slotmachine slotResultType : {0}, slotType : {1}", slotResultType, slotType));
		}
	}
	
	/// <summary>
	/// Reads the first stamp card (index 0) of the Cony collection. When it has been rewarded, it
	/// turns on the "Sprite (ConyReward)" child of the badge object. Start calls this once.
	/// </summary>
	public void ApplyConyCollectionReward()
	{
		bool isRewarded = GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Cony].GetStampCard(0).IsRewarded;
		
		if (isRewarded == false)
		{
			return;
		}
		
		GameObject checkRewardGameObject = GameUtility.FindFast("Collect1stRewrdBadge", "FastFind");
		GameUtility.FindRecursively(checkRewardGameObject, "Sprite (ConyReward)").SetActive(true);
	}
}

/*
 * Base behaviour for coin-like objects on the pusher plate. It tracks type, size state and reward
 * tags, saves and restores them through SerializeCoin, and turns physics contacts and drops into
 * sounds, effects, counters and reward payouts. OnInitialize and OnRelease bracket each use from
 * the pool, and OnRelease clears the per-use flags so a recycled object starts fresh. A drop ends
 * in PostDropSideOut or PostDropInCenter; the center path multiplies a base reward by a size
 * multiplier from GetCoinReward before showing effects and notifying missions and the tutorial.
 * RemoveCoin and RemoveHoleCoin take the object off the plate, push it back into the pool and save
 * the game for non-plain coins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CoinBase : MonoBehaviour 
{
	/// <summary>
	/// Torque applied about the up axis on the first landing, only when isDropSpin is set.
	/// </summary>
	private const float spinSpeed = 30f;

	public int itemId {get;set;}
	public long itemKey {get;set;}

	/// <summary>
	/// The type decides reward lookup, sounds, effects and which Is* classification applies;
	/// several checks rely on O_Coin_1..O_Coin_10 being a contiguous enum range.
	/// </summary>
	public SolreVel.CoinType		coinType;
	/// <summary>
	/// Only the MissionReward category is checked, in PostDropInCenter, to route the reward tags
	/// below to the right reward service.
	/// </summary>
	public SolreVel.CoinCategory	coinCategory;

	/// <summary>
	/// Size state. ChangeState moves it away from Normal at most once per use, and OnRelease puts
	/// it back to Normal.
	/// </summary>
	[NonSerialized]
	public SolreVel.CoinState		coinState = SolreVel.CoinState.Normal;
	/// <summary>
	/// One-shot flag: OnFirstDropped consumes it and spins the body once.
	/// </summary>
	[NonSerialized]
	public bool isDropSpin = false;
	/// <summary>
	/// Set by both drop handlers and cleared in OnRelease.
	/// </summary>
	public bool isDropped = false;

	/// <summary>
	/// Guards the first-landing sound and effect so they play once per use. Loaded sets it so that
	/// restored coins do not replay the landing.
	/// </summary>
	protected bool isFirstDropped = false;
	
	/// <summary>
	/// Velocities captured by Pause and handed back in Resume.
	/// </summary>
	private Vector3 pausedVelocity;
	private Vector3 pausedAngularVelocity;
	
	/// <summary>
	/// The reward tags below are copied by Save and Loaded. They are passed to the chain-combo or
	/// daily-mission service when a MissionReward-category coin drops in the center.
	/// </summary>
	[NonSerialized]
	public long historyId = 0;
	[NonSerialized]
	public string missionRewardId = null;
	[NonSerialized]
	public ChainComboFeverRewardId chainComboRewardId = ChainComboFeverRewardId.NULL;
	[NonSerialized]
	public SolreVel.CoinRewardType rewardType = SolreVel.CoinRewardType.Null;
	
	/// <summary>
	/// Read through IsNotSave and reset to false in OnRelease; nothing in this class sets it to
	/// true.
	/// </summary>
	protected bool ignoreSave = false;

	/// <summary>
	/// Optional listeners that receive (this coin's object, other object) on every trigger or
	/// collision enter.
	/// </summary>
	public Action<GameObject, GameObject> onTriggerEnter;
	public Action<GameObject, GameObject> onCollisionEnter;

	/// <summary>
	/// Effects riding on this coin; DetachEffect detaches and clears them on release.
	/// </summary>
	private List<AttachedEffect> attachedEffectList = new List<AttachedEffect>();
	
	protected virtual void Awake() {}

	/// <summary>
	/// Readies a coin taken from the pool by clearing motion left from its previous use, making the
	/// body dynamic and awake, and restoring the normal coin physic material. Subclasses that swap
	/// the material must do so after calling this.
	/// </summary>
	public virtual void OnInitialize()
	{
		if(rigidbody)
		{
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.WakeUp();
		}

		collider.material = GamePhysics.Instance.GetPhysic().NormalCoin;	
		
	}
	
	public virtual void SetItem(int id, long key)
	{
		itemId = id;
		itemKey = key;
	}

	/// <summary>
	/// Returns the coin to its default look and flags before pooling. It stops animation and
	/// tweens, so a half-finished Big or Long scale tween cannot keep running on the next use, and
	/// it detaches any attached effects.
	/// </summary>
	public virtual void OnRelease()
	{
		if(null != animation)
		{
			animation.Stop();
		}

		transform.localScale = Vector3.one;
		iTween.Stop(gameObject);
		
		isDropSpin = false;
		isDropped = false;
		isFirstDropped = false;

		coinState = SolreVel.CoinState.Normal;
		transform.localScale = Vector3.one;

		ignoreSave = false;

		DetachEffect();
	}
		
	/// <summary>
	/// Restores a saved coin. The position is raised by 0.01 on y, and isFirstDropped is set so
	/// landing effects are skipped.
	/// </summary>
	public virtual void Loaded(SerializeCoin serialize)
	{
		isFirstDropped = true;
		Vector3 startPosition = serialize.position.GetVector3();
		transform.position = startPosition + new Vector3(0f, 0.01f, 0f);
		transform.rotation = serialize.rotation.GetQuaternion();

		historyId = serialize.historyId;
		missionRewardId = serialize.missionRewardId;
		chainComboRewardId = serialize.chainComboRewardId;
		rewardType = serialize.rewardType;

		// ChangeState accepts only O_Coin_1..O_Coin_10 coins still in Normal, so a saved
		// non-Normal state on any other type is silently dropped. On success it replays the shine
		// effect and scale tween.
		if(SolreVel.CoinState.Normal != serialize.state)
			ChangeState(serialize.state);
	}

	public virtual void Save(SerializeCoin serialize)
	{
		serialize.position.SetVector3(transform.position);
		serialize.rotation.SetQuaternion(transform.rotation);
		// The type is stored as its enum name string, not its number.
		serialize.type = coinType.ToString();
		serialize.state = coinState;
		serialize.historyId = historyId;
		serialize.missionRewardId = missionRewardId;
		serialize.chainComboRewardId = chainComboRewardId;
		serialize.rewardType = rewardType;
	}

	/// <summary>
	/// Handles a coin falling off the side. Chips and everything else go to separate DozerBot side
	/// counters. Four premium types play the Bad voice, and any non-plain coin (see IsSpecialCoin)
	/// shows a ghost effect at its position.
	/// </summary>
	public virtual void PostDropSideOut()
	{	
		isDropped = true;

		if(coinType == SolreVel.CoinType.O_Coin_Chip) {
			DozerBot.Instance.sideDropChipCount++;
		}else{
			DozerBot.Instance.sideDropCoinCount++;
		}

		switch(coinType)
		{
			case SolreVel.CoinType.O_Coin_Capsule :
			case SolreVel.CoinType.O_Coin_SpinJewely : 
			case SolreVel.CoinType.O_Coin_JackpotJuwel : 
			case SolreVel.CoinType.O_Coin_JackpotLetter : 
			SoundDefine.PlayVoice(SoundDefine.VoiceType.Bad);
			break;
		}
		
		if (IsSpecialCoin())
		{
			GameObject effecct = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Coin_Ghost, SolreVel.EffectParent.Parent3D);
			
			effecct.GetComponent<EffectRecycleController>().Play(gameObject.transform.position, 5f,0,false, 0.25f, 0.25f);
		}

		if(GPBaseMain.Instance.tutorialManager != null)
		{
			GPBaseMain.Instance.tutorialManager.FallSideout(this);
		}
	}

	/// <summary>
	/// Handles a coin collected in the center. The amount is the base reward times the size
	/// multiplier. For example, an O_Coin_5 in Big state whose MedalList GetCoin rows give 5 and 2
	/// yields 10. A zero total skips the score label, but the coin pickup effect and
	/// DailyMission.GetItem still run.
	/// </summary>
	public virtual void PostDropInCenter(bool inBasket = false)
	{
		isDropped = true;

		if(coinType == SolreVel.CoinType.O_Coin_Chip) {
			DozerBot.Instance.frontDropChipCount++;
		}else{
			DozerBot.Instance.frontDropCoinCount++;
		}

		// Effect, Score
		int coinRewardNum = 0;
		int coinMultipleNum = 0;
		int totalAmount = 0;
		GetCoinReward(coinType, coinState, ref coinRewardNum, ref coinMultipleNum);

		totalAmount = coinRewardNum * coinMultipleNum;
		Debug.Log ("Total Amount = " + totalAmount);
		PlayGetCoinEffect();

		if(totalAmount > 0)
			PlayGetScoreEffect(totalAmount);

		// Mission-reward coins hand their saved historyId and reward id to the matching service;
		// other reward types do nothing here.
		if(coinCategory == SolreVel.CoinCategory.MissionReward)
		{
			switch(rewardType)
			{
			case SolreVel.CoinRewardType.ChainComboEventReward :
				NormalStageController.ChildInstance.gamePlay_ChainCombo.GetChainRewardObject(historyId, chainComboRewardId);
				break;
			case SolreVel.CoinRewardType.DailyMissionReward :
				Debug.Log ("HistoryID = " + historyId + "   ,,, MissionRewardID = " + missionRewardId);
				GlobalService.Instance.DailyMission.GetRewardObject(historyId, missionRewardId);
				break;
			}
		}

		if(GPBaseMain.Instance.tutorialManager != null)
		{
			GPBaseMain.Instance.tutorialManager.ObtainCoin(this);
		}
		
		GlobalService.Instance.DailyMission.GetItem(coinState, coinType, totalAmount);
	}

	/// <summary>
	/// True for the plain range O_Coin_1..O_Coin_10 plus three larger coin types. This depends on
	/// the enum order keeping that range contiguous.
	/// </summary>
	static public bool IsCoin(SolreVel.CoinType coinType)
	{
		if(SolreVel.CoinType.O_Coin_1 <= coinType && coinType <= SolreVel.CoinType.O_Coin_10)
			return true;
		if(SolreVel.CoinType.O_Coin_LevelupBig == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_GoldBar100 == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_SallySpecial_BossReward_BigCoin == coinType)
			return true;
		return false;
	}
	
	/// <summary>
	/// Chip-family types. O_Coin_ChipBox100 is also a mission reward, and PlayGetScoreEffect tests
	/// that first.
	/// </summary>
	static public bool IsChip(SolreVel.CoinType coinType)
	{
		if(SolreVel.CoinType.O_Coin_Chain == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_Chip == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_ChipBox == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_ChipBox100 == coinType)
			return true;
		return false;
	}

	static public bool IsTicket(SolreVel.CoinType coinType)
	{
		if(SolreVel.CoinType.O_Coin_Ticket_20052 == coinType)
			return true;
		return false;
	}

	/// <summary>
	/// O_Coin_ChipBox100 and O_Coin_GoldBar100 are also in IsChip and IsCoin. Callers that test
	/// this first, as PlayGetScoreEffect does, treat them as mission rewards.
	/// </summary>
	static public bool IsMissionReward(SolreVel.CoinType coinType)
	{
		if(SolreVel.CoinType.O_Coin_Item_Wall == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_Item_LongPush == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_Item_Choice == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_Item_BigBasket == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_ChipBox100 == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_GoldBar100 == coinType)
			return true;
		if(SolreVel.CoinType.O_Coin_Ruby2 == coinType)
			return true;
		return false;
	}

	/// <summary>
	/// The four item types; all of them are also in IsMissionReward.
	/// </summary>
	static public bool IsInvenItems(SolreVel.CoinType coinType)
	{
		return (coinType == SolreVel.CoinType.O_Coin_Item_BigBasket || 
				coinType == SolreVel.CoinType.O_Coin_Item_Choice ||
		        coinType == SolreVel.CoinType.O_Coin_Item_LongPush ||
		        coinType == SolreVel.CoinType.O_Coin_Item_Wall);
	}

	/// <summary>
	/// Adds to the saved chip or coin totals. Amounts of zero or less are ignored, chips are tested
	/// before coins, and types in neither group add nothing.
	/// </summary>
	void AddObtain(int amount)
	{
		if(amount <= 0) return;

		if(IsChip(coinType)) {
			GameSave.Instance.AddObtainChip(amount);
		}else if(IsCoin(coinType)) {
			GameSave.Instance.AddObtainCoin(amount);
		}
	}

	protected virtual void OnTriggerEnter(Collider other) 
	{
		if(onTriggerEnter != null)
			onTriggerEnter(gameObject, other.gameObject);
	}
	
	/// <summary>
	/// Listeners fire on every contact. The first-landing logic waits for the first contact with an
	/// object not tagged NoCoinSound, so such objects can be touched without consuming it.
	/// </summary>
	protected virtual void OnCollisionEnter(Collision collision)
	{
		if(onCollisionEnter != null)
			onCollisionEnter(gameObject, collision.gameObject);
			
		if(!isFirstDropped && !collision.gameObject.CompareTag("NoCoinSound"))
		{
			isFirstDropped = true;
			OnFirstDropped();
		}
	}

	protected virtual void OnCollisionStay(Collision other)
	{
	}
	
	/// <summary>
	/// Runs once per use: the type-specific landing sound and effect, then the optional spin.
	/// </summary>
	protected virtual void OnFirstDropped()
	{
		PlayFirstDropEffect();

		if(isDropSpin)
		{
			isDropSpin = false;
			rigidbody.AddTorque(Vector3.up * spinSpeed);
		}
	}

	/// <summary>
	/// Everything except O_Coin_Chip and O_Coin_1..O_Coin_10 counts as special. O_Coin_LevelupBig,
	/// for instance, is special even though IsCoin is true for it.
	/// </summary>
	bool IsSpecialCoin()
	{
		if(coinType == SolreVel.CoinType.O_Coin_Chip)
			return false;
		if(SolreVel.CoinType.O_Coin_1 <= coinType && coinType <= SolreVel.CoinType.O_Coin_10)
			return false;
		return true;
	}

	/// <summary>
	/// Does nothing on an inactive object. Otherwise it restarts the animation from the start and
	/// spawns a one-scale shine effect at the coin.
	/// </summary>
	public void PlayShineEffect()
	{
		if(gameObject.activeSelf)
		{
			if(null != animation)
			{
				animation.Stop();
				animation.Play();
			}	
			
			GameObject effecct = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_ChangeBigLong, SolreVel.EffectParent.Parent3D);
			effecct.GetComponent<EffectRecycleController>().Play(gameObject.transform.position, 1f,0,false, 0.25f, 0.25f);
		}
	}

	/// <summary>
	/// Only plain coins O_Coin_1..O_Coin_10 in Normal state can change, so it returns false for
	/// other types or a second change. Big scales x and y, and Long scales z, to the factor read
	/// from GameInfo Value rows 56 and 57 times 0.1; a stored 15 gives 1.5 over one second. Any
	/// other target state is stored with no scale change.
	/// </summary>
	public bool ChangeState(SolreVel.CoinState state)
	{
		if(coinType < SolreVel.CoinType.O_Coin_1 || SolreVel.CoinType.O_Coin_10 < coinType)
			return false;
		
		if(SolreVel.CoinState.Normal != coinState)
			return false;
		
		coinState = state;
		PlayShineEffect();

		if(SolreVel.CoinState.Big == state)
		{
			float big = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 56)*0.1f;
			iTween.ScaleTo(gameObject, iTween.Hash("x",big,
												   "y",big,
			                                       "time", 1.0f,
			                                       "easetype",iTween.EaseType.linear));	
		}
		else if(SolreVel.CoinState.Long == state)
		{
			float big = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 57)*0.1f;
			SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Long);
			iTween.ScaleTo(gameObject, iTween.Hash("z",big,
			                                       "time", 1.0f,
			                                       "easetype",iTween.EaseType.linear));				
		}

		return true;
	}

	/// <summary>
	/// Counts the coin as a side drop without the sounds, effects or tutorial call of
	/// PostDropSideOut, then removes it.
	/// </summary>
	public void RemoveImmediateCoin()
	{
		if(coinType == SolreVel.CoinType.O_Coin_Chip) {
			DozerBot.Instance.sideDropChipCount++;
		}else{
			DozerBot.Instance.sideDropCoinCount++;
		}

		RemoveCoin();
	}

	/// <summary>
	/// Unregisters the coin from the plate before pooling it. A save follows only for special
	/// coins, so plain coin removals do not trigger one.
	/// </summary>
	public void RemoveCoin()
	{
		GPBaseMain.Instance.dozerPlate.RemoveCoinOnPlane(gameObject);
		GPBaseMain.Instance.gamePlay_CoinQueue.PushInCoinPool(gameObject);

		if(IsSpecialCoin())
			GPBaseMain.Instance.SaveGameState();
	}

	/// <summary>
	/// Basket path. It pays out through PostDropInCenter, so the coin is counted in both the front
	/// and hole counters. It then plays the basket effect and sound and pools the coin.
	/// </summary>
	public void RemoveHoleCoin()
	{
		if(GPBaseMain.Instance.tutorialManager != null)
		{
			GPBaseMain.Instance.tutorialManager.FallInBasket(this);
		}

		PostDropInCenter(true);

		if(coinType == SolreVel.CoinType.O_Coin_Chip) {
			DozerBot.Instance.holeDropChipCount++;
		}else{
			DozerBot.Instance.holeDropCoinCount++;
		}

		GPBaseMain.Instance.dozerPlate.RemoveCoinOnPlane(gameObject);
		GPBaseMain.Instance.gamePlayMovingBasket.PlayEffect();
		GlobalService.Instance.GameStateLog.AddDropInBasket();

		SoundDefine.Play(SoundDefine.SoundId.UI_HoleIn);
		GPBaseMain.Instance.gamePlay_CoinQueue.PushInCoinPool(gameObject);

		if(IsSpecialCoin())
			GPBaseMain.Instance.SaveGameState();
	}

	/// <summary>
	/// Picks a label style by a fixed check order: ChipBox, then mission reward, then chip, then
	/// coin. O_Coin_ChipBox100 therefore gets the mission style. Types in no group, or a missing
	/// label, show nothing.
	/// </summary>
	protected virtual void PlayGetScoreEffect(int coinGetScore)
	{
		GetPoint_Label getPointLabelObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();

		if(getPointLabelObject != null)
		{
			if(coinType == SolreVel.CoinType.O_Coin_ChipBox)
			{
				getPointLabelObject.SetChipBoxType(transform.position, coinGetScore);
			}
			else if(IsMissionReward(coinType))
			{
				getPointLabelObject.SetMissionReward(transform.position, coinType, coinGetScore);
			}
			else if(IsChip(coinType))
			{
				Debug.Log ("CoinGetScore = " + coinGetScore);
				getPointLabelObject.SetChipType(transform.position, coinType, coinGetScore);
			}
			else if(IsCoin(coinType))
			{
				getPointLabelObject.SetCoinType(transform.position, coinType, coinGetScore);
			}
		}
	}

	/// <summary>
	/// The first switch picks an extra voice or sound, and the second picks the pickup effect.
	/// Types in neither effect list get no effect, only the base sound. The effect sits 0.2 above
	/// the coin at a fixed z of 0.9.
	/// </summary>
	protected virtual void PlayGetCoinEffect()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Get);

		SolreVel.EffectType effectType = SolreVel.EffectType.Null;
		float scale = 0.0f;

		switch(coinType)
		{
		case SolreVel.CoinType.O_Coin_JackpotJuwel :
		case SolreVel.CoinType.O_Coin_Capsule :
		case SolreVel.CoinType.O_Coin_SpinJewely :
		case SolreVel.CoinType.O_Coin_JackpotLetter : 
			SoundDefine.PlayVoice(SoundDefine.VoiceType.Good);
			break;
		case SolreVel.CoinType.O_Coin_Ticket_20052 :
			SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get);
			break;
		}

		switch(coinType)
		{
		case SolreVel.CoinType.O_Coin_LevelupBig :
		case SolreVel.CoinType.O_Coin_Capsule : 
		case SolreVel.CoinType.O_Coin_SpinJewely : 
		case SolreVel.CoinType.O_Coin_ChipBox :
		case SolreVel.CoinType.O_Coin_Magnet :
		case SolreVel.CoinType.O_Coin_JackpotJuwel : 
		case SolreVel.CoinType.O_Coin_ChipBox100 : 
		case SolreVel.CoinType.O_Coin_JackpotLetter : 
		case SolreVel.CoinType.O_Coin_Chain : 
			effectType = SolreVel.EffectType.E_FeverCoin_Get; 
			scale = 1.0f;
			break;

		case SolreVel.CoinType.O_Coin_1 : 
		case SolreVel.CoinType.O_Coin_2 : 
		case SolreVel.CoinType.O_Coin_3 : 
		case SolreVel.CoinType.O_Coin_4 : 
		case SolreVel.CoinType.O_Coin_5 : 
		case SolreVel.CoinType.O_Coin_6 : 
		case SolreVel.CoinType.O_Coin_7 : 
		case SolreVel.CoinType.O_Coin_8 : 
		case SolreVel.CoinType.O_Coin_9 : 
		case SolreVel.CoinType.O_Coin_10 :
		case SolreVel.CoinType.O_Coin_Chip : 
			effectType = SolreVel.EffectType.E_Coin_Get; 
			scale = 1.0f;
			break;
		}
		
		if(effectType != SolreVel.EffectType.Null)
		{
			GameObject effecct = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(effectType, SolreVel.EffectParent.Parent3D);
			effecct.GetComponent<EffectRecycleController>().Play(new Vector3(gameObject.transform.position.x,gameObject.transform.position.y + 0.2f,0.9f), scale,0,false, 0.25f, 0.25f);
		}
	}
	
	/// <summary>
	/// The default branch covers O_Coin_1, O_Coin_Chip and any unlisted type with the generic drop
	/// sound and effect. Ticket, box, LevelupBig and Magnet play only a sound.
	/// </summary>
	protected virtual void PlayFirstDropEffect()
	{
		SolreVel.EffectType effectType = SolreVel.EffectType.Null;
		float scale = 0.0f;

		switch(coinType)
		{
		case SolreVel.CoinType.O_Coin_Ticket_20052 :
			SoundDefine.Play(SoundDefine.SoundId.UI_Ticket_Drop);
			break;
		case SolreVel.CoinType.O_Coin_ChipBox :
		case SolreVel.CoinType.O_Coin_ChipBox100 :
			SoundDefine.Play(SoundDefine.SoundId.UI_Box_Drop);
			break;
		case SolreVel.CoinType.O_Coin_Capsule : 
			SoundDefine.Play(SoundDefine.SoundId.UI_Capsule_Drop);
			effectType = SolreVel.EffectType.E_Capsule_Drop; 
			scale = 1.0f;
			break;
		case SolreVel.CoinType.O_Coin_LevelupBig :
			SoundDefine.Play(SoundDefine.SoundId.UI_BCoin_Drop);
			break;
		case SolreVel.CoinType.O_Coin_SpinJewely :
		case SolreVel.CoinType.O_Coin_JackpotJuwel :
			SoundDefine.Play(SoundDefine.SoundId.UI_Jewel_Drop);
			effectType = SolreVel.EffectType.E_Jewel_Drop; 
			scale = 1.0f;
			break;
		case SolreVel.CoinType.O_Coin_Magnet :
			SoundDefine.Play(SoundDefine.SoundId.UI_Magnet_Drop);
			break;
		case SolreVel.CoinType.O_Coin_2 :
		case SolreVel.CoinType.O_Coin_3 :
		case SolreVel.CoinType.O_Coin_4 :
		case SolreVel.CoinType.O_Coin_5 :
		case SolreVel.CoinType.O_Coin_6 :
		case SolreVel.CoinType.O_Coin_7 :
		case SolreVel.CoinType.O_Coin_8 :
		case SolreVel.CoinType.O_Coin_9 :
		case SolreVel.CoinType.O_Coin_10 :
			SoundDefine.Play(SoundDefine.SoundId.UI_SCoin_Drop);
			effectType = SolreVel.EffectType.E_Coin_Drop; 
			scale = 1.0f;
			break;
		case SolreVel.CoinType.O_Coin_JackpotLetter :
			SoundDefine.Play(SoundDefine.SoundId.UI_Jewel_Drop);
			effectType = SolreVel.EffectType.E_Jackpot_Drop;
			scale = 1.0f;
			break;
		default :
			SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Drop);
			effectType = SolreVel.EffectType.E_Coin_Drop; 
			scale = 1.0f;
			break;
		}

		if(effectType != SolreVel.EffectType.Null)
		{
			GameObject effecct = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(effectType, SolreVel.EffectParent.Parent3D);
			effecct.GetComponent<EffectRecycleController>().Play(gameObject.transform.position, scale,0,false, 0.25f, 0.25f);
		}
	}

	/// <summary>
	/// Captures motion, then freezes the body by making it kinematic and pauses its tweens.
	/// </summary>
	public virtual void Pause()
	{
		pausedVelocity = rigidbody.velocity;
		pausedAngularVelocity = rigidbody.angularVelocity;
		
		rigidbody.isKinematic = true;
		
		iTween.Pause (gameObject);
	}
	
	/// <summary>
	/// Makes the body dynamic again, hands the velocities saved by Pause to AddForce and AddTorque,
	/// and resumes the tweens.
	/// </summary>
	public virtual void Resume()
	{
		rigidbody.isKinematic = false;
		
		rigidbody.AddForce(pausedVelocity);
		rigidbody.AddTorque(pausedAngularVelocity);
		iTween.Resume (gameObject);
	}

	/// <summary>
	/// Chain coins take their base from the chain-combo system. JackpotLetter and BrownSpecialCrown
	/// get 0. All others read MedalList GetCoin at the row equal to the type's enum number.
	/// </summary>
	void GetCoinReward(SolreVel.CoinType coinType, SolreVel.CoinState coinState, ref int coinRewardNum, ref int coinMultipleNum)
	{
		switch(coinType)
		{
		case SolreVel.CoinType.O_Coin_Chain : 
			coinRewardNum = NormalStageController.ChildInstance.gamePlay_ChainCombo.GetChainCoinID();
			break;
		case SolreVel.CoinType.O_Coin_JackpotLetter : 
		case SolreVel.CoinType.O_Coin_BrownSpecialCrown : 
			coinRewardNum = 0;
			coinMultipleNum = 0;
			break;
		default :
			Debug.Log ("Reward Num = " + DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", (int)coinType));
			coinRewardNum = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", (int)coinType);
			break;
		}

		// Big and Long read the multiplier from the same column at the row equal to the state's
		// enum number, and Normal uses 1. Any other state leaves the caller's 0, so the total is
		// 0.
		switch(coinState)
		{
		case SolreVel.CoinState.Big : 
			coinMultipleNum = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", (int)coinState);
			break;
		case SolreVel.CoinState.Long : 
			coinMultipleNum = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", (int)coinState);
			break;
		case SolreVel.CoinState.Normal : 
			coinMultipleNum = 1; 
			Debug.Log ("coinMultiple Num = " + coinMultipleNum);
			break;
		}
	}

	public void AttachEffect(AttachedEffect effect)
	{
		attachedEffectList.Add(effect);
	}

	/// <summary>
	/// Calls Detach on each effect and then empties the list, so each effect is detached only once.
	/// </summary>
	public void DetachEffect()
	{
		foreach(AttachedEffect effect in attachedEffectList)
		{
			effect.Detach();
		}

		attachedEffectList.Clear ();
	}

	public bool IsNotSave()
	{
		return this.ignoreSave;
	}
}

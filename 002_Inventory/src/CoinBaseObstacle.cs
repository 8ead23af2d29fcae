/*
 * Obstacle coin with an appear phase driven by iTween. It carries a reward game id and key that
 * are paid out through a bonus effect when it falls in the center. OnInitialize makes it kinematic
 * and clears the reward, and OnAppearComplete, which Loaded also calls, ends the phase, makes it
 * dynamic and stamps createTime. Until then, drops are ignored, plate contacts are ignored, Pause
 * and Resume touch only tweens, and Save writes the fixed appear height.
 */
using UnityEngine;
using System;

public class CoinBaseObstacle : CoinBase
{
	[SerializeField]
	protected float appearTime = 0.5f;

	protected float appearPositionY = -0.5399854f;

	protected bool isFinishedAppear = false;

	protected GetPoint_Label.BonusType bonusType = GetPoint_Label.BonusType.None;

	protected int rewardGameId = -1;

	protected long rewardKey = 0;

	protected DateTime createTime;
	
	public DateTime CreateTime { get { return createTime; } }

	public int RewardGameId { get { return rewardGameId; } }
	
	public long RewardKey { get { return rewardKey; } }

	/// <summary>
	/// Chooses the bonus label from the concrete subclass; any other subclass keeps None.
	/// </summary>
	protected override void Awake()
	{
		if(this is CoinObstacleMoon)
			bonusType = GetPoint_Label.BonusType.Moon;
		else if(this is CoinObstacleCony)
			bonusType = GetPoint_Label.BonusType.Cony;
		else if(this is CoinObstacleJames)
			bonusType = GetPoint_Label.BonusType.James;
		else if(this is CoinObstacleJessica)
			bonusType = GetPoint_Label.BonusType.Jessica;
		else if(this is CoinObstacleLeonard)
			bonusType = GetPoint_Label.BonusType.Leonard;
	}

	public override void OnInitialize()
	{
		rewardKey = 0;
		rewardGameId = -1;
		isFinishedAppear = false;
		
		rigidbody.isKinematic = true;
	}

	public override void Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		this.SetRewardKey(serialize.uniqueKey, serialize.stampId);
		this.OnAppearComplete();
	}

	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);

		// While still appearing, it saves the fixed appear height instead of the mid-tween
		// position.
		if(!isFinishedAppear)
		{
			Vector3 pos = transform.position;
			pos.y = appearPositionY;
			serialize.position.SetVector3(pos);
		}
		serialize.stampId = RewardGameId;
		serialize.uniqueKey = RewardKey;
		serialize.time = GetTime();
	}

	public virtual int GetTime() { return -1; }

	protected virtual void Update()
	{
	}

	protected virtual void OnAppearComplete()
	{
		isFinishedAppear = true;
		rigidbody.isKinematic = false;
		SoundDefine.Play(SoundDefine.SoundId.UI_Obstacle);
		iTween.Stop(gameObject);
		createTime = AppEnvironment.Instance.GetNowTime();
	}

	/// <summary>
	/// This override does not call base, so listeners and first-landing effects never run for
	/// obstacles. Plate contact is ignored while appearing and re-enabled on the first plate
	/// contact after appearing.
	/// </summary>
	protected override void OnCollisionEnter(Collision other)
	{
		if(other == null || other.gameObject.activeSelf == false || other.collider.enabled == false)
			return;
		
		if(other.gameObject.CompareTag("Plate") == true)
		{
			Physics.IgnoreCollision(other.collider, collider, !isFinishedAppear);
		}
	}

	public void SetRewardKey(long key, int gameId)
	{
		rewardKey = key;
		rewardGameId = gameId;
	}

	public override void PostDropInCenter(bool inBasket = false)
	{
		if(!isFinishedAppear)
			return;
		isDropped = true;
		
		OcDebug.LogDebug("Obstacle DropInCenter");

		SoundDefine.PlayVoice(SoundDefine.VoiceType.Good);
		
		// Effect
		OcDebug.LogVerbose(string.Format("Obstacle SlotEvent! GameID({0}), Key({1})", rewardGameId, rewardKey));
		// The bonus plays only when a game id was assigned and the key is positive.
		if(RewardGameId != -1 && 0 < rewardKey)
			GPBaseMain.Instance.PlayBonusEffect(transform.position, coinType, coinState, bonusType, RewardGameId, rewardKey);

		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel2);
		
		if(GPBaseMain.Instance.tutorialManager != null)
			GPBaseMain.Instance.tutorialManager.ObtainCoin(this);
		
		// Remove
		RemoveCoin();
	}
	
	public override void PostDropSideOut()
	{
		if(!isFinishedAppear)
			return;
		isDropped = true;

		SoundDefine.PlayVoice(SoundDefine.VoiceType.Bad);

		if(GPBaseMain.Instance.tutorialManager != null)
			GPBaseMain.Instance.tutorialManager.FallSideout(this);
		
		// Remove
		RemoveCoin();
	}

	public override void OnRelease()
	{
		base.OnRelease();
		GPBaseMain.Instance.dozerPlate.RemoveCoinOnPlane(gameObject);
	}

	/// <summary>
	/// Maps a game id to an obstacle coin type; a GameID with value 3 gives CoinType 302, and Brown
	/// gives Null.
	/// </summary>
	public static SolreVel.CoinType ConvertGameIdToObstacleType(SolreVel.GameID gameId)
	{
		if(gameId == SolreVel.GameID.Brown)
			return SolreVel.CoinType.Null;
		return  (SolreVel.CoinType)(301 + (gameId - 2));
	}

	public override void Pause()
	{
		if(isFinishedAppear)
			base.Pause();
		else
			iTween.Pause (gameObject);
	}
	
	public override void Resume()
	{
		if(isFinishedAppear)
			base.Resume();
		else
			iTween.Resume (gameObject);
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}
}

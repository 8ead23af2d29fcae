/*
 * A timed obstacle that works as a linked pair. When the first finishes rising at a center spawn
 * point, it starts its timer, takes a second one from the pool, links both ways and spawns it at
 * the front with the second material. Landing the first in the center hands its reward key to the
 * second and starts the second's timer with the second limit. On timeout an obstacle pulls nearby
 * regular coins toward itself and vanishes. The first's timeout also times out its partner, and a
 * side-out of either times out the other.
 */
using System.Collections;
using UnityEngine;

public class CoinObstacleJessica : CoinBaseObstacle
{
	/// <summary>
	/// First is the member that spawns its partner; Second waits and starts only when the first
	/// lands in the center.
	/// </summary>
	private enum ChainOrder
	{
		First = 0,
		Second = 1
	}

	[SerializeField]
	private Material[] refractionMaterias;

	private bool isFinishTime;

	private bool isPlaySound;

	private ObstacleTimer obstacleTimer;

	/// <summary>
	/// Both limits come from the StageInterrupt Time1 and Time2 entries, each defaulting to 4.
	/// </summary>
	private float firstLimitTime;

	private float secondLimitTime;

	/// <summary>
	/// Partner in the pair: the links are set both ways in OnAppearComplete and cleared in
	/// OnRelease.
	/// </summary>
	private CoinObstacleJessica chainedObstacle;

	[SerializeField]
	private float power = 10f;

	[SerializeField]
	private float radius = 1f;

	private ChainOrder chainOrder;

	protected override void Awake()
	{
		appearPositionY = -0.5399854f;
		base.Awake();
		coinType = SolreVel.CoinType.O_Coin_Obstacle_Jessica;
		firstLimitTime = DataMap.GetInstance().GetIntData("StageInterrupt", "Time1", 4);
		secondLimitTime = DataMap.GetInstance().GetIntData("StageInterrupt", "Time2", 4);
		obstacleTimer = base.transform.FindChild("LimitTimer").GetComponent<ObstacleTimer>();
		obstacleTimer.onTimeOut = OnTimeOver;
		obstacleTimer.LimitTime = firstLimitTime;
		obstacleTimer.SetTargetTransform(base.transform);
	}

	/// <summary>
	/// Restores the timer's time before the base load and keeps the timer hidden. A Second is
	/// re-marked with no partner and its timer restarts at once.
	/// </summary>
	public override void Loaded(SerializeCoin serialize)
	{
		obstacleTimer.Reset();
		obstacleTimer.CurrentTime = serialize.time;
		obstacleTimer.gameObject.SetActive(false);
		chainOrder = (ChainOrder)serialize.jessicaOrder;
		base.Loaded(serialize);
		if (chainOrder == ChainOrder.Second)
		{
			SetSecond(null);
			obstacleTimer.SetTargetTransform(base.transform);
			obstacleTimer.StartTimer();
		}
	}

	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		serialize.jessicaOrder = (int)chainOrder;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		isFinishTime = false;
		base.renderer.enabled = true;
		base.transform.rotation = Quaternion.AngleAxis(90f, Vector3.left);
		iTween.MoveTo(base.gameObject, iTween.Hash("y", appearPositionY, "time", appearTime, "oncomplete", "OnAppearComplete", "easetype", iTween.EaseType.linear));
		isPlaySound = false;
		obstacleTimer.LimitTime = firstLimitTime;
		obstacleTimer.gameObject.SetActive(false);
		obstacleTimer.Reset();
		Material[] materials = base.renderer.materials;
		// Material slot 1 marks which member this is, and the spawn region is center for the first
		// and front for the second. The second's order is already set here because SetSecond runs
		// before its OnInitialize.
		materials[1] = ((chainOrder == ChainOrder.First) ? refractionMaterias[0] : refractionMaterias[1]);
		base.renderer.materials = materials;
		Vector3 randomRegenPosition = GPBaseMain.Instance.gamePlay_CoinQueue.GetRandomRegenPosition(coinType, (chainOrder == ChainOrder.First) ? GPBaseCoinQueue.RegenBoundType.Center : GPBaseCoinQueue.RegenBoundType.Front);
		randomRegenPosition.y = -1.0451642f;
		base.transform.position = randomRegenPosition;
	}

	public override int GetTime()
	{
		return obstacleTimer.CurrentTime;
	}

	protected override void Update()
	{
		base.Update();
		// Plays the countdown sound once when five or fewer time units remain; isPlaySound is
		// reset in OnInitialize.
		if (obstacleTimer.CurrentTime <= 5 && !isPlaySound)
		{
			isPlaySound = true;
			SoundDefine.Play(SoundDefine.SoundId.UI_Countdown_2);
		}
	}

	public void SetFirst(CoinObstacleJessica secondObs)
	{
		chainedObstacle = secondObs;
		chainOrder = ChainOrder.First;
	}

	public void SetSecond(CoinObstacleJessica firstObs)
	{
		chainedObstacle = firstObs;
		chainOrder = ChainOrder.Second;
		ignoreSave = true;
		Material[] materials = base.renderer.materials;
		materials[1] = refractionMaterias[1];
		base.renderer.materials = materials;
	}

	public void StartSecond()
	{
		obstacleTimer.LimitTime = secondLimitTime;
		obstacleTimer.Reset();
		obstacleTimer.SetTargetTransform(base.transform);
		obstacleTimer.StartTimer();
		GPBaseMain.Instance.dozerPlate.AddCoinOnPlane(base.gameObject);
	}

	private void CallSecond()
	{
		// Moves the reward key and game id to the partner and clears them here, so only the second
		// keeps the reward.
		if (!GameUtility.IsNullOrInactive(chainedObstacle))
		{
			chainedObstacle.SetRewardKey(rewardKey, rewardGameId);
			rewardKey = 0L;
			rewardGameId = -1;
			chainedObstacle.StartSecond();
		}
	}

	public void OnTimeOver()
	{
		obstacleTimer.gameObject.SetActive(false);
		isFinishTime = true;
		// Gathers colliders on the 3D layer within radius. Each regular coin (category 0) gets a
		// horizontal velocity change toward this obstacle: full power for the first and half for
		// the second, for example 10 versus 5.
		Collider[] array = Physics.OverlapSphere(base.transform.position, radius, 1 << LayerMask.NameToLayer("3D"));
		float num = ((chainOrder == ChainOrder.First) ? power : (power * 0.5f));
		Collider[] array2 = array;
		foreach (Collider collider in array2)
		{
			if (!collider.CompareTag("COIN"))
			{
				continue;
			}
			CoinBase component = collider.gameObject.GetComponent<CoinBase>();
			if (component.coinCategory != 0)
			{
				continue;
			}
			Vector3 vector = collider.transform.position - base.transform.position;
			vector.y = 0f;
			vector.Normalize();
			collider.rigidbody.AddForce((0f - num) * vector, ForceMode.VelocityChange);
		}
		GameObject effect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Obstacle_RingHole);
		effect.GetComponent<EffectRecycleController>().Play(base.transform.position, 3f);
		StartCoroutine(FinishTimeOut());
	}

	protected override void OnCollisionEnter(Collision other)
	{
		base.OnCollisionEnter(other);
		// Only after timeout are touching regular coins removed at once.
		if (!isFinishTime || !other.gameObject.CompareTag("COIN"))
		{
			return;
		}
		CoinBase component = other.gameObject.GetComponent<CoinBase>();
		if (component.coinCategory != 0)
		{
			return;
		}
		other.gameObject.GetComponent<CoinBase>().RemoveImmediateCoin();
	}

	public override void PostDropInCenter(bool inBasket)
	{
		// Drops before the rise finishes are ignored entirely, including the base handling.
		if (isFinishedAppear)
		{
			if (chainOrder == ChainOrder.First)
			{
				CallSecond();
			}
			base.PostDropInCenter(inBasket);
		}
	}

	public override void PostDropSideOut()
	{
		base.PostDropSideOut();
		if (GameUtility.IsNotNullAndActive(chainedObstacle))
		{
			chainedObstacle.OnTimeOver();
		}
	}

	/// <summary>
	/// Hides the obstacle and its timer and disables its collider, then waits one second before
	/// timing out a first's partner. After one more second it restores renderer and collider,
	/// removes the coin and notifies any tutorial.
	/// </summary>
	private IEnumerator FinishTimeOut()
	{
		obstacleTimer.gameObject.SetActive(false);
		base.renderer.enabled = false;
		base.collider.enabled = false;
		SoundDefine.Play(SoundDefine.SoundId.UI_Fly_Item);
		SoundDefine.PlayVoice(SoundDefine.VoiceType.Bad);
		yield return new WaitForSeconds(1f);
		if (chainOrder == ChainOrder.First && GameUtility.IsNotNullAndActive(chainedObstacle))
		{
			chainedObstacle.OnTimeOver();
		}
		yield return new WaitForSeconds(1f);
		base.renderer.enabled = true;
		base.collider.enabled = true;
		RemoveCoin();
		if (GPBaseMain.Instance.tutorialManager != null)
		{
			GPBaseMain.Instance.tutorialManager.TimeOverObstacle(this);
		}
	}

	protected override void OnAppearComplete()
	{
		Vector3 position = base.transform.position;
		position.y = appearPositionY;
		base.transform.position = position;
		base.OnAppearComplete();
		obstacleTimer.gameObject.SetActive(true);
		if (chainOrder == ChainOrder.First)
		{
			obstacleTimer.SetTargetTransform(base.transform);
			obstacleTimer.StartTimer();
			// Only a first creates a partner, so a second never spawns another; the new partner is
			// parented like this obstacle.
			GameObject objectForType = ObjectPool2.Instance.GetObjectForType(SolreVel.CoinType.O_Coin_Obstacle_Jessica.ToString(), false);
			objectForType.transform.parent = base.transform.parent;
			CoinObstacleJessica component = objectForType.GetComponent<CoinObstacleJessica>();
			SetFirst(component);
			component.SetSecond(this);
			component.OnInitialize();
		}
	}

	public override void OnRelease()
	{
		base.OnRelease();
		chainOrder = ChainOrder.First;
		// Clears the partner's back-link only if it still points here, then resets the order to
		// First for reuse from the pool.
		if (chainedObstacle != null && chainedObstacle.chainedObstacle == this)
		{
			chainedObstacle.chainedObstacle = null;
		}
		chainedObstacle = null;
		obstacleTimer.SetTargetTransform(base.transform);
		obstacleTimer.gameObject.SetActive(false);
	}

	public override void Pause()
	{
		base.Pause();
		obstacleTimer.Pause();
	}

	public override void Resume()
	{
		base.Resume();
		obstacleTimer.Resume();
	}
}

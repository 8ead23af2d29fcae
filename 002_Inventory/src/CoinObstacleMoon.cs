/*
 * An obstacle coin that rises into place at a random near regen position, runs a timer, and on
 * timeout pushes every coin on the pusher plate away from itself with an explosion force before
 * removing itself. OnInitialize starts the rise tween, and the tween's completion callback
 * OnAppearComplete shows and starts the timer. Awake wires the timer's timeout to TimeOver. Update
 * plays a countdown sound once the timer reads five or less. Loaded restores the timer's time but
 * keeps it hidden, and Pause, Resume and OnRelease forward to the timer so it follows the coin.
 */
using UnityEngine;

public class CoinObstacleMoon : CoinBaseObstacle
{
	/// <summary>
	/// 不発防止用
	/// </summary>
	private bool		isPlaySound;
	private ObstacleTimer	obstacleTimer;
	/// <summary>
	/// Force and radius passed to AddExplosionForce for each plate coin at timeout; a coin farther
	/// than radius from this one gets no push.
	/// </summary>
	[SerializeField]
	private float		power = 10.0f;
	[SerializeField]
	private float		radius = 1.0f;
	
	protected override void	Awake()
	{
		// Target height of the rise tween, and the height OnAppearComplete pins the coin to.
		appearPositionY = -0.5399854f;
	
		base.Awake();	
	
		coinType = SolreVel.CoinType.O_Coin_Obstacle_Moon;
		
		// The timer must be a child named LimitTimer; its limit is read from DataMap's
		// StageInterrupt/Time1 entry.
		obstacleTimer = transform.FindChild("LimitTimer").GetComponent<ObstacleTimer>();
		obstacleTimer.onTimeOut = TimeOver;
		obstacleTimer.LimitTime = DataMap.GetInstance().GetIntData("StageInterrupt",
				"Time1", 1);
	}
	
	public override void	OnInitialize()
	{
		base.OnInitialize();
		
		Vector3	pos = GPBaseMain.Instance.gamePlay_CoinQueue.GetRandomRegenPosition(coinType,
				GPBaseCoinQueue.RegenBoundType.Near);
		// Starts below appearPositionY, so the tween lifts the coin up into place, lying flat
		// after the 90 degree turn.
		pos.y = -1.0451642f;
		transform.position = pos;
		transform.rotation = Quaternion.AngleAxis(90, Vector3.left);
		iTween.MoveTo(gameObject, iTween.Hash("y", appearPositionY,
				"time", appearTime,
				"oncomplete", "OnAppearComplete",
				"easetype", iTween.EaseType.linear));
		
		// Re-armed on each initialization so the countdown sound can play again.
		isPlaySound = false;
	
		// Hidden until the rise ends; OnAppearComplete shows and starts it.
		obstacleTimer.gameObject.SetActive(false);
		obstacleTimer.Reset();
	}
	
	public override void	Loaded(SerializeCoin serialize)
	{
		obstacleTimer.Reset();
		// Reset first, then overwritten with the saved time, so only the time carries over; the
		// timer stays hidden here.
		obstacleTimer.CurrentTime = serialize.time;
		obstacleTimer.gameObject.SetActive(false);
		
		base.Loaded(serialize);
	}
	
	public override	int		GetTime()
	{
		return obstacleTimer.CurrentTime;
	}
	
	protected override void	Update()
	{
		base.Update();
		
		// The flag limits the sound to the first frame the timer reads 5 or less.
		if( obstacleTimer.CurrentTime <= 5 && !isPlaySound )
		{
			isPlaySound = true;
			SoundDefine.Play(SoundDefine.SoundId.UI_Countdown_1, 1.0f);
		}
	}
	
	private void	TimeOver()
	{
		SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_1);
		obstacleTimer.gameObject.SetActive(false);
		
		System.Collections.Generic.List<GameObject>	list = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;
		foreach(GameObject go in list)
		{
			// Centered on this coin, so nearby coins are pushed outward.
			go.rigidbody.AddExplosionForce(power, transform.position, radius);
		}
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Mbomb_Bad, 1.0f);
		SoundDefine.PlayVoice(SoundDefine.VoiceType.Bad);
		GameObject effect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Obstacle_Explosion, SolreVel.EffectParent.Parent3D);
		effect.GetComponent<EffectRecycleController>().Play(transform.position, 1);
		// The coin is removed first, then passed to the tutorial if one exists.
		RemoveCoin();
		
		if ( GPBaseMain.Instance.tutorialManager != null ){
			GPBaseMain.Instance.tutorialManager.TimeOverObstacle(this);
		}
	}
	
	protected override void OnAppearComplete()
	{
		// Pins y exactly to appearPositionY before the timer starts, whatever height the tween
		// stopped at.
		Vector3 pos = transform.position;
		pos.y = appearPositionY;
		transform.position = pos;
		
		base.OnAppearComplete();
		
		obstacleTimer.gameObject.SetActive(true);
		obstacleTimer.SetTargetTransform(transform);
		obstacleTimer.StartTimer();
	}
	
	public override void	OnRelease()
	{
		base.OnRelease();
		
		// Stops the countdown sound in case the coin is released while it plays.
		SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_1);
		obstacleTimer.SetTargetTransform(transform);
		obstacleTimer.gameObject.SetActive(false);
	}
	
	public override void	Pause()
	{
		base.Pause();
		
		obstacleTimer.Pause();
	}
	
	public override void	Resume()
	{
		base.Resume();
		
		obstacleTimer.Resume();
	}
}

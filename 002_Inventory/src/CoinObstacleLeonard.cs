/*
 * A timed obstacle that rises at a random near spawn point and starts its timer once up. At
 * timeout it shows a shared lightning effect and disappears, then for about a second repeatedly
 * shoves plate coins in a strip around it along +x. Afterwards it removes itself and notifies any
 * tutorial. The timer is saved and restored with the coin, and pause and resume pass through to
 * it.
 */
using System.Collections;
using UnityEngine;

public class CoinObstacleLeonard : CoinBaseObstacle
{
	private bool isPlaySound;

	private ObstacleTimer obstacleTimer;

	private GameObject shakeEffectObj;

	[SerializeField]
	private float power = 10f;

	[SerializeField]
	private float range = 0.4f;

	protected override void Awake()
	{
		// The lightning effect is one shared scene object, found by name and hidden here, so
		// OnRelease also stops and hides it.
		GameObject gameObject = GameObject.Find("GamePlayScene");
		shakeEffectObj = GameUtility.FindRecursively(gameObject.transform, "Effect_LightningFx_01");
		shakeEffectObj.SetActive(false);
		appearPositionY = -0.5399854f;
		base.Awake();
		coinType = SolreVel.CoinType.O_Coin_Obstacle_Leonard;
		obstacleTimer = base.transform.FindChild("LimitTimer").GetComponent<ObstacleTimer>();
		obstacleTimer.onTimeOut = TimeOver;
		// The limit comes from the StageInterrupt Time1 entry, defaulting to 5.
		obstacleTimer.LimitTime = DataMap.GetInstance().GetIntData("StageInterrupt", "Time1", 5);
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		Vector3 randomRegenPosition = GPBaseMain.Instance.gamePlay_CoinQueue.GetRandomRegenPosition(coinType, GPBaseCoinQueue.RegenBoundType.Near);
		randomRegenPosition.y = -1.0451642f;
		base.transform.position = randomRegenPosition;
		base.transform.rotation = Quaternion.identity;
		iTween.MoveTo(base.gameObject, iTween.Hash("y", appearPositionY, "time", appearTime, "oncomplete", "OnAppearComplete", "easetype", iTween.EaseType.linear));
		isPlaySound = false;
		obstacleTimer.gameObject.SetActive(false);
		obstacleTimer.Reset();
		base.gameObject.renderer.enabled = true;
	}

	public override void Loaded(SerializeCoin serialize)
	{
		obstacleTimer.Reset();
		obstacleTimer.CurrentTime = serialize.time;
		obstacleTimer.gameObject.SetActive(false);
		base.Loaded(serialize);
		// A saved time of zero or less means the obstacle had already timed out, so the timeout
		// sequence starts right after loading.
		if (serialize.time <= 0)
		{
			TimeOver();
		}
	}

	public override int GetTime()
	{
		return obstacleTimer.CurrentTime;
	}

	protected override void Update()
	{
		base.Update();
		// The countdown sound starts once at five or fewer remaining, and TimeOver stops it.
		if (obstacleTimer.CurrentTime <= 5 && !isPlaySound)
		{
			isPlaySound = true;
			SoundDefine.Play(SoundDefine.SoundId.UI_Countdown_1);
		}
	}

	private void TimeOver()
	{
		SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_1);
		obstacleTimer.gameObject.SetActive(false);
		StartCoroutine(TimeOver_EnterState());
	}

	/// <summary>
	/// The sequence runs effect and thunder, then hides the obstacle 0.7 s later, then starts ten
	/// pushes 0.1 s apart 1 s after that. That is about 2.7 s in all when not paused.
	/// </summary>
	private IEnumerator TimeOver_EnterState()
	{
		shakeEffectObj.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(shakeEffectObj.transform);
		SoundDefine.Play(SoundDefine.SoundId.UI_Thunder_Shake);
		yield return new WaitForSeconds(0.7f);
		base.gameObject.renderer.enabled = false;
		yield return new WaitForSeconds(1f);
		SoundDefine.Play(SoundDefine.SoundId.UI_Water);
		System.Collections.Generic.List<GameObject> coinList = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;
		// The push area is a box centred on the obstacle, 2 wide in x, 1 high and range deep in z.
		// Each pass sets, not adds, velocity (power, 0, 0) on each non-kinematic plate coin other
		// than itself that intersects the box.
		Bounds effectBounds = new Bounds(base.transform.position, new Vector3(2f, 1f, range));
		for (int i = 0; i < 10; i++)
		{
			foreach (GameObject coinObject in coinList)
			{
				if (coinObject == base.gameObject)
				{
					continue;
				}
				if (coinObject.rigidbody.isKinematic)
				{
					continue;
				}
				if (effectBounds.Intersects(coinObject.collider.bounds))
				{
					coinObject.rigidbody.velocity = new Vector3(power, 0f, 0f);
				}
			}
			// Holds the sequence while the game is paused, so no pushes happen during a pause.
			while (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
		}
		GameUtility.StopParticleSystemRecursively(shakeEffectObj.transform);
		shakeEffectObj.SetActive(false);
		SoundDefine.Play(SoundDefine.SoundId.UI_Mbomb_Bad);
		SoundDefine.PlayVoice(SoundDefine.VoiceType.Bad);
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
		obstacleTimer.SetTargetTransform(base.transform);
		obstacleTimer.StartTimer();
	}

	public override void OnRelease()
	{
		base.OnRelease();
		SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_1);
		obstacleTimer.SetTargetTransform(base.transform);
		obstacleTimer.gameObject.SetActive(false);
		GameUtility.StopParticleSystemRecursively(shakeEffectObj.transform);
		shakeEffectObj.SetActive(false);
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

/*
 * Drives a stage boss through a data-driven loop of states, takes coin hits and skills, and pays
 * out the clear reward when it dies. Regened restores the saved life and loads the per-stage state
 * list and skill odds, and StartState then enters Command. Command_Enter picks the next entry of
 * that list, and every timed state returns to Command when its coroutine finishes. Hit points are
 * mirrored into the stage service and saved after each change, and that saved value is read back
 * on the next regen. On death, a server request leads to the base coin shower followed by the
 * listed reward coins, and then onDie is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SallySpecialBossMonster : SallySpecialMonsterBehaviour
{
	private enum State
	{
		Idle,
		Jump,
		Die,
		Regen,
		Left,
		Right,
		Skill,
		Hit,
		Command
	}

	/// <summary>
	/// Holds the HP bar, its label and the freezing overlay; Regened hides it together with
	/// characterSetObject and Regen_Enter shows it again.
	/// </summary>
	private GameObject _otherSetObject;
	private UISlider _hpSlider;
	private UILabel _hpLabel;
	private float _jumpPower = 0.3f;

	/// <summary>
	/// Base velocity given to a coin bouncing off the boss; OnTriggerEnter adds a random X offset
	/// to a copy, so this value itself is never changed.
	/// </summary>
	public Vector3 reactionForce = new Vector3(0, 1.0f, -0.7f);

	/// <summary>
	/// Position in _sequenceState of the state most recently picked by Command_Enter; Regen_Enter
	/// resets it to 0.
	/// </summary>
	private int _currentIndexOfStateList;
	/// <summary>
	/// The per-stage loop of states that Command_Enter cycles through, filled from the "FSM" data
	/// string by SetupSequenceFSM.
	/// </summary>
	private readonly List<State> _sequenceState = new List<State>();

	/// <summary>
	/// While set, Skill_Enter and StartGuard do nothing, and Hit_Exit restores the skill-cancel
	/// tint instead of white.
	/// </summary>
	private bool _isCancelSkill;

	//GuardSkill
	private bool _isGuard;
	/// <summary>
	/// Guard and healing odds share one roll in Skill_Enter: a roll below _guardRatio guards, and a
	/// roll below _guardRatio + _healingRatio heals.
	/// </summary>
	private int _guardRatio;
	//HealingSkill
	private int _healingRatio;
	/// <summary>
	/// Hit points added by IncreaseHp when the healing skill is rolled.
	/// </summary>
	private int _healingPower;

	private GameObject _showerPaticleObject;
	private GameObject _skillCancelEffectObject;
	private GameObject _freezingObject;
	private GameObject _warningObject;
	private GameObject _guardObject;

	protected override void Awake()
	{
		base.Awake();

		_otherSetObject = GameUtility.FindRecursively(transform, "Other");
		_hpSlider = GameUtility.FindRecursively<UISlider>(_otherSetObject, "HpBar");
		_hpLabel = GameUtility.FindRecursively<UILabel>(_otherSetObject, "HpBar/Label (Gauge)");
		_showerPaticleObject = GameUtility.FindFast("Particle (JackpotShower)");
		_freezingObject = GameUtility.FindRecursively(_otherSetObject, "Freezing");

		_warningObject = GameUtility.FindRecursively(GameUtility.FindFast("Warning Panel"), "Sprite (Freezing Warning)");

		Initialize<State>();
	}

	protected override void Start()
	{
		base.Start();

		// The jackpot shower stays hidden until DropBaseReward turns it on for the reward drop.
		_showerPaticleObject.SetActive(false);
	}

	private void SetupSequenceFSM()
	{
		int stageLevel = SallySpecialStageService.Instance.stageLevel;

		// A comma-separated list of State names for the current stage; for example
		// "Idle,Jump,Skill" becomes [Idle, Jump, Skill] and empty entries are dropped.
		var stateListStr = DataMap.GetInstance().GetStrData("SallySpecialBoss", "FSM", stageLevel);
		stateListStr.Replace(" ", string.Empty);
		var stateArr = stateListStr.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

		_guardRatio = DataMap.GetInstance().GetIntData("SallySpecialBoss", "GuardRatio", stageLevel);
		_healingRatio = DataMap.GetInstance().GetIntData("SallySpecialBoss", "HealingRatio", stageLevel);
		_healingPower = DataMap.GetInstance().GetIntData("SallySpecialBoss", "HealingPower", stageLevel);

		_sequenceState.Clear();
		for (var i = 0; i < stateArr.Length; ++i)
		{
			// Enum.Parse throws ArgumentException for any name that isn't a State member, so a bad
			// data entry stops the list from loading.
			_sequenceState.Add((State)System.Enum.Parse(typeof(State), stateArr[i]));
		}
	}

	private void SetHp(int point)
	{
		// Clamps to 0..hpMax before updating the bar; for example hp 30 of 120 gives a slider
		// value of 0.25 and the label "30 / 120".
		hp = Mathf.Clamp(point, 0, hpMax);

		_hpSlider.sliderValue = (float)hp / hpMax;
		_hpLabel.text = string.Format("{0} / {1}", hp, hpMax);
	}

	public override void IncreaseHp(int point)
	{
		// Healing is ignored while the boss is dying or regenerating.
		var currentState = (State)stateMachine.GetState();
		if (currentState == State.Die || currentState == State.Regen)
			return;

		base.IncreaseHp(point);

		SetHp(hp + point);

		var effectRecycleController = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Healing02, SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
		effectRecycleController.transform.parent = transform;
		effectRecycleController.transform.localRotation = Quaternion.identity;
		effectRecycleController.Play(transform.position, 2.0f, 0.0f, false, 0.25f, 0.25f);

		// Persisting the life lets Regened resume from this value instead of starting at full hit
		// points.
		SallySpecialStageService.Instance.bossLife = hp;
		SallySpecialStageService.Instance.Save();
	}

	public override void Regened(int hpPoint)
	{
		base.Regened(hpPoint);

		// A saved life above zero overrides the passed hit points, so a boss that was already
		// damaged comes back with the same life.
		if (SallySpecialStageService.Instance.bossLife > 0)
		{
			hpPoint = SallySpecialStageService.Instance.bossLife;
		}

		SetHp(hpPoint);
		SetupSequenceFSM();

		characterSetObject.SetActive(false);
		_otherSetObject.SetActive(false);

		stateMachine.SetState(State.Regen);

		var freezingObject = GameUtility.FindRecursively(_otherSetObject, "Freezing");
		freezingObject.SetActive(false);
	}

	public void StartState()
	{
		// Regen_Enter turns the collider off, so coins can't hit the boss until this call starts
		// the loop.
		collider.enabled = true;

		ChangeState(State.Command);
	}

	public override void SetDamage(int damage, Vector3 hitPoint)
	{
		// While guarding, hits only play the guard sound and effect; hp is untouched and nothing
		// is saved.
		if (_isGuard)
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_Guard);
			var effect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Guard_hit, 
				SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
			effect.transform.rotation = transform.rotation;
			effect.Play(hitPoint, 0.5f, 0.0f, false, 0.25f, 0.25f);
			return;
		}

		base.SetDamage(damage, hitPoint);

		// Damage arrives as a negative number (coin hits pass -CoinPower), so hp + damage lowers
		// the life.
		State currentState = (State)stateMachine.GetState();
		if (currentState != State.Die)
		{
			SetHp(hp + damage);

			// Reaching zero after the clamp picks Die, and any other hit plays the Hit reaction; a
			// boss that is already in Die ignores further hits.
			ChangeState(hp <= 0 ? State.Die : State.Hit);
		}

		// Saved even when the hit lands during Die, so the stored life follows the last change.
		SallySpecialStageService.Instance.bossLife = hp;
		SallySpecialStageService.Instance.Save();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("COIN"))
		{
			// Kinematic coins are left alone; other coins bounce back with reactionForce plus an X
			// offset of up to ±0.5, for example (0.2, 1, -0.7).
			if (!other.collider.rigidbody.isKinematic)
			{
				var force = reactionForce;
				force.x += Random.Range(-0.5f, 0.5f);
				other.collider.rigidbody.velocity = force;
			}
			SetDamage(-SallySpecialStageController.Instance.turretController.CoinPower, other.transform.position);
		}
	}

	private IEnumerator Idle_Enter()
	{
		ChangeAnimation(AnimationName.Idle);
		cachedTrans.SetLocalPosY(0);

		// Idles for a random 0.5 to 2 seconds, counted by WaitForSecondGamePause.
		var idle_durationTime = Random.Range(0.5f, 2.0f);

		// Started by name, because Unity's StopCoroutine(string) in Idle_Exit can only stop
		// coroutines that were started by name.
		yield return StartCoroutine("WaitForSecondGamePause", idle_durationTime);

		ChangeState(State.Command);
	}

	private void Idle_Exit()
	{
		StopCoroutine("WaitForSecondGamePause");
	}

	private IEnumerator Jump_Enter()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_Boss_Jump);
		ChangeAnimation(AnimationName.Jump);
		// Waits for the whole jump at _jumpPower (0.3) before picking the next state.
		yield return StartCoroutine(WaitForJump(_jumpPower));
		
		ChangeState(State.Command);
	}

	private IEnumerator Hit_Enter()
	{
		ChangeColor(SallySpecialStageController.Instance.railController.RegenController.hitColor);
		SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Boss_Attack);
		ChangeAnimation(AnimationName.Hit);
		yield return StartCoroutine(WaitForShake(0.2f));

		// Holds the hit state until any running jump ends, so Command doesn't start a new move in
		// mid-air.
		while (isJumpping)
		{
			yield return null;
		}
		
		ChangeState(State.Command);
	}

	private void Hit_Exit()
	{
		// Undoes the hit flash but keeps the skill-cancel tint while cancel is active.
		if (_isCancelSkill)
		{
			ChangeColor(SallySpecialStageController.Instance.railController.RegenController.skillCancelColor);
		}
		else
		{
			ChangeColor(Color.white);
		}
	}

	private IEnumerator Die_Enter()
	{
		ChangeColor(SallySpecialStageController.Instance.railController.RegenController.hitColor);
		// Turning the collider off stops further coin hits during the death sequence.
		collider.enabled = false;
		ChangeAnimation(AnimationName.Hit);
		SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Boss_Kill);
		StartCoroutine(WaitForShake(0.2f));
		// Unity's WaitForSeconds counts scaled time, so 0.05 seconds at a time scale of 0.05 lasts
		// about one real second.
		StartCoroutine(SlowMotionCoroutine(0.05f));
		// The reward request runs alongside the death visuals; its callback starts
		// DropRewardCoroutine.
		RequestGetBossClearReward(SallySpecialStageService.Instance.stageLevel);
		SallySpecialStageController.Instance.rareItemController.HideButton();
		SallySpecialStageController.Instance.rareItemController.SetPause(true);

		yield return new WaitForSeconds(0.2f);

		ChangeColor(Color.white);

		_warningObject.SetActive(false);
		_freezingObject.SetActive(false);
		// Guard and skill-cancel effects are returned to the shared pool and the references
		// cleared, so the next regen creates fresh ones.
		if (_skillCancelEffectObject != null)
		{
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_skillCancelEffectObject);
			_skillCancelEffectObject = null;
		}
		if (_guardObject != null)
		{
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_guardObject);
			_guardObject = null;
		}
	}

	private void RequestGetBossClearReward(int stageLevel) 
	{
		// The response, including one whose rewardInfo is null, drives DropRewardCoroutine, which
		// raises onDie at its end.
		DORTERIOGetBossClearReward.Request(stageLevel, delegate(ResBossClearRewardInfo res) {
			StartCoroutine(DropRewardCoroutine(res));
		});
	}

	private IEnumerator DropBaseReward() 
	{
		// The level is read before NextStage advances it, so the reward coin type and amount come
		// from the stage just cleared.
		int currentStageLevel = SallySpecialStageService.Instance.stageLevel;
		
		SallySpecialStageService.Instance.NextStage ();
		SallySpecialStageService.Instance.Save();
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Boss_Coin);
		_showerPaticleObject.SetActive(true);

		var rewardCoinType = (SolreVel.CoinType)System.Enum.Parse(typeof(SolreVel.CoinType), DataMap.GetInstance().GetStrData("SallySpecialBoss", "RewardCoinType", currentStageLevel));
		var rewardCoinCount = DataMap.GetInstance().GetIntData("SallySpecialBoss", "RewardCoinAmount", currentStageLevel);
		
		// Spawns one coin every 0.1 seconds until the configured count runs out; a count of zero
		// or less spawns none.
		while (rewardCoinCount-- > 0)
		{
			var coinObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(rewardCoinType, gameObject.transform.position + new Vector3(0, 0.2f, -0.1f));
			if (coinObject != null)
			{
				coinObject.transform.eulerAngles = Vector3.zero;

				// Each coin gets an X push of -200..200, an upward push of 500..600 and a Z push
				// of -180..-150.
				coinObject.rigidbody.AddForce(new Vector3(Random.Range(-1f,1f) * 200f, Random.Range(1f, 1.2f) * 500f, Random.Range(1f,1.2f) * -150f));
			}
			yield return new WaitForSeconds(0.1f);
		} 

		yield return new WaitForSeconds(1);

		GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallySpecial_BossReward_BigCoin, -1, 0);

		yield return new WaitForSeconds(1);

		_showerPaticleObject.SetActive(false);

		var dieEffect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Death, 
			SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
		dieEffect.transform.rotation = transform.rotation;
		dieEffect.Play(transform.position, 0.9f, 0.0f, false, 0.25f, 0.25f);
	}

	private IEnumerator DropRewardCoroutine(ResBossClearRewardInfo res) {
		// The base coin shower always finishes before any server-listed reward is dropped.
		yield return StartCoroutine(DropBaseReward());

		// 돌아오는 요청이 예외적인 경우 리워드 드랍하지 않고 종료.
		if (res.rewardInfo == null)
		{
			// Without reward info, onDie is still raised, so the boss's death is reported even
			// with no extra reward.
			if (onDie != null)
			{
				onDie(gameObject);
			}
			yield break;
		}

		foreach (ItemData item in res.rewardInfo)
		{
			var rewardCoin = item.itemId;
			SolreVel.CoinType rewardCoinType = SallySpecialStageController.Instance.railController.RegenController.GetBossRewardCoinType(rewardCoin);

			// Item IDs that map to no coin type are skipped.
			if (rewardCoinType == SolreVel.CoinType.Null)
				continue;

			var coinObject = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(rewardCoinType, item.itemId, item.itemKey);
			if (coinObject != null)
			{
				var coin = coinObject.GetComponent<CoinBase>();
				coin.GetComponent<CoinBase>();

				// Ruby reward coins carry the item's amount so they pay out the quantity given by
				// the server.
				if (rewardCoinType == SolreVel.CoinType.O_Coin_SallySpecial_BossReward_Ruby)
				{
					var rubyCoin = coin as CoinSallySpecialBossRewardRuby;
					rubyCoin.perAmount = item.GetAmount();
				}
				coin.rewardType = SolreVel.CoinRewardType.SallySpecialBossReward;
				
				// Spawned reward coins are spaced 0.05 seconds apart; skipped or failed items add
				// no delay.
				yield return new WaitForSeconds(0.05f);
			}
		}

		if (onDie != null)
		{
			onDie(gameObject);
		}
	}

	private IEnumerator SlowMotionCoroutine(float duration)
	{
		// Sets the global time scale, which affects every scaled timer in the game until it is
		// reset to 1 after the wait.
		Time.timeScale = 0.05f;
		yield return new WaitForSeconds(duration);
		Time.timeScale = 1f;
	}

	private void Regen_Enter()
	{
		// The collider stays off until StartState, so a freshly regenerated boss can't be hit
		// early.
		collider.enabled = false;
		characterSetObject.SetActive(true);
		_otherSetObject.SetActive(true);
		cachedTrans.SetLocalPosY(0);
		// Resetting to 0 means the first Command_Enter picks index 1, and index 0 is reached only
		// after wrapping around.
		_currentIndexOfStateList = 0;
		isPause = false;

		ChangeAnimation(AnimationName.Idle);
	}

	private IEnumerator Left_Enter()
	{
		ChangeAnimation(AnimationName.Idle);

		var targetX = 0f;
		var currentX = cachedTrans.localPosition.x;
		// Steps one lane left across x = 0.3, 0, -0.3 and -0.6: for example, 0 goes to -0.3 and
		// -0.3 goes to -0.6. At -0.6 or below it stays at -0.6, and any positive x goes to 0.
		if (currentX > -0.3f && currentX <= 0f)
			targetX = -0.3f;
		else if (currentX <= -0.3f)
			targetX = -0.6f;

		// Started by name so Left_Exit can stop the move if the state changes first.
		yield return StartCoroutine("WaitForSideMove", targetX);

		ChangeState(State.Command);
	}

	private void Left_Exit()
	{
		StopCoroutine("WaitForSideMove");
	}

	private IEnumerator Right_Enter()
	{
		ChangeAnimation(AnimationName.Idle);

		var targetX = 0f;
		var currentX = cachedTrans.localPosition.x;
		// Mirrors Left_Enter: 0 goes to 0.3, 0.3 or more goes to 0.6, and any negative x goes to
		// 0.
		if (currentX < 0.3f && currentX >= 0f)
			targetX = 0.3f;
		else if (currentX >= 0.3f)
			targetX = 0.6f;

		yield return StartCoroutine("WaitForSideMove", targetX);

		ChangeState(State.Command);
	}

	private void Right_Exit()
	{
		StopCoroutine("WaitForSideMove");
	}

	//guard
	private void StartGuard()
	{
		// A guard already in progress isn't restarted, and an active skill cancel blocks a new
		// guard.
		if (_isGuard) return;

		if (_isCancelSkill == false)
		{
			StartCoroutine(SkillGuardCoroutine());
		}
	}

	private IEnumerator SkillGuardCoroutine()
	{
		// The flag is set before the 0.2-second wind-up, so hits are already blocked while the
		// guard effect appears.
		_isGuard = true;

		yield return StartCoroutine(WaitForSecondGamePause(0.2f));

		if (_guardObject == null)
		{
			_guardObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Guard02_circle, 
				SolreVel.EffectParent.Parent3D);
			_guardObject.transform.parent = transform;
			_guardObject.transform.localPosition = Vector3.zero;
			_guardObject.transform.localRotation = Quaternion.identity;

			GameUtility.PlayParticleSystemRecursively(_guardObject.transform);
		}

		// Guards for a random 0.5 to 1.5 seconds, then pools the effect and clears the flag.
		var duration = Random.Range(0.5f, 1.5f);
		yield return StartCoroutine(WaitForSecondGamePause(duration));

		GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_guardObject);
		_guardObject = null;
		_isGuard = false;
	}

	private void Command_Enter()
	{
		// Returning without a state change leaves the boss in Command; FreezingCoroutine calls
		// this again when a freeze ends.
		if (_sequenceState.Count == 0)
			return;

		if (hp == 0)
			return;

		if (isPause)
			return;

		// Advances with wraparound; with three entries the index runs 1, 2, 0, 1 and so on.
		_currentIndexOfStateList = (_currentIndexOfStateList + 1) % _sequenceState.Count;
		ChangeState(_sequenceState[_currentIndexOfStateList]);
	}

	private void Skill_Enter()
	{
		if (_isCancelSkill == false)
		{
			// With _guardRatio 30 and _healingRatio 20, a roll of 10 guards, 40 heals and 70 does
			// nothing.
			uint skillIndex = DzWell512Random.Next(100);

			if (_guardRatio > skillIndex)
			{
				StartGuard();
			}
			else if ((_guardRatio + _healingRatio) > skillIndex)
			{
				IncreaseHp(_healingPower);
			}
		}

		ChangeState(State.Command);
	}

	public override void SetFreezing(float duration)
	{
		StopCoroutine("FreezingCoroutine");
		// Restarting by name makes a new freeze replace whatever time is left on the previous one.
		StartCoroutine("FreezingCoroutine", duration);
	}

	private IEnumerator FreezingCoroutine(float duration)
	{
		// isPause makes Command_Enter a no-op, so the state loop stops once the current state
		// hands back to Command.
		isPause = true;
		_warningObject.SetActive(true);
		_freezingObject.SetActive(true);
		_freezingObject.animation.Play();

		yield return StartCoroutine(WaitForSecondGamePause(duration));

		_freezingObject.animation.Stop();
		_freezingObject.SetActive(false);
		_warningObject.SetActive(false);

		isPause = false;
		// Called directly to resume the sequence, because the boss may be sitting in Command with
		// nothing left to advance it.
		Command_Enter();
	}

	public override void SetCancelSkill(bool active)
	{
		_isCancelSkill = active;

		// The tint and effect are created when cancel starts; turning it off restores white and
		// returns the effect to the pool.
		if (_isCancelSkill)
		{
			ChangeColor(SallySpecialStageController.Instance.railController.RegenController.skillCancelColor);
			if (_skillCancelEffectObject == null)
			{
				_skillCancelEffectObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_SkillCancel, SolreVel.EffectParent.Parent3D);
				_skillCancelEffectObject.transform.parent = transform;
				_skillCancelEffectObject.transform.localPosition = Vector3.zero;
				_skillCancelEffectObject.transform.localRotation = Quaternion.identity;
			}

			_skillCancelEffectObject.SetActive(true);
		}
		else
		{
			ChangeColor(Color.white);
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_skillCancelEffectObject);
			_skillCancelEffectObject = null;
		}
	}
}

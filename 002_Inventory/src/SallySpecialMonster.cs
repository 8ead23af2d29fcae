/*
 * A coin-pusher monster driven by a state machine over the private State enum, with each state's
 * logic in methods named <State>_Enter and <State>_Exit. Idle waits 1 to 3 seconds, then jumps,
 * and Jump returns to Idle. Hit returns to Idle once its shake and any jump have ended. Die drops
 * the buff coin, hides the monster, returns its pooled effects and calls onDie, and Regen and
 * Tutorial bring it back. Damage arrives as negative amounts added to hp, which SetHp clamps to
 * 0..hpMax and mirrors on the HP slider.
 */
using UnityEngine;
using System;
using System.Collections;

public class SallySpecialMonster : SallySpecialMonsterBehaviour {
	private enum State{
		Idle,
		Jump,
		Die,
		Hit,
		Regen,
		Tutorial
	}

	/// <summary>
	/// The velocity given to a non-kinematic coin that hits the monster, with x jittered by up to
	/// ±0.5, for example (0.3, 1, -0.7).
	/// </summary>
	public Vector3 reactionForce = new Vector3(0f, 1f, -0.7f);
	/// <summary>
	/// The velocity given to the coin dropped on death.
	/// </summary>
	Vector3 dropForce = new Vector3(0f, 2.5f, -0.5f);

	GameObject _otherSetObject;

	UISlider _hpSlider;
	
	float _jumpPower = 0.3f;
	float _guardTime = 3f;

	bool _isGuard;
	
	GameObject _guardObject;
	GameObject _jumpEffect;

	SolreVel.CoinType _dropCoinType;

	SpriteRenderer _buffObject;

	/// <summary>
	/// The number of jumps still owed from SetContinuousJump; while it is above 0, Idle skips its
	/// wait and jumps at once.
	/// </summary>
	int _continuousJumpCount = 0;

	protected override void Awake () {
		base.Awake ();

		_otherSetObject = GameUtility.FindRecursively(this.transform, "Other");
		_hpSlider = GameUtility.FindRecursively<UISlider>(_otherSetObject, "HpBar");

		_buffObject = GameUtility.FindRecursively<SpriteRenderer>(_otherSetObject, "Sprite (Buff)");
		_buffObject.gameObject.SetActive(false);

		this.Initialize<State>();
	}

	public override void IncreaseHp(int point){
		State state = (State)stateMachine.GetState();
		if(state == State.Die || state == State.Regen)
			return;

		base.IncreaseHp(point);
		
		// Healing adds point to hp, so healing 3 from 8 with hpMax 10 clamps to 10.
		SetHp(hp + point);

		EffectRecycleController eff = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Healing01, SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
		eff.transform.parent = this.transform;
		eff.transform.localRotation = Quaternion.identity;
		// The heal effect is parented to the monster, so it follows the monster while it plays.
		eff.Play(this.transform.position, 2f, 0f, false, 0.25f, 0.25f);
	}

	void SetHp(int point){
		// For example, with hpMax 10, a point of -3 clamps to 0 and sets the slider to 0, while 7
		// sets it to 0.7.
		hp = Mathf.Clamp(point, 0, hpMax);
		_hpSlider.sliderValue = (float)hp / (float)hpMax;
	}

	public void SetBuffCoin(SolreVel.CoinType buffType, Sprite buffSprite){
		_dropCoinType = buffType;

		_buffObject.sprite = buffSprite;
		// A null sprite hides the buff icon but still stores the coin type; type Null means
		// DroppedCoin drops nothing.
		_buffObject.gameObject.SetActive(buffSprite != null);
	}

	public override void Regened(int hpPoint){
		base.Regened(hpPoint);
		
		// Regen_Enter later refills hp to hpMax.
		SetHp(hpPoint);

		stateMachine.SetState(State.Regen);

		characterSetObject.SetActive(false);
		_otherSetObject.SetActive(false);

		_isGuard = false;
		_continuousJumpCount = 0;
	}

	public void RegenForTutorial(int hpMax, int hp){
		base.Regened(hpMax);
		
		// Here hp and hpMax are the parameters, which hide the fields of the same names; SetHp
		// clamps the given hp against the hpMax field.
		SetHp(hp);
		
		stateMachine.SetState(State.Tutorial);
		
		characterSetObject.SetActive(false);
		_otherSetObject.SetActive(false);
		
		_isGuard = false;
		_continuousJumpCount = 0;
	}

	public override void SetDamage(int damage, Vector3 hitPoint) {
		// While guarded, damage is dropped entirely, and only the guard sound and hit effect play;
		// base.SetDamage is not called.
		if(_isGuard){
			SoundDefine.Play( SoundDefine.SoundId.UI_Guard, 1f);

			EffectRecycleController eff = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Guard_hit, SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
			eff.transform.rotation = this.transform.rotation;
			eff.Play(hitPoint, 0.5f, 0f, false, 0.25f, 0.25f);
			return;
		}
		
		// base.SetDamage runs before the state check, so it still sees damage that arrives during
		// Die or Regen.
		base.SetDamage(damage, hitPoint);

		State state = (State)stateMachine.GetState();
		if(state == State.Die || state == State.Regen)
			return;

		SetHp(hp + damage);
		// damage is negative: from hp 5, a damage of -5 gives 0 and Die, while -2 gives 3 and Hit.
		ChangeState(hp <= 0 ? State.Die : State.Hit);
	}
	
	void OnTriggerEnter(Collider other){ //트리거 콜리더와 부딪힌다면
		
		if (other.CompareTag("COIN"))
		{
			if(!other.collider.rigidbody.isKinematic){
				Vector3 reaction = reactionForce;
				reaction.x += UnityEngine.Random.Range(-0.5f, 0.5f);
				other.collider.rigidbody.velocity = reaction;
			}

			SetDamage(-SallySpecialStageController.Instance.turretController.CoinPower, other.transform.position);
		}
	}
	
	IEnumerator Idle_Enter(){

		ChangeAnimation(AnimationName.Idle);
	
		cachedTrans.SetLocalPosY(0);

		// Pending continuous jumps skip the random wait and tint the monster with jumpColor;
		// Jump_Exit restores white.
		if(_continuousJumpCount > 0){
			ChangeColor(SallySpecialStageController.Instance.railController.RegenController.jumpColor);
			ChangeState(State.Jump);
			yield break;
		}
		
		float durationTime = UnityEngine.Random.Range(1f, 3f);
		yield return StartCoroutine(WaitForSecondGamePause(durationTime));
		
		ChangeState(State.Jump);
	}
	
	IEnumerator Jump_Enter(){
		
		ChangeAnimation(AnimationName.Jump);

		if(TestFrustum()){
			SoundDefine.Play( SoundDefine.SoundId.UI_Monster_Jump, 1f);
		}

		// One jump effect is attached for the whole chain and reused. Each jump uses up one count,
		// and the effect returns to the pool after the jump that brings the count to 0. A count of
		// 3 gives three back-to-back jumps.
		if(_continuousJumpCount > 0){
			if(_jumpEffect == null){
				_jumpEffect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Jump, SolreVel.EffectParent.Parent3D);
				_jumpEffect.transform.parent = this.transform;
				_jumpEffect.transform.localPosition = Vector3.zero;
				_jumpEffect.transform.localRotation = Quaternion.identity;
				GameUtility.PlayParticleSystemRecursively(_jumpEffect.transform);
			}

			_continuousJumpCount --;
		}
		
		yield return StartCoroutine(WaitForJump(_jumpPower));

		if(_continuousJumpCount == 0){
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_jumpEffect);
			_jumpEffect = null;
		}
		
		ChangeState(State.Idle);
	}
	
	void Jump_Exit(){
		ChangeColor(Color.white);
	}
	
	IEnumerator Hit_Enter(){
		ChangeColor(SallySpecialStageController.Instance.railController.RegenController.hitColor);
		
		ChangeAnimation(AnimationName.Hit);

		SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Mob_Scream, 0.6f);

		yield return StartCoroutine(WaitForShake(0.2f));
		
		// Waits for any jump in progress to land before returning to Idle.
		while(isJumpping){
			yield return null;
		}
		
		ChangeState(State.Idle);
	}
	
	void Hit_Exit(){
		ChangeColor(Color.white);
	}
	
	IEnumerator Die_Enter(){
		
		ChangeColor(SallySpecialStageController.Instance.railController.RegenController.hitColor);
		
		// Disabling the collider first stops further coin triggers and laser raycasts from hitting
		// the dying monster.
		this.collider.enabled = false;
		
		ChangeAnimation(AnimationName.Hit);
		yield return StartCoroutine(WaitForShake(0.2f));
		
		ChangeColor(Color.white);

		EffectRecycleController dieEffect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Death, SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
		dieEffect.transform.rotation = this.transform.rotation;
		dieEffect.Play(this.transform.position, 0.9f, 0f, false, 0.25f, 0.25f);
		
		DroppedCoin();
		
		yield return StartCoroutine(WaitForSecondGamePause(0.3f));
		
		characterSetObject.SetActive(false);
		_otherSetObject.SetActive(false);

		if(_guardObject != null){
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_guardObject);
			_guardObject = null;
		}

		if(_jumpEffect != null){
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_jumpEffect);
			_jumpEffect = null;
		}

		// Die_Enter changes no state afterwards, so the monster stays in Die until it is
		// regenerated.
		if(onDie != null){
			onDie(this.gameObject);
		}
	}

	void DroppedCoin(){
		if(_dropCoinType == SolreVel.CoinType.Null)
			return;

		GameObject newCoin = SallySpecialStageController.Instance.turretController.MakeSpecialCoin(_dropCoinType);
		if(newCoin != null){
			newCoin.transform.position = this.transform.position;
			newCoin.rigidbody.velocity = dropForce;
		}
	}
	
	IEnumerator Regen_Enter(){
		
		cachedTrans.SetLocalPosY(0);
		
		// The collider stays off while the monster is hidden for 1 second and during its emerging
		// jump, and comes back on just before Idle.
		this.collider.enabled = false;
		SetHp(hpMax);
		
		yield return StartCoroutine(WaitForSecondGamePause(1f));
	
		characterSetObject.SetActive(true);
		_otherSetObject.SetActive(true);

		ChangeAnimation(AnimationName.Jump);
		yield return StartCoroutine(WaitForJump(_jumpPower));
		
		this.collider.enabled = true;
		
		ChangeState(State.Idle);
	}

	IEnumerator Tutorial_Enter(){
		
		cachedTrans.SetLocalPosY(0);
		
		this.collider.enabled = false;
		
		// Waits one frame, then shows the monster; Tutorial never moves on to Idle by itself.
		yield return null;
		
		characterSetObject.SetActive(true);
		_otherSetObject.SetActive(true);
		
		this.collider.enabled = true;
	}

	public void SetGuard(){
		State state = (State)stateMachine.GetState();
		if(state == State.Die || state == State.Regen)
			return;
		
		// Each call starts its own 3-second guard coroutine, and an already attached guard effect
		// is reused.
		StartCoroutine(GuardCoroutine());
	}

	IEnumerator GuardCoroutine(){
		_isGuard = true;
		
		if(_guardObject == null){
			_guardObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_Guard01_circle, SolreVel.EffectParent.Parent3D);
			_guardObject.transform.parent = this.transform;
			_guardObject.transform.localPosition = Vector3.zero;
			_guardObject.transform.localRotation = Quaternion.identity;
			GameUtility.PlayParticleSystemRecursively(_guardObject.transform);
		}
		
		yield return StartCoroutine(WaitForSecondGamePause(_guardTime));
		
		_isGuard = false;

		GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(_guardObject);
		_guardObject = null;
	}

	public void SetContinuousJump(int count){
		State state = (State)stateMachine.GetState();
		if(state == State.Die || state == State.Regen)
			return;
	
		// The count replaces any pending count rather than adding to it.
		_continuousJumpCount = count;

		if(state == State.Idle){
			// Re-entering Idle restarts Idle_Enter, so the first jump starts at once instead of
			// after the rest of the random wait; in other states the count is picked up at the
			// next Idle entry.
			stateMachine.SetState(State.Idle);
		}
	}
}

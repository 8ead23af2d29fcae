/*
 * Drives a monster on the special stage through a small state machine whose entry routines are
 * named after the State values. After a regen it stays hidden for a pause-aware second, jumps in
 * with its collider off, then alternates between Idle waits of one to three seconds and an
 * occasional voice. A coin entering its trigger bounces back and deals the turret's negated coin
 * power as damage; outside Die and Regen that moves it to Die, which activates the debuff rolled
 * at regen, hides the character and reports through onDie.
 */
using System.Collections;
using UnityEngine;

public class SallySpecialSallyMonster : SallySpecialMonsterBehaviour
{
    private enum State
    {
        Idle,
        RandomVoice,
        Die,
        Regen,
        Tutorial,
    }

    /// <summary>
    /// Assigned, not added, as the velocity of a non-kinematic coin that touches the monster.
    /// </summary>
    public Vector3 reactionForce = new Vector3(0f, 1f, -0.7f);

    private SallySpecialBuffController.DebuffType _debuffType;
    private float _jumpPower = 0.3f;

    protected override void Awake()
    {
        base.Awake();

        Initialize<State>();
    }

    public override void Regened(int hpPoint)
    {
        base.Regened(hpPoint);

        characterSetObject.SetActive(false);
        stateMachine.SetState(State.Regen);
        // Rolled once per regen and activated later, when the monster dies.
        _debuffType = SallySpecialStageController.Instance.railController.RegenController.GetRandomDebuffType();
    }

    public void RegenForTutorial(SallySpecialBuffController.DebuffType debuff)
    {
        // Regens with 1 hp and a given debuff into Tutorial, which has no timed transition and
        // waits for a hit.
        base.Regened(1);
        characterSetObject.SetActive(false);
        stateMachine.SetState(State.Tutorial);
        _debuffType = debuff;
    }

    public override void SetDamage(int damage, Vector3 hitPoint)
    {
        // Base damage and the voice run for every hit; only the state change is skipped while
        // already dying or regenerating.
        base.SetDamage(damage, hitPoint);
        SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Sally_Bad);

        State state = (State)stateMachine.GetState();
        if (state == State.Die || state == State.Regen)
            return;

        ChangeState(State.Die);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("COIN"))
        {
            if (!other.collider.rigidbody.isKinematic)
            {
                other.collider.rigidbody.velocity = reactionForce;
            }
            // Damage is the negated turret coin power, for example -3 for a coin power of 3.
            SetDamage(-SallySpecialStageController.Instance.turretController.CoinPower, other.transform.position);
        }
    }

    private IEnumerator Idle_Enter()
    {
        ChangeAnimation(AnimationName.Idle);

        cachedTrans.SetLocalPosY(0f);

        float idle_durationTime = Random.Range(1f, 3f);
        // Pause-aware wait; Idle and RandomVoice then alternate until a hit.
        yield return StartCoroutine(this.WaitForSecondGamePause(idle_durationTime));

        ChangeState(State.RandomVoice);
    }

    private void RandomVoice_Enter()
    {
        uint voiceRand = DzWell512Random.Next(100);
        // Plays on rolls above 50, and only when TestFrustum passes.
        if (voiceRand > 50 && TestFrustum())
        {
            SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Sally_Alive);
        }
        
        ChangeState(State.Idle);
    }

    private IEnumerator Die_Enter()
    {
        // The collider goes off first so more coins stop triggering while the hit plays.
        collider.enabled = false;
        ChangeAnimation(AnimationName.Hit);
        StartCoroutine(WaitForShake(0.2f));

        DroppedCoin();

        yield return StartCoroutine(this.WaitForSecondGamePause(0.3f));

        characterSetObject.SetActive(false);

        if (onDie != null)
        {
            onDie(gameObject);
        }
    }

    private void DroppedCoin()
    {
        SallySpecialStageController.Instance.buffController.ActiveDebuff(_debuffType);
    }

    private IEnumerator Regen_Enter()
    {
        cachedTrans.SetLocalPosY(0f);
        yield return StartCoroutine(this.WaitForSecondGamePause(1f));

        characterSetObject.SetActive(true);
        // The character is shown but its collider stays off until the jump finishes, so coins pass
        // through during the jump.
        collider.enabled = false;
        ChangeAnimation(AnimationName.Idle);
        yield return StartCoroutine(WaitForJump(_jumpPower));
        collider.enabled = true;

        ChangeState(State.Idle);
    }

    private IEnumerator Tutorial_Enter()
    {
        cachedTrans.SetLocalPosY(0f);
        yield return null;
        characterSetObject.SetActive(true);
        collider.enabled = false;
        ChangeAnimation(AnimationName.Idle);
        collider.enabled = true;
    }
}

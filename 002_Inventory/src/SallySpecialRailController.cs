/*
 * Drives the special stage as a cycle of states, set up with Initialize and switched through
 * ChangeState. Monster spawns a wave through the regen controller and goes straight to LeftMove,
 * which alternates with RightMove each time a monster crosses an end position. Once the kill count
 * passes its threshold, MonsterLeave scrolls the row off and clears it, Boss walks the boss in,
 * and the boss's death returns to Monster. Belt scrolling, background music, the turret's shoot
 * height and the cancel-skill item lock change at each transition.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SpecialStage의 몬스터 레일 및 몬스터 등장 순서를 정한다
/// </summary>
public class SallySpecialRailController : StateMachineBehaviour
{
    private enum State
    {
        Monster,
        LeftMove,
        RightMove,
        MonsterLeave,
        Boss
    }

    // 몬스터 레일, Z축 이동 속도
    public float railSpeed = 0.5f;
    // 몬스터 좌, 우 이동 속도
    public float moveDirection = -1.0f;
    // 몬스터 왕복 거리
    public float leftEndPosition;
    public float rightEndPosition;
    public float leaveTheStagePosition;
    
    private SallySpecialRailBeltController beltController;
    private SallySpecialMonsterRegen regenController;
    private SallySpecialCoinDeathZoneController coinDeathZoneControll;

    /// <summary>
    /// This is the speed actually applied to monster movement. Monster_Enter and Boss_Enter reset
    /// it to railSpeed, and SetRailSpeedRate scales it.
    /// </summary>
    private float currentRailSpeed;

    public SallySpecialMonsterRegen RegenController
    {
        get
        {
            return regenController;
        }
    }

    private void Awake()
    {
        // The state machine must be initialized before any ChangeState call.
        Initialize<State>();

        beltController = this.GetComponentInChildren<SallySpecialRailBeltController>();
        beltController.railSpeed = railSpeed;

        regenController = this.GetComponentInChildren<SallySpecialMonsterRegen>();
        // Death events from the regen controller come here to count kills and to end the boss
        // phase.
        regenController.onDieMonster = OnDieMonster;
        regenController.onDieBoss = OnDieBoss;
    }

    private void OnDieMonster()
    {
        // Deaths during the leave phase are not counted, so the kill total cannot rise while the
        // row exits.
        var railState = (State)stateMachine.GetState();
        if (railState == State.MonsterLeave)
        {
            return;
        }

        SallySpecialStageService.Instance.IncreaseMonsterKill();
        if (SallySpecialStageService.Instance.IsOverMonsterKill() == true)
        {
            // Reaching the kill threshold starts the exit, and the kill is still saved below.
            ChangeState(State.MonsterLeave);
        }
        SallySpecialStageController.Instance.statusBoardController.UpdateKillStatus();

        SallySpecialStageService.Instance.Save();
    }

    private void OnDieBoss()
    {
        // A boss death starts a new wave of normal monsters.
        ChangeState(State.Monster);

        SallySpecialStageController.Instance.ChangeBGM();
        SallySpecialStageController.Instance.rareItemController.SetPause(false);
    }

    public void StartRail()
    {
        // If the saved kill count is already past the threshold, the stage resumes at the leave
        // phase, so the boss comes next.
        var state = SallySpecialStageService.Instance.IsOverMonsterKill() ? State.MonsterLeave : State.Monster;
        ChangeState(state);
    }

    public bool IsBossMode()
    {
        var state = stateMachine.GetState();
        // GetState gives null until a state has been set, which counts as not boss mode.
        if (state == null)
        {
            return false;
        }

        return State.Boss == (State)state;
    }

    private void Monster_Enter()
    {
        SallySpecialStageController.Instance.ChangeBGM();
        // The cancel-skill item stays locked while normal monsters are out and is unlocked in
        // Boss_Enter.
        GPBaseMain.Instance.inventoryController.SetLock(SolreVel.ItemType.CancelSkill, true);
        SallySpecialStageController.Instance.statusBoardController.SetAlarm(false);

        currentRailSpeed = this.railSpeed;
        SallySpecialStageController.Instance.statusBoardController.UpdateKillStatus();
        SallySpecialStageController.Instance.turretController.currentShootHeightType = CoinTurretController.ShootHeightType.ShootHeight1;
        regenController.InitializeMonster();

        // Spawning happens once, on entry, and the sweep starts by moving left.
        ChangeState(State.LeftMove);
    }

    private void LeftMove_Enter()
    {
        this.moveDirection = -1.0f;

        beltController.SetScroll(this.moveDirection, currentRailSpeed);
    }

    private float voiceRandomTime;
    private float voiceDeltaTime;
    /// <summary>
    /// Turns right once any monster passes leftEndPosition; RightMove_Update mirrors this at
    /// rightEndPosition.
    /// </summary>
    private void LeftMove_Update()
    {
        var checkAction = new Func<Vector3, bool>((Vector3 position) =>
        {
            if (position.x < this.leftEndPosition)
            {
                return true;
            }
            return false;
        });

        if (UpdateMonsterMove(checkAction) == true)
        {
            ChangeState(State.RightMove);
        }
    }

    private void RightMove_Enter()
    {
        this.moveDirection = 1.0f;
        beltController.SetScroll(this.moveDirection, currentRailSpeed);
    }

    private void RightMove_Update()
    {
        var checkAction = new Func<Vector3, bool>((Vector3 position) =>
        {           
            if (position.x > this.rightEndPosition)
            {
                return true;
            }
            return false;
        });

        if (UpdateMonsterMove(checkAction) == true)
        {
            ChangeState(State.LeftMove);
        }
    }

    /// <summary>
    /// Moves every monster by direction times currentRailSpeed times frame time, for example 0.01
    /// per frame at speed 0.5 and 0.02 s. It then reports true at the first monster past the end
    /// check. Nothing moves while the game is paused, and the giggle voice only ticks on frames
    /// without a bounce.
    /// </summary>
    private bool UpdateMonsterMove(Func<Vector3, bool> checkAction)
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
        {
            return false;
        }

        var distance = Time.deltaTime * currentRailSpeed;
        var monsterList = regenController.RegenedMonsterList;
        for (int i = 0; i < monsterList.Count; ++i)
        {
            var newPos = monsterList[i].transform.localPosition;
            newPos.x += (this.moveDirection * distance);
            monsterList[i].transform.localPosition = newPos;
        }

        for (int i = 0; i < monsterList.Count; ++i)
        {
            var pos = monsterList[i].transform.localPosition;
            if (checkAction != null && checkAction(pos) == true)
            {
                return true;
            }
        }

        RandomVoice();

        return false;
    }

    /// <summary>
    /// voiceRandomTime starts at zero, so the first call plays at once, and later calls wait a
    /// fresh 7 to 10 seconds.
    /// </summary>
    private void RandomVoice()
    {
        voiceDeltaTime += Time.deltaTime;
        if (voiceRandomTime < voiceDeltaTime)
        {
            voiceDeltaTime = 0.0f;
            voiceRandomTime = UnityEngine.Random.Range(7.0f, 10.0f);
            SoundDefine.Play(SoundDefine.SoundId.VO_SallySpecial_Mob_Giggling, 0.6f);
        }
    }

    /// <summary>
    /// Scrolls the belt left at base speed and moves the monsters left until the last list entry
    /// passes leaveTheStagePosition. Because of spawn order, that entry starts out as the
    /// rightmost. The row is then pooled and the boss phase begins.
    /// </summary>
    private IEnumerator MonsterLeave_Enter()
    {
        beltController.SetScroll(-1, this.railSpeed);
        var monsterList = regenController.RegenedMonsterList;

        // An empty list skips the loop and goes straight to clearing.
        while (monsterList.Count > 0)
        {
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
            {
                continue;
            }

            var distance = Time.deltaTime * currentRailSpeed;
            for (int i = 0; i < monsterList.Count; ++i)
            {
                var pos = monsterList[i].transform.localPosition;
                pos.x += (-1.0f * distance);
                monsterList[i].transform.localPosition = pos;
            }

            if (monsterList[monsterList.Count - 1].transform.localPosition.x < this.leaveTheStagePosition)
            {
                break;
            }
        }

        regenController.ClearMonsters();
        ChangeState(State.Boss);
    }

    /// <summary>
    /// Pauses the rare item controller, shows the boss popup and warning, and unlocks the
    /// cancel-skill item. It then slides the boss left from regenPosition until its local x reaches
    /// zero. Only after the boss arrives does its own state start, the rare item controller resume
    /// and the belt stop.
    /// </summary>
    private IEnumerator Boss_Enter()
    {
        SallySpecialStageController.Instance.rareItemController.HideButton();
        SallySpecialStageController.Instance.rareItemController.SetPause(true);
        SallySpecialStageController.Instance.ChangeBGM();

        GPBaseMain.Instance.inventoryController.SetLock(SolreVel.ItemType.CancelSkill, false);
        var winPopup = LazyPopupManager.Instance.Open<SallySpecialCenterPopup>(SolreVel.PopupName.SlotMachineWinPopup);
        winPopup.OpenManual(SallySpecialCenterPopup.ImageType.SlotBossAppear);
        var warningObject = GameUtility.FindRecursively(GameUtility.FindFast("Warning Panel", "FastFind"), "Sprite (Boss Warning)");
        warningObject.SetActive(true);
        
        SallySpecialStageController.Instance.statusBoardController.UpdateRewardStatus();
        SallySpecialStageController.Instance.statusBoardController.SetAlarm(true);

        SoundDefine.Play(SoundDefine.SoundId.UI_Boss_Appear, 1.0f);
        SoundDefine.Play(SoundDefine.SoundId.UI_Boss_Skill, 1.0f);

        beltController.SetScroll(-1, railSpeed);
        currentRailSpeed = this.railSpeed;
        SallySpecialStageController.Instance.turretController.currentShootHeightType = CoinTurretController.ShootHeightType.ShootHeight2;
        var monsterObject = regenController.InitializeBoss();
        while (true)
        {
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
            {
                continue;
            }

            // The entrance uses the base railSpeed, so a speed rate set earlier does not change
            // it.
            var distance = Time.deltaTime * railSpeed;
            var pos = monsterObject.transform.localPosition;
            pos.x += (-1.0f * distance);
            monsterObject.transform.localPosition = pos;

            if (pos.x <= 0.0f)
            {
                break;
            }
        }
        monsterObject.GetComponent<SallySpecialBossMonster>().StartState();
        SallySpecialStageController.Instance.rareItemController.SetPause(false);

        warningObject.SetActive(false);
        beltController.SetScroll(-1, 0.0f);
    }

    /// <summary>
    /// Scales from the base speed, so rate 2 with railSpeed 0.5 gives 1.0, until the next
    /// Monster_Enter or Boss_Enter resets it.
    /// </summary>
    public void SetRailSpeedRate(float rate)
    {
        this.currentRailSpeed = this.railSpeed * rate;
    }

    public void SetMaterialAnimation(bool isActive)
    {
        var animationList = GetComponentsInChildren<MaterialColorAnimation>();
        for (int i = 0; i < animationList.Length; ++i)
        {
            animationList[i].enabled = isActive;
        }
        // 동작이 꺼질 경우 최초 상태로 되돌아간다.
        if (isActive == false)
        {
            for (int i = 0; i < animationList.Length; ++i)
            {
                animationList[i].SetDefault();
            }
        }
    }

    /// <summary>
    /// Saves the game first and sends the reward request from inside the save callback. A reward
    /// error shows the network error popup and skips onCompoled, while success replaces the goods
    /// item list before calling it.
    /// </summary>
    public void RequestGetBossReward(int itemId, long itemKey, Action onCompoled)
    {
        GameSave.Instance.Save((GameSave.RequestQueueState saveState, ResGameSave saveRes) =>
        {
            DORTERIOObtSallyBossReward.Request(itemId, itemKey, (ResBossRewardObtain res) =>
            {
                if (res.dozerResult.IsError())
                {
                    PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                    return;
                }
                var goods = GlobalService.Instance.Goods;
                goods.SetItemList(res.itemList);
                if (onCompoled != null)
                {
                    onCompoled();
                }
            });
        });
    }
}

/*
 * Runs the two-step Sally special stage tutorial, which the stage controller adds when the
 * tutorial has not been finished. Start hides its panels, puts the turret in tutorial mode and
 * shows a start panel, whose button spawns one monster. That monster's death leads, two seconds
 * later, to a second step with two regular monsters flanking a Sally monster. The first death in
 * that step ends the tutorial: the monsters return to the pool, the finished flag is saved to
 * player prefs, the rail starts and the turret leaves tutorial mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SallySpecialTutorial : MonoBehaviour
{
    private GameObject _rootAnchor;
    private GameObject _beginSetObject;
    private GameObject _tapUISetObject;
    /// <summary>
    /// Monsters spawned in the current step; they are pooled and the list cleared when the step
    /// ends.
    /// </summary>
    private List<GameObject> regenedList = new List<GameObject>();
    /// <summary>
    /// Keeps CompleteTutorial02 from running once per death, since all three step-two monsters
    /// share the same die callback.
    /// </summary>
    private bool _isTutorial02Completed;

    private void Start()
    {
        _rootAnchor = GameUtility.FindFast("Anchor (Tutorial)", "FastFind");
        _beginSetObject = GameUtility.FindRecursively(_rootAnchor, "Panel (Begin)", false);
        _tapUISetObject = GameUtility.FindRecursively(_rootAnchor, "Panel (Tap)", false);
        _beginSetObject.SetActive(false);
        _tapUISetObject.SetActive(false);

        SallySpecialStageController.Instance.turretController.isTutorial = true;

        StartCoroutine(TutorialBeginCoroutine());
    }

    void SetTapMessage(bool isActive)
    {
        _tapUISetObject.SetActive(isActive);
    }

    private IEnumerator TutorialBeginCoroutine()
    {
        _beginSetObject.SetActive(true);
        GameUtility.FindRecursively<UISysFontLabel3>(_beginSetObject, "Label (Description)", false).Text = MessageStr.GetLocalizationText(545);
        // The rest of the tutorial starts only when the start button is pressed.
        GameUtility.FindRecursively<UIButtonMessage>(_beginSetObject, "Button (Start)", false).onAction = delegate()
        {
            StartCoroutine(Tutorial01Coroutine());
        };

        yield return null;
    }

    private IEnumerator Tutorial01Coroutine()
    {
        _beginSetObject.SetActive(false);

        SallySpecialStageController.Instance.statusBoardController.UpdateKillStatusForTutorial(0, 1);
        SetTapMessage(true);
        GameObject monster01 = RegenMonster(SolreVel.SallySpecialMonsterType.Monster01, OnCompleteTutorial01);
        monster01.GetComponent<SallySpecialMonster>().RegenForTutorial(1, 1);
        regenedList.Add(monster01);
        yield return null;
    }

    private void OnCompleteTutorial01(GameObject dieMonster)
    {
        StartCoroutine(CompleteTutorial01());
    }

    private IEnumerator CompleteTutorial01()
    {
        SallySpecialStageController.Instance.statusBoardController.UpdateKillStatusForTutorial(1, 1);
        SetTapMessage(false);
        // Waits two seconds after the kill before pooling this step's monster and starting step
        // two.
        yield return new WaitForSeconds(2);
        for (int iMonster = 0; iMonster < regenedList.Count; ++iMonster)
        {
            ObjectPool2.Instance.PoolObject(regenedList[iMonster]);
        }
        regenedList.Clear();
        StartCoroutine(Tutorial02Coroutine());
    }

    private IEnumerator Tutorial02Coroutine()
    {
        SallySpecialStageController.Instance.statusBoardController.UpdateKillStatusForTutorial(0, 1);
        SetTapMessage(true);
        GameObject monster01 = RegenMonster(SolreVel.SallySpecialMonsterType.Monster01, OnCompleteTutorial02);
        monster01.GetComponent<SallySpecialMonster>().RegenForTutorial(2, 1);
        // The regular monsters sit one regenSpacing to the left and right of the Sally monster at
        // x = 0.
        monster01.transform.SetLocalPosX(-SallySpecialStageController.Instance.railController.RegenController.regenSpacing);
        GameObject monster02 = RegenMonster(SolreVel.SallySpecialMonsterType.MonsterSally, OnCompleteTutorial02);
        monster02.GetComponent<SallySpecialSallyMonster>().RegenForTutorial(SallySpecialBuffController.DebuffType.Healing);
        monster02.transform.SetLocalPosX(0);
        GameObject monster03 = RegenMonster(SolreVel.SallySpecialMonsterType.Monster01, OnCompleteTutorial02);
        monster03.GetComponent<SallySpecialMonster>().RegenForTutorial(2, 1);
        monster03.transform.SetLocalPosX(SallySpecialStageController.Instance.railController.RegenController.regenSpacing);
        regenedList.Add(monster01);
        regenedList.Add(monster02);
        regenedList.Add(monster03);
        yield return null;
    }

    private void OnCompleteTutorial02(GameObject dieMonster)
    {
        if (_isTutorial02Completed)
            return;
        _isTutorial02Completed = true;
        StartCoroutine(CompleteTutorial02());
    }

    private IEnumerator CompleteTutorial02()
    {
        SetTapMessage(false);
        yield return new WaitForSeconds(0.5f);
        for (int iMonster = 0; iMonster < regenedList.Count; ++iMonster)
        {
            var monster = regenedList[iMonster].GetComponent<SallySpecialMonsterBehaviour>();
            // Half a second after the first kill, every monster in the list, including the one
            // that died, gets IncreaseHp(1).
            monster.IncreaseHp(1);
        }

        yield return new WaitForSeconds(3);
        for (int iMonster = 0; iMonster < regenedList.Count; ++iMonster)
        {
            ObjectPool2.Instance.PoolObject(regenedList[iMonster]);
        }
        regenedList.Clear();
        // After three more seconds the tutorial UI is hidden and SallyTutorial is saved as true,
        // so later start-ups call StartRail directly instead of adding this tutorial.
        _rootAnchor.SetActive(false);
        AppEnvironment.Instance.PlayerPref.SallyTutorial = true;
        AppEnvironment.Instance.SavePlayerPerference();
        SallySpecialStageController.Instance.railController.StartRail();
        SallySpecialStageController.Instance.turretController.isTutorial = false;
    }

    /// <summary>
    /// Spawns a monster of the given type through the rail's regen controller and sets the callback
    /// that runs when it dies.
    /// </summary>
    private GameObject RegenMonster(SolreVel.SallySpecialMonsterType monsterType, Action<GameObject> dieAction)
    {
        GameObject monster = SallySpecialStageController.Instance.railController.RegenController.RegenBaseMonster(monsterType);
        monster.GetComponent<SallySpecialMonsterBehaviour>().onDie = dieAction;
        return monster;
    }
}

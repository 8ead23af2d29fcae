/*
 * Runs a choose-a-coin gimmick on top of GimmickCooltime. Begin shows a background, starts a
 * countdown and starts polling for taps. A tap that hits a coin not on the dozer ends the polling,
 * and after the next physics step the coin is made kinematic and tweened to a fixed point; on
 * arrival physics is restored and the gimmick ends. If the countdown runs out first it calls End,
 * which stops both coroutines, hides the UI and effect, and reports a ratio of 1 to listeners.
 */
using UnityEngine;
using System.Collections;

public class GimmickChoice : GimmickCooltime
{
    private GameObject choicedCoinObj;
    private GameObject choiceEffectObj;
    private GameObject backgroundObj;
    private UILabel countdownLabel;

    private void Awake()
    {
        choiceEffectObj = GameUtility.FindRecursively(transform, "Effect");
        backgroundObj = GameUtility.FindRecursively(transform, "Background");

        choiceEffectObj.SetActive(false);

        SetChoiseState(false);
    }

    protected override void Begin(bool direction = true)
    {
        base.Begin(direction);

        SetChoiseState(true);

        // Started by name so End can stop them by the same names.
        StartCoroutine("CountdownCoroutine");
        StartCoroutine("ChoiseObjectCoroutine");
    }

    protected override void End()
    {
        base.End();

        SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_2);

        StopCoroutine("ChoiseObjectCoroutine");
        StopCoroutine("CountdownCoroutine");

        SetChoiseState(false);

        GameUtility.StopParticleSystemRecursively(choiceEffectObj.transform);
        choiceEffectObj.SetActive(false);

        UILabel countdownLabel = GameUtility.FindRecursively<UILabel>(backgroundObj, "Count/Label (Countdown)");
        countdownLabel.gameObject.SetActive(false);

        // Listeners get a full ratio of 1 on end, whatever part of the cooltime has passed.
        if (onMoveUpdate != null)
        {
            onMoveUpdate(1f);
        }
    }

    public override void Pause()
    {
        base.Pause();
        
        if (choicedCoinObj != null)
            iTween.Pause(choicedCoinObj);
    }

    public override void Resume()
    {
        base.Resume();
        
        if (choicedCoinObj != null)
            iTween.Resume(choicedCoinObj);
    }

    private void SetChoiseState(bool isActive)
    {
        backgroundObj.SetActive(isActive);
    }

    private IEnumerator ChoiseObjectCoroutine()
    {                
        while (true)
        {
            // Polled every rendered frame so a one-frame tap is not missed.
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
                continue;

            // Taps are ignored while paused, and a tap that hits no valid coin keeps the loop
            // polling.
            if (!GameUtility.IsBeganOnInput())
                continue;

            choicedCoinObj = CoinChoiceProcess();
            if (choicedCoinObj != null)
                break;
        }

        // Waits for the next physics step before taking over the chosen coin's rigidbody.
        yield return new WaitForFixedUpdate();

        DroppingObject(choicedCoinObj);
    }

    private IEnumerator CountdownCoroutine()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_Countdown_2, 1.0f);
        
        UILabel countdownLabel = GameUtility.FindRecursively<UILabel>(backgroundObj, "Count/Label (Countdown)");
        countdownLabel.gameObject.SetActive(true);
        
        // Countdown length in seconds is read as an int from ItemFunction, Function, key 3.
        float remainTime = DontDestroy_Set.GetDataMap().GetIntData("ItemFunction", "Function", 3);
        while (remainTime > 0)
        {
            yield return null;

            // The label is refreshed before the pause check, so it keeps its value while paused;
            // rounding up shows 2.3 seconds left as 3 and the final fraction as 1.
            countdownLabel.text = Mathf.CeilToInt(remainTime).ToString();
            
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
                continue;

            remainTime -= Time.deltaTime;
        }

        End();
    }

    private GameObject CoinChoiceProcess()
    {
        Camera main3DCamera = GameObject.FindGameObjectWithTag("Main3DCamera").GetComponent<Camera>();

        Ray ray = main3DCamera.ScreenPointToRay(Input.mousePosition);
        GameObject hitColldierObject = null;
        // A large starting distance lets the first qualifying hit be taken; later hits replace it
        // only when nearer or equally near.
        float refDist = 1e6f;

        RaycastHit[] hitColliders = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in hitColliders)
        {
            if (hit.collider.tag != "COIN")
                continue;

            // Coins that the dozer plate reports as on it cannot be chosen.
            if (GPBaseMain.Instance.dozerPlate.IsContainOnDozer(hit.collider.gameObject) == true)
                continue;

            if (refDist >= hit.distance)
            {
                hitColldierObject = hit.collider.gameObject;
                refDist = hit.distance;
            }
        }

        return hitColldierObject;
    }

    private void DroppingObject(GameObject obj)
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_Item_Choice, 1.0f);

        backgroundObj.SetActive(false);


        Camera uiNormalCamera = GameObject.FindGameObjectWithTag("Main2DCamera").GetComponent<Camera>();

        choiceEffectObj.SetActive(true);
        // The effect is placed with the 2D UI camera at the tap point, while the coin itself was
        // picked with the 3D camera.
        choiceEffectObj.transform.position = uiNormalCamera.ScreenToWorldPoint(Input.mousePosition);
        GameUtility.PlayParticleSystemRecursively(choiceEffectObj.transform);

        // Kinematic so physics does not fight the tween; OnCompleteMoveCoin turns physics back on.
        obj.rigidbody.isKinematic = true;

        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0.0f, 0.22f, 0.48f),
                                   "speed", 1.5f,
                                   "easetype", iTween.EaseType.easeOutQuad,
                                   "oncomplete", "OnCompleteMoveCoin",
                                   "oncompletetarget", gameObject));
    }

    private void OnCompleteMoveCoin()
    {
        if (choicedCoinObj != null)
        {
            choicedCoinObj.rigidbody.isKinematic = false;
            choicedCoinObj = null;
        }

        End();
    }
}

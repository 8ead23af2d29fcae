/*
 * Tutorial step, valid at levels 1 to 2, whose goal is four coins falling into the basket; each
 * one is counted, shown with a Goal text effect and pushed to the tutorial count board. DoBegin
 * shows the "Panel (In)" marker, starts its endless fade loop and resets the skipped slot types,
 * and from then on Update keeps the marker on the basket's screen position.
 */
using UnityEngine;

public class QuestTypeTutorialStep2 : QuestTypeTutorial
{
    GameObject inObj = null;
    UIWidget[] widgets = null;

    public QuestTypeTutorialStep2()
    {
        goalObtainCoinAmount = 4;
        startLevel = 1;
        endLevel = 2;
        titleCommentId = 33;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_102;
    }

    #region Override
    public override bool IsComplete()
    {
        return (serializeData.obtainCoinCount >= goalObtainCoinAmount);
    }
    /// <summary>
    /// Every coin counts here, whatever its type; the false result of the base call is ignored.
    /// </summary>
    public override bool FallInBasket(CoinBase coin)
    {
        base.FallInBasket(coin);

        ++serializeData.obtainCoinCount;

        MakeEffect(coin.transform, TextEffectType.Goal);
        GPBaseMain.Instance.tutorialManager.RefreshCountBoard(this);

        return true;
    }

    public override void DoBegin()
    {
        base.DoBegin();
        GPBaseMain.Instance.gamePlayMovingBasket.SetBasketEnable(true);
        inObj = GameUtility.FindRecursively(gameObject.transform.parent, "Panel (In)");
        inObj.SetActive(true);

        // The widgets are cached before the fade starts because SetAlpha applies the alpha to this
        // array.
        widgets = inObj.GetComponentsInChildren<UIWidget>();
        OnShowComplete();

        SlotMotionBase.ResetSkipSlotType();
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotCapsule);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotChance);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJackpotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotBox);
    }
    public override void DoEnd()
    {
        base.DoEnd();
        inObj.SetActive(false);
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Does nothing until DoBegin has found inObj.
    /// </summary>
    void Update()
    {
        if(null == inObj)
            return;
        
        inObj.transform.position =
            GPBaseMain.Instance.Convert3Dto2D(
            GPBaseMain.Instance.gamePlayMovingBasket.GetBasketPosition());
    }
    #endregion

    const float delay = 0.5f;
    /// <summary>
    /// OnShowComplete fades from 1 to 0 over 0.5 s and names OnHideComplete as its completion,
    /// which fades back and names OnShowComplete, so the pair repeats without end. iTween finds
    /// SetAlpha and both callbacks by name, so renaming any of them breaks the loop.
    /// </summary>
    void OnShowComplete()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f,
                                                    "time", delay,
                                                    "easetype", "Linear",
                                                    "onupdate", "SetAlpha",
                                                    "oncomplete", "OnHideComplete"));
    }
    void OnHideComplete()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f,
                                                    "time", delay,
                                                    "easetype", "Linear",
                                                    "onupdate", "SetAlpha",
                                                    "oncomplete", "OnShowComplete"));
    }

    void SetAlpha(float alpha)
    {
        GameUtility.SetWidgetAlpha(widgets, alpha);
    }
}

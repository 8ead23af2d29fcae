/// <summary>
/// Tutorial step with a one-coin goal that is valid only at level 1. Each PutdownCoin raises the
/// saved count unconditionally, so a single put-down completes the step. DoBegin enables the
/// basket, shows the "Panel (Tap)" object it finds and resets the skipped slot types. DoEnd marks
/// the step complete and hides that panel, so DoBegin must run first.
/// </summary>
public class QuestTypeTutorialStep1 : QuestTypeTutorial
{
    UnityEngine.GameObject tapObj = null;

	public QuestTypeTutorialStep1()
	{
        goalObtainCoinAmount = 1;
        startLevel = endLevel = 1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.NONE;
	}

    #region Override
    public override bool IsComplete()
    {
        return (serializeData.obtainCoinCount >= goalObtainCoinAmount);
    }

    // 코인 놓기
    public override bool PutdownCoin(CoinBase coin)
    {
        ++serializeData.obtainCoinCount;
        return true;
    }

    public override void DoBegin()
    {
        GPBaseMain.Instance.gamePlayMovingBasket.SetBasketEnable(true);

        tapObj = GameUtility.FindRecursively(gameObject.transform.parent, "Panel (Tap)");
        tapObj.SetActive(true);

        SlotMotionBase.ResetSkipSlotType();
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotCapsule);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotChance);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJackpotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotBox);
    }
    public override void DoEnd()
    {
        serializeData.completeYn = true;
        tapObj.SetActive(false);
    }
    #endregion
}

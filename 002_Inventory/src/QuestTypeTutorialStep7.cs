/// <summary>
/// Level 8 tutorial quest that completes once one spin-jewel coin is obtained and becomes valid
/// only while Q_106 is not playing. It uses the same hooks as the capsule step. The third slot
/// machine run is swapped to the spin-jewel tutorial machine, the first spin-jewel regen goes to
/// the front and spin-jewel pickups get an effect. Only jackpot jewel and box slots are skipped in
/// slot motion. After the reward, the stage's spin direction is asked to try its next spin.
/// </summary>
public class QuestTypeTutorialStep7 : QuestTypeTutorial
{
    private const int goalSlotMachineRunCount = 3;

    public QuestTypeTutorialStep7()
    {
        goalObtainCoinAmount = 1;
        startLevel = 8;
        endLevel = 8;
        titleCommentId = 107;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_107;
    }

    public override bool IsValid()
    {
        // Q_106 also runs at level 8, so on top of the base checks this step stays invalid while
        // Q_106 is playing.
        return base.IsValid() 
            && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_106) == false;
    }

    public override bool IsComplete()
    {
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_SpinJewely)
        {
            serializeData.obtainCoinCount++;
            return true;
        }

        return false;
    }

    public override void DoBegin()
    {
        base.DoBegin();

        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_SlotControl.RegiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterBeforeRegenBound(OnBeforeRegenBound);

        // After the reset, only the two types added below are skipped, so capsule, jewel and
        // chance slots play normally.
        SlotMotionBase.ResetSkipSlotType();
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJackpotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotBox);

        AttachAllEffect(SolreVel.CoinType.O_Coin_SpinJewely);
    }

    public override void DoEnd()
    {
        base.DoEnd();

        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(SolreVel.CoinType.O_Coin_SpinJewely);
    }

    public override void PostApplyReward()
    {
        base.PostApplyReward();

        NormalStageController.ChildInstance.gamePlay_SpinDirection.TryNextSpin();
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_SpinJewely)
        {
            MakeGetEffect(coin);
        }
    }

    private void OnBeforeSlotMachineRun(ref SlotMachineType slotMachineType)
    {
        // Runs 1 and 2 pass unchanged. Run 3 is swapped and the hook is removed, so later runs
        // keep their normal machine type.
        if (++serializeData.slotMachineRunCount == goalSlotMachineRunCount)
        {
            slotMachineType = SlotMachineType.TUTORIAL_SPIN_JEWEL;
            GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_SpinJewely)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;
            // This hook is one-shot: only the first spin-jewel regen is moved to the front.
            GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);
        }
    }
}

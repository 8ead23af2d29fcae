/// <summary>
/// Level 9 tutorial quest that completes once one chip-box coin is obtained and waits until Q_108
/// is no longer playing. DoBegin swaps the third slot machine run to the chip-box tutorial machine
/// and places the first chip-box regen at the front. It also gives chip-box pickups an effect and
/// clears all slot motion skips. DoEnd removes the hooks and effects, and unlike the earlier steps
/// it adds no follow-up after the reward.
/// </summary>
public class QuestTypeTutorialStep9 : QuestTypeTutorial
{
    private const int goalSlotMachineRunCount = 3;

    public QuestTypeTutorialStep9()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = 9;
        titleCommentId = 109;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_109;
    }

    public override bool IsValid()
    {
        // Q_108 also runs at level 9, so this step stays invalid while Q_108 is playing.
        return base.IsValid()
            && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_108) == false;
    }

    public override bool IsComplete()
    {
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_ChipBox)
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

        // The list is reset with nothing added, so no slot type is skipped.
        SlotMotionBase.ResetSkipSlotType();

        AttachAllEffect(SolreVel.CoinType.O_Coin_ChipBox);
    }

    public override void DoEnd()
    {
        base.DoEnd();

        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(SolreVel.CoinType.O_Coin_ChipBox);
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_ChipBox)
        {
            MakeGetEffect(coin);
        }
    }

    private void OnBeforeSlotMachineRun(ref SlotMachineType slotMachineType)
    {
        // Runs 1 and 2 pass unchanged. Run 3 becomes the chip-box tutorial machine and removes the
        // hook.
        if (++serializeData.slotMachineRunCount == goalSlotMachineRunCount)
        {
            slotMachineType = SlotMachineType.TUTORIAL_CHIPBOX;
            GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_ChipBox)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;
            // This hook is one-shot: only the first chip-box regen is moved to the front.
            GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);
        }
    }
}

/// <summary>
/// Level 9 tutorial quest that completes once one jackpot-jewel coin is obtained and is valid only
/// while Q_107 is not playing. DoBegin swaps the second slot machine run to the jackpot-spin
/// tutorial machine and places the first jackpot-jewel regen at the front. It also gives
/// jackpot-jewel pickups an effect and clears every slot motion skip. DoEnd unregisters the hooks,
/// and after the reward the jackpot spin direction is asked to try its next spin.
/// </summary>
public class QuestTypeTutorialStep8 : QuestTypeTutorial
{
    private const int goalSlotMachineRunCount = 2;

    public QuestTypeTutorialStep8()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = 9;
        titleCommentId = 108;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_108;
    }

    public override bool IsValid()
    {
        // Q_107 runs at level 8, so this check only matters if it is still playing when level 9 is
        // reached.
        return base.IsValid()
            && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_107) == false;
    }

    public override bool IsComplete()
    {
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_JackpotJuwel)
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

        // The list is reset with nothing added, so no slot type is skipped during this step.
        SlotMotionBase.ResetSkipSlotType();

        AttachAllEffect(SolreVel.CoinType.O_Coin_JackpotJuwel);
    }

    public override void DoEnd()
    {
        base.DoEnd();

        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(SolreVel.CoinType.O_Coin_JackpotJuwel);
    }

    public override void PostApplyReward()
    {
        base.PostApplyReward();

        NormalStageController.ChildInstance.jackpotSpinDirection.TryNextSpin();
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_JackpotJuwel)
        {
            MakeGetEffect(coin);
        }
    }

    private void OnBeforeSlotMachineRun(ref SlotMachineType slotMachineType)
    {
        // The first run passes unchanged. The second brings serializeData.slotMachineRunCount to
        // 2, is swapped and removes the hook.
        if (++serializeData.slotMachineRunCount == goalSlotMachineRunCount)
        {
            slotMachineType = SlotMachineType.TUTORIAL_JACKPOT_SPIN;
            GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_JackpotJuwel)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;
            // This hook is one-shot: only the first jackpot-jewel regen is moved to the front.
            GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);
        }
    }
}

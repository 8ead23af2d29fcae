/// <summary>
/// Level 8 tutorial quest that completes once one capsule coin is obtained. DoBegin hooks the slot
/// control so the second slot machine run becomes the capsule tutorial machine. It also hooks the
/// coin queue so the first capsule regen goes to the front and capsule pickups get an effect, and
/// it limits slot motion skips to jewel, chance, jackpot jewel and box. Both one-shot hooks
/// unregister themselves once used, and DoEnd unregisters all three. After the reward, capsule
/// collection is asked to try its next stamp process.
/// </summary>
public class QuestTypeTutorialStep6 : QuestTypeTutorial
{
    /// <summary>
    /// The run count is compared with ==, so the swap happens only on the run that brings the count
    /// exactly to 2.
    /// </summary>
    private const int goalSlotMachineRunCount = 2;

    public QuestTypeTutorialStep6()
    {
        goalObtainCoinAmount = 1;
        startLevel = 8;
        endLevel = 8;
        titleCommentId = 106;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_106;
    }

    public override bool IsComplete()
    {
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_Capsule)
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

        SlotMotionBase.ResetSkipSlotType();
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotChance);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJackpotJuwel);
        SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotBox);

        AttachAllEffect(SolreVel.CoinType.O_Coin_Capsule);
    }

    public override void DoEnd()
    {
        base.DoEnd();

        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(SolreVel.CoinType.O_Coin_Capsule);
    }

    public override void PostApplyReward()
    {
        base.PostApplyReward();

        NormalStageController.ChildInstance.gamePlay_CapsuleCollect.TryNextStampProcess();
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_Capsule)
        {
            MakeGetEffect(coin);
        }
    }

    private void OnBeforeSlotMachineRun(ref SlotMachineType slotMachineType)
    {
        // The counter lives in serializeData rather than on this object. The first run gives 1 and
        // passes unchanged; the second gives 2, is swapped to the capsule machine and removes the
        // hook.
        if (++serializeData.slotMachineRunCount == goalSlotMachineRunCount)
        {
            slotMachineType = SlotMachineType.TUTORIAL_CAPSULE;
            GPBaseMain.Instance.gamePlay_SlotControl.UnregiesterBeforeSlotMachineRun(OnBeforeSlotMachineRun);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_Capsule)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;
            // This hook is one-shot: only the first capsule regen is moved to the front.
            GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);
        }
    }
}

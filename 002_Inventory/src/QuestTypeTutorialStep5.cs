/// <summary>
/// Tutorial quest for levels 5 to 7 that completes after five jackpot-letter coins are obtained.
/// Each such pickup raises serializeData.obtainCoinCount, refreshes the tutorial count board and
/// shows a Good text effect. While the quest is active, it hooks the coin queue to place the first
/// four jackpot-letter regens at the front and to add a pickup effect, and it has slot motion skip
/// five slot types. DoEnd removes the hooks and the effects.
/// </summary>
public class QuestTypeTutorialStep5 : QuestTypeTutorial
{
    private const int regenBoundChangeMaxAmount = 4;
    /// <summary>
    /// This counter is kept on this object, not in serializeData, and counts the front placements
    /// made by OnBeforeRegenBound.
    /// </summary>
    private int regenBoundChangeCount = 0;

    public QuestTypeTutorialStep5()
    {
        goalObtainCoinAmount = 5;
        startLevel = 5;
        endLevel = 7;
        titleCommentId = 35;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_105;
    }

    public override bool IsComplete()
    {
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_JackpotLetter)
        {
            serializeData.obtainCoinCount++;
            GPBaseMain.Instance.tutorialManager.RefreshCountBoard(this);
            MakeEffect(coin.transform, TextEffectType.Good);
            return true;
        }

        return false;
    }

    public override void DoBegin()
    {
        base.DoBegin();

        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterBeforeRegenBound(OnBeforeRegenBound);

        AttachAllEffect(SolreVel.CoinType.O_Coin_JackpotLetter);

        // The list is reset first, so the skipped types are exactly the five added below: capsule,
        // jewel, chance, jackpot jewel and box.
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

        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(SolreVel.CoinType.O_Coin_JackpotLetter);
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_JackpotLetter)
        {
            MakeGetEffect(coin);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_JackpotLetter)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;

            // The count is incremented before the compare. Regens 1 to 3 stay hooked, and the 4th
            // gives 4 <= 4 and unhooks, so exactly four regens go to the front.
            if (regenBoundChangeMaxAmount <= ++regenBoundChangeCount)
            {
                GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);
            }
        }
    }
}

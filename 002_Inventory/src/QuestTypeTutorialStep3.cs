/// <summary>
/// Tutorial step, valid at levels 3 to 4, counting obtained chain coins toward a goal of five and
/// refreshing the count board and showing a Combo effect for each. Any chain coin falling off the
/// side resets the count to zero, so with three counted, one side fall means five more are needed.
/// DoBegin registers after-get and before-regen callbacks on the coin queue, attaches label effects
/// to chain coins on the plate and resets the skipped slot types. DoEnd removes both callbacks and
/// the effects. Regenerated chain coins are forced to the Front bound.
/// </summary>
public class QuestTypeTutorialStep3 : QuestTypeTutorial
{
    public QuestTypeTutorialStep3()
    {
        goalObtainCoinAmount = 5;
        startLevel = 3;
        endLevel = 4;
        titleCommentId = 34;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_103;
    }

    #region Override
    public override bool IsComplete()
    {
        return (serializeData.obtainCoinCount >= goalObtainCoinAmount);
    }

    // 코인 얻기
    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_Chain)
        {
            ++serializeData.obtainCoinCount;

            GPBaseMain.Instance.tutorialManager.RefreshCountBoard(this);
            MakeEffect(coin.transform, TextEffectType.Combo);

            return true;
        }

        return false;
    }

    // 코인 떨어지기
    public override bool FallSideout(CoinBase coin)
    {
        base.FallSideout(coin);

        if (coin.coinType == SolreVel.CoinType.O_Coin_Chain)
        {
            serializeData.obtainCoinCount = 0;
            return true;
        }

        return false;
    }

    public override void DoBegin()
    {
        base.DoBegin();
        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterBeforeRegenBound(OnBeforeRegenBound);
        AttachAllEffect(SolreVel.CoinType.O_Coin_Chain);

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
        DetachAllEffect(SolreVel.CoinType.O_Coin_Chain);
    }
    #endregion

    #region Util
    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == SolreVel.CoinType.O_Coin_Chain)
        {
            MakeGetEffect(coin);
        }
    }

    void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == SolreVel.CoinType.O_Coin_Chain)
        {
            boundType = GPBaseCoinQueue.RegenBoundType.Front;
        }
    }
    #endregion
}

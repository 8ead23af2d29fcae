/// <summary>
/// Tutorial quest for one obstacle coin type in one game. It succeeds once a single targetCoinType
/// coin is obtained and fails if that coin falls off the side or runs out of time.
/// serializeData.obtainCoinCount records both outcomes: it counts up on success and is set to -1 as
/// a failure marker, which IsComplete and IsFailed read. DoBegin hooks the coin queue so the target
/// coin regenerates at the center and gets a pickup effect. DoEnd marks the quest complete and
/// removes the hooks and effects, and subclasses only change the fields set in the constructor.
/// </summary>
public class QuestTypeTutorialStep10 : QuestTypeTutorial
{
    protected SolreVel.CoinType targetCoinType;
    protected SolreVel.GameID targetGameId;

    public QuestTypeTutorialStep10()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = -1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_110;

        targetCoinType = SolreVel.CoinType.O_Coin_Obstacle_Moon;
        targetGameId = SolreVel.GameID.Moon;
        titleCommentId = 116;
    }

    public override bool IsComplete()
    {
        // The -1 failure marker is below the goal of 1, so a failed quest is never complete; a
        // single target coin moves the count from 0 to 1 and completes it.
        return serializeData.obtainCoinCount >= goalObtainCoinAmount;
    }

    public override bool ObtainCoin(CoinBase coin)
    {
        base.ObtainCoin(coin);

        if (coin.coinType == targetCoinType)
        {
            serializeData.obtainCoinCount++;
            return true;
        }

        return false;
    }

    public override bool FallSideout(CoinBase coin)
    {
        base.FallSideout(coin);

        if (coin.coinType == targetCoinType)
        {
            // -1 is the failure marker read by IsFailed; the base handler still runs first for
            // every coin, target or not.
            serializeData.obtainCoinCount = -1;
            return true;
        }

        return false;
    }

    public override bool TimeOverObstalce(CoinBase coin)
    {
        base.TimeOverObstalce(coin);

        if (coin.coinType == targetCoinType)
        {
            serializeData.obtainCoinCount = -1;
            return true;
        }

        return false;
    }

    public override bool IsFailed()
    {
        return serializeData.obtainCoinCount == -1; 
    }

    public override bool IsValid()
    {
        if (serializeData.completeYn)
        {
            return false;
        }

        if (GlobalService.Instance.CurrentGameId != targetGameId)
        {
            return false;
        }

        // Until playYn is set, the quest also needs obstacleRewardItemKey to be nonzero; once it
        // has been played, this check no longer blocks it.
        if (UserDataManager.obstacleRewardItemKey == 0 && serializeData.playYn == false)
        {
            return false;
        }

        return true;
    }

    public override void DoBegin()
    {
        base.DoBegin();

        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_CoinQueue.RegiesterBeforeRegenBound(OnBeforeRegenBound);

        AttachAllEffect(targetCoinType, true);
    }

    public override void DoEnd()
    {
        base.DoEnd();

        // completeYn is set on every end, so the first check in IsValid rejects this quest from
        // then on.
        serializeData.completeYn = true;
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterBeforeRegenBound(OnBeforeRegenBound);

        DetachAllEffect(targetCoinType);
    }

    protected override void OnAfterGetCoin(CoinBase coin)
    {
        if (coin.coinType == targetCoinType)
        {
            MakeGetEffect(coin);
            // The handler removes itself here, so only the first target pickup gets this effect.
            GPBaseMain.Instance.gamePlay_CoinQueue.UnregiesterAfterGetCoin(OnAfterGetCoin);
        }
    }

    private void OnBeforeRegenBound(SolreVel.CoinType coinType, ref GPBaseCoinQueue.RegenBoundType boundType)
    {
        if (coinType == targetCoinType)
        {
            // This hook stays registered until DoEnd, so every regen of the target coin is placed
            // at the center.
            boundType = GPBaseCoinQueue.RegenBoundType.Center;
        }
    }
}

/// <summary>
/// Reuses QuestTypeTutorialStep10 unchanged and only retargets it to the Jessica obstacle coin, the
/// Jessica game and reward Q_113.
/// </summary>
public class QuestTypeTutorialStep13 : QuestTypeTutorialStep10
{
    public QuestTypeTutorialStep13()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = -1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_113;

        targetCoinType = SolreVel.CoinType.O_Coin_Obstacle_Jessica;
        targetGameId = SolreVel.GameID.Jessica;
        titleCommentId = 119;
    }
}

/// <summary>
/// Reuses QuestTypeTutorialStep10 unchanged and only retargets it to the Cony obstacle coin, the
/// Cony game and reward Q_111.
/// </summary>
public class QuestTypeTutorialStep11 : QuestTypeTutorialStep10
{
    public QuestTypeTutorialStep11()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = -1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_111;

        targetCoinType = SolreVel.CoinType.O_Coin_Obstacle_Cony;
        targetGameId = SolreVel.GameID.Cony;
        titleCommentId = 117;
    }
}

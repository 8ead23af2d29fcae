/// <summary>
/// Reuses QuestTypeTutorialStep10 unchanged and only retargets it to the James obstacle coin, the
/// James game and reward Q_112.
/// </summary>
public class QuestTypeTutorialStep12 : QuestTypeTutorialStep10
{
    public QuestTypeTutorialStep12()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = -1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_112;

        targetCoinType = SolreVel.CoinType.O_Coin_Obstacle_James;
        targetGameId = SolreVel.GameID.James;
        titleCommentId = 118;
    }
}

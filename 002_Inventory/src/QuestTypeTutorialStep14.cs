/// <summary>
/// Reuses QuestTypeTutorialStep10 unchanged and only retargets it to the Leonard obstacle coin, the
/// Leonard game and reward Q_114.
/// </summary>
public class QuestTypeTutorialStep14 : QuestTypeTutorialStep10
{
    public QuestTypeTutorialStep14()
    {
        goalObtainCoinAmount = 1;
        startLevel = endLevel = -1;
        rewardId = SolreVel.QuestTypeTutorialRewardId.Q_114;

        targetCoinType = SolreVel.CoinType.O_Coin_Obstacle_Leonard;
        targetGameId = SolreVel.GameID.Leonard;
        titleCommentId = 482;
    }
}

/// <summary>
/// One chain combo fever reward: item, amount, reward id, unit and two flags.
/// </summary>
public class ChainComboFeverEventRewardInfo
{
    public int itemId;
    public int amount;
    public ChainComboFeverRewardId rewardId;
    public int perAmount;//配布単位
    public bool useYn;//設定者が判断できるフラグ
    public bool fieldDropYn;//設定者が判断できるフラグ
}

/*
 * Wraps the reward item list for a daily mission bonus history entry.
 */
using System.Collections.Generic;

public class MissionBonusRewardInfo
{
    public List<ItemData> rewardItems; //報酬アイテム.
}

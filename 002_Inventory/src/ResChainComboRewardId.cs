/*
 * Reply holding the chain combo fever reward entries.
 */
using System.Collections.Generic;

/// <summary>
/// chainComboFeverEventの進化報酬獲得状態
/// </summary>
public class ResChainComboRewardId : ResBase
{
    public List<ChainComboFeverEventRewardInfo> rewardInfo;
}

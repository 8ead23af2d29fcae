/// <summary>
/// chainComboFeverEventの進化報酬獲得状態
/// </summary>
public class ReqChainComboRewardId : ReqBase
{
}

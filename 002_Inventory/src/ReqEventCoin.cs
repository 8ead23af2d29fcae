/// <summary>
/// コインプレゼントイベント情報要求クラス
/// </summary>
public class ReqEventCoin : ReqBase
{

}

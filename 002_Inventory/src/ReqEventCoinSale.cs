/// <summary>
/// イベントコインセールタブ情報要求クラス
/// </summary>
public class ReqEventCoinSale : ReqBase
{

}

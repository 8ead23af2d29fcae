/// <summary>
/// イベント出現チャンスカード売り切れ商品要求（再一覧）電文クラス
/// </summary>
public class ReqEventChanceOneMore : ReqBase
{

}

/*
 * Reply with the product list for the relist call.
 */
using System.Collections.Generic;

/// <summary>
/// イベント出現チャンスカード売り切れ商品要求（再一覧）電文クラス
/// </summary>
public class ResEventChanceOneMore : ResBase
{
    public List<SaleProduct> productList;
}

/*
 * Reply with the coin sale tab products.
 */
using System.Collections.Generic;

/// <summary>
/// イベントコインセールタブ情報要求クラス
/// </summary>
public class ResEventCoinSale : ResBase
{
	public List<SaleProduct> productList;
}

/*
 * Reply to accepting a social item request, listing the items.
 */
using System.Collections.Generic;

/// <summary>
///  リインターリクエスト受け取り電文クラス
/// </summary>
public class ResAcceptRequestSocialItem : ResBase
{
	public List<ItemData> itemList;   
}

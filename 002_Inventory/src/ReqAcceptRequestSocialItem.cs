/// <summary>
///  リインターリクエスト受け取り要求電文クラス
/// </summary>
public class ReqAcceptRequestSocialItem : ReqBase
{
	/// <summary>
	/// Zero until DORTERIOAcceptRequestSocialItem.Request sets all three fields.
	/// </summary>
	public long msgNo = 0;
	public long sender = 0;
	public long receiver = 0;
}

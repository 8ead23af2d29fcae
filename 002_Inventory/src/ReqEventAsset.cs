/// <summary>
/// 開催中イベント要求電文クラス
/// </summary>
public class ReqEventAsset : ReqBase
{
}

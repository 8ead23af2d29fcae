/// <summary>
/// ログイン履歴更新電文クラス
/// </summary>
public class ResGetConnectTime : ResBase
{

}

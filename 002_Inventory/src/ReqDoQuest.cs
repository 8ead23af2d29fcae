/// <summary>
/// お題実行要求電文クラス
/// </summary>
public class ReqDoQuest : ReqBase
{
	/// <summary>
	/// Both default to zero.
	/// </summary>
	public int questId = 0;
	public int point = 0;
}

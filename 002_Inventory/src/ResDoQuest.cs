/// <summary>
/// お題実行電文クラス
/// </summary>
public class ResDoQuest : ResBase
{
	/// <summary>
	/// The quest state returned after the quest is performed.
	/// </summary>
	public UserQuest userQuest;
}

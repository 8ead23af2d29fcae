using System.Collections.Generic;

/// <summary>
/// a. ブラウン大会参加電文クラス
/// </summary>
public class ResBrownContestJoin : ResBase
{
	//現在開催中の大会一覧
	public List<BrownContestDetailInfo> contestInfoList;
}

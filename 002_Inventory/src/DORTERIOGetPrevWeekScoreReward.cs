/*
 * Asks "/prevWeekScoreReward" for the reward that matches last week's ranking position. The caller
 * supplies rankingNo, and each returned item carries the amount, level, whether it is worn, and
 * its slot.
 */
using System.Collections.Generic;

public class PrevWeekRewardItem
{
	public int				itemId;
	public int				amount;
	public int				level;
	public bool				wearItem;
	public int				slotId;
}

public class ReqGetPrevWeekScoreReward : ReqBase
{
	public int rankingNo;		// 何位だったか？
}

public class ResGetPrevWeekScoreReward : ResBase
{
	public List<PrevWeekRewardItem> rewardItem;		// 報酬内容		noデータがないとnull
}

public class DORTERIOGetPrevWeekScoreReward : DORTERIOBase
{
	private const string apiUrl = "/prevWeekScoreReward";

	public static void Request( int rankingNo, HttpCommand<ResGetPrevWeekScoreReward>.CompleteHandler callback )
	{
		ReqGetPrevWeekScoreReward reqGetPrevWeekScoreReward	= new ReqGetPrevWeekScoreReward();
		reqGetPrevWeekScoreReward.rankingNo					= rankingNo;
		HttpCommand<ResGetPrevWeekScoreReward>.MakeCommand( reqGetPrevWeekScoreReward, apiUrl, callback );
	}
}

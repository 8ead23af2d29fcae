using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPRanking
{
	/// <summary>
	/// Cast from the int in the Java side's rankings reply.
	/// </summary>
	public enum HSPRankingPeriod
	{
	}

	public interface HSPLoadRankingsCB
	{
		void OnRankingsLoad(List<HSPRanking> rankings, int totalNumOfRecords, HSPRankingPeriod period, HSPResult result);
	}

	public interface HSPLoadRankingCB
	{
		void OnRankingLoad(HSPRanking ranking, HSPResult result);
	}

	public interface HSPQueryScoresCB
	{
		void OnScoresReceive(List<HSPScore> scores, HSPResult result);
	}

	public interface HSPQueryScoresByScopeCB
	{
		void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result);
	}

	public interface HSPQueryScoresAroundMemberNoCB
	{
		void OnScoresReceive(List<HSPScore> scores, HSPResult result);
	}

	public interface HSPReportRankingCB
	{
		void OnRankingReport(HSPResult result);
	}

	private int rankingNum;

	public HSPRanking(int rankingNum)
	{
		this.rankingNum = rankingNum;
	}
}

using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPAchievement
{
	public interface HSPLoadAchievementsCB
	{
		void OnAchievementsLoad(List<HSPAchievement> achievements, int achievedNumber, int otherNumber, int achievedPoint, int otherPoint, HSPResult result);
	}

	public interface HSPLoadAchievedInfoCB
	{
		void OnAchievedInfoLoad(int achievedNumber, int achievedPoint, HSPResult result);
	}

	public interface HSPReportAchievementCB
	{
		void OnAchievementReport(HSPResult result);
	}

	private int achievementNum;

	public HSPAchievement(int achievementNum)
	{
		this.achievementNum = achievementNum;
	}
}

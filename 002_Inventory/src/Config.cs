using UnityEngine;

public static class Config 
{

	/// <summary>
	/// Mission codes for the 10, 30 and 50 invited-friend milestones.
	/// </summary>
	private static readonly string inviteMission10 = "IF10"; // 초대친구수 10명 미션 코드
	private static readonly string inviteMission30 = "IF30"; // 초대친구수 30명 미션 코드
	private static readonly string inviteMission50 = "IF50"; // 초대친구수 50명 미션 코드

	public static string GetInviteMission10()
	{
		return inviteMission10;
	}

	public static string GetInviteMission30()
	{
		return inviteMission30;
	}

	public static string GetInviteMission50()
	{
		return inviteMission50;
	}

}

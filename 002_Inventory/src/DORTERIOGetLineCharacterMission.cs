/*
 * Fetches the daily mission of the LINE character from "/api/mission/daily/lineCharacterMission"
 * with an empty request. The response holds one LineCharacterDailyMission. Its PointForMission
 * caps the earned point at goalPoint for display, so point 120 with goalPoint 100 shows 100, while
 * point 40 shows 40.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineCharacterDailyMission
{
	public LineCharacterType	type;
	public bool					completeYn;
	public int					point;
	public bool					rewardYn;
	public int					daySeq;
	public List<RewardItem>	rewardItemList;
	public int					goalPoint;
	public string				rewardDate;

	/// <summary>
	/// 表示用の進捗ポイント.
	/// </summary>
	/// <value>The point for mission.</value>
	public int	PointForMission { get { return Mathf.Min(point, goalPoint); } }
}

public class ReqGetLineCharacterMission : ReqBase
{
}
public class ResGetLineCharacterMission : ResBase
{
	public LineCharacterDailyMission info;
}

public class DORTERIOGetLineCharacterMission : DORTERIOBase
{
	private const string apiUrl = "/api/mission/daily/lineCharacterMission";
	
	public static void Request(HttpCommand<ResGetLineCharacterMission>.CompleteHandler callback)
	{
		ReqGetLineCharacterMission requrestParam = new ReqGetLineCharacterMission();
		HttpCommand<ResGetLineCharacterMission>.MakeCommand( requrestParam, apiUrl, callback );
	}
}

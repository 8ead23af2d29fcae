/*
 * Serializable record of when the daily mission was collected and its points.
 */
using System;

[Serializable]
public class DailyMissionPreference
{
	public DateTime DailyMissionGetTime;
	public int DailyMissionPoint;
}

/*
 * Holds one story's sale and period data. IsPerioding compares AppEnvironment's current time
 * against the start and end times. Both differences must be strictly positive, so a time exactly
 * at the start or the end counts as outside the period.
 */
using System;

public class Story
{
	public int			storyId;
	public string		name;
	public DateTime		startDateString;
	public DateTime		endDateString;
	public string		productId;
	public int			expireTime;
	public int          extensionTime;
	public string       extensionProductId;
	public int			totalStampCnt;
    public int          skipChance;

	public bool IsPerioding()
	{
		var now  = AppEnvironment.Instance.GetNowTime();
		var diff = now - startDateString;
		var diff2 = endDateString - now;

		return diff.TotalSeconds > 0 && diff2.TotalSeconds > 0;
	}
}

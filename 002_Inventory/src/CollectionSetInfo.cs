using System;

/// <summary>
/// Reward cool time of one stage: useDate is when its reward can be received again.
/// </summary>
public class CollectionSetInfo
{
	public int gameId;
	public DateTime useDate;
}

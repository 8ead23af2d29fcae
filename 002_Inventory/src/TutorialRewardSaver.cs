/*
 * Serializable tutorial progress: per-tutorial completion, reward and play flags with counters,
 * kept in a list that IsAllCompleted checks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SerializeTutorial
{
	public bool completeYn;
	public bool rewardYn;
	public bool playYn;
	public int obtainCoinCount;
	public int slotMachineRunCount;
}

[Serializable]
public class TutorialSerializePreference
{
	public bool beginTutorial;
	public List<SerializeTutorial> serializeList = new List<SerializeTutorial>();
	/// <summary>
	/// An empty list counts as all completed.
	/// </summary>
	public bool IsAllCompleted()
	{
		foreach (SerializeTutorial item in serializeList)
		{
			if (false == item.completeYn)
			{
				return false;
			}
		}
		return true;
	}
}

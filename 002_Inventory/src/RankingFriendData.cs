/*
 * Ranking entry for a friend; Clone copies its fields one by one into a new instance, sharing
 * strings and the letter map by reference.
 */
using UnityEngine;

public class RankingFriendData
{
	public string name;
	public long id;
	public int level;
	public int maxCombo;
	public int winJackpotCount;
	public int stampCount;
    public DORTERIOJackpotLetterDic jackpotLetterMap;
	public string lastConnectionTime;
	public string imageURL;
	public double maxPoint;
	public int rank;
	public bool sendHelper;
	public bool requestHelper;
	public string msg;
	public double sortValue;
	public bool LineCharacter;

    public RankingFriendData()
    {
    }

	/// <summary>
	/// Shallow copy: jackpotLetterMap is a shared reference, so letter map edits made through
	/// either object show in both.
	/// </summary>
	public RankingFriendData Clone()
	{
		return new RankingFriendData()
		{ 
			name = name,
			id = id,
			level = level,
			maxCombo = maxCombo,
			winJackpotCount = winJackpotCount,
			stampCount = stampCount,
            jackpotLetterMap = jackpotLetterMap,
			lastConnectionTime = lastConnectionTime,
			imageURL = imageURL,
			maxPoint = maxPoint,
			rank = rank,
			sendHelper = sendHelper,
			requestHelper = requestHelper,
			sortValue = sortValue,
			LineCharacter = LineCharacter
		};
	}
}

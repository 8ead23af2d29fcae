/*
 * Serializable record of one coin: its type, position and rotation in serializable form, state,
 * stamp, keys, amount and time, plus fields used by particular rewards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SerializeCoin
{
	public string type;
	public SerializeVector3 position = new SerializeVector3();
	public SerializeQuaternion rotation = new SerializeQuaternion();
	public SolreVel.CoinState state;
	public int stampId;
	public int stampGrade;
	public long uniqueKey;
	public string strUniqueKey;
	public int amount;
	public int time;

	//jessica
	public int jessicaOrder;

	public long historyId;

	//mission
	public string missionRewardId;

	//chaincombo
	public ChainComboFeverRewardId chainComboRewardId;

	//bonus reward
	public SolreVel.CoinRewardType rewardType;

	/// <summary>
	/// Has no initializer, so it stays null unless assigned.
	/// </summary>
	public List<JackpotLetter> jackpotLetterList;
}

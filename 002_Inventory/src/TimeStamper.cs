/*
 * Records named timestamps, persisted through GameUtility to a file, and answers whether the game
 * day has changed since a stamp. SaveStamp overwrites or adds the stamp and saves the whole
 * dictionary immediately; IsPassedDay reads it back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TimeStamper
{
	[System.NonSerialized]
	const string Filename = "TimeStamper";

	private class StampDesc
	{
		public string Time;
		public bool PassDay;
	}

	private static TimeStamper instance;
	private Dictionary<string, StampDesc> stampDic = new Dictionary<string, StampDesc>();
	
	private TimeStamper()
	{
		GameUtility.LoadFile<Dictionary<string, StampDesc>>(ref stampDic, Filename, false);
	}
	
	public static TimeStamper Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new TimeStamper();
			}
			return instance;
		}
	}

	public void SaveStamp(string stampName, bool passDay)
	{
		DateTime now = AppEnvironment.Instance.GetNowTime();
		
		if(stampDic.ContainsKey(stampName))
		{
			stampDic[stampName].Time 	  = now.ToString();
			stampDic[stampName].PassDay   = passDay;
		}
		else
		{
			StampDesc desc = new StampDesc();
			desc.Time 	  = now.ToString();
			desc.PassDay  = passDay;

			stampDic.Add(stampName, desc);
		}

		GameUtility.SaveFile(stampDic, Filename, false);
	}

	public bool IsPassedDay(string stampName)
	{
		// An unknown name, or a stamp saved with passDay false, counts as passed.
		if(stampDic.ContainsKey(stampName) == false)
			return true;

		StampDesc desc = stampDic[stampName];
		
		if(desc.PassDay == false)
			return true;
		
		DateTime now = AppEnvironment.Instance.GetNowTime();
		DateTime stamped = System.DateTime.Parse(desc.Time);
		
		// Both times shift back six hours so the day rolls over at 06:00; for example 05:00 and
		// 03:00 on one date both map to the previous date, match, and return false.
		if(stamped.AddHours(-6).Date == now.AddHours(-6).Date)
			return false;
		
		return true;
	}
}

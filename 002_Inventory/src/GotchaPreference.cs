using System;
using System.Collections.Generic;

[Serializable]
public class GotchaPreference
{
	public Dictionary<string, GotchaLog> gotchaLog = new Dictionary<string, GotchaLog>();
	public Dictionary<string, GotchaTicketLog> ticketCoinCountDictionary = new Dictionary<string, GotchaTicketLog>();
}

public class GotchaLog
{
	public bool isFirstLoginAfterGotchaStart;
	public DateTime preLoginTime;

	//last login time
	public bool IsFirstLoginAfterGotchaDayTime()
	{
		// True when the previous login was at or before the latest 06:00 local time. Example: at
		// 10:00, last login yesterday 23:00 or today 05:59 gives true, today 06:01 gives false; at
		// 05:00 the day began yesterday at 06:00.
		DateTime now = DateTime.Now;
		//06:00 기준으로 체크
		DateTime compareTime = new DateTime(now.Year, now.Month, now.Day,6,0,0);
		if(now < compareTime)
			compareTime = compareTime.AddDays(-1);
		DateTime lastLoginTime = this.preLoginTime;
		if((lastLoginTime - compareTime).TotalSeconds <= 0)
			return true;
		return false;
	}
}

public class GotchaTicketLog
{
	public int needCount;
	public int hookingCount;
	public bool isGotchaOn;
}

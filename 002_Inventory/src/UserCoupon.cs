/*
 * A user's coupon: discount item, amount, and registration and end dates, with helpers to check
 * expiry against AppEnvironment's current time.
 */
using UnityEngine;
using System;

public class UserCoupon
{
	public long couponId;
	public int itemId;			//할인 아이템 타입
	public int amount;
	public DateTime regDate;
	public DateTime endDate;

	public bool IsExpire()
	{
		// A coupon counts as expired from the moment endDate is reached, because zero remaining
		// seconds returns true.
		return ((endDate - AppEnvironment.Instance.GetNowTime()).TotalSeconds <= 0);
	}

	public int GetExpireDays()
	{		
		// The cast truncates toward zero, so 2.9 days left gives 2, and an expiry half a day ago
		// gives 0.
		return (int)(endDate - AppEnvironment.Instance.GetNowTime()).TotalDays;
	}

    public int GetTypeId()
    {
        // The id is itemId minus 11000, so itemId 11003 gives 3.
        return itemId - 11000;
    }
}

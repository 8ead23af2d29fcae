/*
 * Redeems a user coupon by sending its couponId, a premium flag and a productId. The reply holds
 * the ruby counts (total, free and paid) and the refreshed userCouponList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqUseCoupon		: ReqBase{ public long couponId; public bool premiumYn; public string productId; }
/// <summary>
/// The three ruby counts and the coupon list come back together, so a caller can refresh balances
/// and coupons from one reply.
/// </summary>
public class ResUseCoupon		: ResBase{ public int rubyCnt, freeRubyCnt, paidRubyCnt; public List<UserCoupon> userCouponList;}


public class DORTERIOUseCoupon : DORTERIOBase
{
	protected	const string	apiUrl = "/api/coupon/useUserCoupon";


	public static void Request(long couponId, bool premiumYn, string productId, HttpCommand<ResUseCoupon>.CompleteHandler callback)
	{
		var param = new ReqUseCoupon { couponId = couponId, premiumYn = premiumYn, productId = productId };
		HttpCommand<ResUseCoupon>.MakeCommand(param, apiUrl, callback);
	}
}

/*
 * Gets the user's valid coupons as a UserCoupon list, sending a bare ReqBase with no extra
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResValidCouponList			: ResBase{ public List<UserCoupon> userCouponList;}


public class DORTERIOValidCouponList : DORTERIOBase
{
	protected	const string	apiUrl = "/api/coupon/validCouponList";


	public static void Request(HttpCommand<ResValidCouponList>.CompleteHandler callback)
	{
		HttpCommand<ResValidCouponList>.MakeCommand(new ReqBase(), apiUrl, callback);
	}
}

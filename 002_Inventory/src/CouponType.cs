/// <summary>
/// Values are the coupon item ids.
/// </summary>
public enum CouponType
{
	Type1 = 11000,
	Type2,
	Type3,
	Type4,
	Type5
}

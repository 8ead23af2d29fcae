/*
 * Enumerates spin reward kinds; no member is zero, so default(SpinRewardType) has no name.
 */
namespace SolreVel
{
	public enum SpinRewardType
	{
		None = -1,

		CoinShower = 1,
		Chip = 2,
		JackpotLetter = 3,
	}
}

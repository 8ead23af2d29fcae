/*
 * Enumerates two spin kinds; CoinChipSpin is zero and so is the default value.
 */
namespace SolreVel
{
	public enum SpinType
	{
		CoinChipSpin = 0,
		JackpotSpin = 1,
	}
}

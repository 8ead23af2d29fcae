/*
 * Chip-box coin whose Awake only sets its coin type and skips the base Awake.
 */
using UnityEngine;

public class CoinChipBox : CoinBase
{
	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_ChipBox;
	}
}

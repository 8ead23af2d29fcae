/*
 * Chip-box coin whose Awake sets its type and scales it to 1.2.
 */
using UnityEngine;

public class CoinChipBox100 : CoinBase
{
	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_ChipBox100;
		base.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
}

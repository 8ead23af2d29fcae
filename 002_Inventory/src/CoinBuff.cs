/*
 * Buff coin: collection plays the base pickup effect, activates its type's buff, and shows no
 * score.
 */
using UnityEngine;

public class CoinBuff : CoinBase
{
	protected override void Awake()
	{

	}

	protected override void PlayGetCoinEffect ()
	{
		base.PlayGetCoinEffect ();

		SallySpecialStageController.Instance.buffController.ActiveBuff(coinType);
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}
}

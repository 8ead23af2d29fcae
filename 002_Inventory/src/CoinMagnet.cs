/*
 * Magnet coin: collecting it starts the stage magnet, and it shows no score label.
 */
using UnityEngine;

public class CoinMagnet : CoinBase
{
	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_Magnet;
	}

	protected override void PlayGetCoinEffect()
	{
		base.PlayGetCoinEffect();
		NormalStageController.ChildInstance.gamePlay_Magnet.StartMagnet();
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}
}

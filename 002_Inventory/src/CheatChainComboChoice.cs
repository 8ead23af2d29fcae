using UnityEngine;

/// <summary>
/// Cheat: while it is on, a coin tapped on the plate is replaced by the chain combo coin. As in
/// GPBaseChainCombo.MakeChainCoin, the chain coin already on the board is dropped first.
/// </summary>
public class CheatChainComboChoice : CheatToggleChoice
{
	protected override void OnChoice(GameObject coinObject)
	{
		GPBaseMain.Instance.dozerPlate.RemoveCoin(SolreVel.CoinType.O_Coin_Chain);

		GameObject chainCoin = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(SolreVel.CoinType.O_Coin_Chain, coinObject.transform.position);
		if (chainCoin == null)
		{
			return;
		}

		GPBaseMain.Instance.dozerPlate.AddCoinOnPlane(chainCoin);
		coinObject.GetComponent<CoinBase>().RemoveCoin();
	}
}

using UnityEngine;

/// <summary>
/// Cheat: while it is on, a coin tapped on the plate is taken off the board.
/// </summary>
public class CheatToggleTidyUpChoice : CheatToggleChoice
{
	protected override void OnChoice(GameObject coinObject)
	{
		coinObject.GetComponent<CoinBase>().RemoveCoin();
	}
}

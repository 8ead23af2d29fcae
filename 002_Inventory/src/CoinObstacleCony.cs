/*
 * An obstacle that rises from below the board at a random front spawn point to its appear height.
 * When the tween completes, it snaps exactly to that height.
 */
using UnityEngine;

public class CoinObstacleCony : CoinBaseObstacle
{
	protected override void Awake()
	{
		appearPositionY = -0.5399854f;
		base.Awake();
		coinType = SolreVel.CoinType.O_Coin_Obstacle_Cony;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		// Starting at y -1.045 means the linear tween lifts it by about 0.5, up to
		// appearPositionY.
		Vector3 randomRegenPosition = GPBaseMain.Instance.gamePlay_CoinQueue.GetRandomRegenPosition(coinType, GPBaseCoinQueue.RegenBoundType.Front);
		randomRegenPosition.y = -1.0451642f;
		base.transform.position = randomRegenPosition;
		base.transform.localRotation = new Quaternion(-45f, 180f, 45f, 1f);
		iTween.MoveTo(base.gameObject, iTween.Hash("y", appearPositionY, "time", appearTime, "oncomplete", "OnAppearComplete", "easetype", iTween.EaseType.linear));
	}

	protected override void OnAppearComplete()
	{
		Vector3 position = base.transform.position;
		position.y = appearPositionY;
		base.transform.position = position;
		base.OnAppearComplete();
	}
}

/*
 * Big coin that uses the big-coin physics material, gets a small upward push on initialization and
 * shakes the board on its first drop.
 */
using UnityEngine;

public class CoinLevelupBig : CoinBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		base.collider.material = GamePhysics.Instance.GetPhysic().BigCoin;
		base.rigidbody.AddForce(0f, 3f, 0f);
	}

	protected override void OnFirstDropped()
	{
		GPBaseMain.Instance.gamePlay_Shaker.BigCoinShake();
	}
}

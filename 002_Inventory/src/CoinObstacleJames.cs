/*
 * An obstacle that rises at a random center spawn point. Once fully appeared, it bounces each
 * COIN-tagged object in contact away and upward, recoils itself, and plays a sound and a flower
 * effect.
 */
using UnityEngine;

public class CoinObstacleJames : CoinBaseObstacle
{
	[SerializeField]
	private float elasticity = 10f;

	[SerializeField]
	private float repulsivePower = 1f;

	[SerializeField]
	private float jumpPower = 1f;

	protected override void Awake()
	{
		appearPositionY = -0.4451642f;
		base.Awake();
		coinType = SolreVel.CoinType.O_Coin_Obstacle_James;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		Vector3 randomRegenPosition = GPBaseMain.Instance.gamePlay_CoinQueue.GetRandomRegenPosition(coinType, GPBaseCoinQueue.RegenBoundType.Center);
		randomRegenPosition.y = -1.2451642f;
		base.transform.position = randomRegenPosition;
		base.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.left);
		iTween.MoveTo(base.gameObject, iTween.Hash("y", appearPositionY, "time", appearTime, "oncomplete", "OnAppearComplete", "easetype", iTween.EaseType.linear));
	}

	protected override void OnAppearComplete()
	{
		Vector3 position = base.transform.position;
		position.y = appearPositionY;
		base.transform.position = position;
		base.OnAppearComplete();
	}

	/// <summary>
	/// The push direction is the flat line from obstacle to coin, with jumpPower added as height
	/// and then normalized. For a coin along +x with jumpPower 1 it is about (0.71, 0.71, 0), so
	/// elasticity 10 gives a velocity change near 7.1 on each axis. The obstacle gets the opposite
	/// change scaled by repulsivePower.
	/// </summary>
	protected override void OnCollisionStay(Collision other)
	{
		if (!isFinishedAppear || !other.gameObject.CompareTag("COIN"))
		{
			return;
		}
		Vector3 vector = other.transform.position - base.transform.position;
		vector.y = 0f;
		vector.Normalize();
		vector.y = jumpPower;
		vector.Normalize();
		other.rigidbody.AddForce(vector * elasticity, ForceMode.VelocityChange);
		base.rigidbody.AddForce(-vector * elasticity * repulsivePower, ForceMode.VelocityChange);
		SoundDefine.Play(SoundDefine.SoundId.UI_Flowerpot);
		if (other.contacts.Length > 0)
		{
			GameObject effect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Obstacle_Flower);
			effect.GetComponent<EffectRecycleController>().Play(other.contacts[0].point, 1);
		}
	}
}

/*
 * When collected, a jewel coin plays the jewel sound and pushes a spin to the spin direction
 * handler, and it shows no score label.
 */
using UnityEngine;

public class CoinSpinJuwel : CoinBase
{
	/// <summary>
	/// Sets the type without calling base.Awake, so the base Awake logic does not run.
	/// </summary>
	protected override void	Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_SpinJewely;
	}

	public override void	OnInitialize()
	{
		base.OnInitialize();
		
		// The jewel physics material is reapplied on every initialization.
		collider.material = GamePhysics.Instance.GetPhysic().Juwel;
	}
	
	protected override void	PlayGetCoinEffect()
	{
		base.PlayGetCoinEffect();
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel, 1.0f);
		NormalStageController.ChildInstance.gamePlay_SpinDirection.PushSpin();
	}
	
	protected override void	PlayGetScoreEffect(int coinGetScore)
	{
	}
}

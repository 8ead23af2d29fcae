/*
 * A chain-combo coin whose texture tile shows the combo count read from the stage's chain-combo
 * tracker at initialization. Landing in the center records the maximum combo, swaps the tracker,
 * saves behind a loading indicator when the stage-unlock check passes, and plays a voice picked
 * from the combo. Falling off the side resets the tracker's combo.
 */
using System;
using UnityEngine;

public class CoinChain : CoinBase
{
	private const float offsetX = 0.09f;

	private const float offsetY = -0.19f;

	private const int rowCount = 5;

	public int ChainCombo;

	private static Action<GameSave.RequestQueueState, ResGameSave> rm;

	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_Chain;
	}

	/// <summary>
	/// Picks the tile from the zero-based combo with integer division in columns of five. For
	/// example, combo 7 gives index 6, x = 1 * 0.09 and y = 1 * -0.19. ChainCombo ends as the
	/// one-based combo.
	/// </summary>
	private void SetChainCombo(int combo)
	{
		ChainCombo = combo - 1;
		Vector2 mainTextureOffset = new Vector2();
		mainTextureOffset.x = ChainCombo / rowCount * offsetX;
		mainTextureOffset.y = ChainCombo % rowCount * offsetY;
		base.gameObject.renderer.material.mainTextureOffset = mainTextureOffset;
		ChainCombo = combo;
	}

	public override void PostDropInCenter(bool inBasket = false)
	{
		base.PostDropInCenter(inBasket);
		int chainCoinID = NormalStageController.ChildInstance.gamePlay_ChainCombo.GetChainCoinID();
		GameSave.Instance.SetMaxChainCombo(chainCoinID);
		NormalStageController.ChildInstance.gamePlay_ChainCombo.SwapChainCombo();
		StageUnlockCheck(chainCoinID);
		SoundDefine.VoiceType voice = SoundDefine.VoiceType.Wow;
		// Remainders 1 to 4 map to voice values 1 to 4, so combo 7 gives value 2. Multiples of
		// five and negative combos keep Wow.
		int num = ChainCombo % 5;
		if (0 < num && num <= 4)
		{
			voice = (SoundDefine.VoiceType)(1 + (num - 1));
		}
		SoundDefine.PlayVoice(voice);
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		SetChainCombo(NormalStageController.ChildInstance.gamePlay_ChainCombo.GetChainCoinID());
	}

	public override void PostDropSideOut()
	{
		base.PostDropSideOut();
		NormalStageController.ChildInstance.gamePlay_ChainCombo.ResetChainCombo();
	}

	private void StageUnlockCheck(int chainCoinId)
	{
		if (StageUnlockData.Instance.OpenGamePopupAndCheck(chainCoinId, StageOpenPopup.OpenCondition.ChainCombo))
		{
			SceneManager.Instance.SetSallyLoading(true);
			GameSave.Instance.Save(delegate(GameSave.RequestQueueState saveState, ResGameSave saveRes)
			{
				SceneManager.Instance.SetSallyLoading(false);
			});
		}
	}
}

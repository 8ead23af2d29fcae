/*
 * A jackpot jewel coin whose letter list is handed to the stage's jackpot spin when the coin is
 * collected; it shows no score label. The list and item key are saved with the coin. Loaded
 * restores the list before calling SetItem, so a saved list avoids a new request.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinJackpotJuwel : CoinBase
{
	public List<JackpotLetter> JackpotLetterList { get; set; }

	protected override void Awake()
	{
		base.Awake();
		coinType = SolreVel.CoinType.O_Coin_JackpotJuwel;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		base.collider.material = GamePhysics.Instance.GetPhysic().Juwel;
	}

	protected override void PlayGetCoinEffect()
	{
		base.PlayGetCoinEffect();
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel);
		NormalStageController.ChildInstance.jackpotSpinDirection.PushSpin(itemKey, JackpotLetterList);
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}

	public override void Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		JackpotLetterList = serialize.jackpotLetterList;
		SetItem(-1, serialize.uniqueKey);
	}

	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		serialize.uniqueKey = itemKey;
		serialize.jackpotLetterList = JackpotLetterList;
	}

	public override void SetItem(int id, long key)
	{
		base.SetItem(id, key);
		// A list is requested only when none exists. It is filled in asynchronously and stays null
		// if the response is an error.
		if (JackpotLetterList == null)
		{
			DORTERIOJackpotLetterSpinInfo.Request(0L, GlobalService.Instance.CurrentGameId, delegate(ResJackpotLetterSpinInfo res)
			{
				if (!res.dozerResult.IsError())
				{
					JackpotLetterList = res.letters;
				}
			});
		}
	}
}

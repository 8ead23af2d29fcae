/*
 * A gacha-ticket coin carrying a unique key that is saved and loaded through the serialized coin's
 * string key. Generating the key records it as dropped. Landing in the center grants one ticket
 * and records the key as obtained, but only when the language is Japanese.
 */
using UnityEngine;

public class CoinGachaTicket : CoinBase
{
	public string ticketKey { get; set; }

	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_Ticket_20052;
	}

	public override void PostDropInCenter(bool inBasket)
	{
		base.PostDropInCenter(inBasket);
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
		{
			GlobalService.Instance.Goods.AddGotchaTicketAmount(20052, 1);
			GameSave.Instance.AddObtainTicketItemList(ticketKey);
		}
	}

	/// <summary>
	/// Builds the key from the member number followed by the current Unix time with its digits
	/// reversed. For example, member 55 and time 1234 give 554321.
	/// </summary>
	public void GenerateKey()
	{
		string s = GameUtility.GetNowUnixTime().ToString();
		string empty = string.Empty;
		for (int i = 0; i < s.Length; i++)
		{
			empty += s[s.Length - i - 1];
		}
		ticketKey = string.Format("{0}{1}", GlobalService.Instance.Player.MemberNo.ToString(), empty);
		GameSave.Instance.AddDropTicketItemList(ticketKey);
	}

	public override void Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		ticketKey = serialize.strUniqueKey;
	}

	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		serialize.strUniqueKey = ticketKey;
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
		GetPoint_Label pointLabel = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();
		if (pointLabel != null)
		{
			pointLabel.SetGachaTickerType(base.transform.position, coinType, coinGetScore);
		}
	}
}

/*
 * Checks whether the player holds enough of an item before spending it, reading counts from
 * GlobalService goods and showing a not-enough popup when short. IsSufficient dispatches by item
 * ID to a chip check or a ticket check, and the single instance is created lazily on first access.
 */
using UnityEngine;

public class SufficientCheck
{
	private static SufficientCheck instance;

	public SufficientCheck(){}

	public static SufficientCheck Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new SufficientCheck();
			}
			return instance;
		}
	}

	public bool IsSufficient(SolreVel.EItemNum itemID, int amount, bool isGacha = false, int ticketID = 0)
	{
		switch(itemID)
		{
			case SolreVel.EItemNum.GameMoney:
				return IsSufficientChip(amount, isGacha);
			case SolreVel.EItemNum.Gotcha2Run:
				return IsSufficientTicket(amount, ticketID);
		}
		// Any other item ID is reported as insufficient without showing a popup.
		return false;
	}

	private bool IsSufficientChip(int amount, bool isGacha = false)
	{
		if(GlobalService.Instance.Goods.GetChipAmount() < amount)
		{
			if(isGacha)
			{
				GotchaExceptionPopup.Instance.OpenNotEnoughChipAlarm();
			}
			else
			{
				string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore);
				PopUpManager.SetPopUpOn(message, null);
			}
			return false;
		}
		return true;
	}

	private bool IsSufficientTicket(int amount, int ticketID)
	{
		if(GlobalService.Instance.Goods.GetGotchaTicketAmount(ticketID) < amount)
		{
			GotchaExceptionPopup.Instance.OpenNotEnoughTicketAlarm();
			return false;
		}
		return true;
	}
}

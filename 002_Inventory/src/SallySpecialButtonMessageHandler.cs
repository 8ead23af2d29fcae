/*
 * Backs the stage's UI buttons, opening the item shop, contest, jackpot record and gacha popups.
 * The gacha offers a fixed list of six item types, built once in Awake. The item-shop and contest
 * buttons ignore clicks while the game is paused, but the jackpot record and gacha buttons don't
 * check for a pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class SallySpecialButtonMessageHandler : GPBaseGamePopup
{
	private List<SolreVel.EItemNum> _specialGachItemList = new List<SolreVel.EItemNum>();
	
	private void Awake()
	{
		_specialGachItemList.Add(SolreVel.EItemNum.Coin);
		_specialGachItemList.Add(SolreVel.EItemNum.WallPush);
		_specialGachItemList.Add(SolreVel.EItemNum.CancelSkill);
		_specialGachItemList.Add(SolreVel.EItemNum.MagnetChoice);
		_specialGachItemList.Add(SolreVel.EItemNum.FreeRuby);
		_specialGachItemList.Add(SolreVel.EItemNum.LazerGun);
	}
	
	public void ClickBtnItemShop()
	{
		// The move is cancelled only when the item shop isn't open and BlockCheck(null) returns
		// false; if the shop is already open, the move goes ahead.
		if (LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.ItemShop) == false
			&& BlockCheck(null) == false)
		{
			return;
		}

		GlobalBtnManager.Instance.TryMoveToSpecialItemShop();
	}

	public void ClickBtnGoItemShop()
	{
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			return;
		
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		GlobalBtnManager.Instance.TryMoveToSpecialItemShop();
	}

	public void OnClickContest ()
	{
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			return;
		
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		LazyPopupManager.Instance.Open(SolreVel.PopupName.BrownContest);
	}

	public void OnClickJackpotRank ()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		LazyPopupManager.Instance.Open(SolreVel.PopupName.BrownSpecialJackpotRecord);
	}

	public void OnClickGacha()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		var popup = LazyPopupManager.Instance.Open<SpecialGachaPopup>(SolreVel.PopupName.SpecialGacha);
		popup.OpenManual(SolreVel.GameID.SallySpecial, _specialGachItemList);
	}
}

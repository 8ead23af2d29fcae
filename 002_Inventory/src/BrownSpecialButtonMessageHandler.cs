/*
 * Handles the buttons of a special game screen: each public method plays a click sound and then
 * opens a popup or moves to the special item shop. Some handlers do nothing while the game is
 * paused. Awake fills the item list that OnClickGacha hands to the special gacha popup, so that
 * list is empty if Awake has not run yet.
 */
using System.Collections.Generic;
using SolreVel;

public class BrownSpecialButtonMessageHandler : GPBaseGamePopup
{
    /// <summary>
    /// Filled once in Awake with six entries and passed as it is to SpecialGachaPopup.OpenManual on
    /// every gacha click.
    /// </summary>
    private List<EItemNum> _specialGachItemList = new List<EItemNum>();

    void Awake()
    {
        //스페셜 가챠시 나와야 하는 도저 아이템(동전, 넉백, 피버, 초이스, 빅바스켓에, 러비2개)
        _specialGachItemList.Add(EItemNum.Coin);
        _specialGachItemList.Add(EItemNum.WallPush);
        _specialGachItemList.Add(EItemNum.SlotGaugeFever);
        _specialGachItemList.Add(EItemNum.MagnetChoice);
        _specialGachItemList.Add(EItemNum.MagnetBigBasket);
        _specialGachItemList.Add(EItemNum.FreeRuby);
    }

    public void ClickBtnItemShop()
    {
        // Continues when the ItemShop popup is already open, or when BlockCheck returns true; it
        // returns only when both of those fail.
        if (!LazyPopupManager.Instance.IsOpened(PopupName.ItemShop) && !BlockCheck())
            return;

        GlobalBtnManager.Instance.TryMoveToSpecialItemShop();
    }

    public void ClickBtnGoItemShop()
    {
        // Unlike ClickBtnItemShop, this path ignores BlockCheck and is gated only by the pause
        // flag.
        if( GPBaseMain.Instance.gamePlay_GamePause.isGamePaused )
            return;

        SoundDefine.Play( SoundDefine.SoundId.UI_BT_Normal, 1.0f );
        GlobalBtnManager.Instance.TryMoveToSpecialItemShop();
    }

    public void OnClickContest()
    {
		if( GPBaseMain.Instance.gamePlay_GamePause.isGamePaused )
			return;

		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Normal, 1.0f );

		LazyPopupManager.Instance.Open( PopupName.BrownContest );
	}

    /// <summary>
    /// This handler has no pause check, so the jackpot record popup can be opened while paused.
    /// </summary>
    public void OnClickJackpotRank()
    {
		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Normal, 1.0f );

        LazyPopupManager.Instance.Open( PopupName.BrownSpecialJackpotRecord );
    }

    public void OnClickGacha()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
        // The popup opened by name is cast to SpecialGachaPopup, and OpenManual is called on it
        // right away.
        SpecialGachaPopup popup = LazyPopupManager.Instance.Open<SpecialGachaPopup>(PopupName.SpecialGacha);
        popup.OpenManual(GameID.BrownSpecial, _specialGachItemList);
    }
}

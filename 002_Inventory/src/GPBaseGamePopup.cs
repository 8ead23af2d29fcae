/*
 * Handles the in-game popup buttons, each of which routes to a shop or back to the lobby, with the
 * pause flag or a block check deciding whether a click goes through.
 */
using UnityEngine;

public class GPBaseGamePopup : BlockButtonController
{
    public void ClickBtnMedalShop()
    {
        // The click goes through when the item shop popup is open, or otherwise only when
        // BlockCheck(null) returns true.
        if (!LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.ItemShop) && !BlockCheck(null))
        {
            return;
        }

        GlobalBtnManager.Instance.MoveToRubyShop();
    }

    public void ClickBtnItemShop()
    {
        if (!LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.ItemShop) && !BlockCheck(null))
        {
            return;
        }

        GlobalBtnManager.Instance.TryMoveToItemShop();
    }

    public void ClickBtnGoSocial()
    {
        bool p = PointLabelBase.TryForceGetPoint();

        GPBaseMain.Instance.SyncCoinAndChip();

        // When the forced point fetch returns true, the handler stops after syncing coins and does
        // not leave the game.
        if (p)
        {
            return;
        }

        NetManager.Instance.StopNetwork();
        NetManager.Instance.StartNetwork();

        SceneManager.Instance.SetSallyLoading(true, false);

        // The lobby move waits for the save callback, and coins are synced again with the saved
        // state first.
        GameSave.Instance.SaveAndGetItemList((itemList) =>
        {
            GPBaseMain.Instance.SyncCoinAndChip();

            SceneManager.Instance.MoveToGameLobby();
        });
    }

    public void ClickBtnGoItemShop()
    {
        // Clicks are ignored while the game is paused.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) { return; }

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);

        GlobalBtnManager.Instance.TryMoveToItemShop();
    }

    public void ClickBtnGoCoinShop()
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) { return; }

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);

        GlobalBtnManager.Instance.MoveToCoinShop();
    }
}

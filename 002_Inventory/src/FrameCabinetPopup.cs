/*
 * Shows the frame cabinet for one user. OpenManual stores the user record and the shared
 * frame-selection service, picks the player or friend background, and fills in the name and
 * thumbnail. It then builds rows of list items and places the selected frame under "FrameAnchor".
 * RefreshFrame copies the service's selected frame id into the user record and swaps the spawned
 * frame, and OnDestroy releases that frame again. Closing sends the selected id to the server and
 * closes only on success, restoring the global buttons hidden at open. A locked sub-popup shows a
 * frame's obtain period.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrameCabinetPopup : MonoBehaviour
{
    public const int ItemCountInRow = 3;

    FriendDataBase userDatabase;
    public ThumbnailFrameService UserThumbnailFrame;

    /// <summary>
    /// True when the displayed user is the logged-in player, compared by member number; OpenManual
    /// uses it to pick the background variant.
    /// </summary>
    public bool IsPlayer()
    {
        return userDatabase.memberNo == GlobalService.Instance.Player.MemberNo;
    }

    public void OpenManual(FriendDataBase userData, ThumbnailFrameService thumbnailFrame)
    {
        userDatabase = userData;
        UserThumbnailFrame = thumbnailFrame;

        // The global buttons stay hidden until the server accepts the frame in OnClickClose.
        GlobalBtnManager.Instance.ShowButton(false);
        GameObject playerObj = GameUtility.FindRecursively(transform, "Background (Player)");
        GameObject friendObj = GameUtility.FindRecursively(transform, "Background (Friend)");
        // Both backgrounds are turned off first so that exactly one of them ends up active.
        playerObj.SetActive(false);
        friendObj.SetActive(false);
        if (IsPlayer())
        {
            playerObj.SetActive(true);
        }
        else
        {
            friendObj.SetActive(true);
        }

        Transform background = GameUtility.FindRecursively(transform, "Background").transform;

        UITexture thumbnailTexture = GameUtility.FindRecursively<UITexture>(background, "Texture (Thumbnail)");
        UISysFontLabel3 nameLabel = GameUtility.FindRecursively<UISysFontLabel3>(background, "Label (Name)");
        nameLabel.Text = userData.name;

        // The name is set immediately, but the thumbnail is filled in later by the coroutine.
        StartCoroutine(LoadImageCoroutine(thumbnailTexture, userData.memberNo.ToString()));

        UIGrid grid = GameUtility.FindRecursively<UIGrid>(transform, "Grid");

        GameObject itemPrefab = GameUtility.FindRecursively(transform, "ListItem");

        int itemCount = DataMap.GetInstance().GetDataLength("FrameInfo") + 1; //ダミーアイテム分
        // The count is raised to at least 12 before it is split into rows of ItemCountInRow. For
        // example, 13 FrameInfo rows give 14 items and ceil(14/3) = 5 rows, while 5 rows give 6,
        // which is raised to 12, so 4 rows.
        itemCount = Mathf.Max(12, itemCount);

        int firstRow = Mathf.CeilToInt(itemCount / (float)ItemCountInRow);
        // One prefab copy is made per row, and each receives its row index and this popup.
        for (int i = 0; i < firstRow; i++)
        {
            GameObject tableItem = NGUITools.AddChild(grid.gameObject, itemPrefab);
            FrameCabinetListItem item = tableItem.GetComponent<FrameCabinetListItem>();
            item.gameObject.SetActive(true);
            item.SetItem(i, this);
        }

        // Spawns the frame for the current selection before the grid is laid out.
        RefreshFrame();

        grid.Reposition();
    }

    IEnumerator LoadImageCoroutine(UITexture thumbnailTexture, string memberNoStr)
    {
        thumbnailTexture.gameObject.SetActive(false);
        while (!ImageURLManager.Instance.IsLoaded(memberNoStr))
        {
            yield return null;
        }
        thumbnailTexture.gameObject.SetActive(true);
        thumbnailTexture.material = ImageURLManager.Instance.GetUserMaterial(memberNoStr);
    }

    public void RefreshFrame()
    {
        // Writing the selected id into the user record keeps it in step with the shared service.
        userDatabase.frameItemId = UserThumbnailFrame.SelectedFrameId;
        GameObject frameAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
        // The previous frame is released before a new one is spawned, so repeated refreshes don't
        // stack frames under the anchor.
        GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
        GameObject frameObj = GameLobby_Main.Instance.SpawnThumbnailFrame(userDatabase.frameItemId);
        GameUtility.AddChild(frameAnchor, frameObj);
    }

    private void OnDestroy()
    {
        // Releases the spawned frame when the popup is destroyed so it isn't left under the
        // anchor.
        GameObject frameAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
        GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
    }

    private void OnClickClose()
    {
        SceneManager.Instance.SetSallyLoading(true);
        // The loading overlay stays up until the response arrives. On error the cabinet stays open
        // behind a network error popup.
        DORTERIOSetUserFrame.Request(UserThumbnailFrame.SelectedFrameId, (ResSetUserFrame res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
            }
            else
            {
                GlobalBtnManager.Instance.ShowButton(true);
                LazyPopupManager.Instance.Close(SolreVel.PopupName.FrameCabinet);
            }
        });

    }

    public void OpenLockPopup(int frameId)
    {
        GameObject lockedPopup = GameUtility.FindRecursively(transform, "MoveSet/ExceptionPopup/Popup (Locked)");

        UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(lockedPopup.transform, "Label (Desc)");

        int rowId = DataMap.GetInstance().GetRowId("FrameInfo", "ItemID", frameId);

        // A row id or comment id below 1 means there is no entry; the method then logs and returns
        // without opening the popup.
        if (rowId < 1)
        {
            OcDebug.LogDebug("Not Find RowId");
            return;
        }

        int strId = DataMap.GetInstance().GetIntData("FrameInfo", "CommentID", rowId);
        if (strId < 1)
        {
            OcDebug.LogDebug("Not Find CommentID");
            return;
        }
        UserLineFrameInfo frameInfo = GlobalService.Instance.ThumbnailFrame.GetFrame(frameId);

        // The localized text receives the frame's obtain start and end dates, formatted as
        // year/month/day without zero padding.
        descLabel.Text = string.Format(MessageStr.GetLocalizationText(strId), frameInfo.obtStartDate.ToString("yyyy/M/d"), frameInfo.obtEndDate.ToString("yyyy/M/d"));

        OpenExceptionPopup(lockedPopup);
    }

    void OnClickLockClose()
    {
        GameObject lockedPopup = GameUtility.FindRecursively(transform, "MoveSet/ExceptionPopup/Popup (Locked)");
        CloseExceptionPopup(lockedPopup);
    }

    void OpenExceptionPopup(GameObject popup)
    {
        // Guard so that an already open popup is not restarted.
        if (popup.activeSelf)
        {
            return;
        }

        popup.SetActive(true);
        popup.GetComponent<PopupTransition>().Open();
    }

    void CloseExceptionPopup(GameObject popup)
    {
        // Deactivation waits until the close transition has finished so that it can play. The
        // callback is reassigned on every close.
        popup.GetComponent<PopupTransition>().OnCloseFinished = () =>
        {
            popup.SetActive(false);
        };
        popup.GetComponent<PopupTransition>().Close();
    }

    public void UnSelectedAll()
    {
        // Clears the selection on every list item under the grid.
        UIGrid grid = GameUtility.FindRecursively<UIGrid>(transform, "Grid");
        FrameCabinetListItem[] items = grid.transform.transform.GetComponentsInChildren<FrameCabinetListItem>();
        foreach(FrameCabinetListItem elm in items)
        {
            elm.UnSelected();
        }
    }
}

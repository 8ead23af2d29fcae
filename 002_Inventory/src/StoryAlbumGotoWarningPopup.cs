/*
 * Warning popup managed by LazyPopupManager. Start fills its description with a localized message.
 * Close simply closes the popup. OK closes it, marks the StoryAlbum popup for direct opening, and
 * calls the game popup's go-social action.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <summary>
/// 未クリア報酬警告ポップアッアップ
/// </summary>
//------------------------------------------------------------------------------
public class StoryAlbumGotoWarningPopup : MonoBehaviour
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Start
    /// </summary>
    //------------------------------------------------------------------------------
    private void Start()
    {
        var descriptionLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/Label (Description)");
        descriptionLabel.Text = MessageStr.GetLocalizationText(448);
    }

    private void Update()
    {

    }

    /// <summary>
    /// PUSH 下のCLOSEボタン
    /// </summary>
    private void OnClickClose()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);

        // Closing goes through LazyPopupManager by popup name rather than deactivating this object
        // directly.
        LazyPopupManager.Instance.Close(SolreVel.PopupName.StoryAlbumGotoWarningPopup);
    }

    /// <summary>
    /// PUSH : 閉じて、ソーシャルへ
    /// </summary>
    private void OnClickOk()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        LazyPopupManager.Instance.Close(SolreVel.PopupName.StoryAlbumGotoWarningPopup);

        // ソーシャルへ
        GameLobbyButton.SetDirectPopup(SolreVel.PopupName.StoryAlbum);
        // The direct popup is recorded before the social transition starts.
        GPBaseMain.Instance.gamePlay_GamePopUp.ClickBtnGoSocial();
    }
}

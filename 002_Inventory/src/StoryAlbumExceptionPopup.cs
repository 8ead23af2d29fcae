/*
 * Drives a set of child popups for a story album page: HowTo, Pause, Release, PartsReward and
 * FinalReward. The public Open methods activate a child by name, fill its labels with localized
 * text, and store any state the button handlers need. The private OnClick handlers close the
 * child; for confirmations they first send a request through Model and, when it calls back, close
 * the child and call Controller.ChangedState. Model and Controller are assigned from outside and
 * must be set before any handler that uses them runs.
 */
using System;
using System.Text;
using UnityEngine;

//------------------------------------------------------------------------------
/// <summary>
/// たまった遊び：休止と復活、ヘルプ用ポップアッアップ
/// </summary>
//------------------------------------------------------------------------------
public class StoryAlbumExceptionPopup : MonoBehaviour
{
    /**************************************************************************/
    /*                              Field                                     */
    /**************************************************************************/

    [HideInInspector]
    public StoryAlbumPageModel Model;

    [HideInInspector]
    public StoryAlbumPageController Controller;

    /// <summary>
    /// Set by OpenPartsReward and read by OnClickOk_PartsReward, so the reward request goes out for
    /// the item that opened the popup.
    /// </summary>
    private int userStoryItemId;


    /**************************************************************************/
    /*                              Primitive Send                            */
    /**************************************************************************/

    /// <summary>
    /// PUSH : やりかたを閉じる
    /// </summary>
    private void OnClickOk_HowTo()
    {
        ClosePopup("Popup (HowTo)");
    }

    /// <summary>
    /// PUSH :中断
    /// </summary>
    private void OnClickOk_Pause()
    {
        // The popup closes only inside the callback, so it stays open until the HOLD request
        // answers. ChangedState then lets the page redraw with the new state.
        Model.RequestState(Model.SelectedStoryId, StoryAlbumState.HOLD, () =>
        {
            ClosePopup("Popup (Pause)");
            Controller.ChangedState();
        });
    }

    /// <summary>
    /// PUSH 中断キャンセル
    /// </summary>
    private void OnClickClose_Pause()
    {
        ClosePopup("Popup (Pause)");
    }

    /// <summary>
    /// PUSH : 復活
    /// </summary>
    private void OnClickOk_Release()
    {
        // Same pattern as pausing, but requests PLAY for the selected story.
        Model.RequestState(Model.SelectedStoryId, StoryAlbumState.PLAY, () =>
        {
            ClosePopup("Popup (Release)");
            Controller.ChangedState();
        });
    }

    /// <summary>
    /// PUSH :　復活キャンセル
    /// </summary>
    private void OnClickClose_Release()
    {
        ClosePopup("Popup (Release)");
    }

    /// <summary>
    /// PUSH :　モレラーR2JPリワード
    /// </summary>
    private void OnClickOk_PartsReward()
    {
        // After the claim, the story is read again. If the claim made it COMPLETE, the final
        // reward popup opens right after the parts popup starts closing.
        Model.RequestGetItemReward(userStoryItemId, () =>
        {
            ClosePopup("Popup (PartsReward)");
            Controller.ChangedState();

            //  完了していたらFinalRewardのポップアップも出す
            var story = GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(Model.SelectedStoryId);
            if (story.storyState == StoryAlbumState.COMPLETE)
            {
                // モレラーR2JP（ノーマル） モレラーR2JP（コンプリートまでの演出）
                OpenFinalRewad();
            }
        });
    }

    /// <summary>
    /// PUSH :　モレラーR2JPリワードキャンセル
    /// </summary>
    private void OnClickClose_PartsReward()
    {
        ClosePopup("Popup (PartsReward)");
    }

    /// <summary>
    /// PUSH :　モレラーR2JPファイナルリワードキャンセル（X押下）
    /// </summary>
    private void OnClickClose_FinalReward()
    {
        ClosePopup("Popup (FinalReward)");
        // TimeLine用のためThumbnailFrameの入れ替え
        var frame = GameUtility.FindRecursively(transform, "Popup (FinalReward)/MoveSet/FrameSet");
        // The thumbnail frame that OpenFinalRewad added under FrameSet is handed back to the
        // lobby. The share path also ends here, so both ways of closing release it.
        GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frame);
    }

    /// <summary>
    /// PUSH :　モレラーR2JPファイナルリワードキャンセル（シェア押下）
    /// </summary>
    private void OnClickShare_FinalReward()
    {
        // 文字列生成
        var storyTitleStrId = DataMap.GetInstance().GetIntData("StoryInfo", "TitleID", Model.SelectedStoryId);
        var storyTitleStr = MessageStr.GetLocalizationText(storyTitleStrId);
        var shareStr = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.StoryAlbum);
        // The localized share text is a format string whose {0} receives the story title.
        shareStr = System.String.Format(shareStr, storyTitleStr);

        //ShareTimeLine呼び出し
        OCSendTimeLineShare.ShareTimeLine(shareStr, OCSendTimeLineShare.TimeLineType.StoryAlbum,
            () =>
            {
                // Story 3 yields STORY_ALBUM_03_CLEAR, which Enum.Parse turns into a TimelineType.
                // A name with no matching member makes Enum.Parse throw ArgumentException.
                string str = string.Format("STORY_ALBUM_{0:00}_CLEAR",Model.SelectedStoryId);

                //　コールバック:ポップアップを閉じる
                TimelineType timelineType = (TimelineType)Enum.Parse(typeof(TimelineType), str);
                // The popup closes only after the timeline registration responds, through the same
                // path as the X button.
                DORTERIOTimelineRegist.Request(timelineType, (ResBase res) =>
                {
                    OnClickClose_FinalReward();
                });
            },
            string.Empty
        );
    }


    /**************************************************************************/
    /*                                  Method                                */
    /**************************************************************************/

    /// <summary>
    /// PUSH :　やりかた
    /// </summary>
    public void OpenHowTo()
    {
        OpenPopup("Popup (HowTo)");

        // Built from fixed localized message ids, with one blank line between the first five lines
        // and the last three.
        var descriptionLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (HowTo)/MoveSet/ScrollView/Grid/Board/Label (Description)");
        var description = new StringBuilder();
        description.AppendLine(MessageStr.GetLocalizationText(432));
        description.AppendLine(MessageStr.GetLocalizationText(433));
        description.AppendLine(MessageStr.GetLocalizationText(434));
        description.AppendLine(MessageStr.GetLocalizationText(435));
        description.AppendLine(MessageStr.GetLocalizationText(436));
        description.AppendLine();
        description.AppendLine(MessageStr.GetLocalizationText(437));
        description.AppendLine(MessageStr.GetLocalizationText(438));
        description.AppendLine(MessageStr.GetLocalizationText(439));
        descriptionLabel.Text = description.ToString();
    }

    /// <summary>
    /// PUSH :　中断
    /// </summary>
    public void OpenPause()
    {
        OpenPopup("Popup (Pause)");
        var title = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("StoryInfo", "TitleID", Model.SelectedStoryId));
        var label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (Pause)/MoveSet/Label (Description)");
        // The localized message is a format string whose {0} is filled with the story title.
        label.Text = string.Format(MessageStr.GetLocalizationText(440), title);
    }

    /// <summary>
    /// PUSH :　復活
    /// </summary>
    public void OpenRelease()
    {
        OpenPopup("Popup (Release)");
        var title = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("StoryInfo", "TitleID", Model.SelectedStoryId));
        var isStoryChallenged = GlobalService.Instance.StoryAlbum.IsChallengedStory();
        var label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (Release)/MoveSet/Label (Description)");
        // IsChallengedStory chooses which of two message ids supplies the release text.
        label.Text = string.Format(MessageStr.GetLocalizationText(isStoryChallenged ? 442 : 441), title);
    }

    /// <summary>
    /// PUSH : モレラーR2JPリワードを受け取るOKを選択
    /// </summary>
    public void OpenPartsReward(int userStoryItemId)
    {
        this.userStoryItemId = userStoryItemId;
        OpenPopup("Popup (PartsReward)");

        var label2 = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (PartsReward)/MoveSet/Label (Description)");
        // The item id is converted to a game id, which fills the message's {0}.
        label2.Text = string.Format(MessageStr.GetLocalizationText(443),CoinStoryAlbum.ConvertItemId2GameID(userStoryItemId));

        var label3 = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (PartsReward)/MoveSet/Label (SubDescription)");
        label3.Text = MessageStr.GetLocalizationText(199);
    }

    /// <summary>
    /// モレラーR2JPファイナルリワードを表示する
    /// </summary>
    public void OpenFinalRewad()
    {
        OpenPopup("Popup (FinalReward)");
        var label1 = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (FinalReward)/MoveSet/Label (Description)");
        label1.Text = MessageStr.GetLocalizationText(445);
        var label2 = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Popup (FinalReward)/MoveSet/Label (SubDescription)");
        label2.Text = MessageStr.GetLocalizationText(446);

        // A frame is spawned into FrameSet only when album data exists for the selected story.
        var userStoryAlbum = GlobalService.Instance.StoryAlbum.GetStoryAlbum(Model.SelectedStoryId);
        if (userStoryAlbum != null)
        {
            // Final用を入れ替え
            var frameSet = GameUtility.FindRecursively(transform, "Popup (FinalReward)/MoveSet/FrameSet");
            var thumbnailFrame = GameLobby_Main.Instance.SpawnThumbnailFrame(userStoryAlbum.rewardFrameId);
            GameUtility.AddChild(frameSet, thumbnailFrame);
        }
    }


    /**************************************************************************/
    /*                                  OCUtil                                */
    /**************************************************************************/

    /// <summary>
    /// ポップアップを開く
    /// </summary>
    /// <param name="popupName"> ポップアップ名 </param>
    private void OpenPopup(string popupName)
    {
        GameObject popup = GameUtility.FindRecursively(transform, popupName);
        popup.SetActive(true);
        // Pairs with ClosePopup, which only calls Close on the same PopupTransition instead of
        // deactivating the object itself.
        popup.GetComponent<PopupTransition>().OpenAndDisableWhenClosed();
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    /// <param name="popupName"> ポップアップ名 </param>
    private void ClosePopup(string popupName)
    {
        // Every close plays the cancel sound, including closes after a confirmed request.
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);

        // ポップアップを閉じる
        GameObject popup = GameUtility.FindRecursively(transform, popupName);
        popup.GetComponent<PopupTransition>().Close();
    }

    /// <summary>
    /// AutoButton
    /// </summary>
    private bool AutoButton(ref int index, string text)
    {
        // Screen
        float baseY = Screen.height - Screen.height * 0.3f;
        // Buttons stack upward from 70% of the screen height, and each call increments index. With
        // a height of 1000, index 0 sits at y 700 and the next button at y 650.
        float paddingY = 50f;
        float width = 100f;
        float height = 50f;

        // GUI
        GUI.contentColor = Color.white;
        float x = 100f;
        float y = baseY;
        float z = paddingY;
        return GUI.Button(new Rect(x, y - (z * index++), width, height), text);
    }
}

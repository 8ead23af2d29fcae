/*
 * Fills in a character-mission update popup and handles its OK button. On Start it sets the
 * localized explanation text. Then, only if LineMissionManager holds a character daily mission, it
 * looks up the character's display name and icon from the mission's type. ClickOKBtn plays the
 * click sound. In game mode it resumes the paused game and reinitializes the in-game mission
 * gauge; otherwise it refetches the friend list and refreshes the lobby ranking info.
 */
using UnityEngine;

public class LineCharacterMissionUpdateManager : MonoBehaviour
{
    void Start()
    {
        SetInit();
    }

    void SetInit()
    {
        Transform t = transform.FindChild("MoveSet");
        UISysFontLabel3 infoExplain = GameUtility.FindRecursively<UISysFontLabel3>(t, "Label (InfoExplain)");
        UISysFontLabel3 charName = GameUtility.FindRecursively<UISysFontLabel3>(t, "Label (CharName)");
        UISprite charImg = GameUtility.FindRecursively<UISprite>(t, "Sprite (Character)");

        infoExplain.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LineCharacterMissionUpdateExplain);

        if (LineMissionManager.Instance.CharacterDailyMission == null)
            return;

        int rowid = DataMap.GetInstance().GetRowId("CollectText", "CharNameEng", LineMissionManager.Instance.CharacterDailyMission.type.ToString());
        // GetRowId returns -1 when no CollectText row matches the type's name, and then the name
        // label is cleared rather than left with old text.
        if (rowid != -1)
            charName.Text = MessageStr.GetSqLiteText("CollectText", "CharName", rowid);
        else
            charName.Text = string.Empty;

        charImg.spriteName = string.Format("social_icon_{0}", LineMissionManager.Instance.CharacterDailyMission.type.ToString());
        charImg.MakePixelPerfect();
        // Scaling after MakePixelPerfect gives 1.5 times the sprite's native size.
        charImg.transform.localScale *= 1.5f;
    }

    void ResetFriendList()
    {
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOGetFriendList.Request(delegate(ResGetFriendList res)
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup();
                return;
            }

            UserDataManager.LoadDataWithCMD(res);

            GameObject rankingObj = GameObject.Find("GameLobbyRankingInfo");
            if (rankingObj != null)
                rankingObj.GetComponent<RankingInfo>().ResetUserInfo();
        });
    }

    void ClickOKBtn()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        if (AppEnvironment.Instance.IsGameMode())
        {
            GPBaseGamePause.TryGameResume();
            LineMissionManager.Instance.GameResetCharacterMission();
        }
        else
        {
            ResetFriendList();
        }
    }
}

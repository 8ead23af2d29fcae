/*
 * Fills the four explanation labels of a coin info popup with localized text once, on Start, and
 * closes the popup when OK is pressed. The first text is a format string. Its {0} receives the
 * character daily mission point wrapped in double quotes, or the quoted word LOADING while that
 * mission data is still null.
 */
using UnityEngine;

public class CoinGetInfoPopupManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SetInit();
    }

    void SetInit()
    {
        // All four labels are searched recursively under the "MoveSet" child, so they must sit
        // somewhere below it.
        Transform MoveSet = transform.FindChild("MoveSet");
        UISysFontLabel3 infoLabelText1 = (UISysFontLabel3)GameUtility.FindRecursively<UISysFontLabel3>(MoveSet, "Label (Info1explain)");
        UISysFontLabel3 infoLabelText2 = (UISysFontLabel3)GameUtility.FindRecursively<UISysFontLabel3>(MoveSet, "Label (Info2explain)");
        UISysFontLabel3 infoLabelText3 = (UISysFontLabel3)GameUtility.FindRecursively<UISysFontLabel3>(MoveSet, "Label (Info3explain)");
        UISysFontLabel3 infoLabelText4 = (UISysFontLabel3)GameUtility.FindRecursively<UISysFontLabel3>(MoveSet, "Label (Info4explain)");

        string stFriend;

        if (LineMissionManager.Instance.CharacterDailyMission != null)
        {
            // For example, a point of 30 becomes the seven-character string "30" with its quotes,
            // which is then inserted into GetCoinInfo1.
            stFriend = string.Format("\"{0}\"", LineMissionManager.Instance.CharacterDailyMission.point);
        }
        else
        {
            // The quotes match the loaded case, so the sentence reads the same way before the data
            // arrives.
            stFriend = string.Format("\"LOADING\"");
        }

        infoLabelText1.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GetCoinInfo1), stFriend);
        infoLabelText2.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GetCoinInfo2);
        infoLabelText3.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GetCoinInfo3);
        infoLabelText4.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GetCoinInfo4);
    }

    /// <summary>
    /// Plays the button sound and then closes the popup by its CoinGetInfo name.
    /// </summary>
    void ClickOKBtn()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
        LazyPopupManager.Instance.Close(SolreVel.PopupName.CoinGetInfo, false);
    }
}

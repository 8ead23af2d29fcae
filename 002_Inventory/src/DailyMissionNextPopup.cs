/*
 * Shows the next daily mission notice: a fixed localized description and the current mission
 * character's sprite. Awake finds the widgets and wires the OK button, which closes the popup
 * under the DailyMissionNextPopup name, and Start then fills in the widgets.
 */
using UnityEngine;

/// <summary>
/// 다음 일일 미션 안내 팝업
/// </summary>
public class DailyMissionNextPopup : MonoBehaviour
{
    /// <summary>
    /// 컨텐츠 텍스트
    /// </summary>
    UISysFontLabel3 mContentsText = null;

    /// <summary>
    /// 미션 캐릭터 스프라이트
    /// </summary>
    UISprite mMissionCharacter = null;

    void Awake()
    {
        SetUILink();
    }
    
	void Start ()
    {
        SetUIInfo();
    }

    /// <summary>
    /// UI 연결
    /// </summary>
    void SetUILink()
    {
        mContentsText = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Contents)");
        mMissionCharacter = GameUtility.FindRecursively<UISprite>(transform, "Sprite (mission_character)");

        UIButtonMessage closeBtn = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (OK)");
        closeBtn.onAction = () =>
        {
            LazyPopupManager.Instance.Close(SolreVel.PopupName.DailyMissionNextPopup);
        };
    }

    /// <summary>
    /// UI 정보 셋팅
    /// </summary>
    void SetUIInfo()
    {
        LineCharacterType type = GlobalService.Instance.DailyMission.DailyMissionInfo.characterType;
        mContentsText.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionNextDescription);

        // Uses the same mission_ prefix plus lowercased character name as the info popup, so both
        // popups show the same sprite.
        GameUtility.SetSpriteProperty(mMissionCharacter, string.Format("mission_{0}", type.ToString().ToLower()), true);
    }
}

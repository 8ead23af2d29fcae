/*
 * Fills a popup with the current daily mission read from GlobalService.Instance.DailyMission: goal
 * text, reward character text, reward icon and count, character sprite, a progress gauge with an
 * arrow marker, and a row of difficulty stars. Awake looks up every child widget by name and wires
 * the cancel button, and Start then writes values into them. Nothing here refreshes the popup
 * afterwards, so it shows the mission state from the moment it was opened.
 */
using UnityEngine;

/// <summary>
/// 일일 미션 정보를 보여주는 팝업
/// </summary>
public class DailyMissionInfoPopup : MonoBehaviour
{
    /// <summary>
    /// 미션 목표 설명 라벨
    /// </summary>
    UISysFontLabel3 mContentsText = null;
    /// <summary>
    /// 해금 보상을 받을 캐릭터 설명 라벨
    /// </summary>
    UISysFontLabel3 mBelowText = null;

    /// <summary>
    /// 미션 진행도 슬라이더
    /// </summary>
    UISlider mMissionGage = null;

    /// <summary>
    /// 미션 대상 캐릭터 스프라이트
    /// </summary>
    UISprite mMissionCharacter = null;
    /// <summary>
    /// 미션 난이도 이미지
    /// </summary>
    UISprite mMissionDiffiaulty = null;

    /// <summary>
    /// 보상 이미지 스프라이트
    /// </summary>
    UISprite mMissionReward = null;

    /// <summary>
    /// 미션 목표 라벨
    /// </summary>
    UILabel mMissionGoalPoint = null;

    /// <summary>
    /// 미션 포인트 라벨
    /// </summary>
    UILabel mMissionPoint = null;

    /// <summary>
    /// 보상 개수 라벨
    /// </summary>
    UILabel mMissionRewardCount = null;

    /// <summary>
    /// 현재 진행도를 나타내는 삼각형 이미지
    /// </summary>
    GameObject mGoArrow = null;

    /// <summary>
    /// 난이도를 나타내는 별 오브젝트
    /// </summary>
    GameObject mGoMissionStar = null;

    void Awake()
    {
        SetUILink();
    }

	/// <summary>
	/// Unity calls Awake before Start, so every widget reference cached by SetUILink is set before
	/// SetUIInfo reads it.
	/// </summary>
	void Start ()
    {
        SetUIInfo();
    }

    /// <summary>
    /// UI 연결
    /// </summary>
    void SetUILink()
    {
        // Each lookup searches the child hierarchy by exact object name, so renaming an object in
        // the prefab stops its field from being found.
        mContentsText = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Ment)");
        mBelowText = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (MentBelow)");
        mMissionGage = GameUtility.FindRecursively<UISlider>(transform, "Slider (Mission)");
        mMissionCharacter = GameUtility.FindRecursively<UISprite>(transform, "Sprite (mission_character)");
        mMissionReward = GameUtility.FindRecursively<UISprite>(transform, "Sprite (rewardIcon)");
        mMissionGoalPoint = GameUtility.FindRecursively<UILabel>(transform, "Label (GoalCnt)");
        mMissionPoint = GameUtility.FindRecursively<UILabel>(transform, "Label (UserCnt)");
        mGoArrow = GameUtility.FindRecursively(transform, "Sprite (Arrow)");
        mGoMissionStar = GameUtility.FindRecursively(transform, "Sprite (Star)");
        mMissionRewardCount = GameUtility.FindRecursively<UILabel>(transform, "Label (RewardCount)");
        mMissionDiffiaulty = GameUtility.FindRecursively<UISprite>(transform, "Sprite (DifficultyText)");

        UIButtonMessage btnCancle = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Cancle)");
        // Plays the cancel sound and closes this popup under the DailyMissionPopup name, the same
        // name used to open it from the simple info panel.
        btnCancle.onAction = () =>
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
            LazyPopupManager.Instance.Close(SolreVel.PopupName.DailyMissionPopup);
        };
    }

    /// <summary>
    /// UI 정보 셋팅
    /// </summary>
    void SetUIInfo()
    {
        LineCharacterType type = GlobalService.Instance.DailyMission.DailyMissionInfo.characterType;
        mContentsText.Text = GlobalService.Instance.DailyMission.GetMissionGoalTextDetail();
        // The text id comes from the DailyMissionReward table row indexed by the character type's
        // integer value, and a fixed localized line with id 485 is appended after a CRLF break.
        string belowText = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("DailyMissionReward", "RewardGetTextId", (int)type), false);
        belowText += "\r\n" + MessageStr.GetLocalizationText(485, false); 
        mBelowText.Text = belowText;

        // The amount is shown with an x prefix, so an amount of 3 appears as x3.
        mMissionRewardCount.text = string.Format("x{0}", GlobalService.Instance.DailyMission.DailyMissionInfo.amount);

        // The sprite name is built from the lowercased enum name, so the type LEONARD selects
        // mission_leonard.
        GameUtility.SetSpriteProperty(mMissionCharacter, string.Format("mission_{0}", type.ToString().ToLower()), true);
        GameUtility.SetSpriteProperty(mMissionReward, GlobalService.Instance.DailyMission.GetMissionRewardSpriteName(), true);

        SetSliderValue();

        int difficulty = DataMap.GetInstance().GetIntData("DailyMissionReward", "Difficulty", (int)type);
        // The first star sits 20 units right of the difficulty sprite's x plus its scale x, and
        // each later star is 45 units further right; with starX 100 and difficulty 3 the stars
        // land at 100, 145 and 190.
        float starX = (mMissionDiffiaulty.cachedTransform.localPosition.x + mMissionDiffiaulty.cachedTransform.localScale.x) + 20.0f;
        int space = 45;
        for (int i = 0; i < difficulty; ++i)
        {
            // Each star is a clone of the template placed under the template's parent, with depth
            // template + i + 1, so later stars draw above earlier ones and above the template.
            GameObject star = NGUITools.AddChild(mGoMissionStar.transform.parent.gameObject, mGoMissionStar);
            star.name = string.Format("Star{0}", i + 1);
            star.GetComponent<UISprite>().depth = mGoMissionStar.GetComponent<UISprite>().depth + i + 1;
            star.transform.SetLocalPosX(starX + space * i);
            star.GetComponent<UISprite>().MakePixelPerfect();
            star.SetActive(true);
        }

        // The template only serves as the source for the clones and stays hidden.
        mGoMissionStar.SetActive(false);
    }

    /// <summary>
    /// 슬라이더 정보 셋팅
    /// </summary>
    void SetSliderValue()
    {
        mMissionGoalPoint.text = GlobalService.Instance.DailyMission.DailyMissionInfo.goalPoint.ToString();

        mMissionPoint.text = GlobalService.Instance.DailyMission.DailyMissionInfo.point.ToString();

        // GetMissionProgress returns point / goalPoint, so 30 points out of a goal of 120 gives
        // 0.25.
        mMissionGage.sliderValue = GlobalService.Instance.DailyMission.GetMissionProgress();

        // The arrow treats the slider width as centered on local zero: with a full width of 400
        // and a value of 0.25, it moves to -200 + 100 = -100.
        float startPos = -(mMissionGage.fullSize.x / 2.0f);
        mGoArrow.transform.SetLocalPosX(startPos + (mMissionGage.fullSize.x * mMissionGage.sliderValue));
    }
}

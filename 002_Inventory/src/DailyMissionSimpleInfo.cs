/*
 * Drives the compact daily mission panel: the character sprite swinging back and forth, the
 * progress slider, the title and goal text, and a detail button. Before the reward is claimed the
 * button opens the mission info popup, and afterwards it opens the next-mission popup. Start links
 * the widgets and fills them. Update then asks the service every frame to check the reset time,
 * and it refills the panel once a new mission has been fetched.
 */
using UnityEngine;

/// <summary>
/// 일일 미션 정보를 간략하게 보여주는 UI 컨트롤러
/// </summary>
public class DailyMissionSimpleInfo : MonoBehaviour
{
    /// <summary>
    /// 대상 캐릭터 스프라이트
    /// </summary>
    UISprite mMissionCharacter = null;

    /// <summary>
    /// 미션 진행도 표시 슬라이더
    /// </summary>
    UISlider mSliderMissionGage = null;

    /// <summary>
    /// 미션 제목 라벨
    /// </summary>
    UISysFontLabel3 mSysLabelTitle = null;

    /// <summary>
    /// 미션 목표 라벨
    /// </summary>
    UISysFontLabel3 mSysLabelGoal = null;

    /// <summary>
    /// 클릭시 미션 정보 팝업 혹은 보상 수령 팝업을 열어주는 버튼
    /// </summary>
    UIButtonMessage mBtnMessageDetail = null;

    /// <summary>
    /// 이벤트 팝업을 여는 버튼.
    /// </summary>
    UIButtonMessage mBtnMessageEventDetail = null;

    void Start ()
    {
        SetUILink();
        SetUIInfo();
    }

    void Update()
    {
        // The service sends a request only when a mission is loaded and dailyMissionGetTime has
        // already passed. It invokes this callback after storing the new mission, so SetUIInfo
        // reads the fresh data.
        GlobalService.Instance.DailyMission.DailyMissionTimeCheck(()=>
        {
            SetUIInfo();
        });
    }

    /// <summary>
    /// UI 연결
    /// </summary>
    void SetUILink()
    {
        mMissionCharacter = GameUtility.FindRecursively<UISprite>(transform, "Sprite (mission_char)");
        mSliderMissionGage = GameUtility.FindRecursively<UISlider>(transform, "Slider (MissionGage)");
        mSysLabelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (dailyText)");
        mSysLabelGoal = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (sliderValue)");

        // 이벤트 중인지 확인 후 버튼을 연결시킨다.
        GameObject buttons = null;
        // The event check runs only here, at Start. The matching Event or Normal group is
        // activated, and in normal mode the event button stays null, which SetUIInfo tests before
        // wiring it.
        if (GlobalService.Instance.SaleBonusMgr.IsDailyMissionEvent())
        {
            mBtnMessageDetail = GameUtility.FindRecursively<UIButtonMessage>(transform, "Event/Button (info)");
            mBtnMessageEventDetail = GameUtility.FindRecursively<UIButtonMessage>(transform, "Event/Button (event)");
            buttons = GameUtility.FindRecursively(transform, "Event");
        }
        else
        {
            mBtnMessageDetail = GameUtility.FindRecursively<UIButtonMessage>(transform, "Normal/Button (info)");
            mBtnMessageEventDetail = null;
            buttons = GameUtility.FindRecursively(transform, "Normal");
        }
        buttons.SetActive(true);
    }

    /// <summary>
    /// UI 정보 셋팅
    /// </summary>
    void SetUIInfo()
    {
        // The rotation is reset to -20 degrees before tweening to +20 over 1 second in ping-pong,
        // so the sprite swings between those two angles each time the panel is refilled.
        mMissionCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -20.0f));
        iTween.RotateTo(mMissionCharacter.gameObject, iTween.Hash("z", 20, "time", 1.0f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

        LineCharacterType type = GlobalService.Instance.DailyMission.DailyMissionInfo.characterType;
        GameUtility.SetSpriteProperty(mMissionCharacter, string.Format("mission_{0}", type.ToString().ToLower()), true);

        // Before the reward is claimed the slider shows point / goalPoint; once rewardYn is set it
        // is emptied to 0.
        if (false == GlobalService.Instance.DailyMission.DailyMissionInfo.rewardYn)
        {
            mSliderMissionGage.sliderValue = GlobalService.Instance.DailyMission.GetMissionProgress();
        }
        else
        {
            mSliderMissionGage.sliderValue = 0.0f;
        }

        // The handler is reassigned on every refill and reads rewardYn when clicked, so it opens
        // the popup that matches the state at that moment.
        mBtnMessageDetail.target = gameObject;
        mBtnMessageDetail.onAction = () =>
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

            if (false == GlobalService.Instance.DailyMission.DailyMissionInfo.rewardYn)
            {
                LazyPopupManager.Instance.Open(SolreVel.PopupName.DailyMissionPopup);
            }
            else
            {
                LazyPopupManager.Instance.Open(SolreVel.PopupName.DailyMissionNextPopup);
            }
        };

        if (mBtnMessageEventDetail != null)
        {
            mBtnMessageEventDetail.onAction = () =>
            {
                SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

                LazyPopupManager.Instance.Open(SolreVel.PopupName.DailyMissionEventPopup);
            };
        }

        OnLocalization();
    }

    /// <summary>
    /// 텍스트 언어 반영
    /// </summary>
    void OnLocalization()
    {
        mSysLabelTitle.Text = GlobalService.Instance.DailyMission.GetTitleText();
        if (false == GlobalService.Instance.DailyMission.DailyMissionInfo.rewardYn)
        {
            mSysLabelGoal.Text = GlobalService.Instance.DailyMission.GetMissionGoalTextSimple();
        }
        else
        {
            // After the reward is taken, the label shows only the Hours and Minutes parts of the
            // returned time span; for 5 h 42 m 30 s it shows 5 and 42, and the seconds are
            // dropped.
            System.TimeSpan timeSpan = AppEnvironment.Instance.GetReaminTimeUntilAM6();
            mSysLabelGoal.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionNextInfo), timeSpan.Hours, timeSpan.Minutes);
        }
    }
}

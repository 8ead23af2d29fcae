/*
 * Presents the reward for a completed daily mission, then plays the animation that carries the
 * reward off the popup. Start finds the widgets and fills them from
 * GlobalService.Instance.DailyMission. The confirm button, or the share button once sharing
 * reports back, starts StartRewardDirection by name. That coroutine fades every widget out, moves
 * the reward group to a scene anchor, starts the coin shower with MissionRewardInfoList, plays a
 * particle burst and closes the popup. The opener must assign MissionRewardInfoList before the
 * sequence runs; the service does this right after opening the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 일일 미션 보상 팝업
/// </summary>
public class DailyMissionRewardPopup : MonoBehaviour
{
    /// <summary>
    /// 보상 이미지 패킹 이펙트
    /// </summary>
    GameObject mGoRewardMoveSet = null;
    /// <summary>
    /// 미션 대상 캐릭터 스프라이트
    /// </summary>
    UISprite mSpriteMissionCompChar = null;

    /// <summary>
    /// 보상 개수 이미지
    /// </summary>
    UISprite mSpriteRewardIcon = null;

    /// <summary>
    /// 보상 내용 텍스트
    /// </summary>
    UISysFontLabel3 mSysLabelCompText = null;

    /// <summary>
    /// 리본 보상 안내 텍스트
    /// </summary>
    UISysFontLabel3 mSysLabelBelowText = null;

    /// <summary>
    /// 보상 개수 라벨
    /// </summary>
    UILabel mRewardCount = null;

    /// <summary>
    /// 확인 버튼
    /// </summary>
    UIButtonMessage mBtnCancle = null;

    /// <summary>
    /// 공유 버튼
    /// </summary>
    UIButtonMessage mBtnShare = null;

    /// <summary>
    /// 지급 보상 정보 리스트
    /// </summary>
    List<LineDailyMissionRewardHistory> mMissionRewardInfoList = null;

    /// <summary>
    /// 지급 보상 정보 리스트
    /// </summary>
    public List<LineDailyMissionRewardHistory> MissionRewardInfoList
    {
        get
        {
            return mMissionRewardInfoList;
        }

        set
        {
            mMissionRewardInfoList = value;
        }
    }

    /// <summary>
    /// 지급 보상 정보
    /// </summary>
    LineDailyMissionRewardHistory mMissionRewardInfo = null;

    /// <summary>
    /// 지급 보상 정보
    /// </summary>
    public LineDailyMissionRewardHistory MissionRewardInfo
    {
        get
        {
            return mMissionRewardInfo;
        }

        set
        {
            mMissionRewardInfo = value;
        }
    }

    /// <summary>
    /// Filled once in SetUILink and used by SetAlpha. GetComponentsInChildren without arguments
    /// skips children that are inactive at that moment.
    /// </summary>
    UIWidget[] widgets;

    /// <summary>
    /// Set on the first run of StartRewardDirection, so a second press of either button cannot
    /// replay the sequence or close the popup twice.
    /// </summary>
    bool mRewardDirectionStarted = false;

    void Start ()
    {
        SetUILink();
        SetUIInfo();
    }
    
    /// <summary>
    /// UI 연결
    /// </summary>
    void SetUILink()
    {
        widgets = GetComponentsInChildren<UIWidget>();

        mGoRewardMoveSet = GameUtility.FindRecursively(transform, "RewardMoveSet");
        mSpriteMissionCompChar = GameUtility.FindRecursively<UISprite>(transform, "Sprite (missionCompChar)");
        mSpriteRewardIcon = GameUtility.FindRecursively<UISprite>(transform, "Sprite (rewardIcon)");
        mSysLabelCompText = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (RewardMessage)");
        mSysLabelBelowText = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (TextBelow)");
        mRewardCount = GameUtility.FindRecursively<UILabel>(transform, "Label (RewardCount)");
        mBtnCancle = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Cancle)");
        mBtnShare = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Share)");
    }

    /// <summary>
    /// UI 정보 셋팅
    /// </summary>
    void SetUIInfo()
    {
        LineCharacterType type = GlobalService.Instance.DailyMission.DailyMissionInfo.characterType;

        // Shows the plain number, without the x prefix used in the info popup.
        mRewardCount.text = string.Format("{0}", GlobalService.Instance.DailyMission.DailyMissionInfo.amount);

        GameUtility.SetSpriteProperty(mSpriteRewardIcon, GlobalService.Instance.DailyMission.GetMissionRewardSpriteName(), true);
        // Uses the missionComp_ prefix, for example missionComp_leonard, which is a different
        // sprite from the mission_ one the other popups use.
        GameUtility.SetSpriteProperty(mSpriteMissionCompChar, string.Format("missionComp_{0}", type.ToString().ToLower()), true);

        mSpriteRewardIcon.gameObject.SetActive(true);
        mSysLabelCompText.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionReward);

        // The extra below text is shown only for LEONARD and hidden for every other character
        // type.
        if(type == LineCharacterType.LEONARD)
        {
            mSysLabelBelowText.gameObject.SetActive(true);
            mSysLabelBelowText.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionBelow);
        }
        else
        {
            mSysLabelBelowText.gameObject.SetActive(false);
        }
        
        mBtnCancle.onAction = () =>
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
            // The coroutine is started by name, so renaming StartRewardDirection breaks this call
            // and the one in the share callback.
            GameUtility.StartSafeCoroutine(this, "StartRewardDirection");
        };
        
        mBtnShare.onAction = () =>
        {
           // The image file name uses the enum name unchanged, for example
           // DailyMissionCompLEONARD.png, and the same enum name fills the localized share text;
           // on this path the reward sequence starts only when ShareTimeLine invokes the callback.
           SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
            // 공유에 이용될 이미지
            string fileName = string.Format("DailyMissionComp{0}.png", GlobalService.Instance.DailyMission.DailyMissionInfo.characterType);
            
            // 캐릭터 달성 텍스트
            string textKey = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.LineCharacterMission);

            OCSendTimeLineShare.ShareTimeLine(string.Format(textKey, GlobalService.Instance.DailyMission.DailyMissionInfo.characterType), OCSendTimeLineShare.TimeLineType.LineCharacterMission
            , () =>
            {
                GameUtility.StartSafeCoroutine(this, "StartRewardDirection");
            }, fileName);
        };
    }

    IEnumerator StartRewardDirection()
    {
        if (mRewardDirectionStarted)
            yield break;
        mRewardDirectionStarted = true;

        // iTween moves a value from 1 to 0 over 0.2 seconds and passes each step to SetAlpha by
        // name, fading all the collected widgets.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", "Linear", "onupdate", "SetAlpha"));

        // Moves the RewardMoveSet group over 0.6 seconds toward the world position of the
        // CommonCenterPosition object.
        AddBezier(mGoRewardMoveSet, GetTargetPosition("CommonCenterPosition"), 0.6f);

        // The 1 second wait covers both the 0.2 second fade and the 0.6 second move before the
        // shower begins.
        yield return new WaitForSeconds(1.0f);

        GPBaseMain.Instance.gamePlay_CoinShower.StartMissionRewardShower(MissionRewardInfoList);
        // The static icon is hidden because the particle effect inside RewardMoveSet takes its
        // place.
        mSpriteRewardIcon.gameObject.SetActive(false);

        GameObject effect = GameUtility.FindRecursively(mGoRewardMoveSet, "E_itemcoin_01");
        effect.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(effect.transform);
        // The effect plays for 0.6 seconds and is switched off before the popup is closed.
        yield return new WaitForSeconds(0.6f);
        effect.SetActive(false);

        LazyPopupManager.Instance.Close(SolreVel.PopupName.DailyMissionRewardPopup);
    }

    /// <summary>
    /// Finds the named child under the scene object MovingTargets and returns its world position,
    /// which the reward move uses as its destination.
    /// </summary>
    Vector3 GetTargetPosition(string name)
    {
        GameObject movingTarget = GameUtility.FindFast("MovingTargets");
        GameObject target = GameUtility.FindRecursively(movingTarget, name);
        return target.transform.position;
    }

    /// <summary>
    /// Starts a TweenBezier on the target toward dest over the given seconds, with the first
    /// control point at the target's current world position and the second at dest.
    /// </summary>
    void AddBezier(GameObject target, Vector3 dest, float time)
    {
        TweenBezier tween = TweenBezier.Begin(target, time, dest, false);
        tween.control1 = target.transform.position;
        tween.control2 = dest;
    }

    /// <summary>
    /// 모든 위젯에 대한 Alpha 값 정보 일괄 변경
    /// </summary>
    /// <param name="alpha">알파값(0.0f ~ 1.0f)</param>
    void SetAlpha (float alpha)
    {
        // iTween calls this by name through onupdate, so its name and its single float parameter
        // must stay as they are.
        GameUtility.SetWidgetAlpha(widgets, alpha);
    }
}

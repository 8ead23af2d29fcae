using System;
using UnityEngine;

/// <summary>
/// 일일 미션 내부 로직 제어 클래스
/// </summary>
public class DailyMissionService
{
    /// <summary>
    /// One lock name is used for both LockPause and UnlockPause, so the reward request pauses and
    /// resumes the game as a single pair.
    /// </summary>
    const string pauseLockName = "DailyMissionService";

    /// <summary>
    /// 미션 타입
    /// </summary>
    public enum MissionType
    {
        /// <summary>
        /// 슬롯 행을 하나라도 성공 한다.
        /// </summary>
        SlotSuccess,

        /// <summary>
        /// 슬롯을 했한다.
        /// </summary>
        SlotRoll,

        /// <summary>
        /// 슬롯에서 15 코인을 딴다.
        /// </summary>
        Slot15,

        /// <summary>
        /// 슬롯에서 25 코인을 딴다.
        /// </summary>
        Slot25,

        /// <summary>
        /// 아이템을 사용한다.
        /// </summary>
        UseItem,

        /// <summary>
        /// 코인을 쓴다.
        /// </summary>
        UseCoin,

        /// <summary>
        /// 코인 획득.
        /// </summary>
        GetCoin,

        /// <summary>
        /// 자석 획득.
        /// </summary>
        GetMagnet,

        /// <summary>
        /// 코인 박스 획득.
        /// </summary>
        GetChipBox,

        /// <summary>
        /// 리본 획득.
        /// </summary>
        GetBigCoin,

        /// <summary>
        /// 긴 코인 획득.
        /// </summary>
        GetLongCoin,

        /// <summary>
        /// 장애물 획득.
        /// </summary>
        GetObstacle,

        /// <summary>
        /// 라인 코인 획득.
        /// </summary>
        GetSpecialCoin,

        /// <summary>
        /// 체인 횟수.
        /// </summary>
        GetChainCombo,

        /// <summary>
        /// 캐릭터 코인 획득.
        /// </summary>
        GetChip,

        /// <summary>
        /// 잭팟 알파벳 획득.
        /// </summary>
        GetJackpotLetter,
    }

    /// <summary>
    /// 다일 미션 정보
    /// </summary>
    LineDailyMissionHistory mDailyMissionInfo = null;

    /// <summary>
    /// 다일 미션 정보
    /// </summary>
    public LineDailyMissionHistory DailyMissionInfo
    {
        get
        {
            return mDailyMissionInfo;
        }

        // Assigning a mission also resolves its table row and mission type. The mission type text
        // must match a MissionType member name, or Enum.Parse throws.
        set
        {
            mDailyMissionInfo = value;
            mIsRequestingReward = false;
            mMissionInfoDataIndex = GetMissionInfoDataIndex();
            mMissionType = (MissionType)Enum.Parse(typeof(MissionType), DataMap.GetInstance().GetStrData("DailyMissionInfo", "MissionType", mMissionInfoDataIndex));

            // The next 6 AM reset time identifies the mission day.
            dailyMissionGetTime = AppEnvironment.Instance.GetNextAM6();
            // When the saved reset time equals the new one, the request falls in the same day, so
            // locally counted progress replaces the server's point. Otherwise the server's point
            // is saved as the new baseline.
            if (dailyMissionGetTime == AppEnvironment.Instance.DailyMissionPref.DailyMissionGetTime)
            {
                mDailyMissionInfo.point = AppEnvironment.Instance.DailyMissionPref.DailyMissionPoint;
            }
            else
            {
                AppEnvironment.Instance.DailyMissionPref.DailyMissionPoint = mDailyMissionInfo.point;
            }

            AppEnvironment.Instance.DailyMissionPref.DailyMissionGetTime = dailyMissionGetTime;
        }
    }

    /// <summary>
    /// 미션 정보 데이터 인덱스
    /// </summary>
    int mMissionInfoDataIndex = 0;

    /// <summary>
    /// 미션 타입
    /// </summary>
    MissionType mMissionType;

    /// <summary>
    /// 보상 요청 진행 중 여부
    /// </summary>
    bool mIsRequestingReward = false;

    /// <summary>
    /// 미션 획득 시각
    /// </summary>
    public DateTime dailyMissionGetTime;

    /// <summary>
    /// 일일 미션 정보 요청
    /// </summary>
    /// <param name="onFinish">요청 성공시 실행할 대리자</param>
    public void RequestDailyMissionInfo(Action onFinish)
    {
        DORTERIOGetDailyMissionInfo.Request(missionRes =>
        {
            if (missionRes.dozerResult.IsError())
            {
                AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                return;
            }

            if (missionRes.dailyMissionInfo == null)
            {
                ErrorReporter.Instance.SendReport("DailyMissionInfo is Null", StackTraceUtility.ExtractStackTrace(), LogType.Error);
                AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                return;
            }

            DailyMissionInfo = missionRes.dailyMissionInfo;
            UserDataManager.weeklyPointRewardInfo = missionRes.weeklyPointRewardInfo;

            if (onFinish != null)
            {
                onFinish.Invoke();
            }
        });
    }

    /// <summary>
    /// 일일 미션 시간 체크
    /// </summary>
    /// <param name="onFinish">시간 변경됐을 경우 실행할 대리자</param>
    public void DailyMissionTimeCheck(Action onFinish)
    {
        // Nothing happens until a mission is loaded; once the reset time has passed, the mission
        // is requested again.
        if (null != DailyMissionInfo
            && dailyMissionGetTime < AppEnvironment.Instance.GetNowTime())
        {
            // 아직 받지 않은 일일 미션의 갱신 시간이 지났다면 새로 미션 목록을 받아옴.
            RequestDailyMissionInfo(() =>
            {
                    // 일일 미션을 다시 받지 못하는 경우도 있음.
                    if (onFinish != null)
                    {
                        onFinish.Invoke();
                    }
            });
        }
    }

    /// <summary>
    /// 목표치 대비 현재 진행도 비율(0 ~ 1)을 전달합니다.
    /// </summary>
    /// <returns></returns>
    public float GetMissionProgress()
    {
        // A goalPoint of 0 gives infinity or NaN. AddMissionCount clamps point to goalPoint, so
        // for example 3 of 10 gives 0.3.
        return (float)DailyMissionInfo.point / (float)DailyMissionInfo.goalPoint;
    }

    /// <summary>
    /// 자세한 미션 목표 텍스트
    /// </summary>
    /// <returns></returns>
    public string GetMissionGoalTextDetail()
    {
        return string.Format(MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("DailyMissionInfo", "DetailTextID", GetMissionInfoDataIndex()), false), DailyMissionInfo.goalPoint);
    }

    public string GetMissionRewardSpriteName()
    {
        return string.Format("itemchip_{0}", DataMap.GetInstance().GetStrData("DailyMissionReward", "RewardID", (int)DailyMissionInfo.characterType));
    }

    /// <summary>
    /// 간단한 미션 목표 텍스트
    /// </summary>
    /// <returns></returns>
    public string GetMissionGoalTextSimple()
    {
        return string.Format(MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("DailyMissionInfo", "SimpleTextID", GetMissionInfoDataIndex()), false), DailyMissionInfo.point, DailyMissionInfo.goalPoint);
    }

    /// <summary>
    /// 미션 정보 인덱스
    /// </summary>
    /// <returns></returns>
    public int GetMissionInfoDataIndex()
    {
        // The table column name uses the type with only its first letter upper-case, so LEONARD
        // becomes "Leonard_MissionID".
        string characterType = DailyMissionInfo.characterType.ToString();
        string typeName = string.Empty;
        for (int i = 0; i < characterType.Length; ++i)
        {
            if (0 == i)
            {
                typeName += characterType[i].ToString().ToUpper();
            }
            else
            {
                typeName += characterType[i].ToString().ToLower();
            }
        }

        return DataMap.GetInstance().GetIDByCondition("DailyMissionInfo", string.Format("{0}_MissionID", typeName), DailyMissionInfo.missionId, DataMap.Condition.Same);
    }

    /// <summary>
    /// 다일 미션 제목
    /// </summary>
    /// <returns></returns>
    public string GetTitleText()
    {
        return string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionTitle), DailyMissionInfo.characterType);
    }

    /// <summary>
    /// 미션 완료 제목
    /// </summary>
    /// <returns></returns>
    public string GetMissionCompTitle()
    {
        return string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.DailyMissionTitle), DailyMissionInfo.characterType);
    }

    /// <summary>
    /// 아이템 획득.
    /// </summary>
    /// <param name="coinState"></param>
    /// <param name="coinType"></param>
    /// <param name="amount"></param>
    public void GetItem(SolreVel.CoinState coinState, SolreVel.CoinType coinType, int amount = 1)
    {
        // Some coins count twice, once for their own mission type and once for GetCoin or GetChip
        // with the given amount. The coin state switch below can add one more count.
        switch (coinType)
        {
            case SolreVel.CoinType.O_Coin_Obstacle_Moon:
            case SolreVel.CoinType.O_Coin_Obstacle_Cony:
            case SolreVel.CoinType.O_Coin_Obstacle_James:
            case SolreVel.CoinType.O_Coin_Obstacle_Jessica:
            case SolreVel.CoinType.O_Coin_Obstacle_Leonard:
                AddMissionCount(MissionType.GetObstacle);
                AddMissionCount(MissionType.GetChip, amount);
                break;
            case SolreVel.CoinType.O_Coin_1:
                AddMissionCount(MissionType.GetCoin, amount);
                break;
            case SolreVel.CoinType.O_Coin_2:
            case SolreVel.CoinType.O_Coin_3:
            case SolreVel.CoinType.O_Coin_4:
            case SolreVel.CoinType.O_Coin_5:
            case SolreVel.CoinType.O_Coin_6:
            case SolreVel.CoinType.O_Coin_7:
            case SolreVel.CoinType.O_Coin_8:
            case SolreVel.CoinType.O_Coin_9:
            case SolreVel.CoinType.O_Coin_10:
                AddMissionCount(MissionType.GetSpecialCoin);
                AddMissionCount(MissionType.GetCoin, amount);
                break;
            case SolreVel.CoinType.O_Coin_ChipBox:
                AddMissionCount(MissionType.GetChipBox);
                AddMissionCount(MissionType.GetChip, amount);
                break;
            case SolreVel.CoinType.O_Coin_Chip:
                AddMissionCount(MissionType.GetChip, amount);
                break;
            case SolreVel.CoinType.O_Coin_Chain:
                AddMissionCount(MissionType.GetChainCombo);
                AddMissionCount(MissionType.GetChip, amount);
                break;
            case SolreVel.CoinType.O_Coin_JackpotLetter:
                AddMissionCount(MissionType.GetJackpotLetter);
                break;
            case SolreVel.CoinType.O_Coin_Magnet:
                AddMissionCount(MissionType.GetMagnet);
                break;
            default:
                break;
        }

        switch (coinState)
        {
            case SolreVel.CoinState.Long:
                AddMissionCount(MissionType.GetLongCoin);
                break;
            case SolreVel.CoinState.Big:
                AddMissionCount(MissionType.GetBigCoin);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 아이템 한개 사용시 미션 카운트 추가
    /// </summary>
    public void UseItem()
    {
        AddMissionCount(MissionType.UseItem);
    }

    /// <summary>
    /// 코인 한개 사용시 미션 카운트 추가
    /// </summary>
    public void UseCoin()
    {
        AddMissionCount(MissionType.UseCoin);
    }

    /// <summary>
    /// 슬롯 결과 처리.
    /// </summary>
    /// <param name="slotType"></param>
    public void SlotReslut(SolreVel.SlotType slotType)
    {
        // Every slot result counts as a roll, and any result other than SlotLosing also counts as
        // a success.
        AddMissionCount(MissionType.SlotRoll);
        switch (slotType)
        {
            case SolreVel.SlotType.Slot15:
                AddMissionCount(MissionType.Slot15);
                break;
            case SolreVel.SlotType.Slot25:
                AddMissionCount(MissionType.Slot25);
                break;
            default:
                break;
        }

        if (slotType != SolreVel.SlotType.SlotLosing)
        {
            AddMissionCount(MissionType.SlotSuccess);
        }
    }

    /// <summary>
    /// 미션 카운트 증가
    /// </summary>
    /// <param name="count">증가량</param>
    public void AddMissionCount(MissionType missionType, int amount = 1)
    {
        // Counting happens only in game mode and only while the main line mission UI exists.
        // Without that UI the count is dropped, not saved.
        if(!AppEnvironment.Instance.IsGameMode())
        {
            return;
        }

        GameObject missionController = GameUtility.FindFast("U_mainLineMission");
        if (null == missionController)
        {
            return;
        }

        LineMissionController lineMissionController = missionController.GetComponent<LineMissionController>();
        if (mMissionType == missionType && !mDailyMissionInfo.rewardYn && !mIsRequestingReward)
        {
            mDailyMissionInfo.point += amount;

            // Every increment is saved to prefs right away so progress survives a restart within
            // the same day.
            AppEnvironment.Instance.DailyMissionPref.DailyMissionPoint = mDailyMissionInfo.point;

            lineMissionController.SetGauge();
            // Point is clamped to goalPoint before the reward is requested. Further matching
            // actions are ignored while the request is pending or after the reward is claimed.
            if (mDailyMissionInfo.point >= mDailyMissionInfo.goalPoint)
            {
                mDailyMissionInfo.point = mDailyMissionInfo.goalPoint;
                RequestReward();
            }
        }
    }

    /// <summary>
    /// 보상 요청
    /// </summary>
    private void RequestReward()
    {
        // The game stays paused from the save until the completion response arrives, on both
        // success and error.
        GPBaseGamePause.LockPause(pauseLockName);
        mIsRequestingReward = true;

        // Game Save 를 먼저 해주지 않으면 이후 실행하는 save 가 락이 풀리지 않는 문제가 발생하여 우선 save 실행.
        GameSave.Instance.Save((saveState, saveRes)=>
        {
            DORTERIOGetDailyMissionComplete.Request(DailyMissionInfo.historyId, res =>
            {
                GPBaseGamePause.UnlockPause(pauseLockName);
                mIsRequestingReward = false;
                SceneManager.Instance.SetSallyLoading(false, false);

                // 실패할 경우 리워드가 내려오지 않아서 그대로 종료 시킨다.
                if (res.dozerResult.IsError())
                {
                    return;
                }

                // Only the first reward entry is checked; an empty list would throw here.
                if (null == res.missionRewardInfo || null == res.missionRewardInfo[0])
                {
                    return;
                }

                DailyMissionRewardPopup missionRewardPopup = LazyPopupManager.Instance.Open<DailyMissionRewardPopup>(SolreVel.PopupName.DailyMissionRewardPopup);
                missionRewardPopup.MissionRewardInfoList = res.missionRewardInfo;

                // DailyMissionEvent 인 경우 아이템 지급 및 미션 카운트를 변경해 준다.
                if (GlobalService.Instance.SaleBonusMgr.IsDailyMissionEvent())
                {
                    GlobalService.Instance.SaleBonusMgr.DailyMissionEventInfo.missionBonusHistory = res.missionBonusHistory;
                    GlobalService.Instance.SaleBonusMgr.DailyMissionEventInfo.missionCnt = res.missionCnt;
                }

                // After a successful claim, rewardYn switches the simple info to the next-mission
                // state.
                DailyMissionInfo.rewardYn = true;

                GameObject missionController = GameUtility.FindFast("U_mainLineMission");
                if (null == missionController)
                {
                    return;
                }

                LineMissionController lineMissionController = missionController.GetComponent<LineMissionController>();
                lineMissionController.SetInit();
            });
        });
    }

    /// <summary>
    /// 현재 미션 카운트를 강제로 완성합니다.
    /// </summary>
    public void DailyMissionCompleteCheat()
    {
        // This only works when cheat buttons are shown.
        if(false == AppEnvironment.IsShowCheatButton())
        {
            return;
        }

        mDailyMissionInfo.point = mDailyMissionInfo.goalPoint;
        RequestReward();
    }

    /// <summary>
    /// 보상 요청
    /// </summary>
    public void GetRewardObject(long historyId, string missionRewardId)
    {
        DORTERIOGetDailyMissionReward.Request(historyId, missionRewardId, res =>
        {
            if (res.dozerResult.IsError())
            {
                return;
            }
            
            Debug.Log($"------------------------------- res.UserItemList = {res.userItemList.Count}");
            // userItemList is read without a null check.
            for (int i = 0; i < res.userItemList.Count; ++i)
            {
                Debug.Log($" res.userItemList ID = {res.userItemList[i].itemId} ,,, res.userItemList Amount = {res.userItemList[i].amount}");
            }

            GlobalService.Instance.Goods.SetItemList(res.userItemList);
        });
    }
}

/*
 * Lazily created singleton that keeps the theme list last fetched for a game and a map from each
 * game to its selected theme id. The Request methods show the loading indicator, call the server
 * and hide the indicator in the callback. On an error reply they return without running onFinish,
 * except for the two apply codes that RequestApply only logs. SetStageMapping rebuilds the map
 * from data passed in, and RequestStageMapping rebuilds it the same way from a server reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ThemeManager {
    private static ThemeManager instance;

    private List<StageTheme> themeList;
    private Dictionary<SolreVel.GameID, int> selectedThemeDic;

    public class StageTheme
    {
        public int gameId;
        public DateTime startDate;
        public int themeId;
        public string themeName;

        public bool IsOpen()
        {
            // A theme is open only when its start date is strictly in the past: a start 30 seconds
            // ago gives 0.5 minutes and counts as open, while a start equal to now does not.
            return (AppEnvironment.Instance.GetNowTime() - startDate).TotalMinutes > 0 ? true : false;
        }

        public bool IsEnable()
        {
            // Theme 1 follows the machine's unlock gate and theme 2 the completion of stamp card
            // index 1 (themeId - 1); the result is true when that card is missing or the id is
            // anything else.
            bool ret = true;
            if (themeId == 1) {        // 잠금 상태
                ret = MachineManager.Instance.IsUnlockGameGate((SolreVel.GameID)gameId);
            } else if (themeId == 2) {  // 스탬프 상태
                CollectionMachine machine = GlobalService.Instance.Collection.MachineDic[(SolreVel.GameID)gameId];
                CollectionStampCard stampCard = machine.GetStampCard(themeId - 1);
                if (stampCard != null)
                    ret = stampCard.IsComplete;
            }
            return ret;
        }
    }

    public ThemeManager()
    {
        this.themeList = new List<StageTheme>();
        this.selectedThemeDic = new Dictionary<SolreVel.GameID, int>();
    }

    public static ThemeManager Instance
    {
        get
        {
            if (null == instance)
                instance = new ThemeManager();

            return instance;
        }
    }

    /// <summary>
    /// 선택된 테마정보 오픈여부
    /// </summary>
    public bool IsOpen(int themeId)
    {
        StageTheme theme = themeList.Find((obj) => { return obj.themeId == themeId; });
        if (null == theme)
            return false;

        return theme.IsOpen();
    }

    public List<StageTheme> GetThemeList()
    {
        // Returns the stored list itself; RequestList swaps in a new list, so a reference taken
        // earlier keeps the old contents.
        return themeList;
    }

    public StageTheme GetTheme(int themeId)
    {
        return themeList.Find((theme) => { return theme.themeId == themeId; });
    }

    /// <summary>
    /// 테마 선택 아이디 반환
    /// </summary>
    public int GetSelectedThemeId(SolreVel.GameID gameId)
    {
        // Games with no recorded choice default to theme 1.
        if (!selectedThemeDic.ContainsKey(gameId))
            return 1;

        return selectedThemeDic[gameId];
    }

    public void RequestList(SolreVel.GameID gameId, Action onFinish = null)
    {
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOThemeStageList.Request(gameId, (res) => {
            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError())
                return;

            // Replaces the whole list, so it holds only the themes of the last requested game.
            themeList = res.themeList;

            GameUtility.CallSafeDelegate(onFinish);
        });
    }

    /// <summary>
    /// 테마선택 목록 셋팅
    /// </summary>
    public void SetStageMapping(ResThemeStageUserMappingInfo userMapping)
    {
        // Dictionary.Add throws on a repeated game id, which would leave the map partly rebuilt.
        selectedThemeDic.Clear();

        foreach (ResThemeStageUserMappingInfo.StageThemeInfo item in userMapping.userMappingInfoList) {
            selectedThemeDic.Add((SolreVel.GameID)item.gameId, item.themeId);
        }
    }

    /// <summary>
    /// 테마 스테이지 선택 전체 목록
    /// </summary>
    public void RequestStageMapping(Action onFinish = null)
    {
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOThemeStageUserMappingInfo.Request((res) => {
            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError())
                return;

            // 여기서 리스트에 데이터 넣는다.
            selectedThemeDic.Clear();
            foreach(ResThemeStageUserMappingInfo.StageThemeInfo item in res.userMappingInfoList)
            {
                selectedThemeDic.Add((SolreVel.GameID)item.gameId, item.themeId);
            }

            GameUtility.CallSafeDelegate(onFinish);
        });
    }

    /// <summary>
    /// 테마 스테이지 선택 적용
    /// </summary>
    public void RequestApply(SolreVel.GameID gameId, int themeId, Action onFinish = null)
    {
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOThemeStageApply.Request(gameId, themeId, (res) => {
            SceneManager.Instance.SetSallyLoading(false);
            // These two codes log a warning and still run onFinish with the map unchanged; any
            // other error returns without running onFinish.
            if (res.dozerResult.IsEqual(ServerStatus.Code.StageThemeIdNotProvide)) {
                OcDebug.LogWarning("Stage ThemeID not Provide");
            }
            else if (res.dozerResult.IsEqual(ServerStatus.Code.StageThemeApplyFail)) {
                OcDebug.LogWarning("Stage Theme Apply fail");
            } else {
                if (res.dozerResult.IsError())
                    return;

                if (!selectedThemeDic.ContainsKey(gameId))
                    selectedThemeDic.Add(gameId, 1);

                selectedThemeDic[gameId] = themeId;
            }

            GameUtility.CallSafeDelegate(onFinish);
        });
    }
}

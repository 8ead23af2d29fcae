/*
 * Exposes the scene's StageUnlockData through Instance and turns unlock checks from
 * StageUnlockDataBase into stage-open popups. Each entry point asks the base class for a matching
 * condition and passes any result to SetCharacterOpenPopupOn. That method returns false without a
 * popup when StageOpenPopup.IsEventOccurred is true. Otherwise it opens the StageOpen popup
 * through LazyPopupManager and fills it with the game and condition.
 */
using UnityEngine;

public class StageUnlockData : StageUnlockDataBase
{
    private static StageUnlockData instance = null;
    public static StageUnlockData Instance { get { return instance; } }
    // Awake
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// キャラ出現判定
    /// </summary>
    /// <returns>イベントがあれば True</returns>
    public bool SetCharacterOpenPopupOn(StageUnlockDataBase.StageUnlockCondition stageUnlockCondition, System.Action lastAction = null)
    {
        SolreVel.GameID gameId = stageUnlockCondition.UnlockGameID;
        StageOpenPopup.OpenCondition openCondition = stageUnlockCondition.OpenCondition;
        if (StageOpenPopup.IsEventOccurred(stageUnlockCondition)) return false;
        // lastAction is handed only to LazyPopupManager.Open; nothing here calls it directly.
        var stageOpenPopup = LazyPopupManager.Instance.Open<StageOpenPopup>(SolreVel.PopupName.StageOpen, lastAction);
        stageOpenPopup.OpenManual(gameId, openCondition);
        return true;
    }

    /// <summary>
    /// オープン条件に紐付くゲームを開けるか調べ可能なら開放ポップアップを出す
    /// </summary>
    /// <param name="openCondition">オープン条件</param>
    public void OpenGamePopup(StageOpenPopup.OpenCondition openCondition)
    {
        //  ステージオープンに紐付くゲームを探す
        var ret = GetOpenConditionGame(openCondition);
        // The result of SetCharacterOpenPopupOn is dropped, so callers cannot tell whether a popup
        // actually opened.
        if (ret != null)
        {
            //  ステージオープン条件ゲームを開けられた時
            SetCharacterOpenPopupOn(ret);
        }
    }

    /// <summary>
    /// まだ開放表示をしていないステージがあるかを調べる
    /// </summary>
    /// <returns>イベントがあれば True</returns>
    public bool OpenNotAlreadyGamePopup(System.Action lastAction = null)
    {
        // Only the condition found first is handled per call.
        var ret = GetNotAlreadyOpenPopupStage();

        if (ret != null)
        {
            //  ステージオープン条件ゲームを開けられた時
            return SetCharacterOpenPopupOn(ret, lastAction);
        }
        return false;

    }

    /// <summary>
    /// オープン条件に紐付くゲームを開けるか調べ可能なら開放ポップアップを出す
    /// 機種メダルで使用しているので修正時は注意
    /// </summary>
    /// <param name="targetValue">入力値</param>
    /// <param name="openCondition">オープン条件</param>
    /// <returns>イベントがあれば True</returns>
    public bool OpenGamePopupAndCheck(int targetValue, StageOpenPopup.OpenCondition openCondition)
    {
        //  ステージオープンに紐付くゲームを探す
        var ret = GetStageUnlockConditionAndPopupCheck(targetValue, openCondition);
        // Becomes true whenever a condition was found, even if IsEventOccurred stopped the popup
        // from opening.
        bool flag = false;
        if (ret != null)
        {
            //  ステージオープン条件ゲームを開けられた時
            SetCharacterOpenPopupOn(ret);
            flag = true;
        }
        return flag;
    }
}

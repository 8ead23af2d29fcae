/*
 * Shows Sally special stage progress on a board with two panels, a kill count with stage gauge and
 * a boss reward display, and each update shows one panel while hiding the other. Awake caches the
 * gauge, labels, alarms and reward panel by child path. Later calls read SallySpecialStageService
 * and boss data to fill them in.
 */
using UnityEngine;

/// <summary>
/// サリースペシャルの撃破率を表示するコントローラー
/// </summary>
public class SallySpecialStatusBoardController : MonoBehaviour
{
    // ゲージ
    private SallySpecialStatusBoardGauge gauge;

    // 撃破カウント用
    private UILabel killCountLabel;
    private GameObject killCountSetObject;

    // 左右アラート用
    private GameObject leftAlarmObject;
    private GameObject rightAlarmObject;
    private Animation leftAlarmAnim;
    private Animation rightAlarmAnim;

    // ボスイベント用
    private GameObject rewardSetObject;

    private void Awake()
    {
        gauge = GameUtility.FindRecursively<SallySpecialStatusBoardGauge>(this.gameObject, "Gauge", false);

        killCountSetObject = GameUtility.FindRecursively(this.gameObject, "KillCount", false);
        killCountLabel = GameUtility.FindRecursively<UILabel>(killCountSetObject, "Label (Count)", false);

        leftAlarmObject = GameUtility.FindRecursively(this.gameObject, "Left Alarm/E_Boss_Alarm", false);
        rightAlarmObject = GameUtility.FindRecursively(this.gameObject, "Right Alarm/E_Boss_Alarm", false);
        // Both alarms start hidden, with their animations stopped.
        leftAlarmObject.SetActive(false);
        rightAlarmObject.SetActive(false);

        leftAlarmAnim = GameUtility.FindRecursively<Animation>(this.gameObject, "Left Alarm", false);
        rightAlarmAnim = GameUtility.FindRecursively<Animation>(this.gameObject, "Right Alarm", false);
        leftAlarmAnim.Stop();
        rightAlarmAnim.Stop();

        rewardSetObject = GameUtility.FindRecursively(this.gameObject, "Reward", false);
    }

    /// <summary>
    /// 撃破の進捗状況を更新する
    /// </summary>
    public void UpdateKillStatus()
    {
        killCountSetObject.SetActive(true);
        rewardSetObject.SetActive(false);
        // Shows kills against the target, for example "3 / 10", and lights the gauge up to the
        // current stage level.
        killCountLabel.text = string.Format("{0} / {1}", SallySpecialStageService.Instance.monsterKillCount, SallySpecialStageService.Instance.maxKillCount);
        gauge.SetGauge(SallySpecialStageService.Instance.stageLevel);
    }

    /// <summary>
    /// 撃破の進捗状況を更新する
    /// </summary>
    public void UpdateKillStatusForTutorial(int current, int max)
    {
        // Same layout, but with counts supplied by the caller and the gauge fixed at one light.
        killCountSetObject.SetActive(true);
        rewardSetObject.SetActive(false);
        killCountLabel.text = string.Format("{0} / {1}", current, max);
        gauge.SetGauge(1);
    }

    /// <summary>
    /// 次進化のポイントを設定
    /// </summary>
    /// <param name="count">Count.</param>
    public void SetNextStageCount(int count)
    {
        gauge.SetGauge(count);
    }

    /// <summary>
    /// アラーム表示の切替
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void SetAlarm(bool show)
    {
        // Both alarm sides are always switched together.
        leftAlarmObject.SetActive(show);
        rightAlarmObject.SetActive(show);

        if (show)
        {
            leftAlarmAnim.Play();
            rightAlarmAnim.Play();
        }
        else
        {
            leftAlarmAnim.Stop();
            rightAlarmAnim.Stop();
        }
    }

    /// <summary>
    /// 報酬画面の表示を更新
    /// </summary>
    public void UpdateRewardStatus()
    {
        rewardSetObject.SetActive(true);
        killCountSetObject.SetActive(false);

        // The reward coin type and amount are read from the SallySpecialBoss data for the current
        // stage level.
        int stageLevel = SallySpecialStageService.Instance.stageLevel;
        // The boss data's coin type string must match a SolreVel.CoinType name exactly, otherwise
        // Enum.Parse throws.
        var coinType = (SolreVel.CoinType) System.Enum.Parse(typeof(SolreVel.CoinType), DataMap.GetInstance().GetStrData("SallySpecialBoss", "RewardCoinType", stageLevel));
        int amount = DataMap.GetInstance().GetIntData("SallySpecialBoss", "RewardCoinAmount", stageLevel);

        // Only O_Coin_1 shows the coin icon; every other coin type shows the chip icon.
        string massName = coinType == SolreVel.CoinType.O_Coin_1 ? "DisplayCoin" : "DisplayChip";
        UISprite sprite = GameUtility.FindRecursively<UISprite>(rewardSetObject, "Sprite (Icon)", false);
        GameUtility.SetSpriteProperty(sprite, massName, true);

        UILabel label = GameUtility.FindRecursively<UILabel>(rewardSetObject, "Label (Count)", false);
        label.text = string.Format("x {0}", amount);

        GameObject addition = GameUtility.FindRecursively(rewardSetObject, "Sprite (Addition)", false);
        // The extra addition sprite appears only on the final stage, maxStage.
        addition.SetActive(stageLevel == SallySpecialStageService.maxStage);

        gauge.SetGauge(stageLevel);
    }
}

/*
 * Record popup that fills its two score labels from BrownSpecialStageService totals in Start and
 * closes itself through LazyPopupManager.
 */
using UnityEngine;

public class BrownSpecialJackpotRecordPopup : MonoBehaviour
{
    private void Start()
    {
        var jackpotNumberLabel = GameUtility.FindRecursively<UILabel>(this.gameObject, "Total Jackpot/Label (Score)", false);
        var jackpotCoinNumberLabel = GameUtility.FindRecursively<UILabel>(this.gameObject, "Total JackpotCoin/Label (Score)", false);

        // The format adds thousands separators and keeps at least one digit, e.g. 1234567 shows
        // "1,234,567" and 0 shows "0".
        jackpotNumberLabel.text = string.Format("{0:#,##0}", BrownSpecialStageService.Instance.jackpotTotalCount);
        jackpotCoinNumberLabel.text = string.Format("{0:#,##0}", BrownSpecialStageService.Instance.jackpotCointTotalCount);
    }

    private void OnClickClose()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.BrownSpecialJackpotRecord, false);
    }
}

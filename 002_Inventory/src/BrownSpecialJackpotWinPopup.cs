/*
 * Jackpot win popup. OpenManual plays the win voice and music, wires the share and close buttons
 * by message name, shows the localized texts, starts the "E_Jackpot" particles and then writes the
 * amount. Sharing posts a timeline message built from the stored amount and closes from the share
 * callback, so both buttons end in OnCloseJackpotDirection. That method stops the effect, closes
 * the popup under the JackpotWinner name and then asks StageUnlockData to open any pending popup.
 */
using UnityEngine;

public class BrownSpecialJackpotWinPopup : MonoBehaviour
{
    private GameObject effectObject;
    /// <summary>
    /// Kept so the share text can use the amount after OpenManual has returned.
    /// </summary>
    private long jackpotAmount;

    public void OpenManual(bool bTripleSeven, long amount)
    {
        this.jackpotAmount = amount;

        SoundDefine.PlayVoice(SoundDefine.VoiceType.Jackpot);
        SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_BrownSpecial_JackpotWin);

        // 금액
        var label = GameUtility.FindRecursively<UILabel>(this.gameObject, "Label (Score)", false);
        // Sets the font's dynamic size. With shrinkToFit, large amounts shrink to fit the label.
        label.font.dynamicFontSize = 88;
        label.shrinkToFit = true;

        // 버튼
        var shareBtn = GameUtility.FindRecursively<UIButtonMessage>(this.gameObject, "Button (Share)", false);
        // UIButtonMessage sends the named method to the target, so these strings must match the
        // private method names below.
        shareBtn.target = this.gameObject;
        shareBtn.functionName = "OnShareJackpotDirection";

        var closeBtn = GameUtility.FindRecursively<UIButtonMessage>(this.gameObject, "Button (Close)", false);
        closeBtn.target = this.gameObject;
        closeBtn.functionName = "OnCloseJackpotDirection";

        var descLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.gameObject, "Label (Desc)", false);
        descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LineJackpotDesc);

        var explainLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.gameObject, "Label (Explain)", false);
        explainLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.LineJackpotExplain);

        this.effectObject = GameUtility.FindRecursively(this.gameObject, "E_Jackpot", false);
        this.effectObject.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(this.effectObject.transform);

        label.text = amount.ToString();
    }

    private void OnShareJackpotDirection()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        var localizeDesc = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.BrownSoloJackpot);
        // The localized description is a format string that takes the amount as its first
        // argument.
        OCSendTimeLineShare.ShareTimeLine(
            string.Format(localizeDesc, this.jackpotAmount),
            OCSendTimeLineShare.TimeLineType.BrownSoloJackpot,
            delegate() {
                this.OnCloseJackpotDirection();
            });
    }

    private void OnCloseJackpotDirection()
    {
        // effectObject is set only in OpenManual, so a close before that call skips the particle
        // stop.
        if (null != this.effectObject)
        {
            GameUtility.StopParticleSystemRecursively(this.effectObject.transform);
            this.effectObject.SetActive(false);
        }

        LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotWinner, false);

        StageUnlockData.Instance.OpenNotAlreadyGamePopup(null);
    }
}

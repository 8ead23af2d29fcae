/*
 * Extends the slot gauge with a fever mode in which spins cost no points. While fever is on,
 * Decrease counts fever spins instead of spending a point, and IsEmpty reports points until the
 * count reaches the maximum. At that point IsEmpty itself ends fever and falls back to the real
 * point check. Each frame during fever, Update shows the remaining count and reports the used
 * fraction through onUpdate.
 */
using UnityEngine;

public class BrownSpecialSlotMachineGauge : SlotMachineGauge
{
    private bool _isGaugeFeverTime;
    private GameObject countdownObject;
    private GameObject feverObject;
    private UILabel countLabel;
    
    private int feverCount;
    private int feverMaxCount = 3;

    public System.Action<float> onUpdate;

    protected override void OnAwake() {
        base.OnAwake();
        feverObject = GameUtility.FindRecursively(gameObject, "FeverGauge");
        feverObject.SetActive(false);
        countdownObject = GameUtility.FindRecursively(gameObject, "Countdown");
        countdownObject.SetActive(false);
        countLabel = GameUtility.FindRecursively<UILabel>(countdownObject, "Label (Time)");
    }

    /// <summary>
    /// Spins during fever cost nothing.
    /// </summary>
    public override void Decrease() {
        if (_isGaugeFeverTime) {
            ++feverCount;
            iTween.PunchScale(countdownObject, iTween.Hash(
                                                           "x", 1.2f,
                                                           "y", 1.2f,
                                                           "time", 2f,
                                                           "looptype", iTween.LoopType.none));
        }
        else {
           base.Decrease();
        }
    }

    void Update() {
        if (_isGaugeFeverTime) {
            UpdateCountdown(feverCount);
            // Example: max 3 and count 1 shows "2" and reports 0.333.
            UpdateAction((float)feverCount / feverMaxCount);
        }
    }

    /// <summary>
    /// PlayFever(3) starts the count at 0, so spins at counts 0, 1 and 2 are free. The call that
    /// sees count 3 hides fever and then checks gaugePoint.
    /// </summary>
    public override bool IsEmpty() {
        if (_isGaugeFeverTime) {
            if (feverCount >= feverMaxCount) {
                HideFever();
            }
            else {
                return false;
            }
        }

        return (gaugePoint <= 0);
    }

    private void UpdateCountdown(int count) {
        countdownObject.SetActive(true);
        countLabel.text = ((feverMaxCount - count)).ToString();
    }

    private void UpdateAction(float ratio) {
        if (onUpdate != null) {
            onUpdate(ratio);
        }
    }

    public void PlayFever(int maxCount) {
        feverCount = 0;
        feverMaxCount = maxCount;
        ShowFever();
    }

    public void LoadFever(int maxCount, int loadCount) {
        feverMaxCount = maxCount;
        feverCount = loadCount;
        ShowFever();
    }
    
    private void ShowFever() {
        _isGaugeFeverTime = true;
        feverObject.SetActive(true);
        countdownObject.SetActive(false);
        markingObj.SetActive(false);
        
        SoundDefine.Play(SoundDefine.SoundId.UI_Slot_Gauge_Fever);
    }

    private void HideFever() {
        _isGaugeFeverTime = false;
        feverObject.SetActive(false);
        markingObj.SetActive(true);
        
        SoundDefine.Stop(SoundDefine.SoundId.UI_Slot_Gauge_Fever);

        // Reports a full ratio so listeners see fever end.
        UpdateAction(1f);
    }
}

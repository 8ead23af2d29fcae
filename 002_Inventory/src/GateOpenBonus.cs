/*
 * Fills a bonus panel's labels once: Start finds the two child labels by name, then writes
 * localized explanation text into one and the BonusCoin value into the other.
 */
using UnityEngine;

public class GateOpenBonus : MonoBehaviour {

    UISysFontLabel3 mSysFontExplainMent;
    UILabel         mUILabelamount;

    int             mBonusCoin;
    /// <summary>
    /// Read only during Start, so a value set after Start never reaches the amount label.
    /// </summary>
    public int      BonusCoin
    {
        get{ return mBonusCoin; }
        set{ mBonusCoin = value; }
    }

	void Start ()
    {
        SetUILink();
        SetUIInfo();
	}

    void SetUILink()
    {
        mSysFontExplainMent = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (explainMent)", false);
        mUILabelamount      = GameUtility.FindRecursively<UILabel>(transform, "Label (amount)", false);
    }

    void SetUIInfo()
    {
        // 로컬라이징 설정
        mSysFontExplainMent.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.MoonStageBonus);
        mUILabelamount.text      = mBonusCoin.ToString();
    }
}

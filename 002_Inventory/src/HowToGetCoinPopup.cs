/*
 * Sets up the coin help popup with three explanation rows when it wakes. When friend invites are
 * disabled the first row is hidden, the rows are moved up and the background is shortened. Each
 * shown row i takes entry i + 1 of the HowToGetCoin table in the player's language, and the cancel
 * button closes the popup through the popup manager.
 */
using UnityEngine;

public class HowToGetCoinPopup : MonoBehaviour {
    private const int mExplainNum = 3;
    private GameObject[] mGoInfos;
    private GameObject mStandardPos;
    private GameObject mPopupBG;
	private UISysFontLabel3[] mSysLabelExplains;
    private UIButtonMessage mBtnMessageCancle;

    private void Awake()
    {
        SetUILink();
        SetUIInfo();
    }

    private void SetUILink()
    {
        mBtnMessageCancle = GameUtility.FindRecursively<UIButtonMessage>(this.gameObject, "Button (Cancle)", false);
        mStandardPos = GameUtility.FindRecursively(this.gameObject, "StandardPos", false);
        mPopupBG = GameUtility.FindRecursively(this.gameObject, "sprite_parcialPopup_bg", false);

        mGoInfos = new GameObject[mExplainNum];
		mSysLabelExplains = new UISysFontLabel3[mExplainNum];

        for (int n = 0; n < mExplainNum; ++n)
        {
            // Rows are found as GetCoin_0 to GetCoin_2; each must contain a "Label (Explain)".
            mGoInfos[n] = GameUtility.FindRecursively(this.gameObject, string.Format("GetCoin_{0}", n), false);
			mSysLabelExplains[n] = GameUtility.FindRecursively<UISysFontLabel3>(mGoInfos[n], "Label (Explain)", false);
        }
    }

    private void SetUIInfo()
    {
        int iStartIndex = 0;
        if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend())
        {
            // Hides the row object by way of the label's parent, and starts text filling at index
            // 1.
            mSysLabelExplains[0].transform.parent.gameObject.SetActive(false);
            iStartIndex = 1;
            mStandardPos.transform.SetLocalPosY(0);
            mPopupBG.transform.SetLocalScaleY(555);
        }
        else
        {
            mStandardPos.transform.SetLocalPosY(80);
            mPopupBG.transform.SetLocalScaleY(715);
        }

        for (int i = iStartIndex; i < mSysLabelExplains.Length; ++i)
        {
            mSysLabelExplains[i].Text = DataMap.GetInstance().GetStrData("HowToGetCoin", AppEnvironment.Instance.PlayerPref.Language.ToString(), i + 1);
        }

        mBtnMessageCancle.onAction = () => { LazyPopupManager.Instance.Close(SolreVel.PopupName.HowToGetCoinPopup, false); };
    }
}

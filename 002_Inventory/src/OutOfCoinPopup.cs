/*
 * Shows the out-of-coin popup. On Awake it finds its child widgets by name, fills in the
 * explanation text and wires up its buttons. A caller passes a refill-time label to OpenManual.
 * Update then copies that label's text into this popup every frame until OnClickClose runs.
 */
using UnityEngine;

public class OutOfCoinPopup : MonoBehaviour
{
    UIButtonMessage mBtnMessageCancle = null;
    UIButtonMessage mBtnMessageGoToShop = null;
    UIButtonMessage mBtnMessageFreeCoins = null;
    UIButtonMessage mGoBtnMessage = null;
    UILabel mCoinRefilTime = null;
    protected UISysFontLabel3 mSysfontLabelExplain = null;

    UILabel targetRefillTimeLabel = null;

    private void Awake()
    {
        // Order matters here, because SetUIInfo and SetButtonMessage use the references that
        // SetUILink fills in.
        this.SetUILink();
        this.SetUIInfo();
        this.SetButtonMessage();
    }

    void SetUILink()
    {
        this.mBtnMessageCancle = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Close)", false);
        this.mBtnMessageGoToShop = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (GoToShop)", false);
        this.mBtnMessageFreeCoins = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (FreeCoins)", false);
        this.mSysfontLabelExplain = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Explain)", false);
        this.mCoinRefilTime = GameUtility.FindRecursively<UILabel>(transform, "label_coinRefillTime", false);
    }

    void SetUIInfo()
    {
        string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GoToCoinShip);
        // The localized string's {0} placeholder is replaced with a line break.
        this.mSysfontLabelExplain.Text = string.Format(message, "\n");
    }
    private void SetButtonMessage()
    {
        this.mBtnMessageCancle.onAction = OnClickClose;
        this.mBtnMessageGoToShop.onAction = () =>
        {
            // Both navigation buttons close this popup before they open the next screen, and
            // closing also stops the label mirroring.
            OnClickClose();
            GlobalBtnManager.Instance.MoveToCoinShop();
        };

        this.mBtnMessageFreeCoins.onAction = () =>
        {
            OnClickClose();
            LazyPopupManager.Instance.Open(SolreVel.PopupName.HowToGetCoinPopup);
        };
    }

    public void OpenManual (UILabel targetLabel)
    {
        targetRefillTimeLabel = targetLabel;
    }

    private void Update()
    {
        // Copying every frame rather than once keeps a running countdown on the source label
        // current here.
        if (this.mCoinRefilTime != null && targetRefillTimeLabel != null)
            this.mCoinRefilTime.text = targetRefillTimeLabel.text;
    }

    void OnClickClose()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.OutOfCoinPopup);
        // Clearing the reference stops Update from copying after the popup closes, and a later
        // OpenManual call sets it again.
        targetRefillTimeLabel = null;
    }
}

/*
 * Runs the first-refill reward popup. OpenManual stores the reserved item and sets up the text and
 * confirm button. Confirming plays a coin flight from the button to the CoinBox object, saves the
 * game, and only then claims the reserved item from the server. The reward granted uses the amount
 * the server returns, and every outcome of the claim ends with ClosePopup.
 */
using UnityEngine;
using System.Collections;

public class FirstRefillPopup : MonoBehaviour
{
    /// <summary>
    /// Filled by OpenManual and read when the reserved item is claimed, so OpenManual must run
    /// before the confirm button is pressed.
    /// </summary>
    private ItemData firstRefillItemData = new ItemData();
    private const string tableName = "ServiceFullPopup";
    private UISysFontLabel3 labelMent;
    private GameObject confirmBtn;

    private GPBaseFullPopup.FullContentsType mContentsType;

    public void OpenManual(int itemId, long itemKey, int amount)
    {
        firstRefillItemData.itemId = itemId;
        firstRefillItemData.itemKey = itemKey;
        firstRefillItemData.SetAmount(amount);

        this.mContentsType = GPBaseFullPopup.FullContentsType.OhMyCoin;

        this.labelMent = GameUtility.FindRecursively<UISysFontLabel3>(transform, "labelExplain");
        this.labelMent.transform.localPosition = new Vector3(0f, -146f, -20f);
        this.confirmBtn = GameUtility.FindRecursively(transform, "U_btn_confirm_S");

        // The confirm button is wired in code to call OnClickConfirm on this popup.
        this.confirmBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
        this.confirmBtn.GetComponent<UIButtonMessage>().functionName = "OnClickConfirm";
        this.confirmBtn.SetActive(true);

        var dataIndex = GPBaseFullPopup.GetDataIndex(this.mContentsType);
        var labelmentRow = MessageStr.GetSqLiteText(tableName, "Contents", dataIndex);
        // The table text's first placeholder is filled with a line break.
        this.labelMent.Text = string.Format(labelmentRow, "\n");
        OCLocalization.SetLocal(ref this.labelMent, 27, 25);

        SoundDefine.Play(SoundDefine.SoundId.UI_OneTime);
    }

    IEnumerator StartGetEffectCoroutine()
    {
        var eventTime = 0.6f;

        LazyPopupManager.Instance.Close(SolreVel.PopupName.FirstRefill, true);

        // 이펙트 생성
        var rootObject = GPBaseMain.Instance.Root2DUI;
        var mMovingEffect = GameUtility.InstantiateResources("Prefabs/O_Oh_MyCoin");
        // Parenting the effect to the button first puts it at the button's position. Moving it
        // under the 2D root afterwards keeps that world position, so the flight starts from the
        // button but is no longer under the popup.
        mMovingEffect.transform.parent = this.confirmBtn.transform;
        mMovingEffect.transform.localScale = Vector3.one;
        mMovingEffect.transform.localPosition = Vector3.zero;
        mMovingEffect.transform.parent = rootObject.transform;

        NGUITools.SetLayer(mMovingEffect, rootObject.layer);
        mMovingEffect.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        // 코인 이펙트
        var coinBox = GameObject.Find("CoinBox");
        var coinBoxPos = coinBox.transform.localPosition;
        // The target sits 20 units below CoinBox and 5 units lower on z: a CoinBox at (300, 400,
        // 0) gives (300, 380, -5). After Begin, the Bezier controls are set to the start point and
        // the target.
        coinBoxPos.y -= 20;
        coinBoxPos.z -= 5;

        var bezier = TweenBezier.Begin(mMovingEffect, eventTime, coinBoxPos);

        bezier.control1 = mMovingEffect.transform.localPosition;
        bezier.control2 = coinBoxPos;

        yield return new WaitForSeconds(eventTime);

        iTween.Stop(this.gameObject);

        yield return new WaitForSeconds(0.5f);

        Object.Destroy(mMovingEffect);

        SceneManager.Instance.SetSallyLoading(true);

        // The save runs before the claim. The claim starts from the save callback without checking
        // the state it reports.
        GameSave.Instance.Save((state, res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);
            RequestReservedItem();
        });
    }

    void RequestReservedItem()
    {
        // 로딩창
        SceneManager.Instance.SetSallyLoading(true);

        // Claims the reserved item with the key, id and amount stored by OpenManual.
        DORTERIOGetReservedItem.Request(firstRefillItemData.itemKey, firstRefillItemData.itemId, firstRefillItemData.GetAmount(),
            (ResGetReservedItem res) =>
            {
                SceneManager.Instance.SetSallyLoading(false);

                // A server error finishes the popup without any reward.
                if (res.dozerResult.IsError())
                {
                    ClosePopup();
                }
                else
                {
                    // A response with no item also finishes the popup without a reward, and sends
                    // a warning report with the stored key, id and amount plus the result code.
                    if (GameUtility.IsNull(res) || GameUtility.IsNull(res.item))
                    {
                        ClosePopup();

                        var errorLog = string.Format("cmd.res.null is null\n itemKey: {0}, itemId: {1}, GetAmount: {2}\n isResult: {3}, resultType: {4}",
                            firstRefillItemData.itemKey, firstRefillItemData.itemId, firstRefillItemData.GetAmount(), res.dozerResult.IsError(), res.dozerResult.Code);
                        ErrorReporter.Instance.SendReport(errorLog, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
                        return;
                    }

                    // On success, the FIRST_REFILL reservation is marked used and the reward uses
                    // the server's item amount cast to int, not the amount stored in OpenManual.
                    AppEnvironment.Instance.PlayerPref.UseReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL);
                    GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.OhMyCoin, (int)res.item.GetAmount());
                    ClosePopup();
                }
            });
    }

    void ClosePopup()
    {
        LazyPopupManager.Instance.Finish(SolreVel.PopupName.FirstRefill);
    }

    void OnClickConfirm()
    {
        StartCoroutine(StartGetEffectCoroutine());
    }
}

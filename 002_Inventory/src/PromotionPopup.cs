/*
 * Shows the entries of the global promotion list as popups, one at a time, skipping scroll notices
 * and any entry that CheckPromotion rejects. The static promotionPopupNum holds the index of the
 * entry last chosen, and it persists between popup instances. Reset shows the promotion at that
 * index, or the first eligible one while the index is still -1. It chooses the image or
 * image-plus-text layout, then sets the skip-day controls, the buttons and the texture. The Close
 * and Go-to-page handlers first save the viewing state to the promotion preferences. When the
 * promotion has a nonzero reward they send an accept request, and then they move to the next
 * eligible entry or close the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;




public class PromotionPopup : MonoBehaviour {
    /// <summary>
    /// Set by SetImgMode or SetImgTextMode to the Texture child of the active layout, so Reset must
    /// call one of them before it assigns the image.
    /// </summary>
    private UITexture promotionTexture;
    private UICheckbox skipDayCheckbox;
    /// <summary>
    /// The promotion on screen, read by the button handlers, SetSkipDay, SetButton and
    /// SetSavePromotion.
    /// </summary>
    private Promotion currentPromotion;

    private GameObject goImgObject;
    private GameObject goImgTextObject;

    private UISysFontLabel3 skipDayLabel;
    private UISysFontLabel3 skipDayLabelShadow;

    /// <summary>
    /// DragPanel local positions recorded in UiLink before any scrolling, so each new promotion
    /// starts from the same panel position.
    /// </summary>
    private Vector3 imageInitPosition;
    private Vector3 imageTextInitPosition;

    /// <summary>
    /// Index into Promotion.Items, or -1 before any entry is chosen; only GetNextPromotion assigns
    /// it, and because it is static a reopened popup resumes from the stored entry.
    /// </summary>
    private static int promotionPopupNum = -1;

    /// <summary>
    /// ConvertPromotionType maps ETC to Image, REVIEW_REWARD to UserRating and every other type to
    /// ImageText.
    /// </summary>
    private enum promotionMode {
        Image,
        ImageText,
        UserRating
    }

    private void Awake() {
        UiLink();
    }

    /// <summary>
    /// Runs from Awake, so Start's Reset can rely on these cached objects; both layouts are hidden
    /// here and their panel positions are captured while still untouched.
    /// </summary>
    private void UiLink() {
        skipDayCheckbox = GameUtility.FindRecursively<UICheckbox>(this.transform, "Checkbox (SkipDay)");

        goImgObject = GameUtility.FindRecursively(transform, "U_Img");
        goImgObject.SetActive(false);
        imageInitPosition = GameUtility.FindRecursively(goImgObject.transform, "DragPanel").transform.localPosition;

        goImgTextObject = GameUtility.FindRecursively(transform, "U_Img_Text");
        goImgTextObject.SetActive(false);
        imageTextInitPosition = GameUtility.FindRecursively(goImgTextObject.transform, "DragPanel").transform.localPosition;

        skipDayLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (SkipDay)");
        skipDayLabelShadow = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (SkipDayShadow)");

        GameUtility.FindRecursively(transform, "Button (Link)").SetActive(false);
    }

    /// <summary>
    /// Scans forward from the entry after the stored index. Example: with the index at -1 and Items
    /// [scroll notice, valid promotion], entry 0 is skipped, the index becomes 1 and Items[1] is
    /// returned; if nothing qualifies it returns null and leaves the index unchanged.
    /// </summary>
    private Promotion GetNextPromotion() {
        for (int index = promotionPopupNum + 1; index < GlobalService.Instance.Promotion.Items.Count; index++) {
            if (GlobalService.Instance.Promotion.Items[index].promotionType == Promotion.PromotionType.SCROLL_NOTICE) {
                continue;
            }

            if (!GlobalService.Instance.Promotion.CheckPromotion(GlobalService.Instance.Promotion.Items[index])) {
                continue;
            }

            promotionPopupNum = index;

            return GlobalService.Instance.Promotion.Items[index];
        }

        return null;
    }

    private void Start() {
        Reset();
    }

    /// <summary>
    /// Everything is hidden first so no layout or link from the previous promotion stays visible,
    /// even when the method returns early below.
    /// </summary>
    private void Reset() {
        goImgObject.SetActive(false);
        goImgTextObject.SetActive(false);
        GameUtility.FindRecursively(transform, "Button (Link)").SetActive(false);

        if ((GlobalService.Instance.Promotion.Items == null) || (GlobalService.Instance.Promotion.Items.Count == 0)) {
            return;
        }

        // After DoNextPopup has advanced the index, this branch reads that same entry again rather
        // than scanning a second time.
        currentPromotion = (promotionPopupNum == -1) ? GetNextPromotion() : GlobalService.Instance.Promotion.Items[promotionPopupNum];

        if (currentPromotion == null) {
            return;
        }

        promotionMode mode = ConvertPromotionType(currentPromotion.promotionType);
        switch (mode) {
            case promotionMode.Image:
            case promotionMode.UserRating:
                SetImgMode();
                break;
            default:
                SetImgTextMode();
                break;
        }

        SetSkipDay();

        SetButton(mode);

        // The image key is the promotion prefix followed by promotionId; MakePixelPerfect sizes
        // the widget to the loaded texture, which the collider sizing below depends on.
        promotionTexture.mainTexture = ImageURLManager.Instance.FindNoneSaveWWW(GameUtility.GetPromotionPrefix() + currentPromotion.promotionId.ToString());
        promotionTexture.MakePixelPerfect();

        // Image layouts fit the drag collider to the texture; the text layout only scales the
        // picture down to 0.7.
        if (mode == promotionMode.Image || mode == promotionMode.UserRating) {
            SetImageModeDragContent();
        } else {
            promotionTexture.transform.SetLocalScaleXY(0.7f);
        }
    }

    private promotionMode ConvertPromotionType(Promotion.PromotionType type) {
        switch (type) {
            case Promotion.PromotionType.ETC:
                return promotionMode.Image;
            case Promotion.PromotionType.REVIEW_REWARD:
                return promotionMode.UserRating;
            default:
                return promotionMode.ImageText;
        }
    }

    /// <summary>
    /// UserRating shows only Go-to-page and Close; other modes show the link button only when the
    /// content for the promotion language exists and has a non-empty linkUrl.
    /// </summary>
    private void SetButton(promotionMode mode) {
        GameUtility.FindRecursively(transform, "Button (Link)").SetActive(false);
        GameUtility.FindRecursively(transform, "Button (GoToPage)").SetActive(false);
        GameUtility.FindRecursively(transform, "Button (Close)").SetActive(true);

        if (mode == promotionMode.UserRating) {
            GameUtility.FindRecursively(transform, "Button (GoToPage)").SetActive(true);
            return;
        }

        string language = AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion();
        if (!currentPromotion.content.ContainsKey(language) || string.IsNullOrEmpty(currentPromotion.content[language].linkUrl)) {
            GameUtility.FindRecursively(transform, "Button (Link)").SetActive(false);
            return;
        }

        GameUtility.FindRecursively(transform, "Button (Link)").SetActive(true);
    }

    /// <summary>
    /// Reachable only through the link button, which SetButton shows only when this language entry
    /// exists with a URL.
    /// </summary>
    private void OnClickUrlLink() {
        string url = currentPromotion.content[AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion()].linkUrl;
        WebLinkManager.WebHspViewLaunch(url);
    }

    /// <summary>
    /// The collider takes the texture's pixel size with its center half a height down, so its top
    /// edge sits at the parent's origin; a 600x900 texture gives size (600, 900, 1) and center (0,
    /// -450, 0).
    /// </summary>
    private void SetImageModeDragContent() {
        BoxCollider collider = promotionTexture.transform.parent.GetComponent<BoxCollider>();
        collider.size = new Vector3(promotionTexture.mainTexture.width, promotionTexture.mainTexture.height, 1);
        collider.center = new Vector3(0, -promotionTexture.mainTexture.height * 0.5f, 0);

        UIPanel scrollPanel = GameUtility.FindRecursively<UIPanel>(goImgObject.transform, "DragPanel");
        // The collider's object is then placed at half the panel's clip height, e.g. Y 250 for a
        // clip height of 500.
        collider.transform.SetLocalPosY(scrollPanel.clipRange.w * 0.5f);
    }

    /// <summary>
    /// Returns true (no reward) for a null or empty list; items with useYn off are skipped. It
    /// returns false only at the first used item with a nonzero amount.
    /// </summary>
    private bool CheckEmptyReward(List<RewardItem> rewardList) {
        if (rewardList == null || rewardList.Count <= 0) {
            return true;
        }

        foreach (RewardItem reward in rewardList) {
            if (!reward.useYn) {
                continue;
            }

            if (reward.amount != 0) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The label, its shadow and the checkbox are always shown or hidden together.
    /// </summary>
    private void SetSkipButton(bool bValue) {
        skipDayLabel.gameObject.SetActive(bValue);
        skipDayLabelShadow.gameObject.SetActive(bValue);
        skipDayCheckbox.gameObject.SetActive(bValue);
    }

    /// <summary>
    /// Hidden for ONE_TIME promotions or a skipDay of zero or less; otherwise skipDay is formatted
    /// into the localized notice, and the checkbox is cleared so an earlier promotion's tick does
    /// not carry over.
    /// </summary>
    private void SetSkipDay() {
        if (currentPromotion.exposureType == Promotion.ExposureType.ONE_TIME || currentPromotion.skipDay <= 0) {
            SetSkipButton(false);
            return;
        }

        SetSkipButton(true);

        skipDayLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.SkipNotice), currentPromotion.skipDay);
        skipDayLabelShadow.Text = skipDayLabel.Text;

        skipDayCheckbox.isChecked = false;
        skipDayCheckbox.startsChecked = false;
    }

    /// <summary>
    /// On a network error the finish action is not run, so the popup stays on the current
    /// promotion; on success it runs the action and then asks the lobby to refresh the unread
    /// message count.
    /// </summary>
    private void PromotionAcceptMessage(System.Action finishAction) {
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOGetPromotionAccept.Request(currentPromotion.promotionId, (res) => {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError()) {
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                return;
            }

            GameUtility.CallSafeDelegate(finishAction);

            GameLobby_Main.Instance.RequestGetUnReadMessageCount();
        });
    }

    /// <summary>
    /// GetNextPromotion advances the static index before Reset reads it; when no entry remains, the
    /// popup closes and the index stays on the last promotion shown.
    /// </summary>
    private void DoNextPopup() {
        if (GetNextPromotion() == null) {
            LazyPopupManager.Instance.Close(SolreVel.PopupName.PromotionPopup);
            return;
        }

        Reset();
        GetComponent<PopupTransition>().Open();
    }

    /// <summary>
    /// The state is saved before the accept request, so it is recorded even when that request
    /// fails.
    /// </summary>
    private void OnClickClose() {
        SavePromotionState();
        if (currentPromotion != null && !CheckEmptyReward(currentPromotion.rewardList)) {
            PromotionAcceptMessage(DoNextPopup);
            return;
        }

        DoNextPopup();
    }

    private void OnClickGotoPage() {
        SavePromotionState();

        // Store links open through Application.OpenURL and every other URL opens in the web view;
        // the next promotion follows in both cases.
        System.Action finishAction = delegate() {
            string url = currentPromotion.content[AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion()].linkUrl;

            if (IsStoreURL(url)) {
                Application.OpenURL(url);
            } else {
                WebLinkManager.WebHspViewLaunch(url);
            }

            DoNextPopup();
        };

        if (currentPromotion != null && !CheckEmptyReward(currentPromotion.rewardList)) {
            PromotionAcceptMessage(finishAction);
            return;
        }
        GameUtility.CallSafeDelegate(finishAction);
    }

    private void SavePromotionState() {
        SetSavePromotion();
    }

    /// <summary>
    /// Matches only the App Store prefix on iPhone and the Play web or market scheme on Android;
    /// every other platform returns false, so its links go to the web view.
    /// </summary>
    private bool IsStoreURL(string url) {
        string appStoreURL = "https://itunes.apple.com";
        string googlePlayStoreURL = "https://play.google.com";
        string googlePlayStoreURLSchema = "market://details?";

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            return url.StartsWith(appStoreURL);
        }

        if (Application.platform == RuntimePlatform.Android) {
            return (url.StartsWith(googlePlayStoreURL) || url.StartsWith(googlePlayStoreURLSchema));
        }

        return false;
    }

    /// <summary>
    /// The panel position and clip Y are reset, and a missing language entry leaves the title and
    /// content empty.
    /// </summary>
    private void SetImgTextMode() {
        goImgTextObject.SetActive(true);
        UIPanel scrollPanel = GameUtility.FindRecursively<UIPanel>(goImgTextObject.transform, "DragPanel");
        scrollPanel.transform.localPosition = imageTextInitPosition;

        Vector4 vec4 = scrollPanel.clipRange;
        vec4.y = 0;
        scrollPanel.clipRange = vec4;

        string promotionContent = string.Empty;
        string promotionTitle = string.Empty;

        promotionTexture = GameUtility.FindRecursively<UITexture>(goImgTextObject.transform, "Texture");
        UISysFontLabel3 lab_content = GameUtility.FindRecursively(goImgTextObject.transform, "label_popup_text").GetComponent<UISysFontLabel3>();
        string language = AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion();
        if (currentPromotion.content.ContainsKey(language)) {
            promotionContent = currentPromotion.content[language].content;
            promotionTitle = currentPromotion.content[language].title;
        }

        lab_content.Text = promotionContent;
        GameUtility.FindRecursively(goImgTextObject.transform, "label_popup_textShadow").GetComponent<UISysFontLabel3>().Text = lab_content.Text;

        goImgTextObject.transform.FindChild("label_popup_title").GetComponent<UISysFontLabel3>().Text = promotionTitle;
        goImgTextObject.transform.FindChild("label_popup_titleShadow").GetComponent<UISysFontLabel3>().Text = promotionTitle;

        BoxCollider collider = lab_content.transform.parent.GetComponent<BoxCollider>();
        lab_content.UpdateTextPixel();

        // lineCount uses integer division: a text height of 120 with font size 30 gives 4 lines,
        // so the size Y becomes 220 and the center Y becomes -110 + 20 = -90; a zero height counts
        // as one line and gives 150.
        int lineCount = 1;
        if(lab_content.TextHeightPixels != 0)
        {
            lineCount = lab_content.TextHeightPixels / lab_content.FontSize;
        }
        if(lineCount <= 1)
        {
            collider.size = new Vector3(collider.size.x, lab_content.TextHeightPixels + 150, 1);
        }
        else
        {
            collider.size = new Vector3(collider.size.x, lab_content.TextHeightPixels + 100, 1);
        }
        collider.center = new Vector3(0, -collider.size.y * 0.5f + 20, 0);
    }

    private void SetImgMode() {
        goImgObject.SetActive(true);
        promotionTexture = GameUtility.FindRecursively<UITexture>(goImgObject.transform, "Texture");

        UIPanel scrollPanel = GameUtility.FindRecursively<UIPanel>(goImgObject.transform, "DragPanel");
        scrollPanel.transform.localPosition = imageInitPosition;
        Vector4 vec4 = scrollPanel.clipRange;
        vec4.y = 0;
        scrollPanel.clipRange = vec4;
    }

    /// <summary>
    /// Returns early on an empty list or an index outside it, for example while it is still -1.
    /// </summary>
    private void SetSavePromotion() {
        if ((GlobalService.Instance.Promotion.Items == null) || (GlobalService.Instance.Promotion.Items.Count == 0)) {
            return;
        }

        if (promotionPopupNum < 0 || promotionPopupNum >= GlobalService.Instance.Promotion.Items.Count)
        {
            return;
        }

        // A reward sets both flags; otherwise TODAY_MYSELF takes skipDay from the checkbox and
        // ONE_TIME sets only isKeepToday.
        bool skipDay = false;
        bool isKeepToday = false;
        if (!CheckEmptyReward(currentPromotion.rewardList)) {
            skipDay = true;
            isKeepToday = true;
        }
        else if (currentPromotion.exposureType == Promotion.ExposureType.TODAY_MYSELF) {
            skipDay = skipDayCheckbox.isChecked;
        }
        else if (currentPromotion.exposureType == Promotion.ExposureType.ONE_TIME) {
            isKeepToday = true;
        }

        // A TODAY_MYSELF promotion left unticked, with no reward, has its stored views removed
        // instead of added.
        if (!skipDay && currentPromotion.exposureType == Promotion.ExposureType.TODAY_MYSELF) {
            DeleteViewData();
            return;
        }

        // An existing view for this promotionId is kept as it is and not updated, so the list
        // never gains a duplicate.
        if (AppEnvironment.Instance.PromotionPref.List.Exists(item => item.promotionId == currentPromotion.promotionId)) {
            return;
        }

        PromotionView view = new PromotionView();
        view.promotionId = currentPromotion.promotionId;
        string date = GlobalService.Instance.Promotion.Items[promotionPopupNum].endDateString;
        // ParseExact requires exactly the "yyyy-MM-dd HH:mm:ss" layout and throws FormatException
        // otherwise.
        view.endNoticeTime = DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", null);
        view.skipDay = GlobalService.Instance.Promotion.Items[promotionPopupNum].skipDay;
        view.oneTimeView = isKeepToday;
        view.viewTime = DateTime.Now;

        AppEnvironment.Instance.PromotionPref.List.Add(view);
        AppEnvironment.Instance.SavePromotionPerference();
    }

    /// <summary>
    /// Removes every stored view with the current promotionId and persists the list.
    /// </summary>
    private void DeleteViewData() {
        AppEnvironment.Instance.PromotionPref.List.RemoveAll(item => item.promotionId == currentPromotion.promotionId);
        AppEnvironment.Instance.SavePromotionPerference();
    }
}

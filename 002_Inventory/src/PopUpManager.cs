/*
 * Builds popups from Resources prefabs and attaches them to a scene anchor. Each builder first
 * finds an anchor: GetPopupAnchor for the icon popup, GetNoticePopupAnchor for the others. It then
 * instantiates a prefab and parents it under the UIAnchor inside that anchor, at local z
 * basePositionZ with unit scale. ChangeLayer copies the anchor's layer onto the whole hierarchy,
 * and the message text is written last. The Show…Popup methods build on SetErrorPopUpOn: they set
 * the PopUp_Text_OK event function, turn cancel off, call BlockButtonController.UnBlock and move
 * the popup 1000 further along negative z. Builders return null when no anchor is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpManager : BlockButtonController
{
    const string m_IconPopUpObjectPath = "Prefabs/Popup/Panel (Popup Icon)";
    const string m_popUpObjectPath = "Prefabs/Popup/Panel (Popup)";
    const string m_popUpObjectMiniPath = "Prefabs/Popup/Panel (Popup Mini)";
    const string errorPopupPath = "Prefabs/Popup/Panel (Popup Error)";

    const string rootName = "UI Root (2D)";

    const float basePositionZ = -1200f;
    const float levelUpRewardPopupPositionZ = -1400f;
    const float rareItemPopupPositionZ = -100f;

    public static readonly float StampPositionZ = -400f;
    public static readonly float LevelUpPositionZ = -1160f;
    public static readonly float ParcialPositionZ = -20f;
    public static readonly float FullPopupPositionZ = -150f;   // Stamp 보다 뒤에 뜨고, Item 팝업보다 앞이어야함 (2015.06.19 추가)

    private static Dictionary<string, int> m_itemPopupPosition = null;
    private static PopUp_Text_OK.EventFunction m_onCloseFunc = null;

    /// <summary>
    /// Builds an item purchase popup when iconSprite is given, and a plain full-size text popup
    /// otherwise. Both go through SettingPopUp under the popup anchor. It returns null only if no
    /// anchor is found.
    /// </summary>
    public static GameObject SetIconPopUpOn(string message, UISprite iconSprite, int price, string priceType)
    {
        GameObject destAnchor = GetPopupAnchor();
        if (destAnchor == null)
        {
            return null;
        }

        GameObject iconPopUpObject = null;
        if (iconSprite != null)
        {
            iconPopUpObject = GameUtility.InstantiateResources(m_IconPopUpObjectPath);

            UISprite icon = iconSprite;
            // Precondition: the icon prefab must contain this child path and the others used
            // below.
            Transform backGround = iconPopUpObject.transform.FindChild("MoveSet/U_Ico").FindChild("Background");
            UISprite bgSprite = backGround.GetComponent<UISprite>();
            bgSprite.atlas = icon.atlas;
            bgSprite.spriteName = icon.spriteName;
            bgSprite.transform.localScale = icon.transform.localScale;
            // The copied scale is enlarged by 1.25 on x and y only. For example, a source scale of
            // (80, 80, 1) becomes (100, 100, 1).
            bgSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x * 1.25f, bgSprite.transform.localScale.y * 1.25f, bgSprite.transform.localScale.z);

            UISysFontLabel3 sysFont = iconPopUpObject.transform.FindChild("MoveSet/U_label_popup_text/label_popup_textSys").GetComponent<UISysFontLabel3>();
            string msg = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ItemBuy);
            // The {0} placeholder becomes a line break. SettingPopUp later writes the message
            // argument to the first UILabel it finds; if there is none, it writes to the first
            // UISysFontLabel3 in the popup, which can replace this text.
            msg = string.Format(msg, "\n");
            sysFont.Text = msg;

            // Japanese text gets a smaller size (23 instead of 28), a 300-pixel width cap and a
            // fixed local y of 4. For every language, the scale is set equal to the font size.
            if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
            {
                sysFont.FontSize = 23;
                sysFont.transform.localScale = new Vector3(23f, 23f, 1f);
                sysFont.MaxWidthPixels = 300;
                sysFont.transform.localPosition = new Vector3(sysFont.transform.localPosition.x, 4f, sysFont.transform.localPosition.z);
            }
            else
            {
                sysFont.FontSize = 28;
                sysFont.transform.localScale = new Vector3(28f, 28f, 1f);
            }

            ItemAccountManager itemAccount = iconPopUpObject.GetComponent<ItemAccountManager>();
            if (itemAccount != null)
            {
                // The price is set only when the prefab carries an ItemAccountManager.
                itemAccount.SetPrice(price, priceType, true);
            }
            UISprite priceIcon = iconPopUpObject.transform.FindChild("MoveSet/BuyBtn/item_ico").GetComponent<UISprite>();
            // Only "Ruby" gets its own icon. "Coin", "Chip", any other value and null all fall
            // through to the chip icon.
            switch (priceType)
            {
                case "Ruby": priceIcon.spriteName = "bt_ruby_icon"; break;
                case "Coin":
                case "Chip":
                default: priceIcon.spriteName = "bt_chip_icon"; break;
            }
            // Resizes the price icon to the native size of the sprite just assigned.
            priceIcon.MakePixelPerfect();
        }
        else
        {
            iconPopUpObject = GameUtility.InstantiateResources(m_popUpObjectPath);
        }

        SettingPopUp(destAnchor, iconPopUpObject, message);
        return iconPopUpObject;
    }

    /// <summary>
    /// Looks up "TopmostUI" through GameUtility.FindFast, then searches its hierarchy for "Anchor
    /// (Notice)". SetErrorPopUpOn, SetPopUpOn and SetMediumSizePopupOn all attach their popups
    /// here.
    /// </summary>
    public static GameObject GetNoticePopupAnchor()
    {
        GameObject anchor = GameUtility.FindFast("TopmostUI", "FastFind");
        anchor = GameUtility.FindRecursively(anchor.transform, "Anchor (Notice)");

        return anchor;
    }

    /// <summary>
    /// Prefers an "Anchor (Popup)" inside "UI Root (2D)". If the root is missing or has no such
    /// child, it falls back to a scene-wide GameObject.Find by the same name, which can also return
    /// null.
    /// </summary>
    public static GameObject GetPopupAnchor()
    {
        GameObject popupRoot = GameObject.Find(rootName);

        if (popupRoot == null)
        {
            popupRoot = GameObject.Find("Anchor (Popup)");
            return popupRoot;
        }

        popupRoot = GameUtility.FindRecursively(popupRoot.transform, "Anchor (Popup)");

        if (popupRoot == null)
        {
            popupRoot = GameObject.Find("Anchor (Popup)");
            return popupRoot;
        }
        return popupRoot;
    }

    /// <summary>
    /// Shared placement for the text popups. goRoot or one of its children must hold a UIAnchor,
    /// and the popup is parented to that object. It is centred at the given z with unit scale. A
    /// null popUpObject is ignored.
    /// </summary>
    static void SettingPopUp(GameObject goRoot, GameObject popUpObject, string message, float localZPosition)
    {
        if (popUpObject != null)
        {
            GameObject popupRoot = goRoot.GetComponentInChildren<UIAnchor>().gameObject;

            popUpObject.transform.parent = popupRoot.transform;
            popUpObject.transform.localPosition = new Vector3(0, 0, localZPosition);
            popUpObject.transform.localScale = new Vector3(1f, 1f, 1f);
            // The layer is copied after parenting, so the entire popup hierarchy matches the
            // anchor it now sits under.
            ChangeLayer(popUpObject, popupRoot.layer);

            // Text lookup order: first a UILabel under "MoveSet/U_label_popup_text", else the
            // first UILabel anywhere in the popup. The message goes to the first UISysFontLabel3
            // only when no UILabel is found.
            Transform txtTransform = popUpObject.transform.FindChild("MoveSet/U_label_popup_text");
            UILabel popUpText = null;
            if (null == txtTransform)
            {
                popUpText = popUpObject.transform.GetComponentInChildren<UILabel>();
            }
            else
            {
                popUpText = txtTransform.GetComponentInChildren<UILabel>();
            }
            
            if (null != popUpText)
            {
                popUpText.text = message;
            }

            if(popUpText == null)
            {
                UISysFontLabel3 popupSysFont = popUpObject.transform.GetComponentInChildren<UISysFontLabel3>();
                if (popupSysFont != null)
                {
                    popupSysFont.Text = message;
                }
            }
        }
    }

    /// <summary>
    /// Default overload, which places popups at basePositionZ (-1200).
    /// </summary>
    static void SettingPopUp(GameObject goRoot, GameObject popUpObject, string message)
    {
        SettingPopUp(goRoot, popUpObject, message, basePositionZ);
    }

    /// <summary>
    /// Builds the error popup under the notice anchor and places it the same way SettingPopUp does,
    /// at basePositionZ. It then writes message into "Label (Desc)" and code into "Label (Code)";
    /// the Show…Popup callers pass an empty code. It returns null only when the anchor is missing.
    /// </summary>
    public static GameObject SetErrorPopUpOn(string message, string code)
    {
        GameObject destAnchor = GetNoticePopupAnchor();
        if(destAnchor == null)
        {
            return null;
        }

        int lineCount = 0;

        foreach (char c in message)
        {
            if (c.Equals('\n'))
            {
                lineCount++;
            }
        }

        GameObject goPopupErrorPrefab = null;
        goPopupErrorPrefab = GameUtility.InstantiateResources(errorPopupPath);

        // The placement steps are done inline here because this prefab's text goes into two named
        // labels rather than one.
        GameObject popupRootUIAnchor = destAnchor.GetComponentInChildren<UIAnchor>().gameObject;

        goPopupErrorPrefab.transform.parent = popupRootUIAnchor.transform;
        goPopupErrorPrefab.transform.localPosition = new Vector3(0, 0, basePositionZ);
        goPopupErrorPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        ChangeLayer(goPopupErrorPrefab, popupRootUIAnchor.layer);

        // Precondition: the prefab must contain "Label (Desc)". The null check covers only a
        // missing component on that object.
        UISysFontLabel3 descLabel = GameUtility.FindRecursively(goPopupErrorPrefab.transform, "Label (Desc)").GetComponent<UISysFontLabel3>();
        if (descLabel != null)
        {
            descLabel.Text = message;
        }

        UISysFontLabel3 codeLabel = GameUtility.FindRecursively(goPopupErrorPrefab.transform, "Label (Code)").GetComponent<UISysFontLabel3>();
        if (codeLabel != null)
        {
            codeLabel.Text = code;
        }
        return goPopupErrorPrefab;
    }

    /// <summary>
    /// Builds a text popup and hands the optional event function to its PopUp_Text_OK component.
    /// The prefab size is chosen from the number of newline characters in message.
    /// </summary>
    public static GameObject SetPopUpOn(string message, PopUp_Text_OK.EventFunction eventFunc = null)
    {
        GameObject destAnchor = GetNoticePopupAnchor();
        if (destAnchor == null)
        {
            return null;
        }

        int lineCount = 0;

        foreach (char c in message)
        {
            if (c.Equals('\n'))
            {
                lineCount++;
            }
        }

        GameObject goPopupPrefab = null;

        // Two or fewer '\n' characters select the mini prefab. For example, "a\nb\nc" (2 newlines,
        // three lines) is mini, while "a\nb\nc\nd" (3 newlines) gets the full-size prefab.
        if (lineCount <= 2)
        {
            goPopupPrefab = GameUtility.InstantiateResources(m_popUpObjectMiniPath);
        }
        else
        {
            goPopupPrefab = GameUtility.InstantiateResources(m_popUpObjectPath);
        }

        // Both prefabs must carry PopUp_Text_OK; eventFunc may be null.
        goPopupPrefab.GetComponent<PopUp_Text_OK>().SetEventFunctoion(eventFunc);

        SettingPopUp(destAnchor, goPopupPrefab, message);
        return goPopupPrefab;
    }

    public static GameObject SetMediumSizePopupOn(string message)
    {
        GameObject destAnchor = GetNoticePopupAnchor();
        if (destAnchor == null)
        {
            return null;
        }

        // Always uses the full-size prefab, whatever the message length, and sets no event
        // function.
        GameObject goPopupPrefab = GameUtility.InstantiateResources(m_popUpObjectPath);

        SettingPopUp(destAnchor, goPopupPrefab, message);
        return goPopupPrefab;
    }

    /// <summary>
    /// Chooses between two fixed layers, following the branches below, and applies the result to
    /// the whole popup through ChangeLayer.
    /// </summary>
    static void SetPopupLayer(GameObject popUpObject)
    {
        int GameUIAnchor2DLayer = 9;
        int PopupMainUIAnchor2DLayer = 14;

        // 게임 모드 중인 경우
        if (AppEnvironment.Instance.IsGameMode() == true)
        {
            // 콜렉션 창이 켜져 있지 않은 경우 풀팝업이 나오도록 처리한다.
            if (LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Collection) == false)
            {
                ChangeLayer(popUpObject, PopupMainUIAnchor2DLayer);
            }
            // 콜렉션 창이 열려 있는 경우는 게임내 팝업이 나오도록 처리한다.
            else
            {
                ChangeLayer(popUpObject, GameUIAnchor2DLayer);
            }
        }
        // 게임 모드가 아닌 경우는 게임내 팝업이 나오도록 처리한다
        else
        {
            ChangeLayer(popUpObject, GameUIAnchor2DLayer);
        }
    }

    /// <summary>
    /// Sets the layer on the object, then depth-first on every descendant. A child that has its own
    /// children is set once here and again at the start of the recursive call, with the same
    /// result.
    /// </summary>
    static void ChangeLayer(GameObject popUpObject, int layer2D)
    {
        popUpObject.layer = layer2D;

        for (int childIndex = 0; childIndex < popUpObject.transform.childCount; childIndex++)
        {
            popUpObject.transform.GetChild(childIndex).gameObject.layer = layer2D;
            if (popUpObject.transform.GetChild(childIndex).childCount != 0)
            {
                ChangeLayer(popUpObject.transform.GetChild(childIndex).gameObject, layer2D);
            }
        }

    }

    /// <summary>
    /// Keeps the prefab's own event function unchanged. It calls SetSallyLoading(false, false),
    /// shows the NetworkError domain text, turns cancel off and unblocks buttons.
    /// </summary>
    public static void ShowNetworkErrorPopup()
    {
        OcDebug.LogWarning("Popup Network Error!");

        SceneManager.Instance.SetSallyLoading(false, false);

        string message = EmbeddedMessage.Instance.GetNetworkErrorMessage(ServerStatus.Domain.NetworkError);
        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);

        if (null == popupObject)
        {
            return;
        }
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        // UnBlock runs only after the popup exists. When the anchor is missing, the method returns
        // earlier and leaves button blocking as it was.
        BlockButtonController.UnBlock();
        // Moves the popup 1000 further along negative z, from basePositionZ -1200 to -2200. That
        // is beyond every z value defined in this class.
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }

    public static void ShowNetworkTryAgainPopup()
    {
        OcDebug.LogWarning("Popup Network TryAgain!");

        SceneManager.Instance.SetSallyLoading(false, false);

        string message = EmbeddedMessage.Instance.GetNetworkErrorMessage(ServerStatus.Domain.TryAgainError);
        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);

        if (null == popupObject)
        {
            return;
        }
        // Passes null explicitly, which replaces any event function the prefab holds; the
        // parameterless ShowNetworkErrorPopup does not do this.
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(null);
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }
    /// <summary>
    /// Overload that reports success. It returns false when no notice anchor exists, and
    /// errorDomain selects the message text.
    /// </summary>
    public static bool ShowNetworkErrorPopup(PopUp_Text_OK.EventFunction eventFunc, ServerStatus.Domain errorDomain = ServerStatus.Domain.NetworkError)
    {
        OcDebug.LogWarning("Popup Network Error!");

        SceneManager.Instance.SetSallyLoading(false, false);

        string message = EmbeddedMessage.Instance.GetNetworkErrorMessage(errorDomain);
        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);
        if (null == popupObject)
        {
            return false;
        }
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(eventFunc);
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
        return true;
    }

    /// <summary>
    /// Unlike the other Show… methods, this one neither logs nor calls SetSallyLoading. It switches
    /// the button to its retry sprite before turning cancel off.
    /// </summary>
    public static void ShowNetworkRetryPopup(PopUp_Text_OK.EventFunction eventFunc, ServerStatus.Domain errorDomain = ServerStatus.Domain.NetworkError)
    {
        string message = EmbeddedMessage.Instance.GetNetworkErrorMessage(errorDomain);
        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);
        if (null == popupObject)
        {
            return;
        }
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(eventFunc);
        popupObject.GetComponent<PopUp_Text_OK>().SetBtnSpriteRetryMode();
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }

    public static void ShowHSPErrorPopup()
    {
        OcDebug.LogWarning("Popup HSP Error!");

        SceneManager.Instance.SetSallyLoading(false, false);

        string message = EmbeddedMessage.Instance.GetNetworkErrorMessage(ServerStatus.Domain.HSPError);
        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);

        if (null == popupObject)
        {
            return;
        }
        // Confirming this popup calls Application.Quit, which the Unity editor ignores.
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(Application.Quit);
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }

    public static void ShowAssetBundleErrorPopup()
    {
        SceneManager.Instance.SetSallyLoading(false, false);

        // Uses fixed English text rather than a localized message.
        string message = "Loading Image Error";

        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);

        if (null == popupObject)
        {
            return;
        }
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(
            delegate()
            {
                // Confirming calls AppEnvironment.Disconnected(false).
                AppEnvironment.Instance.Disconnected(false);
            }
        );
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }

    /// <summary>
    /// Generic error popup for a caller-supplied message and event function. It gets the same
    /// loading, cancel, unblock and z handling as the network variants.
    /// </summary>
    public static void ShowErrorPopup(string message, PopUp_Text_OK.EventFunction eventFunc)
    {
        OcDebug.LogWarning("Popup Common Error!");

        SceneManager.Instance.SetSallyLoading(false, false);

        GameObject popupObject = SetErrorPopUpOn(message, string.Empty);
        if (null == popupObject)
        {
            return;
        }
        popupObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(eventFunc);
        popupObject.GetComponent<PopUp_Text_OK>().SetCancelOff();

        BlockButtonController.UnBlock();
        popupObject.transform.localPosition = new Vector3(popupObject.transform.localPosition.x, popupObject.transform.localPosition.y, popupObject.transform.localPosition.z - 1000f);
    }
}

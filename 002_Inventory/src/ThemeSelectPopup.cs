/*
 * Popup for choosing a machine's theme. OpenManual records the finish callback and the current
 * choice from ThemeManager, draws the header, then asks ThemeManager for the theme list and builds
 * one list item per open theme plus a trailing coming-soon item. Item callbacks change the
 * selection and the header art, or open the embedded lock popup. Closing sends the selection to
 * the server and reports whether it changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThemeSelectPopup : MonoBehaviour {
    public delegate void OnFinished(bool changed);

    private SolreVel.GameID selectedGameId;
    private int selectedThemeId;
    private int prevSelectedThemeId;
    private OnFinished onFinished = null;
    private GameObject lockPopup;

	// Use this for initialization
	void Awake() {
		// ThemeLockPopup.SetInfo also assigns the target and function name on a "Button (Go)" that
		// it finds under its own transform.
		lockPopup = GameUtility.FindRecursively(transform, "Popup (Locked)");
		lockPopup.SetActive(false);
		// GOTO버튼
		UIButtonMessage go = GameUtility.FindRecursively<UIButtonMessage>(lockPopup.transform, "Button (Go)");
        go.target = this.gameObject;
        go.functionName = "OnClickGo";
    }

    void Start()
    {
        // 닫기
        UIButtonMessage close = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Close)");
        if (null == close) {
            return;
        }
        close.target = this.gameObject;
        close.functionName = "OnClickClose";
    }

    public void OpenManual(SolreVel.GameID gameId, OnFinished onFinish)
    {
        onFinished = onFinish;
        selectedGameId = gameId;
        // Both ids start equal, so the changed flag passed to onFinished is false unless an item
        // changes the selection.
        prevSelectedThemeId = selectedThemeId = ThemeManager.Instance.GetSelectedThemeId(selectedGameId);
        SetCommon();
        // RefreshList runs only after a successful list reply; on an error no items are built.
        ThemeManager.Instance.RequestList(selectedGameId, RefreshList);
    }

    #region 화면갱신

    private void SetCommon()
    {
        // 기계별 분류
        ChangeCharacter();

        UISprite title = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Name)", false);
        title.spriteName = string.Format("costume_title_{0}", selectedGameId);
        title.GetComponent<SpriteLocalization>().MakeLocalization();

        UISysFontLabel3 Desc = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Desc)", false);
        UISysFontLabel3 DescShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (DescShadow)", false);
        string strDesc = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ThemeDescription);
        strDesc = string.Format(strDesc, MessageStr.GetCharNameStr(selectedGameId, 1));
        Desc.Text = strDesc;
        DescShadow.Text = strDesc;
    }

    private void ChangeCharacter()
    {
        UISprite bg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Character)", false);
        GameObject resPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Popup02", string.Format("Atlas_SelectThemeThumbnail_{0}", selectedGameId));
        bg.atlas = resPrefab.GetComponent<UIAtlas>();
        // The header art name is the game id followed by a two-digit theme id, so theme 3 ends in
        // "_th03".
        bg.spriteName = string.Format("{0}_th{1:00}", selectedGameId, selectedThemeId);
        bg.MakePixelPerfect();
    }

    private void RefreshList()
    {
        // Returns quietly if the list, either item template or the grid is missing.
        GameObject scrollView = GameUtility.FindRecursively(transform, "List");
        if (null == scrollView)
            return;

        GameObject listItemOrigin = GameUtility.FindRecursively(scrollView.transform, "ListItem");
        if (null == listItemOrigin)
            return;
        GameObject comingSoonItemOrigin = GameUtility.FindRecursively(scrollView.transform, "ListItem (Coming soon)");
        if (null == comingSoonItemOrigin)
            return;

        GameObject grid = GameUtility.FindRecursively(scrollView.transform, "Grid");
        if (null == grid)
            return;

        List<ThemeManager.StageTheme> themeList = ThemeManager.Instance.GetThemeList();

        foreach (ThemeManager.StageTheme theme in themeList)
        {
            if (!theme.IsOpen())
                continue;

            // The local named gameObject hides the component's own property, which is why the
            // popup is passed as this.gameObject.
            GameObject gameObject = NGUITools.AddChild(grid.gameObject, listItemOrigin);
            gameObject.name = GetListItemName(theme.themeId);
            // !활성화
            gameObject.SetActive(true);

            ThemeListItem item = gameObject.GetComponent<ThemeListItem>();
            item.SetThemeInfo(this.gameObject, theme, selectedThemeId == theme.themeId, OnCheckStateChange, OnOpenLockPopup);
        }

        // Coming Soon 은 최하단으로 내린다.
        GameObject commingSoon = NGUITools.AddChild(grid.gameObject, comingSoonItemOrigin);
        // Items are named ListItem plus a two-digit id and the grid sorts its children by name, so
        // "ListItem99" lands after ids 1 to 98.
        commingSoon.name = "ListItem99";
        // 활성화
        commingSoon.SetActive(true);

        ThemeListItemComingSoon item2 = commingSoon.GetComponent<ThemeListItemComingSoon>();
        item2.SetThemeInfo(selectedGameId);

        grid.GetComponent<UIGrid>().sorted = true;
        grid.GetComponent<UIGrid>().Reposition();
    }

    private static string GetListItemName(int themeId)
    {
        return string.Format("ListItem{0:00}", themeId);
    }
    #endregion

    // 선택된 themeid로 상단 이미지를 변경한다.
    private void OnCheckStateChange(int themeId)
    {
        selectedThemeId = themeId;
        // 상단 이미지를 바꾼다.
        ChangeCharacter();
    }

    #region 버튼 액션 이벤트
    void OnClickClose() {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
        // The selection is applied even when unchanged. The popup closes and onFinished runs only
        // when RequestApply calls back, which it skips on most error replies.
        ThemeManager.Instance.RequestApply(selectedGameId, selectedThemeId, () =>
        {
            LazyPopupManager.Instance.Close(SolreVel.PopupName.SelectTheme);
            if (onFinished != null) {
                bool changed = (prevSelectedThemeId != selectedThemeId);
                onFinished(changed);
            }
        });
    }

	/// <summary>
	/// Activates the lock popup.
	/// </summary>
	void OnOpenLockPopup(int themeId)
	{
        OpenPopup(lockPopup);
        // On close the theme is fetched again and its list item rebuilt from it, so the item
        // reflects the theme's current data before the lock popup closes.
        lockPopup.GetComponent<ThemeLockPopup>().SetInfo(selectedGameId, themeId, () =>
        {
            ThemeManager.StageTheme theme = ThemeManager.Instance.GetTheme(themeId);
            ThemeListItem item = GameUtility.FindRecursively<ThemeListItem>(this.gameObject.transform, GetListItemName(themeId));
            item.SetThemeInfo(gameObject, theme, selectedThemeId == theme.themeId, OnCheckStateChange, OnOpenLockPopup);

            ClosePopup(lockPopup);
        });
    }

    private void OpenPopup(GameObject popup)
    {
        // An already active popup is left alone, so its open transition is not replayed.
        if (popup.activeSelf) return;

        popup.SetActive(true);
        popup.GetComponent<PopupTransition>().Open();
    }


    private void ClosePopup(GameObject popup)
    {
        // The handler is set before Close so the object is deactivated only after the transition
        // finishes; each call replaces any earlier handler.
        popup.GetComponent<PopupTransition>().OnCloseFinished = () => {
            popup.SetActive(false);
        };
        popup.GetComponent<PopupTransition>().Close();
    }
    #endregion
}

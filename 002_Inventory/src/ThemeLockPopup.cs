/*
 * Popup explaining why a machine theme is locked. SetInfo stores the game, the theme id and the
 * close callback, then builds the thumbnail, the button wiring, the caption, the description and
 * the language-specific button background. Theme 1 sends the player to the machine unlock popup,
 * theme 2 sends them to the collection page, and any other id only logs a warning. The close
 * callback is how the owner hears back.
 */
using UnityEngine;

public class ThemeLockPopup : MonoBehaviour
{
    private GameUtility.EventHandler onClose = null;
    private SolreVel.GameID selectedGameId;
    private int selectedThemeId;

    public void SetInfo(SolreVel.GameID gameId, int themeId, GameUtility.EventHandler handlerClose)
    {
        selectedGameId = gameId;
        selectedThemeId = themeId;

        
        onClose = handlerClose;

        OnLocalization();
    }




    private void OnLocalization()
    {
        //BG
        UISprite bg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Character)", false);
        GameObject resPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Popup02", string.Format("Atlas_SelectThemeThumbnail_{0}", selectedGameId));
        bg.atlas = resPrefab.GetComponent<UIAtlas>();
        // Theme ids are zero-padded to two digits, so theme 2 of a game gives a sprite name ending
        // in "_th02".
        bg.spriteName = string.Format("stage_cover_s_{0}_th{1:00}", selectedGameId, selectedThemeId);
        bg.MakePixelPerfect();
        

        // Close
        UIButtonMessage close = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Close)", false);
        close.target = this.gameObject;
        // UIButtonMessage invokes the method by name, so OnClickClose and OnClickGo must keep
        // these names.
        close.functionName = "OnClickClose";

        // 이동
        UIButtonMessage move = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Go)", false);
        move.target = this.gameObject;
        move.functionName = "OnClickGo";

        UISprite label = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Caption)", false);
        label.spriteName = (selectedThemeId == 1) ? "costume_bt_text_tounlock" : "costume_bt_text_go";
        label.GetComponent<SpriteLocalization>().MakeLocalization();

        // TEXT
        string lockDesc = string.Empty;
        // Theme 1 fills a single placeholder with the character name, theme 2 also passes the
        // literal 2 as a second argument, and any other id leaves the text empty.
        switch (selectedThemeId)
        {
            case 1:
                lockDesc = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CostumeLock1);
                lockDesc = string.Format(lockDesc, MessageStr.GetCharNameStr(selectedGameId, 1));
                break;
            case 2:
                lockDesc = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CostumeLock2);
                
                lockDesc = string.Format(lockDesc, MessageStr.GetCharNameStr(selectedGameId, 1), 2);
                break;
            default:
                OcDebug.LogWarning("Missing ThemeID : " + selectedThemeId.ToString());
                break;
        }

        UISysFontLabel3 Desc = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Desc)", false);
        Desc.Text = lockDesc;

        // The variable names are crossed with the objects they find: under Japanese the object
        // named "ButtonBg (Jp)" is shown, otherwise "ButtonBg (Eng)" is shown. If either object is
        // missing, both are left untouched.
        GameObject jpButtonBg = GameUtility.FindRecursively(transform, "ButtonBg (Eng)", false);
        GameObject engButtonBg = GameUtility.FindRecursively(transform, "ButtonBg (Jp)", false);
        if (null == jpButtonBg || null == engButtonBg) {
            return;
        }
        jpButtonBg.SetActive(false);
        engButtonBg.SetActive(false);
        if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp) {
            engButtonBg.SetActive(true);
        } else {
            jpButtonBg.SetActive(true);
        }
    }

    private void OnClickClose()
    {

        // 부모에서 한번더 받는다.
        if(null != onClose)
        {
            // 파괴
            onClose();
        }
        
    }

    private void OnClickGo()
    {
        switch(selectedThemeId)
        {
            case 1:   // 잠금해제 팝업을 띄운다.
                {
                    GameObject ret = LazyPopupManager.Instance.Open(SolreVel.PopupName.MachineUnlock);
                    // The close callback is passed on to the unlock popup instead of being called
                    // here.
                    ret.GetComponent<MachineUnlockPopup>().OpenManual(selectedGameId, onClose);
                } break;
            case 2:  // 스탬프 모음의 캐릭터 페이지로 이동한다.
                {
                    // When the collection popup is already open, the theme selection popup is
                    // closed instead of opening another collection; either way the close callback
                    // runs afterwards.
                    if (LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Collection))
                        LazyPopupManager.Instance.Close(SolreVel.PopupName.SelectTheme);
                    else
                    {
                        GameObject ret = LazyPopupManager.Instance.Open(SolreVel.PopupName.Collection);
                        ret.GetComponent<CollectionMainController>().OpenManual(selectedGameId, 1);
                    }
                    
                    if (null != onClose)
                    {
                        // 팝업들 파괴
                        onClose();
                    }   
                    
                } break;

            default:
                OcDebug.LogWarning("Missing ThemeId");
                break;
        }
    }
}

/*
 * Holds the login panel widgets of the logo scene and gives GameLogo_Main ways to show, hide and
 * read them. Awake caches the start button, the member id label and input and the URL label from
 * "Panel (Login)", fills the URL label from NetManager and adds an instance of the default title
 * screen. OnLocalization sets the start caption and subtitle sprites by language. OnGUI draws a
 * column of buttons only when cheat buttons are allowed. These buttons switch the server zone and
 * URL, or change and save the language and run OnLocalization again.
 */
using UnityEngine;

public class GameLogo_View : MonoBehaviour
{
    //--------------------------------------------------------------------------
    //  Member
    //--------------------------------------------------------------------------
    private UIInput   midInput;
    private UILabel   midLabel;
    private UILabel   urlLabel;
    private UIButtonMessage startBtnMsg;

    //--------------------------------------------------------------------------
    //  Unity Event
    //--------------------------------------------------------------------------
    void Awake()
    {
        GameObject loginPanel = GameUtility.FindFast("Panel (Login)", "FastFind");

        startBtnMsg = GameUtility.FindRecursively<UIButtonMessage>(loginPanel, "Button (Start)");
        // midLabel and midInput both come from the "MidInput" object, and GetMemberId reads the id
        // from this label.
        midLabel = GameUtility.FindRecursively<UILabel>(loginPanel, "MidInput");
        urlLabel = GameUtility.FindRecursively<UILabel>(loginPanel, "Label (Url)");
        midInput = GameUtility.FindRecursively<UIInput>(loginPanel, "MidInput");
        // The URL is set before any cheat button can change it; GetManualServerUrl returns
        // whatever this label holds.
        urlLabel.text = NetManager.Instance.URL;

        GameObject titleScreenObj = GameUtility.LoadResources("AssetBundle/TitleScreen/TitleScreen (Default)");
        
        // A copy of the loaded prefab is added under the login panel; the loaded resource itself
        // is left unchanged.
        GameUtility.AddChild(loginPanel, Instantiate(titleScreenObj) as GameObject);
    }

    void Start()
    {
        OnLocalization();
    }

    void OnLocalization()
    {
        GameObject loginPanel = GameUtility.FindFast("Panel (Login)", "FastFind");

        UISprite subtitleSprite = GameUtility.FindRecursively<UISprite>(loginPanel.transform, "Sprite (SubTitle)");
        // The caption sprite is looked up under the start button, not directly under the panel.
        UISprite startSprite = GameUtility.FindRecursively<UISprite>(GameUtility.FindRecursively(loginPanel.transform, "Button (Start)").transform, "Sprite (Caption)");

        switch(AppEnvironment.Instance.PlayerPref.Language)
        {
            case OCLocalization.Language.Jp:
                startSprite.spriteName = "jp_start";
                subtitleSprite.spriteName = "SubTitle_Jp";
                subtitleSprite.gameObject.SetActive(true);
                break;

            case OCLocalization.Language.Ta:
                startSprite.spriteName = "eng_start";
                subtitleSprite.spriteName = "SubTitle_Ta";
                subtitleSprite.gameObject.SetActive(true);
                break;

            case OCLocalization.Language.Th:
                startSprite.spriteName = "eng_start";
                subtitleSprite.spriteName = "SubTitle_Th";
                subtitleSprite.MakePixelPerfect();
                subtitleSprite.gameObject.SetActive(true);                
                break;
                
            // Eng and any language not listed above get the English caption with the subtitle
            // hidden.
            default:
                startSprite.spriteName = "eng_start";
                subtitleSprite.gameObject.SetActive(false);
                break;

        }

        // Runs after every branch so the subtitle sprite is resized to suit the sprite name it was
        // just given.
        subtitleSprite.MakePixelPerfect();
    }

    //--------------------------------------------------------------------------
    //  Public Methods
    //-------------------------------------------------------------------------    
    public void SetStartCallback(System.Action action)
    {
        // Replaces any earlier action, so only the last callback set runs when the button is
        // pressed.
        startBtnMsg.onAction = action;
    }

    public void SelectInput()
    {
        midInput.selected = true;
    }

    public void HideManualLogin()
    {
        midLabel.gameObject.SetActive(false);
        urlLabel.gameObject.SetActive(false);
        startBtnMsg.gameObject.SetActive(false);
    }

    public void ShowManualLogin()
    {
        startBtnMsg.gameObject.SetActive(true);

        // On mobile, only the start button appears; the id and URL stay hidden because login goes
        // through HSP.
        if (!GameUtility.IsMobileDevice())
        {
            midLabel.gameObject.SetActive(true);
            urlLabel.gameObject.SetActive(true);
            // The prompt overwrites the label each time it is shown, so an id that is not retyped
            // reads back as "Press Input:".
            midLabel.text = "Press Input:";
        }
    }

    public string GetMemberId()
    {
        return midLabel.text;
    }

    public string GetManualServerUrl()
    {
        return urlLabel.text;
    }

    /// <summary>
    /// OnGUI can run several times per frame; buttonIndex starts at 0 on each call, so the buttons
    /// keep the same positions.
    /// </summary>
    void OnGUI()
    {
        if (AppEnvironment.IsShowCheatButton() == false)
            return;

        int buttonIndex = 0;

        if (AutoButton(ref buttonIndex, "qa") == true)
        {
            AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.QA;
            urlLabel.text = NetManager.UrlQa;
            // Each server button also finds the NetManager object by name and turns EncryptOn on.
            GameObject.Find("NetManager").GetComponent<NetManager>().EncryptOn = true;
        }

        if (AutoButton(ref buttonIndex, "stage") == true)
        {
            AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.Stage;
            urlLabel.text = NetManager.UrlStage;
            GameObject.Find("NetManager").GetComponent<NetManager>().EncryptOn = true;
        }

        if (AutoButton(ref buttonIndex, "dev_tallafen") == true)
        {
            AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.Dev;
            urlLabel.text = NetManager.UrlDevTallafen;
            GameObject.Find("NetManager").GetComponent<NetManager>().EncryptOn = true;
        }

        if (AutoButton(ref buttonIndex, "dev_dorrofen") == true)
        {
            AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.Dev;
            urlLabel.text = NetManager.UrlDevDorrofen;
            GameObject.Find("NetManager").GetComponent<NetManager>().EncryptOn = true;
        }
        
        if (AutoButton(ref buttonIndex, "line_alpha") == true)
        {
            AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.LineAlpha;
            urlLabel.text = NetManager.UrlLineAlpha;
            GameObject.Find("NetManager").GetComponent<NetManager>().EncryptOn = true;
        }

        // The extra increment leaves one empty slot between the server buttons and the language
        // buttons.
        buttonIndex++;

        if (AutoButton(ref buttonIndex, "Jp") == true)
        {
            AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Jp;
            AppEnvironment.Instance.SavePlayerPerference();
            // SendMessage calls OnLocalization on every component of this GameObject, and
            // DontRequireReceiver means nothing is raised if none has it.
            SendMessage("OnLocalization", SendMessageOptions.DontRequireReceiver);
        }

        if (AutoButton(ref buttonIndex, "Ta") == true)
        {
            AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Ta;
            AppEnvironment.Instance.SavePlayerPerference();
            SendMessage("OnLocalization", SendMessageOptions.DontRequireReceiver);
        }

        if (AutoButton(ref buttonIndex, "Th") == true)
        {
            AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Th;
            AppEnvironment.Instance.SavePlayerPerference();
            SendMessage("OnLocalization", SendMessageOptions.DontRequireReceiver);
        }

        if (AutoButton(ref buttonIndex, "Eng") == true)
        {
            AppEnvironment.Instance.PlayerPref.Language = OCLocalization.Language.Eng;
            AppEnvironment.Instance.SavePlayerPerference();
            SendMessage("OnLocalization", SendMessageOptions.DontRequireReceiver);
        }

    }

    /// <summary>
    /// Lays out buttons upward from half the screen height, using x as a 40-pixel step and gab as
    /// the button height. For example, on a 1080-pixel screen, index 0 is at y 540 and index 1 at y
    /// 500. After the five server buttons and the skipped slot, "Jp" is at 540 - 40 * 6 = 300. The
    /// index is advanced after each use.
    /// </summary>
    bool AutoButton(ref int index, string text = "")
    {
        float height = Screen.height - (Screen.height * 0.5f);
        float x      = 40.0f;
        float width  = 100.0f;
        float gab    = 40.0f;

        GUI.contentColor = Color.white;


        float xPos = 10.0f;
        float yPos = height - (x * index++);
        
        return GUI.Button(new Rect(xPos, yPos, width, gab), text);
    }
}

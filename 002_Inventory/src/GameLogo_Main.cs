/*
 * Drives the login step of the logo scene. Awake stops sound, online checks and the coin timer,
 * and switches the app into GameLogo mode. Start and the start button both check the network
 * first. On mobile they log in through LD_HSPController, whose callback leads to GameStart;
 * elsewhere the manual login fields are shown and a click runs GameStart. GameStart picks the
 * server URL, works out the member number, marks the app as reconnecting, checks free disk space
 * and then starts the asset bundle download; most failures return to the manual login view.
 */
using UnityEngine;

public class GameLogo_Main : MonoBehaviour
{
    //--------------------------------------------------------------------------
    //  Constant
    //--------------------------------------------------------------------------
    // 클라이언트를 설치하는데 필요한 최소한의 공간(200MB)
    private const int LimitFreeDiskSpace = 200;

    //--------------------------------------------------------------------------
    //  Member
    //--------------------------------------------------------------------------
    GameLogo_Download downloader;
    GameLogo_View view;

    //--------------------------------------------------------------------------
    //  Unity Event
    //--------------------------------------------------------------------------
    void Awake()
    {
        SoundDefine.AllStop();
        OnlineInfoManager.Instance.StopOnlineCheck();
        IncreaseCoinManager.Instance.StopTime();

        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.GameLogo);

        // Both components must be on this same GameObject, because Start and GameStart use them
        // without null checks.
        view = GetComponent<GameLogo_View>();
        downloader = GetComponent<GameLogo_Download>();
    }

    void Start()
    {
        view.SetStartCallback(OnClickStart);
        view.HideManualLogin();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // The error popup gets ShowManualLogin as its callback, so the user can retry with the
            // start button.
            PopUpManager.ShowNetworkErrorPopup(view.ShowManualLogin, ServerStatus.Domain.NetworkError);
            return;
        }

        if (GameUtility.IsMobileDevice())
        {
            LD_HSPController.Instance.SetCallback(CallbackHSPLogin);

            // Reconnecting is set to true in GameStart, so when the logo scene is entered again,
            // mobile waits for the button instead of logging in by itself.
            if (AppEnvironment.Instance.Reconnecting)
                view.ShowManualLogin();
            else
                LD_HSPController.Instance.StartLogin();
        }
        else
        {
            view.ShowManualLogin();
        }
    }

    public void CallbackHSPLogin(bool bSuccess, bool isPlayable)
    {
        // Both flags are required. A failed login or a non-playable result only shows the manual
        // login again.
        if (bSuccess && isPlayable)
        {
            // The member number comes from HSPCore and is stored before GameStart, which only
            // reads it on the non-mobile path.
            GlobalService.Instance.Player.MemberNo = HSPCore.GetInstance().GetMemberNo();

            GameStart();
        }
        else
        {
            view.ShowManualLogin();
        }
    }

    //--------------------------------------------------------------------------
    //  Public Methods
    //--------------------------------------------------------------------------
    public void OnClickStart()
    {
        view.HideManualLogin();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopUpManager.ShowNetworkErrorPopup(view.ShowManualLogin, ServerStatus.Domain.NetworkError);
            return;
        }

        if (GameUtility.IsMobileDevice())
        {
            // The callback is registered again here because GameStart clears it before the
            // download.
            LD_HSPController.Instance.SetCallback(CallbackHSPLogin);
            LD_HSPController.Instance.StartLogin();
            return;
        }
        else
        {
            GameStart();
        }
    }

    //--------------------------------------------------------------------------
    //  Protected Methods
    //--------------------------------------------------------------------------
    string GetSelectedServerUrl()
    {
        // The HSP server URL is used only on mobile with the HSPAuto launching zone; every other
        // case uses the URL label text, which the cheat buttons can change.
        if (GameUtility.IsMobileDevice())
        {
            if (Prototype.Instance.GetDozerLaunchingZone() == Prototype.DozerLaunchingZone.HSPAuto)
            {
                return LD_HSPController.Instance.GetGameServerUrl();
            }
            else
            {
                return view.GetManualServerUrl();
            }
        }
        else
        {
            return view.GetManualServerUrl();
        }
    }

    void GameStart()
    {
        AppEnvironment.Instance.Connected = true;
        NetManager.Instance.URL = GetSelectedServerUrl();

        if (GameUtility.IsMobileDevice())
        {
            if (LD_HSPController.IsInvalidate())
            {
                PopUpManager.ShowHSPErrorPopup();
                return;
            }

            // Guest mode is on exactly when HSPLine reports the account as not authorized.
            AppEnvironment.Instance.HSPGuestMode = (HSPLine.IsAccountAuthorized() == false);
        }
        else
        {
            string id = view.GetMemberId();

            if (string.IsNullOrEmpty(id))
            {
                view.ShowManualLogin();
                return;
            }
            //--------------------------------------------------------------
            // 길이를 보고 그에 맞는 변환값을 가지도록 해 준다.
            // -------------------------------------------------------------
            if (id.Length == 3)
            {
                id = string.Format("4105000000058{0}", id);
            }
            else if (id.Length == 5)
            {
                id = string.Format("41050000000{0}", id);
            }
            else if (id.Length == 6)
            {
                id = string.Format("4105000000{0}", id);
            }

            // The id is parsed straight into the player's MemberNo. A non-numeric id, such as the
            // "Press Input:" prompt left in the label, fails the parse, leaves MemberNo at 0 and
            // shows the manual login again.
            if (!long.TryParse(id, out GlobalService.Instance.Player.MemberNo))
            {
                view.ShowManualLogin();
                return;
            }
        }

        AppEnvironment.Instance.Reconnecting = true;

        // Clearing the callback keeps a later HSP callback from running GameStart a second time.
        LD_HSPController.Instance.SetCallback(null);

        int freeSpace = UnityStarFish.DeviceDiskUtil.GetFreeDiskspace();
        OcDebug.LogWarning(string.Format("Free DiskSpace = {0}", freeSpace));

        // When there is too little space, the error popup returns to the manual login instead of
        // starting the download.
        if (freeSpace < LimitFreeDiskSpace)
        {
            PopUpManager.ShowErrorPopup(MessageStr.GetLocalizationText(MessageStr.LocalizationId.NotEnougthDiskSpace), view.ShowManualLogin);
            return;
        }

        downloader.StartLoadAssetBundle();
    }
}

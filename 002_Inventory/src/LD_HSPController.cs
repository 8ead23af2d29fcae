/*
 * Wraps the HSPCore platform SDK for the game. Start creates the core and registers this object as
 * a before/after login and reset listener. The controller then drives three flows: explicit logins
 * (StartLogin with LoginCB), silent re-logins after the app returns from background
 * (OnApplicationPause → TestAppLink → RequestAppLink → coroutine → AppLinkLoginCB), and account
 * mapping and service-property checks. Entry points set loginProcessing before calling the SDK,
 * and the callbacks or OnClose clear it, so a second request is ignored while one is pending. Each
 * callback disposes its HSPResult on every path and reports through loginCallback, the loading
 * indicator or AppEnvironment.Disconnected.
 */
using UnityEngine;
using System;
using System.Security;
using System.Collections;

#pragma warning disable 0219

public class LD_HSPController : MonoBehaviour, HSPUiLauncher.HSPUiEventListener, HSPCore.HSPBeforeLoginListener, HSPCore.HSPBeforeResetAccountListener, HSPCore.HSPAfterLoginListener, HSPCore.HSPAfterResetAccountListener, HSPCore.HSPRequestMappingToAccountCB
{

    /// <summary>
    /// Identity passed to HSPCore.CreateInstance in InitHSP; read again each time InitHSP runs,
    /// including the call inside StartLogin.
    /// </summary>
    public static class HSPGameInfo
    {
        public static int GameNo = 0;
        public static string GameName = "YOUR_GAME_NAME";
        public static string GameVersion = "1.7.1";
    }

    /// <summary>
    /// Receives whether the SDK login succeeded and whether the account may play; LoginCB and
    /// OnClose invoke it.
    /// </summary>
    public delegate void LoginCallBack(bool bSuccess, bool isPlayable);

    /// <summary>
    /// Login callback for the background-return re-login; on certain errors it re-enters
    /// RequestAppLink with this same object, so tryAgainCount counts down across attempts.
    /// </summary>
    private class AppLinkLoginCB : HSPCore.HSPLoginCB
    {
        LD_HSPController controller;
        /// <summary>
        /// Attempts left; also scales the coroutine's delay (count × 2 seconds), so with the
        /// default 3 the waits are 6 s, then 4 s, then 2 s.
        /// </summary>
        public int tryAgainCount = 3;

        public AppLinkLoginCB(LD_HSPController hspCtrl, int cntRetry = 3)
        {
            this.controller = hspCtrl;
            tryAgainCount = cntRetry;
            // Constructing clears the success flag, so the controller counts as not logged in
            // until this callback reports success.
            controller.loginSuccessed = false;
        }

        public void OnLogin(HSPResult result, bool isPlayable)
        {
            OcDebug.LogInfomation(String.Format("AppLinkLoginCB.OnLogin()\n MNo = {0}\n Detail = {1}\n IsAccountAuthorized = {2}"
                , HSPCore.GetInstance().GetMemberNo(), result.GetDetail(), HSPLine.IsAccountAuthorized()));

            BlockButtonController.UnBlock();

            // Both flags are cleared before any branch, so every exit leaves the controller idle;
            // only the success path sets loginSuccessed again, and the retry path sets
            // loginProcessing again through RequestAppLink.
            controller.loginProcessing = false;
            controller.loginSuccessed = false;

            SceneManager.Instance.SetSallyLoading(false);

            // A non-playable account ends the session at once, whatever the result code.
            if (isPlayable == false)
            {
                result.Dispose();
                AppEnvironment.Instance.Disconnected(false);
                return;
            }

            if (result.IsSuccess())
            {
                // Outside guest mode, a login that succeeded but whose HSPLine account is not
                // authorized is treated as a disconnect rather than a success.
                if (AppEnvironment.Instance.IsGuestMode() == false && HSPLine.IsAccountAuthorized() == false)
                {
                    result.Dispose();
                    AppEnvironment.Instance.Disconnected(false);
                    return;
                }

                controller.loginSuccessed = true;
                OcDebug.LogDebug("HSP AppLink Login Success");

                SceneManager.Instance.SetSallyLoading(false);
            }
            else
            {
                // Only the four codes in IsRetryableError retry; with the default count of 3 the
                // decrement yields 2, then 1, then 0, giving three login attempts in all before
                // falling through.
                if (IsRetryableError(result.GetCode()))
                {
                    if (--tryAgainCount > 0)
                    {
                        result.Dispose();
                        controller.RequestAppLink(this);
                        return;
                    }

                }
                // Once retries are spent or the error is not retryable, an unauthorized non-guest
                // account disconnects; any other failure shows the error popup.
                if (AppEnvironment.Instance.IsGuestMode() == false && HSPLine.IsAccountAuthorized() == false)
                {
                    result.Dispose();
                    AppEnvironment.Instance.Disconnected(false);
                    return;
                }

                OcDebug.LogDebug("HSP AppLink Login Fail");
                PopUpManager.ShowHSPErrorPopup();
            }
            result.Dispose();
        }
    }

    /// <summary>
    /// Callback for the explicit login from StartLogin; unlike AppLinkLoginCB it never retries and
    /// forwards every outcome, including non-playable ones, to loginCallback when one is set.
    /// </summary>
    private class LoginCB : HSPCore.HSPLoginCB
    {
        LD_HSPController controller;

        public LoginCB(LD_HSPController hspCtrl)
        {
            this.controller = hspCtrl;
            controller.loginSuccessed = false;
        }

        public void OnLogin(HSPResult result, bool isPlayable)
        {
            OcDebug.LogDebug(String.Format("LoginCB.OnLogin()\n MNo = {0}\n Detail = {1}\n IsAccountAuthorized = {2}"
                                            , HSPCore.GetInstance().GetMemberNo(), result.GetDetail(), HSPLine.IsAccountAuthorized()));

            SceneManager.Instance.SetSallyLoading(false);
            BlockButtonController.UnBlock();

            controller.loginProcessing = false;
            controller.loginSuccessed = false;

            // Success is recorded only for playable accounts; a maintenance error also shows the
            // try-again popup.
            if (isPlayable)
            {
                if (result.IsSuccess())
                {
                    controller.loginSuccessed = true;
                    OcDebug.LogDebug("HSP Login Success");
                }
                else
                {
                    if (result.GetCode() == HSPError.SERVER_MAINTENANCE)
                    {
                        PopUpManager.ShowNetworkTryAgainPopup();
                    }

                    OcDebug.LogDebug("HSP Login Fail");
                }
            }
            if (controller.loginCallback != null)
            {
                // Runs before Dispose because it still reads result.IsSuccess().
                controller.loginCallback(result.IsSuccess(), isPlayable);
            }
            result.Dispose();

            SceneManager.Instance.SetSallyLoading(false);
        }
    }

    /// <summary>
    /// Checks the launching state once RequestHSPAble has loaded service properties; any state
    /// other than launched or testing disconnects and sends a warning report with the current stack
    /// trace.
    /// </summary>
    public class ServicePropertiesCB : HSPServiceProperties.HSPLoadServicePropertiesCB
    {
        public ServicePropertiesCB()
        {

        }

        public void OnServicePropertiesLoad(HSPResult result)
        {
            if (result.IsSuccess())
            {
                HSPServiceProperties serviceProperties = HSPCore.GetInstance().GetServiceProperties();
                string message = String.Format("HSP LaunchingState = " + serviceProperties.GetLaunchingState());
                OcDebug.LogDebug(message);

                if (serviceProperties.GetLaunchingState() != HSPServiceProperties.HSPLaunchingState.HSP_STATE_LAUNCHED
                    && serviceProperties.GetLaunchingState() != HSPServiceProperties.HSPLaunchingState.HSP_STATE_TESTING)
                {
                    // Zone이 올바르지 않을 경우
                    AppEnvironment.Instance.Disconnected(false);
                    ErrorReporter.Instance.SendReport(message, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
                }
            }
            result.Dispose();
        }
    }

    public LD_HSPController()
        : base()
    {

    }

    public static LD_HSPController Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Returns the fixed string when no HSPCore instance exists, so callers get a non-empty value
    /// before initialization.
    /// </summary>
    public static string GetHSPTicket()
    {
        if (HSPCore.GetInstance() == null)
        {
            return "123456789";
        }
        return HSPCore.GetInstance().GetTicket();
    }

    /// <summary>
    /// True when there is no core instance or its ticket is null or empty; the first test catches
    /// the missing instance before the fixed fallback ticket could hide it.
    /// </summary>
    public static bool IsInvalidate()
    {
        return HSPCore.GetInstance() == null || (String.IsNullOrEmpty(GetHSPTicket()));
    }

    public bool IsUiEvent()
    {
        return uiEventing;
    }

    public void SetPurchase(bool purchase)
    {
        purchaseing = purchase;
    }

    public bool IsHSPInitialize()
    {
        return this.hspInitialized;
    }

    /// <summary>
    /// Seconds spent in background: above 600 (ten minutes) OnApplicationPause disconnects, below 2
    /// it does nothing, and in between it re-logs in through TestAppLink.
    /// </summary>
    private const float disconnectTime = 600.0f;
    private const float shortSkipTime = 2.0f;
    private static LD_HSPController instance;
    private LoginCallBack loginCallback;
    /// <summary>
    /// Stamped when the app pauses; read by the two background-time checks.
    /// </summary>
    private DateTime pausedTime;
    private bool hspInitialized;
    /// <summary>
    /// True while an SDK request started here is outstanding; StartLogin and
    /// RequestMappingToAccount return early while it is set.
    /// </summary>
    private bool loginProcessing;
    private bool loginSuccessed;
    private bool uiEventing;
    private bool purchaseing;
    /// <summary>
    /// Cached from HSPConfiguration in InitHSP; decides which zone GetGameServerUrl assigns.
    /// </summary>
    private bool realLaunchingZone;

    void Awake()
    {
        // Instance stays null until Awake has run.
        instance = this;

        pausedTime = DateTime.Now;
        realLaunchingZone = false;
        // The UI listener is registered in Awake, before the core is created in Start.
        HSPUiLauncher.GetInstance().addUiEventListener(this);
    }

    // Use this for initialization
    void Start()
    {
        InitHSP();
    }

    void InitHSP()
    {
        // StartLogin runs this again before each fresh login, repeating the Add…Listener calls
        // each time.
        HSPCore.CreateInstance(HSPGameInfo.GameNo, HSPGameInfo.GameName, HSPGameInfo.GameVersion);
        hspInitialized = true;
        realLaunchingZone = HSPConfiguration.GetInstance().IsRealLaunchingZone();
        HSPCore.GetInstance().AddBeforeLoginListener(this);
        HSPCore.GetInstance().AddBeforeResetAccountListener(this);
        HSPCore.GetInstance().AddAfterLoginListener(this);
        HSPCore.GetInstance().AddAfterResetAccountListener(this);

    }
    public void SetCallback(LoginCallBack loginCb)
    {
        loginCallback = loginCb;
    }
    public string GetGameServerUrl()
    {
        // Side effect: sets AppEnvironment.Zone from the cached zone flag; the returned URL is the
        // WEBGAME server address with an http scheme prefixed.
        AppEnvironment.Instance.Zone = IsRealLaunchingZone() ? AppEnvironment.ServerZone.LineReal : AppEnvironment.ServerZone.LineAlpha;
        string address = HSPCore.GetInstance().GetServiceProperties().GetServerAddress(HSPServiceProperties.HSPServerName.WEBGAME);
        return "http://" + address;
    }

    public bool IsRealLaunchingZone()
    {
        return realLaunchingZone;
    }

    /// <summary>
    /// Re-login entry after returning from background; skipped when offline or while the purchase
    /// flag is set, and in game mode it opens the pause popup first.
    /// </summary>
    void TestAppLink()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (purchaseing)
        {
            return;
        }

        if (AppEnvironment.Instance.IsGameMode())
        {
            GPBaseMain.Instance.OpenPausePopup();
        }

        OcDebug.LogDebug("StartAppLinkLogin");
        RequestAppLink(new AppLinkLoginCB(this));
    }

    void RequestAppLink(AppLinkLoginCB cb)
    {
        // The request is marked pending before the delay, so StartLogin is blocked during the
        // wait.
        loginProcessing = true;
        StartCoroutine(StartAppLinkCoroutine(cb));
    }

    System.Collections.IEnumerator StartAppLinkCoroutine(AppLinkLoginCB cb)
    {
        SceneManager.Instance.SetSallyLoading(true, false);
        // Delay is tryAgainCount × 2 seconds, e.g. 3 → 6 s before the first attempt.
        yield return new WaitForSeconds(cb.tryAgainCount * 2);
        HSPCore.GetInstance().Login(true, cb);
    }

    /// <summary>
    /// Ignored when offline or while a request is pending, and clears the purchase flag. If already
    /// logged in, it reports success straight to loginCallback without contacting the SDK.
    /// </summary>
    public void StartLogin()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (loginProcessing)
        {
            return;
        }

        purchaseing = false;

        if (loginSuccessed)
        {
            OcDebug.LogInfomation("Aready Login Successed!");
            loginCallback(true, true);
            return;
        }

        loginProcessing = true;
        OcDebug.LogInfomation("Try HSP login");
        InitHSP();
        SceneManager.Instance.SetSallyLoading(true, false);
        HSPCore.GetInstance().Login(true, new LoginCB(this));

    }

    /// <summary>
    /// Requires an initialized core and no pending request; OnIdpIDMap clears loginProcessing when
    /// the SDK answers.
    /// </summary>
    public void RequestMappingToAccount()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (!hspInitialized)
        {
            return;
        }
        if (loginProcessing)
        {
            return;
        }
        OcDebug.LogDebug("RequestMappingToAccount");
        loginProcessing = true;
        HSPCore.GetInstance().RequestMappingToAccount(this);
    }

    /// <summary>
    /// Skipped in guest mode, when offline, or off mobile devices; ServicePropertiesCB handles the
    /// result.
    /// </summary>
    public void RequestHSPAble()
    {
        if (AppEnvironment.Instance.IsGuestMode())
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        OcDebug.LogDebug("RequestHSPAble");

        if (GameUtility.IsMobileDevice())
        {
            HSPServiceProperties serviceProperties = HSPCore.GetInstance().GetServiceProperties();
            serviceProperties.LoadServiceProperties(new ServicePropertiesCB());
        }
    }

    #region HSPUiEventListener implement

    public void OnShow()
    {
        uiEventing = true;
        OcDebug.LogDebug("HSPUiEventListener OnShow");
    }

    /// <summary>
    /// Closing SDK UI while a login is pending counts as a cancelled login: the pending flag is
    /// cleared and loginCallback receives (false, true).
    /// </summary>
    public void OnClose()
    {
        uiEventing = false;
        OcDebug.LogDebug("HSPUiEventListener OnClose, loginProcessing(" + loginProcessing.ToString() + ")");
        if (loginProcessing)
        {
            loginProcessing = false;
            SceneManager.Instance.SetSallyLoading(false);
            if (loginCallback != null)
            {
                loginCallback(false, true);
            }
        }
    }

    public void OnHide()
    {
        OcDebug.LogDebug("HSPUiEventListener OnHide");
    }
    #endregion HSPUiEventListener implement

    #region HSPCore.HSPAfterLoginListener
    public void OnAfterLogin()
    {
        OcDebug.LogDebug("OnAfterLogin");
    }

    public void OnAfterResetAccount()
    {
        OcDebug.LogDebug("OnAfterLogin");
    }
    #endregion HSPCore.HSPAfterLoginListener

    #region HSPCore.HSPBeforeLoginListener
    public void OnBeforeLogin()
    {
        OcDebug.LogDebug("OnBeforeLogin");
    }
    #endregion HSPCore.HSPBeforeLoginListener

    #region HSPCore.HSPBeforeResetAccountListener
    public void OnBeforeResetAccount()
    {
        OcDebug.LogDebug("OnBeforeResetAccount");
    }
    #endregion HSPCore.HSPBeforeResetAccountListener

    #region HSPCore.HSPRequestMappingToAccountCB
    public void OnIdpIDMap(HSPResult result)
    {
        OcDebug.LogDebug("LD_HSPController.OnIdpIDMap()");
        BlockButtonController.UnBlock();

        if (result.IsSuccess())
        {
            OcDebug.LogDebug("Request Mapping Success");
            // A successful mapping disconnects the current session.
            AppEnvironment.Instance.Disconnected(false);
        }
        else
        {
            OcDebug.LogDebug("Request Mapping Fail : " + result.GetDetail());
        }

        result.Dispose();

        loginProcessing = false;
    }
    #endregion HSPCore.HSPRequestMappingToAccountCB

    #region Application Status

    /// <summary>
    /// Does nothing until the core is initialized or while AppEnvironment is not connected. On
    /// pause it stamps the time. On resume it disconnects if offline, returns unless logged in,
    /// then chooses by elapsed time, e.g. 1 s → nothing, 30 s → TestAppLink, 700 s → disconnect for
    /// a long absence.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (hspInitialized == false)
        {
            return;
        }

        if (AppEnvironment.Instance.Connected == false)
        {
            return;
        }

        if (pauseStatus)
        {
            pausedTime = DateTime.Now;
        }
        else
        {
            // 네트워크에 접속하지 않을 경우 Offline
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                AppEnvironment.Instance.Disconnected(true);
                return;
            }

            if (loginSuccessed == false)
            {
                return;
            }

            if (CheckLongTimeInBackground())
            {
                AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NoConnectForLongTime);
            }
            else if (CheckShortTimeInBackground())
            {
                return;
            }
            else
            {
                TestAppLink();
            }
        }
    }

    bool CheckLongTimeInBackground()
    {
        return (DateTime.Now - pausedTime).TotalSeconds > disconnectTime;
    }

    bool CheckShortTimeInBackground()
    {
        return (DateTime.Now - pausedTime).TotalSeconds < shortSkipTime;
    }

    #endregion Application Status


    /// <summary>
    /// Push settings go straight to HSPConfiguration; nothing is cached here.
    /// </summary>
    public void SetUsePush(bool isUsePush)
    {
        HSPConfiguration.GetInstance().SetUsePush(isUsePush);
    }

    public bool IsUsePush()
    {
        return HSPConfiguration.GetInstance().IsUsePush();
    }

    /// <summary>
    /// Only these four SDK error codes let AppLinkLoginCB retry; every other code goes straight to
    /// failure handling.
    /// </summary>
    static bool IsRetryableError(int hspErrorCode)
    {
        switch (hspErrorCode)
        {
            case HSPError.INVALID_PARAM_APP_ID:
            case HSPError.INVALID_PARAM_TICKET:
            case HSPError.JSON_PARSING:
            case HSPError.NETWORK_RECIEVE_DATA:
                return true;

            default:
                return false;
        }
    }
}

/// <summary>
/// Common request fields, all filled at construction from the current player, session, device,
/// clock, game version and guest mode, so every request subclass carries them; retryReq starts
/// false.
/// </summary>
public class ReqBase
{
    public long memberNo;
    public string sessionToken;
    public string deviceType;
	public long requestId;
    public bool retryReq;

    public string clientVersion;
    public bool guestUser;

    public ReqBase()
    {
        memberNo = GlobalService.Instance.Player.MemberNo;
        sessionToken = UserDataManager.sessionToken;
        deviceType = UserDataManager.deviceType;
        requestId = GameUtility.GetNowUnixTime();
        retryReq = false;
        clientVersion = LD_HSPController.HSPGameInfo.GameVersion;
        guestUser = AppEnvironment.Instance.IsGuestMode();
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class ReqLogin : ReqBase
{
	// [PTV] 로그인 인증 키 수정 ( HSPTicke + MemberNo + DevideType )
	public string key;
	public string locale;			// Override로 사용한다.
}

public class ResLogin : ResBase
{
    public class CoolTimeItem
    {
        public int itemId;
        public DateTime provideDate;
    }
    
    public string sessionToken;
    public bool weekFirstLogin;
	public bool lineMessageReceive;
    public bool jackpotExposureFlag;
    public List<ResLogin.CoolTimeItem> userCooltimeItemList;
    public DateTime serverTime;
    public long dormancyStatus;
    public bool newInviteComeBackReward;
    public string regDate;
}

/// <summary>
/// 로그인
/// </summary>
public class DORTERIOLogin: DORTERIOBase
{
	private const string apiUrl = "/login";
	
    public static void Request(HttpCommand<ResLogin>.CompleteHandler callback) 
    {
        if (AppEnvironment.Instance.PlayerPref.savedMemberNumber != GlobalService.Instance.Player.MemberNo)
        {
            AppEnvironment.Instance.DeleteUserData();
        }

		var locale = AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion().ToLower();
		var deviceType = "android";
		#if UNITY_EDITOR
		deviceType = "android";
		#endif
		UserDataManager.locale = locale;
		UserDataManager.deviceType = deviceType;
		Request(locale, deviceType, callback);
    }
	
	public static void Request(string locale, string deviceType, HttpCommand<ResLogin>.CompleteHandler callback) 
	{
		var netManager = DontDestroy_Set.Instance.NetManager;
		OcDebug.LogDebug("******** GameServer URL : " + netManager.URL + " ********");
		
		// [PTV] line session token은 관리하지 않으므로, Login패킷을 보낼 때만 사용할 용도로 더미 아이디를 임시 저장합니다.
		// 만약 hsp token 발급 실패를 하는 경우, 서버에 문의(mail, slack)를 하여 조치해주세요.
		UserDataManager.sessionToken = "linedozer";
		NetManager.Instance.StartNetwork();
		
		var req = new ReqLogin();
		req.key = LD_HSPController.GetHSPTicket();
		req.locale = locale;
		req.deviceType = deviceType;
		HttpCommand<ResLogin>.MakeCommand(req, apiUrl, (res)=>
		{
			if (res.dozerResult.IsEqual(ServerStatus.Code.BlockUser))
			{
                // [겨울점검]_정지유저대비잠간코드
                PopUpManager.ShowNetworkErrorPopup(SceneManager.Instance.MoveToGameLogo, ServerStatus.Domain.BlockUserError);
			}
			else
			{
				callback(res);
			}
		});
	}
}

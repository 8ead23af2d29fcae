using UnityEngine;


public partial class HSPUnityPluginController : MonoBehaviour {
    
    
    /**=========================================================================================
     * 
     * HSPDetailedProfile 관련  
     * 
     *  -DetailedProfileNum에 대해 알려주는 함수들간에는 의존 관계가 있음
     * 
     *  -HSProfile.getDetailedProfileAsync() 대신에 
     *   MyProfile.getDetailedProfileAsync(long memberNo)으로 얻은 DetailedProfileNum에 대해서는 
     *   typeCode할당에 의해 제재 상태 관련 함수만 호출 가능
     */
    public static string hsp_detailedProfile_getPunishmentEndDate(int detailedProfileNum, int type)
    {
    	// Every call in this class goes to the static Java method with the quoted name through
    	// Unity's JNI bridge. Unity builds the JNI signature from the C# argument and return
    	// types. A change between int and long, bool and int, or to an array element type makes
    	// the lookup fail at runtime rather than at compile time.
    	return _activityClass.CallStatic<string>( "hsp_detailedProfile_getPunishmentEndDate", detailedProfileNum, type);
    }
    
    /// <summary>
    /// Pairs with hsp_detailedProfile_getIdpID below. Both take the same profile handle and code,
    /// so pass them the same values.
    /// </summary>
    public static bool hsp_detailedProfile_isIdpIDExposed(int detailedProfileNum, int code)
    {
    	return _activityClass.CallStatic<bool>( "hsp_detailedProfile_isIdpIDExposed", detailedProfileNum, code);
    }
    
    public static string hsp_detailedProfile_getIdpID(int detailedProfileNum, int code)
    {
    	return _activityClass.CallStatic<string>( "hsp_detailedProfile_getIdpID", detailedProfileNum, code);
    }
    
    /// <summary>
    /// The list crosses the bridge as a single string, not an array, so callers must parse it
    /// themselves.
    /// </summary>
    public static string hsp_detailedProfile_getPlayedGameNoList(int detailedProfileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_detailedProfile_getPlayedGameNoList", detailedProfileNum);
    }
    
    /// <summary>
    /// This is the read side of hsp_myProfile_reportGameUserData, which also carries the data as
    /// one string.
    /// </summary>
    public static string hsp_detailedProfile_getGameUserData(int detailedProfileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_detailedProfile_getGameUserData", detailedProfileNum);
    }
    

	/**=========================================================================================
     * 
     * HSPGame 관련  
     * 
     *  -IsSupported() : false 면 아래 정보 중 RedirectionURI 를 제외한 나머지 정보는 얻을 수 없음
     *  -HSPGame 으로 얻는 정보들은 파트너 등록 시점으로 고정되며, 변경시 파트너에 직접 문의 바람
     */
    
	public static string hsp_game_toString(int gameNum)
	{
		// gameNum identifies a game object held on the Java side. It is not the game number, which
		// hsp_game_getGameNo returns.
		return _activityClass.CallStatic<string>( "hsp_game_toString", gameNum);	
	}
	    
    public static int hsp_game_getGameNo(int gameNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_game_getGameNo", gameNum);
    }
    
    public static string hsp_game_getGameID(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getGameID", gameNum);
    }
    
    public static string hsp_game_getGameName(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getGameName", gameNum);
    }
    
    public static string hsp_game_getGameIconURL(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getGameIconURL", gameNum);
    }
    
    public static string hsp_game_getStatusCode(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getStatusCode", gameNum);
    }
    
    /// <summary>
    /// Member numbers are long throughout this class. Keep the return type long so it matches the
    /// Java signature.
    /// </summary>
    public static long hsp_game_getAdminMemberNo(int gameNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_game_getAdminMemberNo", gameNum);
    }
    
    public static string hsp_game_getRedirectionURL(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getRedirectionURL", gameNum);
    }
    
    public static string hsp_game_getBundleID(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getBundleID", gameNum);
    }
    
    public static string hsp_game_getCustomURL(int gameNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_game_getCustomURL", gameNum);
    }    
    
    public static bool hsp_game_isSupported(int gameNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_game_isSupported", gameNum);
    }
    
    public static bool hsp_game_isInstalled(int gameNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_game_isInstalled", gameNum);
    }
    
    public static bool hsp_game_launchApp(int gameNum, string requesterURI)
    {
    	return _activityClass.CallStatic<bool>( "hsp_game_launchApp", gameNum, requesterURI);
    }

    public static bool hsp_game_launchStore(int gameNum, string requesterURI)
    {
    	return _activityClass.CallStatic<bool>( "hsp_game_launchStore", gameNum, requesterURI);
    }

    public static bool hsp_game_launchAppOrStore(int gameNum, string requesterURI)
    {
    	return _activityClass.CallStatic<bool>( "hsp_game_launchAppOrStore", gameNum, requesterURI);
    }    


    /*
	 * HSPGame 리스트를 얻는다.
	 *	콜백 : 주어진 handler ID 값에 해당하는 HSPHandler 인터페이스의 callbackLoadGame() 호출
	 */
    public static void hsp_game_loadGames(int index, int count, int handlerNum)
    {
    	// Returns at once. The games arrive later through the callback of the handler identified
    	// by handlerNum; index and count select the page.
    	_activityClass.CallStatic( "hsp_game_loadGames", index, count, handlerNum);
    }

    public static void hsp_game_loadGames2(int[] gameNos, int handlerNum)
    {
    	// Calls the same Java name as hsp_game_loadGames. Java picks the overload from the
    	// argument types, so gameNos must stay int[] and handlerNum int for this form to be found.
    	_activityClass.CallStatic( "hsp_game_loadGames", gameNos, handlerNum);
    }

    /**=========================================================================================
     * 
     * HSPGameLog 관련  
     */
    public static string hsp_gameLog_toString(int gameLogNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameLog_toString", gameLogNum);
    }
    
    public static int hsp_gameLog_getGameNo(int gameLogNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_gameLog_getGameNo", gameLogNum);
    }
    
    public static string hsp_gameLog_getFirstPlayedDate(int gameLogNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameLog_getFirstPlayedDate", gameLogNum);
    }
    
    public static string hsp_gameLog_getLastPlayedDate(int gameLogNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameLog_getLastPlayedDate", gameLogNum);
    }
    
	/*
	 * 네트워크 이벤트 핸들러 등록
	 *	콜백 : 주어진 handler ID 값에 해당하는 HSPHandler 인터페이스의 callbackLoadGameLogs() 호출
	 */
    public static void hsp_gameLog_loadGameLogs(int[] gameNos, long memberNo, int handlerNum)
    {
    	// Game numbers go as int[] while the member number goes as long. Both widths must match
    	// the Java declaration.
    	_activityClass.CallStatic( "hsp_gameLog_loadGameLogs", gameNos, memberNo, handlerNum);
    }

    /**=========================================================================================
     * 
     * HSPGameMail 관련  
     */
    public static string hsp_gameMail_toString(int gameMailNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameMail_toString", gameMailNum);
    }
    
    /// <summary>
    /// The mail number is a long assigned by the service. It differs from the int gameMailNum
    /// handle that every method here takes.
    /// </summary>
    public static long hsp_gameMail_getMailNo(int gameMailNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_gameMail_getMailNo", gameMailNum);
    }
    
    public static long hsp_gameMail_getSenderMemberNo(int gameMailNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_gameMail_getSenderMemberNo", gameMailNum);
    }

    public static long hsp_gameMail_getReceiverMemberNo(int gameMailNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_gameMail_getReceiverMemberNo", gameMailNum);
    }
    
    public static bool hsp_gameMail_isSenderAdmin(int gameMailNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_gameMail_isSenderAdmin", gameMailNum);
    }
    
    public static bool hsp_gameMail_isReceiverAdmin(int gameMailNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_gameMail_isReceiverAdmin", gameMailNum);
    }
    
    public static int hsp_gameMail_getContentType(int gameMailNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_gameMail_getContentType", gameMailNum);
    }
    
    public static string hsp_gameMail_getContent(int gameMailNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameMail_getContent", gameMailNum);
    }
    
    public static string hsp_gameMail_getSentDate(int gameMailNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameMail_getSentDate", gameMailNum);
    }
    
    public static string hsp_gameMail_getReceivedDate(int gameMailNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameMail_getReceivedDate", gameMailNum);
    }
    
    public static string hsp_gameMail_getReserved(int gameMailNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_gameMail_getReserved", gameMailNum);
    }    

	/*
	 * 네트워크 이벤트 핸들러 등록
	 */
    public static void hsp_gameMail_loadGameMails(int contentType, int targetMailBox, string baseDate, int pageNo, int pageSize, bool updateReadenTime, int handlerNum)
    {
    	// baseDate is passed through as a string, like every date in this class, rather than as a
    	// DateTime. pageNo and pageSize page the result, which arrives through the handler.
    	_activityClass.CallStatic( "hsp_gameMail_loadGameMails", contentType, targetMailBox, baseDate, pageNo, pageSize, updateReadenTime, handlerNum);
    }
    
	/*
	 * 네트워크 이벤트 핸들러 등록
	 */
    public static void hsp_gameMail_queryNewGameMailCount(int contentType, int handlerNum)
    {
    	// contentType uses the same codes that hsp_gameMail_getContentType returns and that
    	// hsp_gameMail_loadGameMails filters by.
    	_activityClass.CallStatic( "hsp_gameMail_queryNewGameMailCount", contentType, handlerNum);
    }
    
	/*
	 * 네트워크 이벤트 핸들러 등록
	 */
    public static void hsp_gameMail_sendGameMail(long receiverMemberNo, int contentType, string content, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_gameMail_sendGameMail", receiverMemberNo, contentType, content, handlerNum);
    }
    
	/*
	 * 네트워크 이벤트 핸들러 등록
	 */
    public static void hsp_gameMail_removeGameMail(int gameMailNum, int targetMailBox, int handlerNum)
    {
    	// Takes the gameMailNum handle of a loaded mail, not the long number from
    	// hsp_gameMail_getMailNo.
    	_activityClass.CallStatic( "hsp_gameMail_removeGameMail", gameMailNum, targetMailBox, handlerNum);
    }
    
	/*
	 * 본인이 보낸 게임 메일에 대해 수정만 가능하며, 내용은 최대 500 Byte
	 * 
	 * - 수정이 가능한 유형은 나에게만 보내기, CONTENT_TEXT이여야 함
	 * - 메일 보낸 시간 기준 7일 이내인 경우만 수정 가능
	 * - 수정불가 에러 : sent or updated by admin
	 * */
    public static void hsp_gameMail_modifyGameMail(int gameMailNum, int contentType, string content, int handlerNum)
    {
    	// The 500 limit counts bytes, not characters, so text with multibyte characters fits fewer
    	// than 500 characters. Like removal, this addresses the mail by its gameMailNum handle.
    	_activityClass.CallStatic( "hsp_gameMail_modifyGameMail", gameMailNum, contentType, content, handlerNum);
    }

    /**=========================================================================================
     * 
     * HSPItemDelivery 관련 : 친구에게 선물하기 등 파트너사 서버 정책에 따라 친구 또는 자신에게 아이템을 전달함 
     */
    /*
     * 친구에게 선물하기, 전달받은 아이템 지급받기 전 처리, 대기 중인 사용자에게 아이템 지급하기 등의 요청의 의미
     *	1. 선물 요청 및 수신 함수
     *	2. 도착확인 요청 : 선물수신함에 지급 요청한지 30일이 지나면 도착확인 처리 완료함
     *
     *	 * 호출 가능 빈도 : 지속적으로 호출하지 말고 앱 시작 시 또는 주기적으로 호출하기
     *	 	 : HangameSDK.requestItemDelivery()
     *	**/
    public static void hsp_itemDelivery_requestItemDelivery(int handlerNum)
    {
    	// The result arrives through the handler. Items it reports are confirmed afterwards with
    	// hsp_itemDelivery_finishItemDelivery, using the transaction id and item sequences
    	// received.
    	_activityClass.CallStatic( "hsp_itemDelivery_requestItemDelivery", handlerNum);
    }
    
    /*
	 * 주어진 트랜잭션 아이디에 해당하는 지급 대기중인 아이템에 대해 도착확인 처리
	 * */
    public static bool hsp_itemDelivery_finishItemDelivery(long transactionId, long[] itemSequenceList)
    {
    	// Unlike the request, this returns its result synchronously as a bool. itemSequenceList
    	// must stay long[] to match the Java signature.
    	return  _activityClass.CallStatic<bool>( "hsp_itemDelivery_finishItemDelivery", transactionId, itemSequenceList);
    }

    /**=========================================================================================
     * 
     * HSPLine 관련  
     */
    public static bool hsp_line_isInstalled()
    {
    	return _activityClass.CallStatic<bool> ("hsp_line_isInstalled");
    }
    
	/*
	 * 인증 활성화 여부
	 */
    public static bool hsp_line_canAuthorize()
    {
    	return _activityClass.CallStatic<bool> ("hsp_line_canAuthorize");
    }
    
	/*
	 * 인증 계정 상태 확인
	 */
    public static bool hsp_line_isAccountAuthorized()
    {
    	return _activityClass.CallStatic<bool> ("hsp_line_isAccountAuthorized");
    }
    
	/*
	 * LINE 실행
	 */
    public static void hsp_line_launchLine()
    {
    	_activityClass.CallStatic ("hsp_line_launchLine");
    }
    
    public static void hsp_line_launchLineShop(string packageId)
    {
    	_activityClass.CallStatic ("hsp_line_launchLineShop", packageId);
    }
    
	/*
	 * 1:1 Talk(920Id/id2mid) : LINE 친구에게 텍스트 메시지 보내기
	 *	입력한  message는 SendMessage.TEXT타입(EXTRA_TEXT)으로 전송됨
	 */
    public static bool hsp_line_sendTextMessage(string text)
    {
    	// Returns a bool at once and takes no handler, so no later callback reports delivery.
    	return _activityClass.CallStatic<bool>("hsp_line_sendTextMessage", text);
    }
    
	/*
	 * 1:1 Talk(920Id/id2mid) : LINE 친구에게 이미지 메시지 보내기
	 * 입력한  message는 name 으로 perform 함수 실행
	 */
    public static bool hsp_line_sendImageMessage(string text)
    {
    	return _activityClass.CallStatic<bool>("hsp_line_sendImageMessage", text);
    }
    
	/*
	 * 1:1 Talk 메시지 전송 : LINE 친구에게 SEND_APPLINK 액션을 갖는 인텐트로 메시지 전송
	 *	수신자의 아이디와 LaunchLink(AppLink)가 포함된 메시지를 보내는 방법으로 LINE 클라이언트에서 HangameSDK.launchApp()으로 파트너 애플리케이션  실행 연동 과정 처리
	 *	파트너 애플리케이션에서 HangameSDK.handleIntent를 호출하여 해당 인텐트에 대한 실행 처리
	 */
    public static void hsp_line_sendAppLinkMessageWithMid(string[] receiverMids, string text, string previewUrl, string subText, string altText, string linkText, string iLinkUri, string aLinkUri, int handlerNum)
    {
    	// The recipients here are LINE MIDs as strings. hsp_line_queryMids can obtain them from
    	// member numbers.
    	_activityClass.CallStatic("hsp_line_sendAppLinkMessageWithMid", receiverMids, text, previewUrl, subText, altText, linkText, iLinkUri, aLinkUri, handlerNum);
    }

    public static void hsp_line_sendAppLinkMessageWithMemberNo(long[] receiverMemberNos, string text, string previewUrl, string subText, string altText, string linkText, string iLinkUri, string aLinkUri, int handlerNum)
    {
    	// Same message fields as the MID form above, with the recipients given as platform member
    	// numbers (long[]) instead.
    	_activityClass.CallStatic("hsp_line_sendAppLinkMessageWithMemberNo", receiverMemberNos, text, previewUrl, subText, altText, linkText, iLinkUri, aLinkUri, handlerNum);
    }
    
/*
     * 1:1 Talk(920Id/id2mid) : LINE 친구 목록 조회
     *	MID : LINE 사용자 고유 식별자 (1:1 Talk(920Id/id2mid))
     *	createdTime : LINE 친구 여부 최초 확인 시간
     *	updatedTime : LINE 최근 확인 시간
     */
    public static void hsp_line_queryLineFriends(int offset, int count, int handlerNum)
    {
    	// offset and count page through the friend list; the page arrives through the handler.
    	_activityClass.CallStatic("hsp_line_queryLineFriends", offset, count, handlerNum);
    }
    
	/*
	 * 1:1 Talk(920Id/id2mid) : 회원들의 MID 정보 조회
	 */
    public static void hsp_line_queryMids(long[] memberNos, int handlerNum)
    {
    	_activityClass.CallStatic("hsp_line_queryMids", memberNos, handlerNum);
    }
    
	/*
	 * LINE 타임라인 액티비티 등록
	 * template은 미리 발급된 ID 값을 활용
	 */
    public static void hsp_line_registerLineTimelineActivity(long templateId, long[] objIds, string[] dynamicObjKey, string[] dynamicObjVal, string title, string text, string subText, string aTargetUrl, string iTargetUrl, string aMarketUrl, string iMarketUrl, string thumbnailUrl, int thumbnailWidth, int thumbnailHeight, int handlerNum)
    {
    	// dynamicObjKey and dynamicObjVal are sent as two separate arrays, so the entry at each
    	// index in one goes with the entry at the same index in the other. Keep them the same
    	// length and order. thumbnailWidth and thumbnailHeight are plain ints.
    	_activityClass.CallStatic("hsp_line_registerLineTimelineActivity", templateId, objIds, dynamicObjKey, dynamicObjVal, title, text, subText, aTargetUrl, iTargetUrl, aMarketUrl, iMarketUrl, thumbnailUrl, thumbnailWidth, thumbnailHeight, handlerNum);
    }
    
	/*
	 * LINE 미션 스티커 리스트 요청
	 * */
    public static void hsp_line_requestMissionSticker(string packageId, int handlerNum)
    {
    	_activityClass.CallStatic ("hsp_line_requestMissionSticker", packageId, handlerNum);
    }

    /**=========================================================================================
     *  HSPMessage 관련	
     *  
     * 	- NoticeMessage 조회, 1:1 메시지 보내기 등에 대한 기본 정보 
     */
    public static string hsp_message_toString(int messageNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_message_toString", messageNum);
    }
    
    public static long hsp_message_getMessageNo(int messageNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_message_getMessageNo", messageNum);
    }
    
    public static long hsp_message_getSenderMemberNo(int messageNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_message_getSenderMemberNo", messageNum);
    }

    public static long hsp_message_getReceiverMemberNo(int messageNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_message_getReceiverMemberNo", messageNum);
    }
    
    public static int hsp_message_getContentType(int messageNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_message_getContentType", messageNum);
    }
    
    public static string hsp_message_getContent(int messageNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_message_getContent", messageNum);
    }
    
    public static string hsp_message_getSendedDate(int messageNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_message_getSendedDate", messageNum);
    }
    
    public static bool hsp_message_isSenderAdmin(int messageNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_message_isSenderAdmin", messageNum);
    }
    
    public static bool hsp_message_isReceiverAdmin(int messageNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_message_isReceiverAdmin", messageNum);
    }
    
	/*
	 * 주어진 messageNo부터 내림차순으로 Message 객체를 가져 온다.
	 * 주어진 messageNo는 포함되지 않으며 주어진 messageNo 이전 내용들이 리턴됨
	 *
	 * ※ 참고 : HSPProfile.loadProfiles()로 개별 사용자 정보 조회 가능
	 */
    public static void hsp_message_loadMessagesFromMessageNo(long messageNo, int count, int handlerNum)
    {
    	// For example, with messageNo 100 and count 3, the result holds at most three messages
    	// numbered below 100, newest first, and message 100 itself is not included.
    	_activityClass.CallStatic( "hsp_message_loadMessagesFromMessageNo", messageNo, count, handlerNum);
    }

	/*
	 * 마지막 접속 이후 신규 쪽지 카운트 조회
	 */
    public static void hsp_message_queryNewMessageCount(int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_message_queryNewMessageCount", handlerNum);
    }
    
	/*
	 * 마지막 접속 이후 신규 공지 카운트 조회
	 */
    public static void hsp_message_queryNewNoticeCount(int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_message_queryNewNoticeCount", handlerNum);
    }
    
	/*
	 * 회원에게 Message를 보낸다.
	 *
	 * ※ 참고 : HSPProfile.loadProfiles()로 개별 사용자 정보 조회 가능
	 */
    public static void hsp_message_sendTextMessage(long memberNo, string text, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_message_sendTextMessage", memberNo, text, handlerNum);
    }
    
	/*
	 * 회원에게 Message를 보낸다.
	 *
	 * type: 메시지 콘텐츠 유형
	 * data: Message 패킷 데이터
	 */
    public static void hsp_message_sendPacket(long memberNo, int type, byte[] data, int handlerNum)
    {
    	// The payload travels as a raw byte[] together with an int content type. No conversion is
    	// done on this side.
    	_activityClass.CallStatic( "hsp_message_sendPacket", memberNo, type, data, handlerNum);
    }
    
	/*
	 * 주어진 message를 회원의 기기에 Push로 통지한다.
	 */
    public static void hsp_message_sendPushNotification(long memberNo, string message, string[] keys, string[] values, int handlerNum)
    {
    	// keys and values are parallel arrays, so the value at each index belongs to the key at
    	// the same index.
    	_activityClass.CallStatic( "hsp_message_sendPushNotification", memberNo, message, keys, values, handlerNum);
    }

    /*
	 * Push 통지 수신 여부를 설정한다.
	 */
    public static void hsp_message_setPushNotification(bool enable, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_message_setPushNotification", enable, handlerNum);
    }
    
    /*
     * Push 통지 수신 여부를 조회한다.
     */
    public static bool hsp_message_isEnablePushNotification()
    {
    	// This reads the setting synchronously. The setter above reports its result only through
    	// its handler.
    	return _activityClass.CallStatic<bool>( "hsp_message_isEnablePushNotification");
    }

    /**=========================================================================================
     * 
     * HSPMyProfile 관련 
     * 
     * 	- 나의 정보에 대한 기본 정보 정의
     * 	- 나의 정보 가져오기, 나의 정보 변경하기 등에 대한 정의
     */
	/*
	 * HSPMyProfile 정보를 텍스트로 리턴
	 */
    public static string hsp_myProfile_toString(int myProfileNum)
    {
    	// myProfileNum identifies a profile object on the Java side. The same handle is passed to
    	// every hsp_myProfile_* call that takes one.
    	return _activityClass.CallStatic<string>( "hsp_myProfile_toString", myProfileNum);
    }


	/*
	 * - 게임에서의 개인 계정식별값
	 *
	 * 개인당 1개
	 */
    public static string hsp_myProfile_getHangameID(int myProfileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_myProfile_getHangameID", myProfileNum);
    }
    
    public static bool hsp_myProfile_useAddressBook(int myProfileNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_myProfile_useAddressBook", myProfileNum);
    }
    
    public static string hsp_myProfile_getPhoneNo(int myProfileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_myProfile_getPhoneNo", myProfileNum);
    }

	/*
	 * 나의 프로필 정보 가져 오기
	 */
    public static void hsp_myProfile_loadMyProfile(int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_loadMyProfile", handlerNum);
    }

	/*
	 * 닉네임 수정
	 */
    public static void hsp_myProfile_reportNickname(int myProfileNum, string nickname, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_reportNickname", myProfileNum, nickname, handlerNum);
    }

	/*
	 * Today Words 수정
	 */
    public static void hsp_myProfile_reportTodayWords(int myProfileNum, string todayWords, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_reportTodayWords", myProfileNum, todayWords, handlerNum);
    }

	/*
	 * 프로필 이미지 업로드 하기
	 */
    public static void hsp_myProfile_uploadProfileImage(int myProfileNum, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_uploadProfileImage", myProfileNum, handlerNum);
    }
    
    public static void hsp_myProfile_deleteProfileImage(int myProfileNum, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_deleteProfileImage", myProfileNum, handlerNum);
    }

	/*
	 * 전화번호 인증번호 요청
	 */
    public static void hsp_myProfile_requestCertificationNo(int myProfileNum, string phoneNo, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_requestCertificationNo", myProfileNum, phoneNo, handlerNum);
    }
    
	/*
	 * 전화번호와 email로 인증번호 요청
	 */
    public static void hsp_myProfile_requestCertificationNo2(int myProfileNum, string phoneNo, string email, int handlerNum)
    {
    	// Calls the same Java name as hsp_myProfile_requestCertificationNo. The extra string
    	// argument selects the overload that also takes an email.
    	_activityClass.CallStatic( "hsp_myProfile_requestCertificationNo", myProfileNum, phoneNo, email, handlerNum);
    }

	/*
	 * 전화번호 보고
	 */
    public static void hsp_myProfile_reportPhoneNo(int myProfileNum, int certificationNo, int handlerNum)
    {
    	// Call this after one of the certification requests above, passing the number that request
    	// produced. The number goes over as an int.
    	_activityClass.CallStatic( "hsp_myProfile_reportPhoneNo", myProfileNum, certificationNo, handlerNum);
    }

	/*
	 * 생일 보고
	 */
    public static void hsp_myProfile_reportBirthDate(int myProfileNum, int year, int month, int day, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_reportBirthDate", myProfileNum, year, month, day, handlerNum);
    }

	/*
	 * 성별 보고
	 */
    public static void hsp_myProfile_reportGender(int myProfileNum, int gender, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_reportGender", myProfileNum, gender, handlerNum);
    }

	/*
	 * IdpID : Identity Provider Identifier
	 * IDP별 식별자 보고
	 */
    public static void hsp_myProfile_reportIdpID(int myProfileNum, int idpCode, string id, int handlerNum)
    {
    	// idpCode selects which identity provider the id belongs to. The same code is used by
    	// hsp_myProfile_confirmToExposeIdpID and by the detailed profile IdP getters.
    	_activityClass.CallStatic( "hsp_myProfile_reportIdpID", myProfileNum, idpCode, id, handlerNum);
    }

	/*
	 * GameUserData 보고
	 */
    public static void hsp_myProfile_reportGameUserData(int myProfileNum, string gameUserData, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_reportGameUserData", myProfileNum, gameUserData, handlerNum);
    }

	/*
	 * 온라인상태
	 */
    public static void hsp_myProfile_confirmToExposeOnline(int myProfileNum, bool confirm, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_confirmToExposeOnline", myProfileNum, confirm, handlerNum);
    }
    
	/*
	 * 연령 공개 여부
	 */
    public static void hsp_myProfile_confirmToExposeAge(int myProfileNum, bool confirm, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_confirmToExposeAge", myProfileNum, confirm, handlerNum);
    }
    
	/*
	 * 성별 공개 여부
	 */
    public static void hsp_myProfile_confirmToExposeGender(int myProfileNum, bool confirm, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_confirmToExposeGender", myProfileNum, confirm, handlerNum);
    }
    
	/*
	 * IdpID 공개 여부
	 */
    public static void hsp_myProfile_confirmToExposeIdpID(int myProfileNum, int idpCode, bool confirm, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_confirmToExposeIdpID", myProfileNum, idpCode, confirm, handlerNum);
    }

	/*
	 * 주소록 사용 여부
	 */
    public static void hsp_myProfile_confirmToUseAddressbook(int myProfileNum, bool confirm, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_myProfile_confirmToUseAddressbook", myProfileNum, confirm, handlerNum);
    }
    
    /**=========================================================================================
     * 
     * HSPPayment 관련 
     * 
     * 	- 결제 시스템 연결(초기화, 코드등록, 구매하기 등)
     */
	/*
	 * Payment 서비스 초기화
	 */
    public static void hsp_payment_initialize()
    {
    	// Call this before hsp_payment_redeem, hsp_payment_purchase or hsp_payment_purchase2.
    	_activityClass.CallStatic( "hsp_payment_initialize");
    }

	/*
	 * Payment 서비스 종료
	 */
    public static void hsp_payment_uninitialize()
    {
    	_activityClass.CallStatic( "hsp_payment_uninitialize");
    }

	/*
	 * 리딤 코드 등록 처리
	 */
    public static void hsp_payment_redeem(string code, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_payment_redeem", code, handlerNum);
    }

	/*
	 * 상품 구매하기
	 */
    public static bool hsp_payment_purchase(string productId, int handlerNum)
    {
    	// Returns a bool at once and also takes a handler, so the bool reflects only the call on
    	// the Java side. The purchase outcome comes later through the handler.
    	return _activityClass.CallStatic<bool>( "hsp_payment_purchase", productId, handlerNum);
    }

	/*
	 * 선물하기
	 */
    public static bool hsp_payment_purchase2(string productId, long receiverMemberNo, int handlerNum)
    {
    	// Same as hsp_payment_purchase, with the product delivered to receiverMemberNo instead of
    	// the buyer.
    	return _activityClass.CallStatic<bool> ("hsp_payment_purchase2", productId, receiverMemberNo, handlerNum);
    }

    public static bool hsp_payment_closePaymentService()
    {
    	return _activityClass.CallStatic<bool>( "hsp_payment_closePaymentService");
    }

    /**=========================================================================================
     * 
     * HSPProfile 관련
     * 
     */
    
	/*
	 * Profile 정보를 텍스트로 리턴한다.
	 */
    public static string hsp_profile_toString(int profileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_profile_toString", profileNum);
    }
    
    public static long hsp_profile_getMemberNo(int profileNum)
    {
    	return _activityClass.CallStatic<long>( "hsp_profile_getMemberNo", profileNum);
    }
    
    public static string hsp_profile_getNickname(int profileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_profile_getNickname", profileNum);
    }
    
    public static bool hsp_profile_isValid(int profileNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_profile_isValid", profileNum);
    }
    
    public static bool hsp_profile_isOnlineExposed(int profileNum)
    {
    	return _activityClass.CallStatic<bool>( "hsp_profile_isOnlineExposed", profileNum);
    }
    
    public static string hsp_profile_getLastLoginDate(int profileNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_profile_getLastLoginDate", profileNum);
    }
    
    public static int hsp_profile_getRecentPlayedGameNo(int profileNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_profile_getRecentPlayedGameNo", profileNum);
    }    

    /// <summary>
    /// Returns an int handle for the hsp_detailedProfile_* getters, read synchronously.
    /// hsp_profile_loadDetailedProfile fetches the same kind of data asynchronously through a
    /// handler.
    /// </summary>
    public static int hsp_profile_getDetailedProfile(int profileNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_profile_getDetailedProfile", profileNum);
    }
    
    public static string hsp_profile_getProfileImageURL(int profileNum, bool isThumbnail)
    {
    	return _activityClass.CallStatic<string>( "hsp_profile_getProfileImageURL", profileNum, isThumbnail);
    }
    
    /// <summary>
    /// Takes a member number instead of a profile handle, so no profile has to be loaded first.
    /// </summary>
    public static string hsp_profile_getProfileImageURL2(long memberNo, bool isThumbnail)
    {
    	return _activityClass.CallStatic<string>( "hsp_profile_getProfileImageURL2", memberNo, isThumbnail);
    }

	/*
	 * 여러 사용자의 이미지 URL 정보를 얻는다.
	 * isThumbnail : 썸네일 여부
	 */
    public static void hsp_profile_requestProfileImageUrls(long[] memberNos, bool isThumbnail, int handlerNum)
    {
    	// Batch form of the image URL lookup. The URLs arrive through the handler, not as a return
    	// value.
    	_activityClass.CallStatic("hsp_profile_requestProfileImageUrls", memberNos, isThumbnail, handlerNum);
    }
    
	/*
	 * 여러 사용자의 최근 정보를 얻는다. 
	 */
    public static void hsp_profile_loadProfiles(long[] memberNos, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_profile_loadProfiles", memberNos, handlerNum);
    }
    
	/**
	 * 여러 사용자의 현재 게임 리스트를 얻는다.
	 */
    public static void hsp_profile_queryCurrentGameNos(long[] memberNos, int handlerNum)
    {
    	_activityClass.CallStatic( "hsp_profile_queryCurrentGameNos", memberNos, handlerNum);
    }
    
	/*
	 * 사용자의 상세 정보를 얻는다.
	 *	콜백 : 주어진 handler ID 값에 해당하는 HSPHandler 인터페이스의 callbackLoadDetailedProfile() 호출
	 */
    public static void hsp_profile_loadDetailedProfile(int profileNum, int handlerNum)
    {
    	// Takes the profile handle, not a member number, so the profile itself must already be
    	// loaded.
    	_activityClass.CallStatic( "hsp_profile_loadDetailedProfile", profileNum, handlerNum);
    }
    
    /**=========================================================================================
     * 
     * HSPPromotionInfo 관련 
     * 
     * - 홍보배너 세부 정보를 가져옴 
     */
	/*
	 * PromotionInfo 정보를 텍스트로 리턴
	 */
    public static string hsp_promotionInfo_toString(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_toString", promotionInfoNum);
    }
    
    /// <summary>
    /// The promotion id and type code are ints. Keep them int so the Java signatures still match.
    /// </summary>
    public static int hsp_promotionInfo_getPromotionId(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_promotionInfo_getPromotionId", promotionInfoNum);
    }
    
    public static int hsp_promotionInfo_getTypeCode(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_promotionInfo_getTypeCode", promotionInfoNum);
    }
    
    public static string hsp_promotionInfo_getEventUrl(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getEventUrl", promotionInfoNum);
    }
    
    public static string hsp_promotionInfo_getRewardCode(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getRewardCode", promotionInfoNum);
    }
    

    public static int hsp_promotionInfo_getRewardValue(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<int>( "hsp_promotionInfo_getRewardValue", promotionInfoNum);
    }
    
    public static string hsp_promotionInfo_getBubbleText(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getBubbleText", promotionInfoNum);
    }
    
    public static string hsp_promotionInfo_getButtonUrl(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getButtonUrl", promotionInfoNum);
    }

    public static string hsp_promotionInfo_getPromotionBannerPortUrl(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getPromotionBannerPortUrl", promotionInfoNum);
    }
    
    public static string hsp_promotionInfo_getPromotionBannerLandUrl(int promotionInfoNum)
    {
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getPromotionBannerLandUrl", promotionInfoNum);
    }

	/*
	 * 이벤트 설치 URL
	 */
    public static string hsp_promotionInfo_getEventUrl_install(int promotionInfoNum)
    {
    	// This is a separate Java getter from hsp_promotionInfo_getEventUrl and may return a
    	// different URL.
    	return _activityClass.CallStatic<string>( "hsp_promotionInfo_getEventUrl_install", promotionInfoNum);
    }

}

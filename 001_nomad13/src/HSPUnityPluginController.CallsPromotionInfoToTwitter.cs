using UnityEngine;

/// <summary>
/// HSP SDK를 유니티에서 사용하기위한 유니티 플러그인 컨트롤러 클래스
/// </summary>
public partial class HSPUnityPluginController : MonoBehaviour {
	
	#region HSP_PromotionInfo CLASS
		/// <summary>
        /// 보상코드를 반환한다.
        /// </summary>
		public static string hsp_promotionInfo_getRewardCode_install(int promotionInfoNum) {
			// Every wrapper in this class dereferences the static _activityClass, so it must be
			// assigned before the first call or the call throws NullReferenceException. Unity
			// builds the JNI signature from the C# argument types and the type argument of
			// CallStatic, so each type here must match the Java method exactly: int, long, double,
			// bool and string map to int, long, double, boolean and String. Changing one side
			// alone makes the method lookup fail at run time.
			return _activityClass.CallStatic<string>("hsp_promotionInfo_getRewardCode_install", promotionInfoNum);
		}
		/// <summary>
        /// 보상액을 반환한다.
        /// </summary>
		public static int hsp_promotionInfo_getRewardValue_install(int promotionInfoNum) {
			// The Java method must return int here; reading it as long or string asks for a
			// different signature and the lookup fails.
			return _activityClass.CallStatic<int>("hsp_promotionInfo_getRewardValue_install", promotionInfoNum);
		}
		/// <summary>
        /// 말풍선 문구를 반환한다.
        /// </summary>
		public static string hsp_promotionInfo_getBubbleText_install(int promotionInfoNum) {
			// These calls work only in an Android player, on a thread attached to the Java VM,
			// which Unity's main thread is. A Java exception thrown by the called method surfaces
			// in C# as AndroidJavaException.
			return _activityClass.CallStatic<string>("hsp_promotionInfo_getBubbleText_install", promotionInfoNum);
		}
		/// <summary>
	    /// 버튼 문구에 연결된 URL을 반환한다.
        /// </summary>
		public static string hsp_promotionInfo_getButtonUrl_install(int promotionInfoNum) {
			return _activityClass.CallStatic<string>("hsp_promotionInfo_getButtonUrl_install", promotionInfoNum);
		}
		/// <summary>
		/// 배너 메시지에 연결된 세로형 배너 이미지 파일의 URL을 반환한다.
        /// </summary>
		public static string hsp_promotionInfo_getPromotionBannerPortUrl_install(int promotionInfoNum) {
			return _activityClass.CallStatic<string>("hsp_promotionInfo_getPromotionBannerPortUrl_install", promotionInfoNum);
		}
		/// <summary>
		/// 배너 메시지에 연결된 가로형 배너 이미지 파일의 URL을 반환한다.
		/// </summary>
		public static string hsp_promotionInfo_getPromotionBannerLandUrl_install(int promotionInfoNum) {
			return _activityClass.CallStatic<string>("hsp_promotionInfo_getPromotionBannerLandUrl_install", promotionInfoNum);
		}
	#endregion
	#region HSP_Ranking CLASS
	    /// <summary>
        /// Ranking 객체를 문자열로 표시한다.
        /// </summary>
		public static string hsp_ranking_toString(int rankingNum) {
			// rankingNum identifies a ranking held by the native side, and every hsp_ranking
			// getter takes the same value.
			return _activityClass.CallStatic<string>("hsp_ranking_toString", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 세부 랭킹 구분자를 반환한다.
        /// </summary>
		public static int hsp_ranking_getFactor(int rankingNum) {
			return _activityClass.CallStatic<int>("hsp_ranking_getFactor", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 이름을 반환한다.
		/// </summary>
		public static string hsp_ranking_getName(int rankingNum) {
			return _activityClass.CallStatic<string>("hsp_ranking_getName", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 적용기간 설정값을 반환한다.
        /// </summary>
		public static string hsp_ranking_getPeriods(int rankingNum) {
			return _activityClass.CallStatic<string>("hsp_ranking_getPeriods", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 점수 단위를 반환한다.
        /// </summary>
		public static string hsp_ranking_getUnit(int rankingNum) {
			return _activityClass.CallStatic<string>("hsp_ranking_getUnit", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 초기화 지정시각을 반환한다.
		/// </summary>
		public static string hsp_ranking_getResetTime(int rankingNum) {
			return _activityClass.CallStatic<string>("hsp_ranking_getResetTime", rankingNum);
		}
		/// <summary>
		/// 주어진 인덱스에 해당하는 랭킹의 다음 초기화 예정시각을 반환한다.
		/// </summary>
		public static string hsp_ranking_getResetDate(int rankingNum, int rankingPeriod) {
			// Unlike the other getters this one also takes rankingPeriod, so the reset date
			// returned depends on which period is asked for.
			return _activityClass.CallStatic<string>("hsp_ranking_getResetDate", rankingNum, rankingPeriod);
		}
		/// <summary>
		/// 지정된 게임의 랭킹 목록을 로드한다.
		/// </summary>
		public static void hsp_ranking_loadRankings(int gameNo, int handlerNum) {
			// Nothing is returned here. The reply arrives later through the handler numbered
			// handlerNum, so ranking data cannot be read right after this call returns.
			_activityClass.CallStatic("hsp_ranking_loadRankings", gameNo, handlerNum);
		}
		/// <summary>
		/// 지정된 게임, 랭킹정보를 로드한다.
		/// </summary>
		public static void hsp_ranking_loadRanking(int gameNo, int factor, int handlerNum) {
			_activityClass.CallStatic("hsp_ranking_loadRanking", gameNo, factor, handlerNum);	
		}
		/// <summary>
        /// 지정된 게임의 특정 회원의 랭킹정보 목록을 로드한다.
        /// </summary>
		public static void hsp_ranking_queryScores(long memberNo, int gameNo, int[] rankingFactors, int[] rankingPeriods, int handlerNum) {
			// memberNo goes as a Java long and both arrays as Java int arrays. Passing a long[] or
			// a list instead changes the signature.
			_activityClass.CallStatic("hsp_ranking_queryScores", memberNo, gameNo, rankingFactors, rankingPeriods, handlerNum);
		}
		/// <summary>
        /// 점수를 리포트한다.
        /// </summary>
		public static void hsp_ranking_reportRankingScore(int key, double score, int factor, string extraData, int handlerNum) {
			// The Java method called here is named hsp_rr, not hsp_ranking_reportRankingScore, and
			// both names must be kept in step. The arguments go as int, double, int, String, int,
			// so turning score into a float or key into a long means no matching Java method is
			// found.
			_activityClass.CallStatic("hsp_rr", key, score, factor, extraData, handlerNum);
		}
		/// <summary>
		/// 지정된 랭킹의 전체회원 랭킹 정보를 로드한다.
		/// </summary>
		public static void hsp_ranking_queryScoresByScope(int rankingNum, int scope, int period, int index, int count, int handlerNum) {
			// period, scope, index and count are forwarded as plain ints with no range check. The
			// paging window is chosen by index and count.
			_activityClass.CallStatic("hsp_ranking_queryScoresByScope", rankingNum, scope, period, index, count, handlerNum);
		}
		/// <summary>
		/// 지정된 랭킹의 이전시기 전체회원 랭킹 정보를 로드한다.
		/// </summary>
		public static void hsp_ranking_queryPreviousScoresByScope(int rankingNum, int scope, int period, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_ranking_queryPreviousScoresByScope", rankingNum, scope, period, index, count, handlerNum);
		}
		/// <summary>
        /// 지정된 회원이 포함된 랭킹인덱스로부터 상하 일정범위의 랭킹을 로드한다.
        /// </summary>
		public static void hsp_ranking_queryScoresAroundMemberNo(int rankingNum, long memberNo, int period, int upCount, int downCount, int handlerNum) {
			// upCount and downCount are forwarded unchecked. The range around the member is worked
			// out entirely on the native side.
			_activityClass.CallStatic("hsp_ranking_queryScoresAroundMemberNo", rankingNum, memberNo, period, upCount, downCount, handlerNum);
		}
		/// <summary>
		/// 지정된 회원이 포함된 랭킹인덱스로부터 상하 일정범위의 이전시기 랭킹을 로드한다.
        /// </summary>
		public static void hsp_ranking_queryPreviousScoresAroundMemberNo(int rankingNum, long memberNo, int period, int upCount, int downCount, int handlerNum) {
			_activityClass.CallStatic("hsp_ranking_queryPreviousScoresAroundMemberNo", rankingNum, memberNo, period, upCount, downCount, handlerNum);
		}
		/// <summary>
		/// 친구내 랭킹정보를 로드한다.
		/// </summary>
		public static void hsp_ranking_queryScoresByScopeInMembers(int rankingNum, long[] memberNos, int period, int index, int count, int handlerNum) {
			// memberNos is passed as a Java long array, and an empty array is forwarded as it is.
			_activityClass.CallStatic("hsp_ranking_queryScoresByScopeInMembers", rankingNum, memberNos, period, index, count, handlerNum);
		}
		/// <summary>
		/// 친구내 이전시기 랭킹정보를 로드한다.
		/// </summary>
		public static void hsp_ranking_queryPreviousScoresByScopeInMembers(int rankingNum, long[] memberNos, int period, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_ranking_queryPreviousScoresByScopeInMembers", rankingNum, memberNos, period, index, count, handlerNum);
		}
	#endregion
	#region HSP_Result CLASS
		/// <summary>
		/// HSP_Result 객체를 문자열로 표시한다.
		/// </summary>
		public static string hsp_result_toString(int resultNum) {
			// resultNum identifies a result object held by the native side, and all hsp_result
			// methods take the same value.
			return _activityClass.CallStatic<string>("hsp_result_toString", resultNum);
		}
		/// <summary>
		/// HSP_Result 결과 정보의 도메인명을 반환한다.
		/// </summary>
		public static string hsp_result_getDomain(int resultNum) {
			return _activityClass.CallStatic<string>("hsp_result_getDomain", resultNum);
		}
		/// <summary>
		/// HSP_Result 결과 정보의 결과코드를 반환한다.
		/// </summary>
		public static int hsp_result_getCode(int resultNum) {
			return _activityClass.CallStatic<int>("hsp_result_getCode", resultNum);
		}
		/// <summary>
		/// HSP_Result 결과 정보의 상세정보를 반환한다.
		/// </summary>
		public static string hsp_result_getDetail(int resultNum) {
			return _activityClass.CallStatic<string>("hsp_result_getDetail", resultNum);
		}
		/// <summary>
        /// 이 요청 결과 정보가 성공 결과인지를 판별한다.
        /// </summary>
		public static bool hsp_result_isSuccess(int resultNum) {
			// The bool comes straight from the native call. Use getCode and getDetail to tell
			// failures apart.
			return _activityClass.CallStatic<bool>("hsp_result_isSuccess", resultNum);
		}
		/// <summary>
		/// 이 결과 정보의 도메인과 코드로 웹 상에서 해당 결과 페이지의 URL을 비동기로 읽어들인다.
		/// </summary>
		public static void hsp_result_requestResultPageURL(int resultNum, int handlerNum) {
			// The page URL is fetched asynchronously, and only the handler numbered handlerNum
			// receives it.
			_activityClass.CallStatic("hsp_result_requestResultPageURL", resultNum, handlerNum);
		}
	#endregion
	#region HSP_Score CLASS
		/// <summary>
		/// HSP_Score 객체를 문자열로 표시한다.
		/// </summary>
		public static string hsp_score_toString(int scoreNum) {
			return _activityClass.CallStatic<string>("hsp_score_toString", scoreNum);
		}
		/// <summary>
		/// 랭킹 정보의 점수를 반환한다.
		/// </summary>
		public static double hsp_score_getScore(int scoreNum) {
			// The score comes back as a double, the same type that hsp_rr takes when a score is
			// reported.
			return _activityClass.CallStatic<double>("hsp_score_getScore", scoreNum);
		}
		/// <summary>
		/// 주어진 점수 데이터의 등급을 반환한다.
		/// </summary>
		public static int hsp_score_getGrade(int scoreNum) {
			return _activityClass.CallStatic<int>("hsp_score_getGrade", scoreNum);
		}
		/// <summary>
		/// 직전 등급 보호기간이 만료되어서 강급된 인원을 표시하는 과세 대상 데이터의 경우 실제 등급을 반환한다.
		/// </summary>
		public static int hsp_score_getChangeGrade(int scoreNum) {
			return _activityClass.CallStatic<int>("hsp_score_getChangeGrade", scoreNum);
		}
		/// <summary>
		/// 주어진 점수 데이터에 해당하는 회원번호를 반환한다.
		/// </summary>
		public static long hsp_score_getMemberNo(int scoreNum) {
			// Member numbers are 64-bit throughout this class. Reading one as int here, or in the
			// array parameters, asks for a different Java signature.
			return _activityClass.CallStatic<long>("hsp_score_getMemberNo", scoreNum);
		}
		/// <summary>
		/// 주어진 점수 데이터의 구분자값을 반환한다.
		/// </summary>
		public static string hsp_score_getExtraData(int scoreNum) {
			return _activityClass.CallStatic<string>("hsp_score_getExtraData", scoreNum);
		}
	#endregion
	#region HSP_ServiceProperties CLASS
		/// <summary>
		/// HSP에서 제공하는 서비스 속성정보를 읽어들인다.
		/// </summary>
		public static void hsp_serviceProperties_loadServiceProperties(int handlerNum) {
			_activityClass.CallStatic("hsp_serviceProperties_loadServiceProperties", handlerNum);
		}
		/// <summary>
		/// 지정된 웹명으로 웹 서버의 URL을 반환한다.
		/// </summary>
		public static string hsp_serviceProperties_getWebURL(string webName) {
			// webName is passed straight through, and no check is made here that the native side
			// knows it.
			return _activityClass.CallStatic<string>("hsp_serviceProperties_getWebURL", webName);
		}
		/// <summary>
		/// 지정된 서버명에 따른 추가 서버의 주소를 반환한다.
        /// </summary>
		public static string hsp_serviceProperties_getServerAddress(string serverName) {
			return _activityClass.CallStatic<string>("hsp_serviceProperties_getServerAddress", serverName);
		}
		/// <summary>
        /// 서비스 런칭 상태를 반환한다.
		/// 서비스 런칭이 필요한 애플리케이션이라면 서버에 지정된 서비스 런칭 상태를 확인하여 서비스를 진행한다.
		/// - HSP_ServiceProperties.CLOSING_SOON(30): 서버에 등록 요청한 점검 예정 상태
        /// - HSP_ServiceProperties.CLOSED(40): 서버에 등록 요청한 서비스 중지(점검) 상태
        /// - HSP_ServiceProperties.OPEN(50): 서버에 등록 요청한 정상 서비스 상태
        /// </summary>
		public static int hsp_serviceProperties_getLaunchingState() {
			return _activityClass.CallStatic<int>("hsp_serviceProperties_getLaunchingState");
		}
		/// <summary>
        /// 랭킹 서비스시 최상위 지정가능한 랭킹 최대 크기를 반환한다.
        /// </summary>
		public static int hsp_serviceProperties_getMaxRankingSize() {
			return _activityClass.CallStatic<int>("hsp_serviceProperties_getMaxRankingSize");
		}
	#endregion
	#region HSP_Social CLASS
		/// <summary>
		/// 주어진 회원들을 내 게임친구로 등록한다.
		/// </summary>
		public static void hsp_social_followMembers(long[] memberNos, int handlerNum) {
			// The follow, block, unfollow and unblock calls each take a whole array, so one
			// request covers every listed member.
			_activityClass.CallStatic("hsp_social_followMembers", memberNos, handlerNum);
		}
		/// <summary>
		/// 주어진 회원들을 내 게임 차단리스트에 등록한다.
		/// </summary>
		public static void hsp_social_blockMembers(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_social_blockMembers", memberNos, handlerNum);
		}
		/// <summary>
        /// 주어진 회원들을 내 게임 친구에서 제외한다.
        /// </summary>
		public static void hsp_social_unfollowMembers(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_social_unfollowMembers", memberNos, handlerNum);
		}
		/// <summary>
        /// 주어진 회원들을 내 게임 차단목록에서 제외한다.
        /// </summary>
		public static void hsp_social_unblockMembers(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_social_unblockMembers", memberNos, handlerNum);
		}
		/// <summary>
		/// 게임친구 총수를 로드한다.
		/// </summary>
		public static void hsp_social_queryFollowingMemberCount(int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryFollowingMemberCount", handlerNum);
		}
		/// <summary>
		/// 게임 차단회원 총수를 로드한다.
		/// </summary>
		public static void hsp_social_queryBlockingMemberCount(int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryBlockingMemberCount", handlerNum);
		}
		/// <summary>
		/// 게임친구 목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryFollowingMembers(int index, int count, int handlerNum) {
			// index and count are int in the HSP_Social list queries but long in the HSP_Amigo
			// ones. Keep each as it is, because the type selects the Java method.
			_activityClass.CallStatic("hsp_social_queryFollowingMembers", index, count, handlerNum);
		}
		/// <summary>
		/// 게임 차단회원 목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryBlockingMembers(int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryBlockingMembers", index, count, handlerNum);
		}
		/// <summary>
		/// 지정한 회원을 친구로 등록한 회원 목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryFollowers(int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryFollowers", index, count, handlerNum);
		}
		/// <summary>
		/// 지정한 게임에 추천회원으로 등록된 회원목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryMembersRecommended(int gameNo, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryMembersRecommended", gameNo, index, count, handlerNum);
		}
		/// <summary>
		/// 지정한 닉네임으로 검색된 회원목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryMembersWithNickname(string nickname, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryMembersWithNickname", nickname, index, count, handlerNum);
		}
		/// <summary>
		/// 지정한 게임 플레이이력 회원목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryMembersPlayedGame(int gameNo, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryMembersPlayedGame", gameNo, index, count, handlerNum);
		}
		/// <summary>
		/// 현재 게임친구로 등록된 회원 중 지정한 게임 플레이이력 회원만 추출하여 목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryFollowingMembersPlayedGame(int gameNo, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryFollowingMembersPlayedGame", gameNo, index, count, handlerNum);
		}
		/// <summary>
		/// MPS에서 회원 정보 참조하시 사용한 회원id(이하 idpId) 보유중인 회원 목록을 로드한다.
		/// </summary>
		public static void hsp_social_queryFollowingMemberIDs(int idpCode, int index, int count, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryFollowingMemberIDs", idpCode, index, count, handlerNum);
		}
		/// <summary>
		/// 지인한테 앱 추천SMS 메시지를 발송한다.
		/// </summary>
		public static void hsp_social_sendRecommendingSMS(string senderPhoneNo, string receiverPhoneNo, string receiverName, int handlerNum) {
			// Phone numbers and the name are passed as raw strings, with no formatting or
			// validation here.
			_activityClass.CallStatic("hsp_social_sendRecommendingSMS", senderPhoneNo, receiverPhoneNo, receiverName, handlerNum);
		}
		/// <summary>
		/// 지인한테 앱 추천이메일을 발송한다.
		/// </summary>
		public static void hsp_social_sendRecommendingEmail(string senderEmail, string receiverEmail, int handlerNum) {
			_activityClass.CallStatic("hsp_social_sendRecommendingEmail", senderEmail, receiverEmail, handlerNum);
		}
		/// <summary>
		/// 회원의 idpId(문자열)에 해당하는 회원번호(숫자값)을 검색하여 반환한다.
		/// </summary>
		public static void hsp_social_queryHSPMemberNos(string[] idpIds, int handlerNum) {
			// This maps string idpIds to member numbers, and hsp_social_queryIdpIds maps the
			// numbers back. Both go as arrays, so one request handles many members.
			_activityClass.CallStatic("hsp_social_queryHSPMemberNos", idpIds, handlerNum);
		}
		/// <summary>
		/// 여러 회원의 숫자값에 해당하는 회원번호 각 회원의 idpId(문자값)을 반환한다.
		/// </summary>
		public static void hsp_social_queryIdpIds(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_social_queryIdpIds", memberNos, handlerNum);
		}
	#endregion
	#region HSP_Amigo CLASS
		/// <summary>
		/// 주어진 회원들에게 메이트를 신청한다.
		/// </summary>
		public static void hsp_amigo_proposeMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_proposeMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 요청목록에 한하여 신청을 승인한다.
		/// </summary>
		public static void hsp_amigo_acceptMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_acceptMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 요청목록에 한하여 신청을 거부한다.
		/// </summary>
		public static void hsp_amigo_rejectMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_rejectMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 관계인 경우 관계를 철회한다.
		/// </summary>
		public static void hsp_amigo_dismissMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_dismissMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 요청 또는 거부 목록을 삭제한다.
		/// </summary>
		public static void hsp_amigo_deleteMatesProposal(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_deleteMatesProposal", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 관계가 아닌 경우에도 대상을 차단목록에 등록한다.
		/// </summary>
		public static void hsp_amigo_blockMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_blockMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 지정한 구분으로 신청받은 메이트 신청건수를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryProposedMatesCount(int proposedType, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryProposedMatesCount", proposedType, handlerNum);
		}
		/// <summary>
		/// 지정한 구분으로 신청받은 메이트 신청목록을 로드한다.
		/// </summary>
		public static void hsp_amigo_queryProposedMates(int proposedType, long index, long count, int handlerNum) {
			// index and count are long here, unlike the int paging in HSP_Social. The Java method
			// is looked up with these long types.
			_activityClass.CallStatic("hsp_amigo_queryProposedMates", proposedType, index, count, handlerNum);
		}
		/// <summary>
		/// 메이트쌍 수를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryAmigoMatesCount(int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryAmigoMatesCount", handlerNum);
		}
		/// <summary>
		/// 메이트 목록을 로드한다.
		/// </summary>
		public static void hsp_amigo_queryAmigoMates(long index, long count, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryAmigoMates", index, count, handlerNum);
		}
		/// <summary>
		/// 차단한 회원의 수를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryAmigoBlockingMembersCount(int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryAmigoBlockingMembersCount", handlerNum);
		}
		/// <summary>
		/// 차단한 회원 목록을 로드한다.
		/// </summary>
		public static void hsp_amigo_queryAmigoBlockingMembers(long index, long count, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryAmigoBlockingMembers", index, count, handlerNum);
		}
		/// <summary>
		/// 주어진 회원들과의 메이트 관계를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryRelations(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryRelations", memberNos, handlerNum);
		}
		/// <summary>
		/// 주어진 회원의 사교적 평판 점수를 설정한다.
		/// </summary>
		public static void hsp_amigo_requestSetSocialPoint(int socialPointType, long memberNo, long socialPoint, int handlerNum) {
			// socialPoint is passed as a long, not an int. The pair of memberNo and socialPoint
			// must stay in this order.
			_activityClass.CallStatic("hsp_amigo_requestSetSocialPoint", socialPointType, memberNo, socialPoint, handlerNum);
		}
		/// <summary>
		/// 주어진 회원번호의 회원에게 설정된 사교적 평판 점수를 요청한다.
		/// </summary>
		public static void hsp_amigo_querySocialPoint(long memberNo, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_querySocialPoint", memberNo, handlerNum);
		}
		/// <summary>
		/// 메이트 상대방에 대한 코멘트를 등록한다. 나에 대한 코멘트는 설정할 수 없다.
		/// </summary>
		public static void hsp_amigo_requestSetExtraData(long memberNo, string extraData, int handlerNum) {
			// This wrapper never compares memberNo with the current member, so the rule against
			// commenting on oneself is not enforced here.
			_activityClass.CallStatic("hsp_amigo_requestSetExtraData", memberNo, extraData, handlerNum);
		}
		/// <summary>
		/// 메이트 상대방에 대한 코멘트 이력을 요청한다. 나에 대한 코멘트는 로드할 수 없다.
		/// </summary>
		public static void hsp_amigo_queryExtraData(long memberNo, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryExtraData", memberNo, handlerNum);
		}
		/// <summary>
		/// 여러 회원과의 메이트 관계를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryRelationsAll(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryRelationsAll", memberNos, handlerNum);
		}
		/// <summary>
		/// 주어진 회원들을 MY팔로워로 등록한다.
		/// </summary>
		public static void hsp_amigo_requestSetFollowers(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_requestSetFollowers", memberNos, handlerNum);
		}
		/// <summary>
		/// 주어진 회원들을 MY팔로워에서 취소한다.
		/// </summary>
		public static void hsp_amigo_dismissFollowers(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_dismissFollowers", memberNos, handlerNum);
		}
		/// <summary>
		/// MY팔로워 또는 WE팔로워 숫자를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryFollowingCount(int followingType, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryFollowingCount", followingType, handlerNum);
		}
		/// <summary>
		/// MY팔로워 또는 WE팔로워 목록을 로드한다.
		/// </summary>
		public static void hsp_amigo_queryFollowingList(int followingType, long index, long count, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryFollowingList", followingType, index, count, handlerNum);
		}
		/// <summary>
		/// MY팔로워 최대 보유가능 갯수 및 WE팔로워 최대 보유가능 갯수를 로드한다.
		/// </summary>
		public static void hsp_amigo_queryMatesLimitCount(int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_queryMatesLimitCount", handlerNum);
		}
		/// <summary>
		/// 주어진 회원에게 메이트신청한 회원을 차단한다.
		/// </summary>
		public static void hsp_amigo_blockProposalMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_blockProposalMates", memberNos, handlerNum);
		}
		/// <summary>
		/// 서버에 등록된 차단목록을 삭제한다.
		/// </summary>
		public static void hsp_amigo_cancelBlockMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_cancelBlockMates", memberNos, handlerNum);
		}
		/// <summary>
        /// 주어진 회원들을 WE팔로워로 등록한다.
        /// </summary>
		public static void hsp_amigo_requestAutoAddMates(long[] memberNos, int handlerNum) {
			_activityClass.CallStatic("hsp_amigo_requestAutoAddMates", memberNos, handlerNum);
		}
	#endregion
	#region HSP_Util CLASS
		/// <summary>
		/// HSP API의 버전을 반환한다.
		/// </summary>
		public static string hsp_util_getHSPVersion() {
			// The version is read synchronously, unlike the handler-based checks that follow.
			return _activityClass.CallStatic<string>("hsp_util_getHSPVersion");
		}
		/// <summary>
        /// 기기의 루팅(crackted) 여부를 확인한다.
        /// </summary>
		public static void hsp_util_checkCrackedDevice(int handlerNum) {
			// The cracked-device and cheating checks return nothing directly. Their outcome
			// arrives only through the handler, so any gate on play has to wait for that reply.
			_activityClass.CallStatic("hsp_util_checkCrackedDevice", handlerNum);
		}
		/// <summary>
		/// 애플리케이션의 위변조 여부를 확인한다.
		/// </summary>
		public static void hsp_util_checkCheating(int handlerNum) {
			_activityClass.CallStatic("hsp_util_checkCheating", handlerNum);
		}
		/// <summary>
		/// HSP 의 UDID 정보를 문자열로 반환한다.
		/// </summary>
		public static string hsp_util_getUniqueDeviceID() {
			// The device ID is returned synchronously as a string, straight from the native side.
			return _activityClass.CallStatic<string>("hsp_util_getUniqueDeviceID");
		}
		/// <summary>
        /// 디바이스의 SIM이 장착된 국가코드를 반환한다.
        /// </summary>
		public static string hsp_util_getCountryCode() {
			return _activityClass.CallStatic<string>("hsp_util_getCountryCode");
		}
		/// <summary>
		/// 디바이스의 SIM에 해당하는 통신사 이름을 반환한다.
		/// </summary>
		public static string hsp_util_getCarrierName() {
			return _activityClass.CallStatic<string>("hsp_util_getCarrierName");
		}
		/// <summary>
		/// 디바이스의 SIM에 해당하는 통신사 코드를 반환한다.
		/// </summary>
		public static string hsp_util_getCarrierCode() {
			return _activityClass.CallStatic<string>("hsp_util_getCarrierCode");
		}
		/// <summary>
		/// 디바이스의 시각정보를 이용한 나이제한 확인창 화면을 출력한다.
		/// </summary>
		public static void hsp_util_alertViewWithAgeRequirement(int handlerNum) {
			_activityClass.CallStatic("hsp_util_alertViewWithAgeRequirement", handlerNum);
		}
	#endregion
	#region HSP_UiLauncher CLASS UI 서비스 실행 처리 클래스
		/// <summary>
		/// 지정한 UI를 화면에 출력한다.
		/// </summary>
		public static bool hsp_uiLauncher_launch(int uiUriNum) {
			// uiUriNum is the value returned by hsp_uiFactory_getUiUri. The bool comes straight
			// from the native launch call.
			return _activityClass.CallStatic<bool>("hsp_uiLauncher_launch", uiUriNum);
		}
		/// <summary>
		/// 현재 출력중인 UI번호를 확인한다.
		/// </summary>
		public static int hsp_uiLauncher_getCurrentView() {
			return _activityClass.CallStatic<int>("hsp_uiLauncher_getCurrentView");
		}
		/// <summary>
		/// 출력중인 모든 UI를 종료한다.
		/// </summary>
		public static void hsp_uiLauncher_closeAllView() {
			// All displayed views are closed in one call, and no handler reports completion.
			_activityClass.CallStatic("hsp_uiLauncher_closeAllView");
		}
		/// <summary>
        /// 화면에 출력 여부를 확인한다.
        /// </summary>
		public static bool hsp_uiLauncher_isShow() {
			return _activityClass.CallStatic<bool>("hsp_uiLauncher_isShow");
		}
	#endregion
	#region HSP_UiFactory CLASS UI 객체생성을 담당하는 팩토리 클래스
		/// <summary>
        /// UiUri 객체를 문자열로 표시한다.
        /// </summary>
		public static string hsp_uiUri_toString(int uiUriNum) {
			return _activityClass.CallStatic<string>("hsp_uiUri_toString", uiUriNum);
		}
		/// <summary>
        /// UI 식별을 위한 액션명을 반환한다.
        /// </summary>
		public static string hsp_uiUri_getAction(int uiUriNum) {
			return _activityClass.CallStatic<string>("hsp_uiUri_getAction", uiUriNum);
		}
		/// <summary>
        /// UI에 전달할 파라미터의 존재 유무를 확인한다.
        /// </summary>
		public static bool hsp_uiUri_containsParameter(int uiUriNum, string key) {
			return _activityClass.CallStatic<bool>("hsp_uiUri_containsParameter", uiUriNum, key);
		}
		/// <summary>
		/// UI에 전달할 파라미터값을 문자열로 해석하여 반환한다.
		/// </summary>
		public static string hsp_uiUri_getParameter(int uiUriNum, string key) {
			// The value is always returned as a string, whatever type the parameter holds on the
			// native side.
			return _activityClass.CallStatic<string>("hsp_uiUri_getParameter", uiUriNum, key);
		}
		/// <summary>
		/// UI에 전달할 파라미터를 지정한다.
		/// </summary>
		public static void hsp_uiUri_setParameter(int uiUriNum, string key, string val) {
			// setParameter and launch take the same uiUriNum. key and val are forwarded as given.
			_activityClass.CallStatic("hsp_uiUri_setParameter", uiUriNum, key, val);
		}
		/// <summary>
        /// 팩토리에 UI URI를 요청하여 UiUri 객체를 획득한다.
        /// </summary>
		public static int hsp_uiFactory_getUiUri(string action) {
			// The returned int is the uiUriNum that the hsp_uiUri_* methods and
			// hsp_uiLauncher_launch take.
			return _activityClass.CallStatic<int>("hsp_uiFactory_getUiUri", action);
		}
	#endregion
	#region HSP_Facebook CLASS
		/// <summary>
        /// 페이스북 SNS에 로그인한다.
        /// </summary>
		public static void hsp_facebook_login(bool force, int handlerNum) {
			// force goes as a Java boolean ahead of handlerNum, and that order is part of the
			// signature.
			_activityClass.CallStatic("hsp_facebook_login", force, handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 로그아웃한다. 캐시된 인증정보를 제거한다.
        /// </summary>
		public static void hsp_facebook_logout(int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_logout", handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 인증여부를 확인한다.
        /// </summary>
		public static void hsp_facebook_verifyAuthentication(int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_verifyAuthentication", handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 피드를 전송한다.
        /// </summary>
		public static void hsp_facebook_feed(bool doAuthentication, string message, string imageURL, string name, string link, string captionLink, string descriptionLink, int handlerNum) {
			// The six strings are positional, and the Java side receives them in exactly this
			// order. Swapping two of them still compiles but sends the wrong field.
			_activityClass.CallStatic("hsp_facebook_feed", doAuthentication, message, imageURL, name, link, captionLink, descriptionLink, handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 스크린샷 피드를 전송한다.
        /// </summary>
		public static void hsp_facebook_uploadScreenShot(bool doAuthentication, string message, int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_uploadScreenShot", doAuthentication, message, handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 이미지파일 피드를 전송한다. 로컬파일이어야 한다.
        /// </summary>
		public static void hsp_facebook_uploadImagePath(bool doAuthentication, string message, string imagePath, int handlerNum) {
			// imagePath must point to a local file, and the path is not checked here.
			_activityClass.CallStatic("hsp_facebook_uploadImagePath", doAuthentication, message, imagePath, handlerNum);
		}
		/// <summary>
		/// 페이스북 SNS에 피드를 전송한다. 발송화면을 출력한다.
		/// </summary>
		public static void hsp_facebook_feedByUI(bool doAuthentication, string message, string imageURL,
		                                                  string name, string link, string captionLink, string descriptionLink, int handlerNum) {
			// This uses the same argument order as hsp_facebook_feed, so keep the two in step.
			_activityClass.CallStatic("hsp_facebook_feedByUI", doAuthentication, message, imageURL, name, link, captionLink, descriptionLink, handlerNum);
		}
		/// <summary>
        /// 페이스북 SNS에 스크린샷 피드를 전송한다. 발송화면을 출력한다.
        /// </summary>
		public static void hsp_facebook_uploadScreenShotByUI(bool doAuthentication, string message, int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_uploadScreenShotByUI", doAuthentication, message, handlerNum);
		}
		/// <summary>
		/// 페이스북 SNS에 이미지파일 피드를 전송한다. 로컬파일이어야 한다. 발송화면을 출력한다.
		/// </summary>
		public static void hsp_facebook_uploadImagePathByUI(bool doAuthentication, string message, string imagePath, int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_uploadImagePathByUI", doAuthentication, message, imagePath, handlerNum);
		}
		/// <summary>
        /// 페이스북에 등록된 사용자의 이름을 요청한다.
        /// </summary>
		public static void hsp_facebook_requestUserName(string idCode, int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_requestUserName", idCode, handlerNum);
		}
		/// <summary>
        /// 페이스북에 idCode를 구성하는 fbId로 HSP 회원번호를 확인한다.
        /// </summary>
		public static void hsp_facebook_queryHSPMemberNos(string[] fbIDs, int handlerNum) {
			_activityClass.CallStatic("hsp_facebook_queryHSPMemberNos", fbIDs, handlerNum);
		}
		/// <summary>
		/// SNS 메시지 발송창을 화면에 출력한다.
		/// </summary>
		public static void hsp_facebook_sendAppRequest(string[] fbIDs, string message, int handlerNum) {
			// fbIDs is sent as a Java String array.
			_activityClass.CallStatic("hsp_facebook_sendAppRequest", fbIDs, message, handlerNum);
		}
		/// <summary>
        /// SNS 인증정보를 HSP 공유변수에서 로드한다.
        /// </summary>
		public static int hsp_facebook_getOAuthInfo() {
			// A number comes back rather than the info itself, and it is read synchronously,
			// unlike login.
			return _activityClass.CallStatic<int>("hsp_facebook_getOAuthInfo");
		}
	#endregion
	#region HSP_FacebookProfile CLASS
		/// <summary>
        /// HSP_FacebookProfile 객체를 문자열로 반환한다.
        /// </summary>
		public static string hsp_facebookProfile_toString(int facebookProfileNum) {
			return _activityClass.CallStatic<string>("hsp_facebookProfile_toString", facebookProfileNum);
		}
		/// <summary>
        /// 주어진 프로필의 facebook ID 값을 반환한다.
        /// </summary>
		public static string hsp_facebookProfile_getFacebookId(int facebookProfileNum) {
			return _activityClass.CallStatic<string>("hsp_facebookProfile_getFacebookId", facebookProfileNum);
		}
		/// <summary>
		/// 주어진 프로필의 HSP 회원번호 값을 반환한다.
		/// </summary>
		public static long hsp_facebookProfile_getMemberNo(int facebookProfileNum) {
			// The member number is read as a long, the same width as everywhere else in this
			// class.
			return _activityClass.CallStatic<long>("hsp_facebookProfile_getMemberNo", facebookProfileNum);
		}
		/// <summary>
        /// 주어진 프로필이 내 친구인지 확인한다.
        /// </summary>
		public static bool hsp_facebookProfile_isMyFriend(int facebookProfileNum) {
			return _activityClass.CallStatic<bool>("hsp_facebookProfile_isMyFriend", facebookProfileNum);
		}
	#endregion
	#region HSP_Twitter CLASS
		/// <summary>
		/// 트위터 SNS에 로그인한다.
		/// </summary>
		public static void hsp_twitter_login(bool force, int handlerNum) {
			// Same shape as hsp_facebook_login: force first, then handlerNum.
			_activityClass.CallStatic("hsp_twitter_login", force, handlerNum);
		}
		/// <summary>
		/// 트위터 SNS에 로그아웃한다. 캐시된 인증정보를 제거한다.
		/// </summary>
		public static void hsp_twitter_logout(int handlerNum) {
			_activityClass.CallStatic("hsp_twitter_logout", handlerNum);
		}
		/// <summary>
		/// 트위터 SNS에 인증여부를 확인한다.
		/// </summary>
		public static void hsp_twitter_verifyAuthentication(int handlerNum) {
			_activityClass.CallStatic("hsp_twitter_verifyAuthentication", handlerNum);
		}
		/// <summary>
		/// 트위터에 트윗을 전송한다.
		/// </summary>
		public static void hsp_twitter_feed(bool doAuthentication, string message, int handlerNum) {
			// doAuthentication comes before message, as in the Facebook feed calls.
			_activityClass.CallStatic("hsp_twitter_feed", doAuthentication, message, handlerNum);
		}
		/// <summary>
		/// 트위터에 스크린샷 이미지로 트윗을 전송한다.
		/// </summary>
		public static void hsp_twitter_feedScreenShot(bool doAuthentication, string message, int handlerNum) {
			_activityClass.CallStatic("hsp_twitter_feedScreenShot", doAuthentication, message, handlerNum);
		}
		/// <summary>
		/// 트위터에 지정한 이미지로 트윗을 전송한다. 로컬파일이어야 한다.
		/// </summary>
		public static void hsp_twitter_feedImagePath(bool doAuthentication, string message, string imagePath, int handlerNum) {
			// imagePath is passed unchecked and must be a local file.
			_activityClass.CallStatic("hsp_twitter_feedImagePath", doAuthentication, message, imagePath, handlerNum);
		}
		/// <summary>
		/// 트위터에 트윗을 전송한다. 발송화면을 출력한다.
		/// </summary>
		public static void hsp_twitter_feedByUI(bool doAuthentication, string message, int handlerNum) {
			_activityClass.CallStatic("hsp_twitter_feedByUI", doAuthentication, message, handlerNum);
		}
		/// <summary>
		/// 트위터에 스크린샷 이미지로 트윗을 전송한다. 발송화면을 출력한다.
		/// </summary>
		public static void hsp_twitter_feedScreenShotByUI(bool doAuthentication, string message, int handlerNum) {
			_activityClass.CallStatic("hsp_twitter_feedScreenShotByUI", doAuthentication, message, handlerNum);
		}
	#endregion
}

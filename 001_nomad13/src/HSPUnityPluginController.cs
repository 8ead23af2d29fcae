/*
 * Bridges C# game code to a static Android Java class. Awake registers this MonoBehaviour with
 * HSPUnityPlugin.instance, keeps it alive across scene loads and binds the static _activityClass.
 * After that, each hsp_* wrapper passes its arguments unchanged to a static Java method, named by
 * a string literal, through AndroidJavaClass.CallStatic and returns the converted result. Static
 * listener lists, a handler map and a counter are public program-wide state that other code reads
 * and writes. GetProfileImageURL is the one method that builds its result in C#, from the photo
 * server address and member numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static HSPCore;
using static HSPMessage;
using static HSPUiLauncher;
using static HSPMyProfile;

public partial class HSPUnityPluginController : MonoBehaviour
{

    // Listener
    public static List<HSPAfterLoginListener> sReceiveAfterLoginListenerSet = new List<HSPAfterLoginListener>();
    /// <summary>
    /// Every listener list is static, so one list per event kind is shared by the whole program and
    /// outlives any controller instance. List accepts the same listener twice, and no code here
    /// removes entries.
    /// </summary>
    public static List<HSPAfterLogoutListener> sReceiveAfterLogoutListenerSet = new List<HSPAfterLogoutListener>();
    public static List<HSPAfterResetAccountListener> sReceiveAfterResetAccountListenerSet = new List<HSPAfterResetAccountListener>();
    public static List<HSPAfterMappingToAccountListener> sReceiveAfterMappingToAccountListenerSet = new List<HSPAfterMappingToAccountListener>();

    /// <summary>
    /// The Before lists mirror the After lists above, one per account event: login, logout, reset
    /// account and mapping to account.
    /// </summary>
    public static List<HSPBeforeLoginListener> sReceiveBeforeLoginListenerSet = new List<HSPBeforeLoginListener>();
    public static List<HSPBeforeLogoutListener> sReceiveBeforeLogoutListenerSet = new List<HSPBeforeLogoutListener>();
    public static List<HSPBeforeResetAccountListener> sReceiveBeforeResetAccountListenerSet = new List<HSPBeforeResetAccountListener>();
    public static List<HSPBeforeMappingToAccountListener> sReceiveBeforeMappingToAccountListenerSet = new List<HSPBeforeMappingToAccountListener>();

    public static List<HSPReceiveMessageListener> sReceiveMessageListenerSet = new List<HSPReceiveMessageListener>();
    public static List<HSPReceivePacketListener> sReceivePacketListenerSet = new List<HSPReceivePacketListener>();
    public static List<HSPReceivePushNotificationListener> sReceivePushNotificationListenerSet = new List<HSPReceivePushNotificationListener>();

    public static List<HSPChangeMyProfileListener> sChangeMyProfileListenerSet = new List<HSPChangeMyProfileListener>();

    public static List<HSPUiEventListener> sUiEventListnerSet = new List<HSPUiEventListener>();


    // Handle Object
    public static Dictionary<int, System.Object> sHandlerMap = new Dictionary<int, System.Object>();
    /// <summary>
    /// Counter behind getHandlerNum; the dictionary above is keyed by int, the same type this
    /// counter hands out. It starts at 0 and is never reset here.
    /// </summary>
    public static int sHandlerNum = 0;


    /// <summary>
    /// Set only in Awake. Every hsp_* wrapper below dereferences it, so calling any of them before
    /// a controller's Awake has run throws NullReferenceException. A later Awake replaces it with a
    /// new AndroidJavaClass for the same Java class.
    /// </summary>
    private static AndroidJavaClass _activityClass;


    /// <summary>
    /// Builds the profile photo address in C# rather than through Java: photo server address +
    /// /hsp1_1/profiles/{memberNo}/slots/1/photo?thumbnail={true|false}&amp;userNo={own member
    /// number}. Example: memberNo 123, isThumbnail true and own member number 456 give &lt;photo
    /// server&gt;/hsp1_1/profiles/123/slots/1/photo?thumbnail=true&amp;userNo=456.
    /// </summary>
    public static string GetProfileImageURL(long memberNo, bool isThumbnail)
    {
        // Only the thumbnail flag is logged, not the requested member number.
        HSPUnityPlugin.Log("GetProfileImageURL : " + isThumbnail);
        
        // Stays null when no service properties are available, and that null is what the caller
        // receives.
        string url = null;

        HSPServiceProperties service = HSPCore.GetInstance().GetServiceProperties();
        if(service != null)
        {
            // The slot is fixed at 1. The bool is written as lowercase true/false by hand because
            // bool.ToString would give True/False. userNo is the logged-in member number from
            // HSPCore, not the memberNo argument.
            url = service.GetServerAddress(HSPServiceProperties.HSPServerName.HSP_SERVERNAME_PHOTO) + "/hsp1_1/profiles/"
                + memberNo.ToString() + "/slots/1/photo?thumbnail="+(isThumbnail? "true": "false")
                + "&userNo=" + HSPCore.GetInstance().GetMemberNo();
        }

        return url;
    }

    /// <summary>
    /// Returns the current value and then increments it, so the first call returns 0 and the next
    /// returns 1. In the default unchecked context the counter wraps from int.MaxValue to
    /// int.MinValue instead of throwing.
    /// </summary>
    public static int getHandlerNum()
    {
        return sHandlerNum++;
    }

    /// <summary>
    /// Must run before any static wrapper is used, because it is the only place that binds
    /// _activityClass.
    /// </summary>
    public void Awake()
    {
        // Keeps this object, and so the registered controller, alive across scene loads. Without
        // it a scene change would destroy the object and OnDestroy would clear the registration.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        // The last Awake wins: a second controller overwrites this registration. OnDestroy relies
        // on that by comparing against this.
        HSPUnityPlugin.instance.controller = this;

        // CallStatic resolves methods on this class by name at call time, so the string must name
        // a Java class present in the Android build.
        _activityClass = new AndroidJavaClass( "com.drametor.hsp.unityPlugin.HSPUnityPluginActivity");
    }
  

    /// <summary>
    /// Clears the registration only if it still points to this instance, so destroying an older
    /// duplicate does not unregister the controller that replaced it. _activityClass is left bound
    /// either way.
    /// </summary>
    void OnDestroy()
    {
        if(HSPUnityPlugin.instance.controller == this)
        {
            HSPUnityPlugin.instance.controller = null;            
        }
    }

    void OnApplicationQuit()
    {
    }

    void Update()
    {
    }



	/// <summary>
	/// Each wrapper below is a one-line pass-through. The string literal must equal the Java static
	/// method's name, and the argument types must map to its signature: C# int, long, bool, string
	/// and arrays map to Java int, long, boolean, String and arrays. A Java exception surfaces here
	/// as an AndroidJavaException from CallStatic.
	/// </summary>
	public static void hsp_global_releaseObject(int objectNum)
	{
		_activityClass.CallStatic("hsp_global_releaseObject", objectNum);
	}

	/// <summary>
	/// The int argument is the only thing sent, and a field value comes back, so the Java side
	/// resolves the number to its object. Each getter is a separate JNI call: reading five fields
	/// of one achievement costs five crossings.
	/// </summary>
	public static string hsp_achievement_toString(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_toString", achievementNum);
	}

	public static string hsp_achievement_getAchievementID(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_getAchievementID", achievementNum);
	}

	public static string hsp_achievement_getTitle(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_getTitle", achievementNum);
	}

	public static string hsp_achievement_getDetail(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_getDetail", achievementNum);
	}

	public static int hsp_achievement_getScore(int achievementNum)
	{
		return _activityClass.CallStatic<int>("hsp_achievement_getScore", achievementNum);
	}

	public static string hsp_achievement_getAchievedIconURL(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_getAchievedIconURL", achievementNum);
	}

	public static string hsp_achievement_getUnachievedIconURL(int achievementNum)
	{
		return _activityClass.CallStatic<string>("hsp_achievement_getUnachievedIconURL", achievementNum);
	}

	public static bool hsp_achievement_isAchieved(int achievementNum)
	{
		return _activityClass.CallStatic<bool>("hsp_achievement_isAchieved", achievementNum);
	}

	/// <summary>
	/// Async requests return void here. The handlerNum travels with gameNo and memberNo, and the
	/// call itself yields no result.
	/// </summary>
	public static void hsp_achievement_loadAchievements(int gameNo, long memberNo, int handlerNum)
	{
		_activityClass.CallStatic("hsp_achievement_loadAchievements", gameNo, memberNo, handlerNum);
	}

	public static void hsp_achievement_loadAchievedInfo(int gameNo, long memberNo, int handlerNum)
	{
		_activityClass.CallStatic("hsp_achievement_loadAchievedInfo", gameNo, memberNo, handlerNum);
	}

	public static void hsp_achievement_reportAchievement(string achievementID, int handlerNum)
	{
		_activityClass.CallStatic("hsp_achievement_reportAchievement", achievementID, handlerNum);
	}

	/// <summary>
	/// keys and values are parallel arrays passed as two Java String arrays. Their lengths are not
	/// compared here, so keys[i] pairs with values[i] only if the caller keeps them aligned.
	/// </summary>
	public static void hsp_bip_reportGameMetaInfo(string type, string[] keys, string[] values, int handlerNum)
	{
		_activityClass.CallStatic("hsp_bip_reportGameMetaInfo", type, keys, values, handlerNum);
	}

	public static void hsp_bip_reportInflowStep(int step, int handlerNum)
	{
		_activityClass.CallStatic("hsp_bip_reportInflowStep", step, handlerNum);
	}

	public static void hsp_bip_reportConnectedInfo(int handlerNum)
	{
		_activityClass.CallStatic("hsp_bip_reportConnectedInfo", handlerNum);
	}

	/// <summary>
	/// These log reports take no handlerNum and return nothing, so the caller gets no result for
	/// them.
	/// </summary>
	public static void hsp_bip_reportNeloStabilityIndex(int neloLogLevel, string stabilityCode, string errorCode)
	{
		_activityClass.CallStatic("hsp_bip_reportNeloStabilityIndex", neloLogLevel, stabilityCode, errorCode);
	}

	public static void hsp_bip_reportNeloLogMessage(int neloLogLevel, string message)
	{
		_activityClass.CallStatic("hsp_bip_reportNeloLogMessage", neloLogLevel, message);
	}

	public static void hsp_bip_reportNeloLog(int neloLogLevel, string stabilityCode, string message, string errorCode, string location)
	{
		_activityClass.CallStatic("hsp_bip_reportNeloLog", neloLogLevel, stabilityCode, message, errorCode, location);
	}

	/// <summary>
	/// Unlike the other calls that take a handlerNum, this one also returns a bool synchronously
	/// from the Java method.
	/// </summary>
	public static bool hsp_cgp_checkPromotion(int handlerNum)
	{
		return _activityClass.CallStatic<bool>("hsp_cgp_checkPromotion", handlerNum);
	}

	/// <summary>
	/// Returns an int rather than an object. This is the same int-for-object form the toString and
	/// getter families take as their argument.
	/// </summary>
	public static int hsp_cgp_getPromotionInfo()
	{
		return _activityClass.CallStatic<int>("hsp_cgp_getPromotionInfo");
	}

	public static bool hsp_cgp_launchPromotion()
	{
		return _activityClass.CallStatic<bool>("hsp_cgp_launchPromotion");
	}

	public static bool hsp_cgp_completePromotion()
	{
		return _activityClass.CallStatic<bool>("hsp_cgp_completePromotion");
	}

	public static bool hsp_cgp_completeInstallPromotion()
	{
		return _activityClass.CallStatic<bool>("hsp_cgp_completeInstallPromotion");
	}

	public static void hsp_cgp_sendCustomData(string key, long value, int handlerNum)
	{
		_activityClass.CallStatic("hsp_cgp_sendCustomData", key, value, handlerNum);
	}

	/// <summary>
	/// Configuration getters and setters are independent JNI calls with no caching on this side. A
	/// value set through a setter is seen only by the next Java call of the matching getter.
	/// </summary>
	public static bool hsp_configuration_isEnforcedDeviceLogin()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isEnforcedDeviceLogin");
	}

	public static bool hsp_configuration_isRealLaunchingZone()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isRealLaunchingZone");
	}

	public static long hsp_configuration_getHeartBeatTimeInterval()
	{
		return _activityClass.CallStatic<long>("hsp_configuration_getHeartBeatTimeInterval");
	}

	public static string hsp_configuration_getConfigurationItem(string key)
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getConfigurationItem", key);
	}

	public static string hsp_configuration_getLaunchingZone()
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getLaunchingZone");
	}

	public static string hsp_configuration_getAddressLaunching()
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getAddressLaunching");
	}

	public static long hsp_configuration_getLncRefreshTimeInterval()
	{
		return _activityClass.CallStatic<long>("hsp_configuration_getLncRefreshTimeInterval");
	}

	public static string hsp_configuration_getDebugLevel()
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getDebugLevel");
	}

	public static string hsp_configuration_getLocale()
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getLocale");
	}

	public static string hsp_configuration_getMarketCode()
	{
		return _activityClass.CallStatic<string>("hsp_configuration_getMarketCode");
	}

	public static long hsp_configuration_getTimeoutTCP()
	{
		return _activityClass.CallStatic<long>("hsp_configuration_getTimeoutTCP");
	}

	public static long hsp_configuration_getTimeoutHTTP()
	{
		return _activityClass.CallStatic<long>("hsp_configuration_getTimeoutHTTP");
	}

	public static bool hsp_configuration_isShowUiWelcomeMessage()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isShowUiWelcomeMessage");
	}

	public static bool hsp_configuration_isShowUiVersionCheck()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isShowUiVersionCheck");
	}

	public static bool hsp_configuration_isShowUiMaintenance()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isShowUiMaintenance");
	}

	public static bool hsp_configuration_isUsePush()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isUsePush");
	}

	public static bool hsp_configuration_isResendFailedData()
	{
		return _activityClass.CallStatic<bool>("hsp_configuration_isResendFailedData");
	}

	public static void hsp_configuration_setEnforcedDeviceLogin(bool enforcedDeviceLogin)
	{
		_activityClass.CallStatic("hsp_configuration_setEnforcedDeviceLogin", enforcedDeviceLogin);
	}

	public static void hsp_configuration_setHeartBeatTimeInterval(long time)
	{
		_activityClass.CallStatic("hsp_configuration_setHeartBeatTimeInterval", time);
	}

	public static void hsp_configuration_setConfigurationItem(string key, string val)
	{
		_activityClass.CallStatic("hsp_configuration_setConfigurationItem", key, val);
	}

	public static void hsp_configuration_setLaunchingZone(string launchingZone)
	{
		_activityClass.CallStatic("hsp_configuration_setLaunchingZone", launchingZone);
	}

	public static void hsp_configuration_setAddressLaunching(string addressLaunching)
	{
		_activityClass.CallStatic("hsp_configuration_setAddressLaunching", addressLaunching);
	}

	public static void hsp_configuration_setLncRefreshTimeInterval(long lncRefreshTimeInterval)
	{
		_activityClass.CallStatic("hsp_configuration_setLncRefreshTimeInterval", lncRefreshTimeInterval);
	}

	public static void hsp_configuration_setDebugLevel(string debugLevel)
	{
		_activityClass.CallStatic("hsp_configuration_setDebugLevel", debugLevel);
	}

	public static void hsp_configuration_setLocale(string locale)
	{
		_activityClass.CallStatic("hsp_configuration_setLocale", locale);
	}

	public static void hsp_configuration_setMarketCode(string marketCode)
	{
		_activityClass.CallStatic("hsp_configuration_setMarketCode", marketCode);
	}

	public static void hsp_configuration_setStoreId(string storeId)
	{
		_activityClass.CallStatic("hsp_configuration_setStoreId", storeId);
	}

	public static void hsp_configuration_setTimeoutTCP(long timeoutTCP)
	{
		_activityClass.CallStatic("hsp_configuration_setTimeoutTCP", timeoutTCP);
	}

	public static void hsp_configuration_setTimeoutHTTP(long timeoutHTTP)
	{
		_activityClass.CallStatic("hsp_configuration_setTimeoutHTTP", timeoutHTTP);
	}

	public static void hsp_configuration_setUiWelcomeMessage(bool isShowUiWelcomeMessage)
	{
		_activityClass.CallStatic("hsp_configuration_setUiWelcomeMessage", isShowUiWelcomeMessage);
	}

	public static void hsp_configuration_setShowUiVersionCheck(bool isShowUiVersionCheck)
	{
		_activityClass.CallStatic("hsp_configuration_setShowUiVersionCheck", isShowUiVersionCheck);
	}

	public static void hsp_configuration_setShowUiMaintenance(bool isShowUiMaintenance)
	{
		_activityClass.CallStatic("hsp_configuration_setShowUiMaintenance", isShowUiMaintenance);
	}

	public static void hsp_configuration_setUsePush(bool isUsePush)
	{
		_activityClass.CallStatic("hsp_configuration_setUsePush", isUsePush);
	}

	public static void hsp_configuration_setResendFailedData(bool isResendFailedData)
	{
		_activityClass.CallStatic("hsp_configuration_setResendFailedData", isResendFailedData);
	}

	public static string hsp_coin_toString(int coinNum)
	{
		return _activityClass.CallStatic<string>("hsp_coin_toString", coinNum);
	}

	/// <summary>
	/// Builds a coin from three typed key/value array pairs (string, int and long) so mixed-type
	/// fields cross JNI as primitive arrays. Each keys array pairs by index with the values array
	/// after it, for example intKeys[0] with intValues[0]. The returned int has the same type as
	/// the coinNum parameters below.
	/// </summary>
	public static int hsp_coin_createCoinInstance(string[] stringKeys, string[] stringValues, string[] intKeys, int[] intValues, string[] longKeys, long[] longValues)
	{
		return _activityClass.CallStatic<int>("hsp_coin_createCoinInstance", stringKeys, stringValues, intKeys, intValues, longKeys, longValues);
	}

	public static string hsp_coin_getCoinDataMap(int coinNum)
	{
		return _activityClass.CallStatic<string>("hsp_coin_getCoinDataMap", coinNum);
	}

	/// <summary>
	/// The wrapper name and the Java method string differ here. The string literal is the name Java
	/// must declare.
	/// </summary>
	public static int hsp_coin_createAddCoin(int key, string coinTypeCode, long amount, string memo)
	{
		return _activityClass.CallStatic<int>("hsp_coin_cac", key, coinTypeCode, amount, memo);
	}

	public static int hsp_coin_createRemoveCoin(string coinTypeCode, string itemTypeCode, long amount, string memo)
	{
		return _activityClass.CallStatic<int>("hsp_coin_createRemoveCoin", coinTypeCode, itemTypeCode, amount, memo);
	}

	public static int hsp_coin_createSendCoin(long receiveMemberNo, string coinTypeCode, long amount, string memo)
	{
		return _activityClass.CallStatic<int>("hsp_coin_createSendCoin", receiveMemberNo, coinTypeCode, amount, memo);
	}

	/// <summary>
	/// Sends a coin number and a handlerNum together in one Java call and returns nothing.
	/// </summary>
	public static void hsp_coin_requestCoinAction(int coinNum, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_requestCoinAction", coinNum, handlerNum);
	}

	public static void hsp_coin_resetCoin(string coinTypeCode, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_resetCoin", coinTypeCode, handlerNum);
	}

	public static void hsp_coin_migrateCoin(string coinTypeCode, long balance, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_migrateCoin", coinTypeCode, balance, handlerNum);
	}

	public static void hsp_coin_queryCoinBalance(string coinTypeCode, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_queryCoinBalance", coinTypeCode, handlerNum);
	}

	public static void hsp_coin_queryCachedCoinBalance(string coinTypeCode, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_queryCachedCoinBalance", coinTypeCode, handlerNum);
	}

	/// <summary>
	/// Arguments reach Java in this order: coinTypeCode, historyTypeCode, sequenceOffset, count,
	/// handlerNum. Swapping two arguments of the same type, such as historyTypeCode and count (both
	/// int), still matches the signature and would pass without error.
	/// </summary>
	public static void hsp_coin_queryCoinHistory(string coinTypeCode, int historyTypeCode, long sequenceOffset, int count, int handlerNum)
	{
		_activityClass.CallStatic("hsp_coin_queryCoinHistory", coinTypeCode, historyTypeCode, sequenceOffset, count, handlerNum);
	}

	/// <summary>
	/// Each coin history getter reads one field for one coinHistoryNum. Sequences, amounts,
	/// balances, member numbers and times come back as long; codes come back as string or int, as
	/// typed here.
	/// </summary>
	public static string hsp_coinHistory_toString(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_toString", coinHistoryNum);
	}

	public static long hsp_coinHistory_getSequence(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getSequence", coinHistoryNum);
	}

	public static string hsp_coinHistory_getCheckSum(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getCheckSum", coinHistoryNum);
	}

	public static int hsp_coinHistory_getGameNo(int coinHistoryNum)
	{
		return _activityClass.CallStatic<int>("hsp_coinHistory_getGameNo", coinHistoryNum);
	}

	public static long hsp_coinHistory_getMemberNo(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getMemberNo", coinHistoryNum);
	}

	public static string hsp_coinHistory_getCoinTypeCode(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getCoinTypeCode", coinHistoryNum);
	}

	public static string hsp_coinHistory_getItemTypeCode(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getItemTypeCode", coinHistoryNum);
	}

	public static long hsp_coinHistory_getAmount(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getAmount", coinHistoryNum);
	}

	public static long hsp_coinHistory_getTotalCoinBalance(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getTotalCoinBalance", coinHistoryNum);
	}

	public static long hsp_coinHistory_getSenderMemberNo(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getSenderMemberNo", coinHistoryNum);
	}

	public static string hsp_coinHistory_getCountryCode(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getCountryCode", coinHistoryNum);
	}

	public static int hsp_coinHistory_getReasonTypeCode(int coinHistoryNum)
	{
		return _activityClass.CallStatic<int>("hsp_coinHistory_getReasonTypeCode", coinHistoryNum);
	}

	public static string hsp_coinHistory_getMemo(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getMemo", coinHistoryNum);
	}

	public static long hsp_coinHistory_getRefundSequence(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getRefundSequence", coinHistoryNum);
	}

	public static long hsp_coinHistory_getRegisterTime(int coinHistoryNum)
	{
		return _activityClass.CallStatic<long>("hsp_coinHistory_getRegisterTime", coinHistoryNum);
	}

	public static string hsp_coinHistory_getReserved(int coinHistoryNum)
	{
		return _activityClass.CallStatic<string>("hsp_coinHistory_getReserved", coinHistoryNum);
	}

	/// <summary>
	/// Returns the Java method's bool. Nothing on this side records whether creation succeeded, so
	/// the caller has to check the value.
	/// </summary>
	public static bool hsp_core_createInstance(int gameNo, string gameId, string gameVersion, string cbGameObject)
	{
		return _activityClass.CallStatic<bool>("hsp_core_createInstance", gameNo, gameId, gameVersion, cbGameObject);
	}

	/// <summary>
	/// Returns an int, not a properties object. GetProfileImageURL gets its properties through
	/// HSPCore.GetInstance().GetServiceProperties() instead.
	/// </summary>
	public static int hsp_core_getServiceProperties()
	{
		return _activityClass.CallStatic<int>("hsp_core_getServiceProperties");
	}

	public static int hsp_core_getGameNo()
	{
		return _activityClass.CallStatic<int>("hsp_core_getGameNo");
	}

	public static string hsp_core_getGameID()
	{
		return _activityClass.CallStatic<string>("hsp_core_getGameID");
	}

	public static string hsp_core_getGameVersion()
	{
		return _activityClass.CallStatic<string>("hsp_core_getGameVersion");
	}

	public static string hsp_core_getTicket()
	{
		return _activityClass.CallStatic<string>("hsp_core_getTicket");
	}

	public static int hsp_core_getState()
	{
		return _activityClass.CallStatic<int>("hsp_core_getState");
	}

	public static long hsp_core_getMemberNo()
	{
		return _activityClass.CallStatic<long>("hsp_core_getMemberNo");
	}

	public static int hsp_core_getLoginType()
	{
		return _activityClass.CallStatic<int>("hsp_core_getLoginType");
	}

	public static string hsp_core_getOAuthAccessToken()
	{
		return _activityClass.CallStatic<string>("hsp_core_getOAuthAccessToken");
	}

	/// <summary>
	/// Login, logout, suspend, reset, withdraw and mapping requests all share the
	/// void-plus-handlerNum form. Their outcome does not come back through a return value.
	/// </summary>
	public static void hsp_core_login(bool manualLogin, int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_login", manualLogin, handlerNum);
	}

	/// <summary>
	/// oauthProviderType is a plain int, so a caller holding an enum must cast it. The value is not
	/// range-checked before it reaches Java.
	/// </summary>
	public static void hsp_core_login_oauthprovider(int oauthProviderType, int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_login_oauthprovider", oauthProviderType, handlerNum);
	}

	public static void hsp_core_logout(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_logout", handlerNum);
	}

	public static void hsp_core_suspend(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_suspend", handlerNum);
	}

	public static void hsp_core_resetAccount(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_resetAccount", handlerNum);
	}

	public static void hsp_core_withdrawAccount(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_withdrawAccount", handlerNum);
	}

	public static void hsp_core_requestMappingToAccount(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_requestMappingToAccount", handlerNum);
	}

	/// <summary>
	/// mappingType is sent as a raw int, like oauthProviderType above, with no check on this side.
	/// </summary>
	public static void hsp_core_requestMappingToAccountByType(int mappingType, int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_requestMappingToAccountByType", mappingType, handlerNum);
	}

	public static void hsp_core_requestServerUTC(int handlerNum)
	{
		_activityClass.CallStatic("hsp_core_requestServerUTC", handlerNum);
	}

	/// <summary>
	/// Profile getters each take a detailedProfileNum. Enum-like values such as relation types and
	/// gender come back as raw ints.
	/// </summary>
	public static string hsp_detailedProfile_toString(int detailedProfileNum)
	{
		return _activityClass.CallStatic<string>("hsp_detailedProfile_toString", detailedProfileNum);
	}

	public static bool hsp_detailedProfile_isAdmin(int detailedProfileNum)
	{
		return _activityClass.CallStatic<bool>("hsp_detailedProfile_isAdmin", detailedProfileNum);
	}

	public static int hsp_detailedProfile_getRelationTypeFromMe(int detailedProfileNum)
	{
		return _activityClass.CallStatic<int>("hsp_detailedProfile_getRelationTypeFromMe", detailedProfileNum);
	}

	public static int hsp_detailedProfile_getRelationTypeToMe(int detailedProfileNum)
	{
		return _activityClass.CallStatic<int>("hsp_detailedProfile_getRelationTypeToMe", detailedProfileNum);
	}

	public static bool hsp_detailedProfile_isNicknameChanged(int detailedProfileNum)
	{
		return _activityClass.CallStatic<bool>("hsp_detailedProfile_isNicknameChanged", detailedProfileNum);
	}

	public static int hsp_detailedProfile_getAge(int detailedProfileNum)
	{
		return _activityClass.CallStatic<int>("hsp_detailedProfile_getAge", detailedProfileNum);
	}

	public static int hsp_detailedProfile_getGender(int detailedProfileNum)
	{
		return _activityClass.CallStatic<int>("hsp_detailedProfile_getGender", detailedProfileNum);
	}

	public static string hsp_detailedProfile_getTodayWords(int detailedProfileNum)
	{
		return _activityClass.CallStatic<string>("hsp_detailedProfile_getTodayWords", detailedProfileNum);
	}

	public static bool hsp_detailedProfile_isAgeExposed(int detailedProfileNum)
	{
		return _activityClass.CallStatic<bool>("hsp_detailedProfile_isAgeExposed", detailedProfileNum);
	}

	public static bool hsp_detailedProfile_isGenderExposed(int detailedProfileNum)
	{
		return _activityClass.CallStatic<bool>("hsp_detailedProfile_isGenderExposed", detailedProfileNum);
	}

	/// <summary>
	/// The only profile getter with a second argument: type is sent as an int after the profile
	/// number, and the Java method's int count is returned.
	/// </summary>
	public static int hsp_detailedProfile_getPunishmentCount(int detailedProfileNum, int type)
	{
		return _activityClass.CallStatic<int>("hsp_detailedProfile_getPunishmentCount", detailedProfileNum, type);
	}



}

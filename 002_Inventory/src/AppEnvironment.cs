using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStarFish;


/// <summary>
/// Process-wide settings holder. Instance creates it on first access, and every later access
/// returns that same object.
/// </summary>
public class AppEnvironment
{
	public enum PopupType
	{
		JackpotEffectPopup,
		SpinPopup,
		ChainCenterPopup,
		RareCenterPopup,
		/// <summary>
		/// Max is a count, not a popup. It sizes popupShowFlags, so add new popup types above it.
		/// </summary>
		Max,
	} 

	public enum ServerZone
	{
		Dev,
		QA,
		Stage,
		LineAlpha,
		LineReal,
	}

	public enum GameMode
	{
		Social,
		Tutorial,
		NormalGame,
		SpecialGame,
		Loading,
		GameLogo,
	}

	public delegate void ArrangePopupDelegate();

	private static AppEnvironment instance;
	private ArrangePopupDelegate onArrangePopup;

	// 현재 게임 모드
	private GameMode currentMode = GameMode.Social;

	public GameMode CurrentMode
	{
		get
		{
			return currentMode;
		}
	}

	// 게임 모드를 변경한다.
	public void SetGameMode(GameMode mode)
	{
		currentMode = mode;
		OcDebug.LogVerbose(string.Format("******** {0} ********",mode));
	}

	// 소셜 모드 여부
	public bool IsSocialMode()
	{
		return CurrentMode == GameMode.Social;
	}

	// 로딩 중 여부
	public bool IsLoadingMode()
	{
		return CurrentMode == GameMode.Loading;
	}

	// 일반 게임 모드 여부
	public bool IsNormalGameMode()
	{
		return CurrentMode == GameMode.NormalGame;
	}
		
	// 게임 모드 여부
	public bool IsGameMode()
	{
		// True for NormalGame and SpecialGame only. Tutorial, Loading, Social and GameLogo all
		// count as not in a game.
		return CurrentMode == GameMode.SpecialGame || CurrentMode == GameMode.NormalGame;
	}
		
	// 스폐셜 게임 모드 여부
	public bool IsSpecialGameMode()
	{
		return CurrentMode == GameMode.SpecialGame;
	}

	// 튜토리얼 모드 여부
	public bool IsTutorialMode()
	{
		return CurrentMode == GameMode.Tutorial;
	}

	// 게스트 모드 여부
	public bool IsGuestMode()
	{
		return HSPGuestMode;
	}

	public static bool isEnableInvite = true;

	public static AppEnvironment Instance	// 언어, 사운드, 알림 등의 환경 변수를 설정하는 클래스에 대한 인스턴스를 반환한다.
	{
		get 																					// Instance를 get할때
		{
			if(instance == null)																// instance가 null이면
				instance = new AppEnvironment();											// instance에 새로운 AppEnvironment 객체를 할당한다.

			return instance;																	// instance를 리턴한다.
		}
	}

	public void AddArrangePopupEvent(ArrangePopupDelegate arrangePopup)
	{
		onArrangePopup += arrangePopup;
	}
	public void RemoveArrangePopupEvent(ArrangePopupDelegate arrangePopup)
	{
		onArrangePopup -= arrangePopup;
	}

    public readonly SolreVel.GameID NEW_OPEN_GAME_ID = SolreVel.GameID.NormalMax;       // 새 게임 아이콘에 표시될 최샤 게임 ID
    public readonly int NEW_OPEN_SHOW_COUNT = 3;                     					// NEW OPEN이 표시될 최소 판 수
    public readonly int NEW_OPEN_SHOW_DAY = 14;                      					// NEW OPEN이 표시될 최소 날짜(첫 플레이 후)

	public ServerZone Zone { get; set; }												// 접속 서버를 변경 가능한 상태로 dozeGameZone 변수를 getter setter로 만든다.
	public AlreadyShowPopup AlreadyShowPopupFlag;

	public PlayerPreference PlayerPref = new PlayerPreference();						// 언어, 사운드, 알림 설정, 만료된 아이탬 수령 플레그 상태를 선언한다.
	public PromotionPreference PromotionPref = new PromotionPreference();				// 배너, 프로모션 보기 플레그 상태를 선언한다.
	public GotchaPreference GotchaPref = new GotchaPreference();						// 오늘의 선물을 보유 여부, 다음선물 받을 수 있는 날자 필드를 선언한다.
	public DailyMissionPreference DailyMissionPref = new DailyMissionPreference();		// 오늘의 미션을 완료 횟수, 오늘의 미션 완료를 확인 했을시 완료 수치 조정 플레그를 선언한다.

	private Dictionary<OCLocalization.Language, EtcInfomation> etcDic = new Dictionary<OCLocalization.Language, EtcInfomation>();

	/// <summary>
	/// One bit per PopupType below Max, and every bit starts false.
	/// </summary>
	private readonly BitArray popupShowFlags = new BitArray((int)PopupType.Max);		// 팝업 상태 플레그 상태를 선언한다.
	private readonly string PlayerPrefFilename = "PlayerPref";
	private readonly string PromotionPrefFilename = "PromotionPref";
	private readonly string GotchaPrefFilename = "GotchaPref";
	private readonly string DailyMissionPrefFilename = "DailyMissionPref";

	public bool Reconnecting;


	public bool ShowCheat = false;
	public bool Connected;

	public bool HSPGuestMode;
	public bool OnceShowInducement;
	public EtcInfomation EtcInfo																									// 현재 언어의 EtcInfomation을 반환한다.
	{
		get
		{
			// Throws KeyNotFoundException if AddEtc has not yet been called for the current
			// language.
			return etcDic[PlayerPref.Language];
		}
	}

	/// <summary>
	/// [공용] 앱 환경 초기화
	/// </summary>
	public void Initialize()
	{
        // Settings files are loaded before the language check. A saved language is kept, and only
        // Unknow is replaced and written back.
        Debug.Log(" 111111111111 Initialize ()");
		OcDebug.Initialize();
		SoundDefine.Initialize();																									// 사운드를 초기화한다.

		// AMF에서 Enum 형을 읽을때 이미 정의되어 있다면 무시할 수 있도록 Reflection이 시리얼라이즈 관련 코드 비활성화
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		// vSyncCount must be 0, or Unity ignores targetFrameRate.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;																				// 아이폰의 설정 상의 화면자동꺼짐 설정을 무시하고 계속 화면을 켭니다.
		Application.backgroundLoadingPriority = ThreadPriority.Low;																	// 백그라운드 로딩 우선순위를 낮춘다.
		Screen.orientation = ScreenOrientation.Portrait;																			// 세로 모드로 고정
		
		// The same flag is passed to SaveFile for each file in the matching Save method, so keep
		// the two paired.
		GameUtility.LoadFile(ref PlayerPref, PlayerPrefFilename, true);																// 언어, 사운드, 알림 설정, 만료된 아이탬 수령 플레그를 파일에서 불러온다.
		GameUtility.LoadFile(ref PromotionPref, PromotionPrefFilename, false);														// 배너, 프로모션 보기 플레그를 파일에서 불러온다.
		GameUtility.LoadFile(ref GotchaPref, GotchaPrefFilename, true);																// 오늘의 선물을 보유 여부, 다음선물 받을 수 있는 날자 필드를 파일에서 불러온다.
		GameUtility.LoadFile(ref DailyMissionPref, DailyMissionPrefFilename, true);													// 오늘의 미션을 완료 횟수, 오늘의 미션 완료를 확인 했을시 완료 수치 조정 플레그를 파일에서 불러온다.

		AlreadyShowPopupFlag = AlreadyShowPopup.Load();																				// 각 팝업별 플레그 트루, 폴스를 설정한다.

		if(PlayerPref.Language == OCLocalization.Language.Unknow)																	// 해당 디바이스에 언어가 알려지지 않는 언어면(언어가 EUA, Japan, Thailand, Taiwan이 아니면)
		{
			PlayerPref.Language = GetDefaultLanguage();																				// 디폴트 값을(EUA)사용하고
			SavePlayerPerference();																										// 저장한다.
		}
	}

	/// <summary>
	/// [공용] 각 언어별 딕셔녀리에 초기화
	/// </summary>
	public void AddEtc(OCLocalization.Language lang, EtcInfomation etc)
	{
		etcDic[lang] = etc;
	}

	/// <summary>
	/// Maps the device locale to a supported language. CN shares Ta with TW, and every other locale
	/// becomes Eng, so this never returns Unknow.
	/// </summary>
	private OCLocalization.Language GetDefaultLanguage()
	{
        Debug.Log(" 22222222222222 GetDefaultLanguage ()");
		OCLocalization.Language lang = OCLocalization.Language.Unknow;											// 언어가 알려지지 않은 상태로 초기 설정

		switch(UnityStarFish.DeviceLocale.GetLanguageOrSimCountry())											// 언어 또는SimCountry를 가져와서 switch의 조건으로 비교
		{
			case	UnityStarFish.DeviceLocale.Language.JA:														// 일본어 이면
				lang = OCLocalization.Language.Jp;																// 일본어로 초기화한다.
				break;																															// break

			case	UnityStarFish.DeviceLocale.Language.TW:														// 대만어 이면
				lang = OCLocalization.Language.Ta;																// 대만어로 초기화한다.
				break;																															// break

			case	UnityStarFish.DeviceLocale.Language.CN:														// 중국어 이면
				lang = OCLocalization.Language.Ta;																// 대만어로 초기화한다.
				break;																															// break

			case	UnityStarFish.DeviceLocale.Language.TH:														// 태국어 이면
				lang = OCLocalization.Language.Th;																// 태국어로 초기화한다.
				break;																															// break

			default:																															// 나머지 경우
				lang = OCLocalization.Language.Eng;																// 영어로 초기화한다.
				break;																															// break
		}

		return lang;																															// 변경되어 있는 언어로 초기화한 lang을 리턴한다.
	}

	/// <summary>
	/// [공용] 아이폰의 설정 상의 화면자동꺼짐 설정을 따라가도록 꺼짐 설정 꺼진 시간 설정을 한다.
	/// </summary>
	public void SetSleepSystemSetting()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// [공용] 언어, 사운드, 알림 설정 필드를 PlayerPref에 파일로 저장한다.
	/// </summary>
	public void SavePlayerPerference()
	{
		GameUtility.SaveFile(PlayerPref, PlayerPrefFilename, true);		
	}

	/// <summary>
	/// [공용] 배너, 프로모션 필드를 PlayerPref에 파일로 저장한다.
	/// </summary>
	public void SavePromotionPerference()
	{
		GameUtility.SaveFile(PromotionPref, PromotionPrefFilename, false);		
	}

	/// <summary>
	/// [공용] 가차 필드를 PlayerPref에 파일로 저장한다.
	/// </summary>
	public void SaveGotchaPreference()
	{
		GameUtility.SaveFile(GotchaPref, GotchaPrefFilename, true);		
	}

	/// <summary>
	/// [공용] 데일리 미션 필드를 PlayerPref에 파일로 저장한다.
	/// </summary>
	public void SaveDailyMissionPreference()
	{
		GameUtility.SaveFile(DailyMissionPref, DailyMissionPrefFilename, true);		
	}

	/// <summary>
	/// [공용] 게임 일시정지가 풀릴 때까지 기다리며 지정한 시간만큼 대기한다.
	/// </summary>
	public IEnumerator WaitPopUpPause(float waitTime)
	{
		float effectTimer = 0.0f;
		while(effectTimer < waitTime)
		{			
			// Runs on DontDestroy_Set's coroutine host, so that instance must exist.
			yield return DontDestroy_Set.Instance.StartCoroutine(WaitForPause());
			yield return new WaitForSeconds(0.1f);
			effectTimer += 0.1f;
		}
	}

	/// <summary>
	/// [공용] 게임 일시정지가 풀릴 때까지 대기한다.
	/// </summary>
	public IEnumerator WaitForPause()
	{
		// With no pause object, this returns immediately.
		if(GPBaseMain.Instance.gamePlay_GamePause != null)
		{
			while(GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
			{
				yield return new WaitForSeconds(0.1f);				
			}
		}
	}

	/// <summary>
	/// [X] 팝업창 타입 별로 표시 상태를 설정해주는 함수
	/// </summary>
	public void ShowPopupState(PopupType popupType, bool show)
	{
		// popupType must be below Max, or BitArray throws ArgumentOutOfRangeException.
		popupShowFlags[(int)popupType] = show;
	}

	/// <summary>
	/// [X] 팝업창 타입 별로 뜸 여부를 체크하는 함수
	/// </summary>
	public bool IsShowAnyPopup(PopupType popupType)
	{
		return popupShowFlags[(int)popupType];
	}

	/// <summary>
	/// [공용] 팝업 정렬 이벤트를 호출하고 지정한 팝업을 제외한 팝업을 정렬하는 함수
	/// </summary>
	public void ArrangePopup(SolreVel.PopupName ignorePopupName = default(SolreVel.PopupName))
	{
		if(onArrangePopup != null)
		{
			onArrangePopup();
		}
		GPBaseMain.Instance.ArrangePopup(ignorePopupName);
	}

	/// <summary>
	/// [설정] 앱 언어, 사운드, 알림, 만료된 아이탬 수령, 게임 데이터, 데일리 미션 필드 되돌림 메소드
	/// </summary>
	public void DeleteUserData()
	{
		OcDebug.LogVerbose("******** DeleteUserData ********");
		
		// Covers every id from Brown up to 99, defined or not. Undefined values format as their
		// number.
		for(int id = (int)SolreVel.GameID.Brown; id < 100; ++id)																// 게임 아이디 0부터 100 미만까지
		{
			string filename = string.Format("gamestate_{0}", (SolreVel.GameID)id);												// 파일 이름 포멧 변경
			GameUtility.DeleteFile(filename);																					// 파일 삭제
		}
		
		GameUtility.DeleteFile(UserDataManager.reservedItemPath);																// 앱
		GameUtility.DeleteFile("AlreadyShowPopup");																				// 앱
		GameUtility.DeleteFile(PlayerPrefFilename);																				// 앱
		GameUtility.DeleteFile(PromotionPrefFilename);																			// 앱
		GameUtility.DeleteFile(GotchaPrefFilename);																				// 앱
		GameUtility.DeleteFile(DailyMissionPrefFilename);																		// 앱
		
		GameUtility.DeleteFile("tutorialdata");																					// 앱			

		// Fresh objects replace the loaded ones so memory matches the deleted files. Only
		// PlayerPref is saved again, with a default language.
		PlayerPref = new PlayerPreference();																					// 앱 언어, 사운드, 알림, 만료된 아이탬 수령 다시 초기화
		PromotionPref = new PromotionPreference();																				// 배너, 프로모션
		GotchaPref = new GotchaPreference();																					// 가차
		DailyMissionPref = new DailyMissionPreference();																		// 데일리 미션
		AlreadyShowPopupFlag = new AlreadyShowPopup();																			// 전체 팝업 표시 플레그

		PlayerPref.Language = GetDefaultLanguage();																				// 언어에 디폴트를(EUA)설정하고
		SavePlayerPerference();																									// PlayerPrefFilename에 다시 저장한다.

		GlobalService.Instance.Clear();																							// 전역 서비스 데이터를 초기화한다.
	}

	/// <summary>
	/// [공용] 치트 버튼 표시 여부
	/// </summary>
	public static bool IsShowCheatButton()																							
	{
		if(GameUtility.IsMobileDevice() == false)																				// 만약 모바일 장비가 아니면
		{
			return true;
		}
		
		if(Prototype.Instance.GetDozerLaunchingZone() == Prototype.DozerLaunchingZone.HSPAuto && Debug.isDebugBuild == false)	// 서버 환경이 hsp 인데 개발 환경에 디버그 모드가 아니면
		{
			return false;
		}

		return Instance.ShowCheat;																// 설정된 ShowCheat 값을 반환한다.
	}

	/// <summary>
	/// [공용] 모바일 장비가 아니면 true, 그 외에는 ShowCheat 값
	/// </summary>
	public static bool IsShowDebugTools()													 	
	{
		if(GameUtility.IsMobileDevice() == false)
		{
			return true;
		}

		return Instance.ShowCheat;
	}

	/// <summary>
	/// [공용] 연결 끊김 처리
	/// </summary>
	public void Disconnected(bool showPopup = true, ServerStatus.Domain errorDomain = default(ServerStatus.Domain))
	{
		OcDebug.LogVerbose("******** Disconnected ********");

		// 연결이 끊겨진 후 연결 오류 팝업을 표시하기 때문에 연결 끊김을 무시해야 함
		if(Connected == false)
		{
			return;
		}

		if(showPopup == true)
		{
			// If the popup is not shown, nothing is reset and Connected stays true, so a later
			// call runs again.
			if(PopUpManager.ShowNetworkErrorPopup(SceneManager.Instance.MoveToGameLogo, errorDomain) == false)
			{
				return;
			}
		}
		else
		{
			// Without a popup, the move to the logo scene happens immediately instead of from the
			// popup callback.
			SceneManager.Instance.MoveToGameLogo();
		}

		Connected = false;
		UserDataManager.sessionToken = string.Empty;

		SceneManager.Instance.SetSallyLoading(false, false);
		OnlineInfoManager.Instance.StopOnlineCheck();
		IncreaseCoinManager.Instance.StopTime();

		NetManager.Instance.StopNetwork();
	}

	public static string GetVersion()
	{
		string version = string.Format("{0}.{1}.{2}", AppVersion.ExternalVersion,
			AppVersion.InnerVersion,
			AssetBundlePatchManager.Instance.Version);
		return version;
	}

	public static string GetDebugTitle()
	{
		return string.Format("{0}     Zone({1})", GetVersion(), Instance.Zone);
	}

	public static string GetDebugSno()
	{
		return string.Format("ID({0})", GlobalService.Instance.Player.MemberNo);
	}
	
	public DateTime GetNowTime()
	{
		// All daily-reset times are computed from this shifted clock, not DateTime.Now.
		return DateTime.Now.Add(UserDataManager.differentTime);
	}

	/// <summary>
	/// Before 06:00 it returns today's 06:00. From 06:00 on it returns tomorrow's, so 14:30 gives
	/// 06:00 the next day.
	/// </summary>
	public DateTime GetNextAM6()
	{
		DateTime now = GetNowTime();
		var result = new DateTime(now.Year,now.Month,now.Day,6,0,0);
		if(now.Hour >= 6)
		{
			result = result.AddDays(1);		
		}

		return result;
	}
	
	public string GetDurationText(DateTime startDate, DateTime endDate, MessageStr.LocalizationId localizationId = MessageStr.LocalizationId.EventDuration)
	{
		// The format receives ten arguments, indices 0–9: month, day, weekday, hour and minute of
		// the start, then the same for the end.
		var str = string.Format(MessageStr.GetLocalizationText(localizationId),
			startDate.Month,
			startDate.Day,
			GetDayOfWeekString(startDate.DayOfWeek),
			startDate.Hour, 
			startDate.Minute,
			endDate.Month,
			endDate.Day,
			GetDayOfWeekString(endDate.DayOfWeek),
			endDate.Hour, 
			endDate.Minute);
		
		return str;
	}

	/// <summary>
	/// Japanese gets a kanji weekday. Other languages get the first three letters of the enum name,
	/// e.g. Wednesday gives "Wed".
	/// </summary>
	private string GetDayOfWeekString(DayOfWeek dayOfWeek)
	{
		string str = string.Empty;

		if(PlayerPref.Language == OCLocalization.Language.Jp)
		{
			switch(dayOfWeek)
			{
			case DayOfWeek.Monday:		str = "月"; break;
			case DayOfWeek.Tuesday:		str = "火"; break;
			case DayOfWeek.Wednesday:	str = "水"; break;
			case DayOfWeek.Thursday:	str = "木"; break;
			case DayOfWeek.Friday:		str = "金"; break;
			case DayOfWeek.Saturday:	str = "土"; break;
			case DayOfWeek.Sunday:		str = "日"; break;
			default:break;
			}
		}
		else
		{
			str = dayOfWeek.ToString().Remove(3);
		}

		return str;
	}

	/// <summary>
	/// At most 24 hours, since GetNextAM6 rolls to the next day from 06:00 on.
	/// </summary>
	public TimeSpan GetReaminTimeUntilAM6()
	{
		DateTime nextAM6 = GetNextAM6();		

		return nextAM6 - GetNowTime();
	}
}

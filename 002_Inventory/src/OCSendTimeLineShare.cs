/*
 * Registers a LINE timeline post for a game event. ShareTimeLine looks up the event's template id,
 * localized object text and thumbnail pattern in the TimeLineShare data table, fills a callback
 * object with them and calls TrySend. That callback object then receives the result, retries
 * failed registrations, and either shows a success popup or calls onFinish. The static
 * resultPopupOn flag is set by ShareTimeLine and read later by the callback, so it holds the value
 * from the most recent share.
 */
using UnityEngine;
using System.Collections.Generic;

public class OCSendTimeLineShare : MonoBehaviour {
	public class HSPRegisterLineTimelineActivityCB : HSPLine.HSPRegisterLineTimelineActivityCB {
		public PopUp_Text_OK.EventFunction	onFinish;
		
		public long							templateId;
		public List<long>					objIds;
		public Dictionary<string, string>	dynamicObj;
		public string						title;
		public string						text;
		public string						subText;
		public string						andTargetUrl		= string.Empty;
		public string						iosTargetUrl		= string.Empty;
		public string						andMarketUrl		= string.Empty;
		public string						iosMarketUrl		= string.Empty;
		public string						thumbnailUrl;
		public int							thumbnailWidth;
		public int							thumbnailHeight;

		/// <summary>
		/// Post-decremented on each failure, so 3 gives three retries: four registration attempts
		/// in all before onFinish and the error report run.
		/// </summary>
		private int							retryCount = 3;

		public void TrySend() {
			// The loading indicator is turned on for every attempt and is only turned off at the
			// end of the result handler, after success or after the last failure.
			SceneManager.Instance.SetSallyLoading(true);
			
			HSPLine.RegisterLineTimelineActivity(templateId, objIds, dynamicObj, title, text, subText,
					andTargetUrl, iosTargetUrl, andMarketUrl, iosMarketUrl, thumbnailUrl, thumbnailWidth, thumbnailHeight, this);
		}
		public void OnLineTimelineActivityRegistered(HSPResult result) {
			OcDebug.LogDebug("HSPRegisterLineTimelineActivityCB.OnLineTimelineActivityRegistered()");
			
			if(result.IsSuccess()) {
				// LINE Timelime 등록은 성공함 다시 보낼 필요가 없음
				if(resultPopupOn) {
					string strPopup = MessageStr.GetLocalizationText(MessageStr.LocalizationId.TimeLineShareSuccess);
					GameObject obj = PopUpManager.SetPopUpOn(strPopup);
					obj.GetComponent<PopUp_Text_OK>().SetEventFunctoion(onFinish);
					obj.GetComponent<PopUp_Text_OK>().SetCancelOff();
				} else if(onFinish != null) {
					onFinish();
				}
			} else {
				OcDebug.LogWarning("Timeline Fail : "+result.ToString());
				if(retryCount-- > 0) {
					// The retry returns early so the indicator stays on, and each attempt's result
					// is disposed exactly once.
					TrySend();
					result.Dispose();
					return;
				}
				// onFinish runs after all retries fail; on success it runs through the popup, or
				// directly when the popup is off.
				if(onFinish != null) { onFinish(); }
				// After the last failure the result text also goes to the error reporter as a
				// warning.
				ErrorReporter.Instance.SendReport(result.ToString(), StackTraceUtility.ExtractStackTrace(), LogType.Warning);
			}
			result.Dispose();
			
			SceneManager.Instance.SetSallyLoading(false);
		}
	}
	public enum TimeLineType {
		Jackpot = 1,
		LevelUp,
		Collection,
		GameOpen,
		LineCharacterMission,
		Gacha,
		Weekly,
		StoryAlbum,
		BrownSoloJackpot,
		BrownContestGold,
		BrownContestSilver,
		BrownContestBronze,
		Default
	}
	
	private const string publicURL								= "http://assets-public.example/LineDozer/downbase/";
	private const string alphaUrl								= "http://assets-alpha.example/downbase/jp-smp/dist/SJLGDOZER/timeline/";
	private const string realUrl								= "http://cdn-real.example/hsp/SJLGDOZER/timeline/";
	private const string timeLineInfoSql						= "TimeLineShare";
	private const string objSql									= "Obj_";

	/// <summary>
	/// Shared by every share in progress; set to false only for Gacha.
	/// </summary>
	private static bool resultPopupOn;
	
	/// <summary>
	/// Finds the table row whose Type column equals the enum name, for example LevelUp, and reads
	/// TemplateId from it; GetLocalizeDesc and GetThumbnailUrl use the same row lookup.
	/// </summary>
	private static int GetTemplateId(TimeLineType type) {
		int row = DataMap.GetInstance().GetRowId(timeLineInfoSql, "Type", type.ToString());
		return DataMap.GetInstance().GetIntData(timeLineInfoSql, "TemplateId", row);
	}
	
	public static string GetLocalizeDesc(TimeLineType type) {
		int row = DataMap.GetInstance().GetRowId(timeLineInfoSql, "Type", type.ToString());
		// The column is Obj_ followed by the player's language enum name, so each language needs
		// its own column in the table.
		return DataMap.GetInstance().GetStrData(timeLineInfoSql, objSql+AppEnvironment.Instance.PlayerPref.Language.ToString(), row);
		
	}
	public static string GetThumbnailUrl(TimeLineType type) {
		int row = DataMap.GetInstance().GetRowId(timeLineInfoSql, "Type", type.ToString());
		return DataMap.GetInstance().GetStrData(timeLineInfoSql, "ThumbnailUrl", row);
	}
	private static string GetBaseUrl() {
		// Only the LineReal zone uses the real host; every other zone uses the public host.
		return AppEnvironment.Instance.Zone == AppEnvironment.ServerZone.LineReal ? realUrl : publicURL;
	}
	
	public static void ShareTimeLine(TimeLineType type, PopUp_Text_OK.EventFunction onFinish, string iconName = "") {
		ShareTimeLine(GetLocalizeDesc(type), type, onFinish, iconName);
	}
	
	public static void ShareTimeLine(string contents, TimeLineType type, PopUp_Text_OK.EventFunction onFinish, string iconName = "") {
		// Guest players are sent to account mapping instead, and onFinish is not called.
		if(AppEnvironment.Instance.IsGuestMode()) {
			LD_HSPController.Instance.RequestMappingToAccount();
			return;
		}

		List<long>							objIds		= new List<long>();
		string								desc		= contents;
		Dictionary<string, string>			dynaObj		= new Dictionary<string, string>();
		
		dynaObj.Add("object"	, desc					);
		dynaObj.Add("_owner"	, GlobalService.Instance.Player.userName		);
		
		HSPRegisterLineTimelineActivityCB	timeLineActivityCB	= new HSPRegisterLineTimelineActivityCB();
		timeLineActivityCB.templateId = GetTemplateId(type);
		timeLineActivityCB.objIds		= objIds;
		timeLineActivityCB.dynamicObj	= dynaObj;
		timeLineActivityCB.title		= "LINE Dozer";
		timeLineActivityCB.text			= MessageStr.GetLocalizationText(MessageStr.LocalizationId.TimeLineText);
		timeLineActivityCB.subText		= MessageStr.GetLocalizationText(MessageStr.LocalizationId.TimeLineSubText);

		if(type == TimeLineType.Gacha) {
			resultPopupOn = false;
		} else {
			resultPopupOn = true;
		}
		// The table value is a format pattern whose {0} is replaced by iconName, which defaults to
		// empty; the result is appended to the zone's base URL.
		string thumbnailName = string.Format(GetThumbnailUrl(type), iconName);
		timeLineActivityCB.thumbnailUrl	= string.Format("{0}{1}", GetBaseUrl(), thumbnailName);
		timeLineActivityCB.thumbnailWidth = 0;
		timeLineActivityCB.thumbnailHeight = 0;
		
		timeLineActivityCB.onFinish = onFinish;
		OcDebug.LogDebug("TimeLine Share : "+timeLineActivityCB.text+desc+timeLineActivityCB.subText);
		OcDebug.LogDebug("TimeLine Share Image : "+timeLineActivityCB.thumbnailUrl);
		// onFinish still runs at once here, so callers continue as if the share had finished.
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			if(onFinish != null) { onFinish(); }
			return;			// 에디터에서는 처리하지 않음
		}
		timeLineActivityCB.TrySend();
	}
}

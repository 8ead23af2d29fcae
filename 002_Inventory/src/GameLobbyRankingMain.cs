/*
 * Shows a countdown to the next weekly ranking reset in a label and its shadow, refreshing about
 * once a minute. Start reads the reset hour from the data table. A coroutine then loops while the
 * label is assigned: each pass waits for the end of a frame, rewrites the text, asks the mission
 * manager to load newline-character missions, and sleeps sixty seconds. After each text change the
 * background sprite is stretched to the new text width.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameLobbyRankingMain : MonoBehaviour {

	public UISysFontLabel3 weeklyRankingLabel;
	public UISysFontLabel3 weeklyRankingLabelShadow;

	public UISlicedSprite weeklyRankingBack;

	private int nextLineCharacterMissionTime;

	void Start() {
		SetInit();
	}

	private void SetInit() {
		// Hour of day used as the reset boundary; SetWeeklyRankingTime compares the current hour
		// with it.
		nextLineCharacterMissionTime = DataMap.GetInstance().GetIntData("GameInfo", "Value", 48);
		StartCoroutine(RemainTimeCoroutine());
	}

	private IEnumerator RemainTimeCoroutine() {
		while (weeklyRankingLabel != null) {
		    
			yield return new WaitForEndOfFrame();
			
			SetWeeklyRankingTime();
			DontDestroy_Set.Instance.MissionManager.LoadNewlineCharacterMission();

			yield return new WaitForSeconds(60f);
		}
	}

	private void SetWeeklyRankingTime() {
		DateTime now = AppEnvironment.Instance.GetNowTime();
		
	    int weekDay = 7 - (int)now.Date.DayOfWeek;

		int hour;
		const int HourGap = 1;
		// One hour and one minute are taken off so the text shows whole units left, ignoring
		// seconds: with the reset at 5 and the clock at 3:20, this gives 1H 39M.
		int nextLineHour = nextLineCharacterMissionTime - HourGap;

		if (now.Hour >= nextLineCharacterMissionTime) {
			const int OneDayAtTime = 24;
			// Once past the reset hour, count to tomorrow's reset: with the reset at 5 and the
			// clock at 10:20, that is 4 + 24 - 10 = 18 hours.
			hour = nextLineHour + OneDayAtTime - now.Hour;

			if (now.Date.DayOfWeek == DayOfWeek.Monday) {
				weekDay = 6;
			}
		} else {
			hour = nextLineHour - now.Hour;

			// Before the reset the day has not rolled over yet, so the days are counted from the
			// day before: none on Monday, six on Tuesday, one on Sunday.
			weekDay = (weekDay + 1) % 7;
		}

		const int OneHourAtTime = 60;
		const int MinuteGap = 1;
		int minute = OneHourAtTime - now.Minute - MinuteGap;

		string format = "{0}D,{1}H,{2}M. LEFT";
		// Sunday after the reset yields 7 - 0 = 7, which is shown as 0 days.
		if (weekDay == 7) {
			weekDay = 0;
		}
		string localizationText = string.Format(format, weekDay, hour, minute);
		weeklyRankingLabel.Text = localizationText;
		weeklyRankingLabelShadow.Text = localizationText;

		OnLocalization();
	}

	private void OnLocalization () {
		if (weeklyRankingLabel.TextWidthPixels != 0) {
			// Adds 26 pixels of padding past the text; a zero width is skipped so the back is not
			// collapsed.
			weeklyRankingBack.transform.localScale = new Vector3(weeklyRankingLabel.TextWidthPixels + 26, weeklyRankingBack.transform.localScale.y, 1); 
		}
	}

}

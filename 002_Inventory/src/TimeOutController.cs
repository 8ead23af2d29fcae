/*
 * Counts down to an end time on the app clock and opens a TimeOut popup twice: when under three
 * minutes remain and when time has run out. Each notice opens once and passes its finish callback
 * to the popup, and updates stop after the time-out notice.
 */
using UnityEngine;
using System;

public class TimeOutController : MonoBehaviour
{
    public Action onThreeMinuteNoticeFinish;
    public Action onTimeOutNoticeFinish;

    private DateTime endTime;

    private bool isNoticeThreeMinute = false;
    private bool isNoticeTimeOut = false;
    private bool isPause = false;
    private bool isStart = false;

    public void StartTime(DateTime endTime)
    {
        isStart = true;
        this.endTime = endTime;
    }

    void Update()
    {
        if (!isStart) return;
        if (isPause) return;

        // The checks run in order, so on a frame already past the end only the three-minute notice
        // opens. The time-out notice follows on a later frame.
        var remainTimeSpan = endTime - AppEnvironment.Instance.GetNowTime();
        if (remainTimeSpan.TotalMinutes < 3 && !isNoticeThreeMinute)
        {
            isNoticeThreeMinute = true;
            OpenNoticePopup(TimeOutPopup.NoticeType.ThreeMinute, onThreeMinuteNoticeFinish);
        }
        else if (remainTimeSpan.TotalMinutes <= 0 && !isNoticeTimeOut)
        {
            isNoticeTimeOut = true;
            isStart = false;
            OpenNoticePopup(TimeOutPopup.NoticeType.TimeOut, onTimeOutNoticeFinish);
        }
    }

    private void OpenNoticePopup(TimeOutPopup.NoticeType noticeType, Action action)
    {
        var popup = LazyPopupManager.Instance.Open<TimeOutPopup>(SolreVel.PopupName.TimeOut, action);
        popup.OpenManual(noticeType);
    }

    public void Pause()
    {
        // Pausing only skips the checks. endTime does not move, so paused time still counts toward
        // the deadline.
        isPause = true;
    }

    public void Resume()
    {
        isPause = false;
    }
}

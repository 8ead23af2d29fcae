/*
 * Collects log lines in memory and mirrors some of them to the Unity console, through one lazily
 * created shared instance. The level methods pass through the private Log. It drops messages more
 * detailed than Level, stamps the rest with the time since startup, keeps about MaxLogCount lines,
 * and forwards only Warning and Error to the console, as warnings. The public Log(object) and
 * SetStackTrack add lines without the level filter or the cap. The collected lines can be copied
 * to the device clipboard or handed to a mail client.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OcDebug
{
    /// <summary>
    /// 로드 레벨 ( 낮을 수록 심각 )
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// 침묵
        /// </summary>
        Silent,
        /// <summary>
        /// Order matters: Log drops any message whose level is above Level, so Level Warning keeps
        /// only Error and Warning.
        /// </summary>
        Error,
        Warning,
        Info,
        Debug,
        Verbose
    }

    private static OcDebug instance;

    private bool activeDebug;
    private int maxLogCount;
    private List<string> logContainer;
    private LogLevel level;

    public OcDebug()
    {
        this.activeDebug = true;
        this.maxLogCount = 100;
        this.logContainer = new List<string>();
        // Starts with every level kept and a cap of 100 lines.
        this.level = LogLevel.Verbose;
    }

    #region Properties
    /// <summary>
    /// OcDebug 객체를 얻습니다.
    /// </summary>
    public static OcDebug Instance
    {
        get
        {
            if (instance == null)
                instance = new OcDebug();

            return instance;
        }
    }

    public bool ActiveDebug
    {
        get
        {
            return this.activeDebug;
        }

        set
        {
            this.activeDebug = value;
        }
    }

    public int MaxLogCount
    {
        get
        {
            return this.maxLogCount;
        }

        set
        {
            this.maxLogCount = value;
        }
    }

    public LogLevel Level
    {
        get
        {
            return this.level;
        }

        set
        {
            this.level = value;
        }
    }

    #endregion Properties

    #region Public Methods
    public void Clear()
    {
        this.logContainer.Clear();
    }

    public void Save()
    {
    }

    public void SetStackTrack(string condition, string stackTrack, LogType type)
    {
        if (false == this.activeDebug)
        {
            return;
        }

        // The parameters match Unity's log callback; the line is stored with its stack trace and
        // bypasses both the level filter and the cap.
        logContainer.Add(string.Format("[{0}]{1}\n{2}", type, condition, stackTrack));
    }

    public void CopyToClipboard()
    {
        System.Text.StringBuilder buf = new System.Text.StringBuilder();
        
        foreach (string log in this.logContainer)
        {
            buf.Append(log + "\n");
        }
        UnityStarFish.DeviceClipboard.Text = buf.ToString();
    }

    public void SendMail()
    {
        System.Text.StringBuilder buf = new System.Text.StringBuilder();

        foreach (string log in this.logContainer)
        {
            buf.Append(log + "\n");
        }
        // The log text goes only to the clipboard; the mail link carries fixed recipients, subject
        // and body.
        UnityStarFish.DeviceClipboard.Text = buf.ToString();

        System.Text.StringBuilder mailTo = new System.Text.StringBuilder();

        mailTo.AppendFormat("mailto:{0},{1}", "developer1@mail.example", "developer2@mail.example");
        mailTo.AppendFormat("?subject={0}", "LineDozerLog");
        mailTo.AppendFormat("&body={0}", "from%20LineDozerLogger");

        Application.OpenURL(mailTo.ToString());
    }
    #endregion Public Methods

	#region static_methods
	/// <summary>
	/// initialize logs
	/// </summary>
	public static void Initialize() {
		// Logged at Info, so nothing is kept if Level is below Info.
		if (Debug.isDebugBuild) { Log("******** Development-mode Start! ********", LogLevel.Info); }
		else { Log("******** Release-mode Start! ********", LogLevel.Info); }
	}

    /// <summary>
    /// Console Sytle 로그.
    /// </summary>
    public static void Log(object message)
    {
        if (false == Instance.ActiveDebug)
        {
            return;
        }
        // Stored without the level filter or the MaxLogCount cap, and written to the console with
        // Debug.Log, as long as ActiveDebug is set.
        Instance.logContainer.Add(message.ToString());
        Debug.Log(message);
    }

    /// <summary>
    /// Private Method.
    /// </summary>
    private static void Log(object message, LogLevel level)
    {
        // Level is checked before ActiveDebug; either one can drop the message.
        if (level > Instance.Level)
        {
            return;
        }

        if (false == Instance.ActiveDebug)
        {
            return;
        }

        string logString = string.Format("Time:{0:0.000} | {1} | {2}", 
            Time.realtimeSinceStartup,
            level, message);

        Instance.logContainer.Add(logString);

        // Only the oldest line is removed per call, so the cap holds only while every line arrives
        // through this method.
        if (Instance.MaxLogCount < Instance.logContainer.Count)
        {
            Instance.logContainer.RemoveAt(0);
        }

        // Verbose, Info and Debug stay in memory only; Error reaches the console as a warning, not
        // as an error.
        switch (level)
        {
            case LogLevel.Verbose:
            case LogLevel.Info:
            case LogLevel.Debug:
                break;
            case LogLevel.Warning:
            case LogLevel.Error:
                Debug.LogWarning(logString);
                break;
        }
    }

    public static void LogVerbose(object message)
    {
        Log(message, LogLevel.Verbose);
    }

    /// <summary>
    /// 인포메이션 레벨 로그.
    /// </summary>
    public static void LogInfomation(object message)
    {
        Log(message, LogLevel.Info);
    }

    /// <summary>
    /// 데부그 레벨 로그.
    /// </summary>
    public static void LogDebug(object message)
    {
        Log(message, LogLevel.Debug);
    }

    /// <summary>
    /// 워닝 레벨 로그.
    /// </summary>
    public static void LogWarning(object message)
    {
        Log(message, LogLevel.Warning);
    }

    /// <summary>
    /// 에러 레벨 로그.
    /// </summary>
    public static void LogError(object message)
    {
        Log(message, LogLevel.Error);
    }
    #endregion static_methods
}

using UnityEngine;

/// <summary>
/// Reports an error: it is written to the console and kept in OcDebug's log, which the
/// "Send Log" button mails to the developers.
/// </summary>
public class ErrorReporter
{
	private static ErrorReporter instance;

	public static ErrorReporter Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ErrorReporter();
			}
			return instance;
		}
	}

	public void SendReport(string message, string stackTrace, LogType logType)
	{
		OcDebug.Instance.SetStackTrack(message, stackTrace, logType);

		string report = string.Format("[{0}] {1}\n{2}", logType, message, stackTrace);
		if (logType == LogType.Warning)
		{
			Debug.LogWarning(report);
		}
		else
		{
			Debug.LogError(report);
		}
	}
}

/*
 * Captures Unity log messages through the threaded log callback. Warnings and error-type messages
 * are written to a UTF-8 file under persistentDataPath, and error-type messages are also posted to
 * Slack through SlackPoster. OnInit runs at load, which creates the instance through
 * ResourceSingleton and opens the file. OnEnable hooks the callback only when isEnabled is set.
 * Posting is limited by build-type flags, a minimum time gap and a per-game cap that UnInitGame
 * resets.
 */
using UnityEngine;
using System.IO;
using System;
using System.Globalization;
using System.Text;

namespace MiroRix.Utils {
public class LogReporter : ResourceSingleton<LogReporter>
{
	public bool isEnabled;
    public bool isEditorEnabled;
    public bool isProductionBuildEnabled;
	public bool isDevelopmentBuildEnabled = true;
	public bool doesSendDuplicate = true;

	/// <summary>
	/// An error is posted only when more than this many seconds have passed since the last post;
	/// with 60, a post at t=10 blocks the next one until after t=70.
	/// </summary>
	public float minSecondsGap = 60f;
	public float duplicateSecondsGap = 60f;
	public string slackChannel = "";

	private string previousErrorStackTrace = "";
	/// <summary>
	/// Starts far in the past so that the first error passes the time-gap test for any gap below
	/// 99999 seconds.
	/// </summary>
	private float previousErrorTime = -99999f;
	private int logCount = 0;

	StreamWriter outputStreamWriter;

	const string playerLogFilename = "custom_log.txt";
	const string editorLogFilename = "editor_custom_log.txt";

    public void Init()
	{
		try
		{
		    // Passing false overwrites the file on each Init, and AutoFlush writes every line out
		    // immediately.
		    outputStreamWriter = new StreamWriter(GetLogFilePath(), false, Encoding.UTF8);
            outputStreamWriter.AutoFlush = true;
		}
		catch (Exception exception)
		{
			Debug.LogError("Exception:" + exception);
		}
	}

	~LogReporter()
	{
	    if (outputStreamWriter != null) outputStreamWriter.Close();
	}

    public string GetLogFilePath()
    {
        return Path.Combine(Application.persistentDataPath, Application.isEditor ? editorLogFilename : playerLogFilename);
    }

    void WriteToFile(string message)
    {
        if (outputStreamWriter == null) return;
        outputStreamWriter.WriteLine($"[{DateTime.UtcNow.ToString("H-mm-ss-fff", CultureInfo.InvariantCulture)}] {message}");
    }

	void Flush()
	{
		outputStreamWriter.Flush();
	}

	public void UnInitGame()
	{
		logCount = 0;
	}

	void OnEnable()
	{
	    if (isEnabled)
	    {
		    Application.logMessageReceivedThreaded += Application_logMessageReceivedThreaded;
        }
	}

	void OnDisable()
	{
	    if (isEnabled)
	    {
		    Application.logMessageReceivedThreaded -= Application_logMessageReceivedThreaded;
        }
	}

    public void ManualLog(string condition, string stackTrace, LogType logType)
    {
        Application_logMessageReceivedThreaded(condition, stackTrace, logType);
    }

	void Application_logMessageReceivedThreaded(string message, string stackTrace, LogType type)
	{
		switch (type)
		{
		// Warnings only go to the file; plain Log messages match no case and are ignored.
		case LogType.Warning:
            WriteToFile(message);
			break;
        case LogType.Error:
		case LogType.Exception:
        case LogType.Assert:
			// The file write comes before the filters below, so every error-type message reaches
			// the file even when posting is switched off.
			WriteToFile(message + "\n" + stackTrace);

            if (Application.isEditor && !isEditorEnabled) return;

            if (Debug.isDebugBuild && !isDevelopmentBuildEnabled) return;

            if (!Debug.isDebugBuild && !isProductionBuildEnabled) return;

		    // At most 10 posts are sent until UnInitGame resets logCount; errors inside the gap or
		    // past the cap are dropped, not queued.
		    if (Time.time - previousErrorTime > minSecondsGap && logCount < 10) {
		        if (slackChannel.Length > 0) {
		            SlackPoster.Instance.PostToSlack(slackChannel, "*" + message + "*\n" + stackTrace);
		        } else {
		            SlackPoster.Instance.PostToSlack("*" + message + "*\n" + stackTrace);
		        }

                previousErrorStackTrace = stackTrace;
                previousErrorTime = Time.time;
		        logCount++;
		    }
			break;
		}
	}

	[RuntimeInitializeOnLoadMethodAttribute]
	static void OnInit() {
		LogReporter.Instance.Init();
	}
}
}

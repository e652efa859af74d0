/*
 * Writes each message with a short-time and millisecond prefix to the Unity console and appends it
 * as one line to a text file under Application.dataPath/Logs.
 */
using UnityEngine;
using System;
using System.IO;

public class Logger
{
    public static string LOG_FILE = string.Empty;

    public static void Log(string str)
    {
        Debug.Log("[t=" + System.DateTime.Now.ToShortTimeString() + ",mi=" + System.DateTime.Now.Millisecond + "]=" + str);
        logFile("[t=" + System.DateTime.Now.ToShortTimeString() + ",mi=" + System.DateTime.Now.Millisecond + "]=" + str);
    }

    public static void LogError(string str)
    {
        Debug.LogError("[t=" + System.DateTime.Now.ToShortTimeString() + ",mi=" + System.DateTime.Now.Millisecond + "]=" + str);
        logFile("[t=" + System.DateTime.Now.ToShortTimeString() + ",mi=" + System.DateTime.Now.Millisecond + "]=" + str);
    }


    private static void logFile(string str)
    {
        // The file path, named with year, month and day without zero padding, is built only on the
        // first write, so a session that runs past midnight keeps using the first day's file.
        if (LOG_FILE == string.Empty)
        {
            LOG_FILE = Application.dataPath + "/Logs" + "/" + "UserLog" +
                 DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + ".java";
        }
        if (!Directory.Exists(Application.dataPath + "/Logs"))
        {
            Directory.CreateDirectory(Application.dataPath + "/Logs");
        }
        File.AppendAllText(LOG_FILE, str + "\n");
    }
}

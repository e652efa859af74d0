/*
 * Sends Console.Error to a StringWriter while Logger.Log runs to catch what reaches the engine
 * log, then checks that the same line, after "]=", ends with a newline in today's file under
 * Application.dataPath/Logs.
 */
using System;
using System.IO;
using UnityEngine;

public class LoggerTests
{
    [Fact]
    public void EachLineGoesToTheEngineLogAndTheDaysFile()
    {
        string line = "记录" + Guid.NewGuid();
        TextWriter standardError = Console.Error;
        var engineLog = new StringWriter();
        Console.SetError(engineLog);
        Logger.Log(line);
        Console.SetError(standardError);

        DateTime now = DateTime.Now;
        string file = Application.dataPath + "/Logs/UserLog" + now.Year + "-" + now.Month + "-" + now.Day + ".java";
        Assert.Contains("]=" + line, engineLog.ToString());
        Assert.Contains("]=" + line + "\n", File.ReadAllText(file));
    }
}

/*
 * Logging with a tag type per area. LogSystem<T> turns each call into Output with typeof(T) as
 * sender. Output first adds the line to FileLog's buffer when logAll is set, then calls every
 * OnOutput subscriber on the caller's thread. FileLog keeps the lines in memory until Flush
 * appends them to log.txt.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace hcore
{
    public enum Log_Type
    {
        Debug,
        Info,
        Error,
        Exception,
    }

    public delegate void LogSystemOutputDelegation(Type sender, Log_Type type, string msg);

    public class LogSystemBase
    {
        /// <summary>
        /// Every log line goes to each subscriber, synchronously, with the tag type as sender.
        /// </summary>
        public static LogSystemOutputDelegation OnOutput;

        protected static void Output(Type sender, Log_Type type, string msg)
        {
            if (FileLog.logAll)
            {
                FileLog.Write(sender, type, msg);
            }
            // The delegate is read once into a local, so an unsubscribe between the check and the
            // call cannot leave it null.
            LogSystemOutputDelegation output = OnOutput;
            if (output != null)
            {
                output(sender, type, msg);
            }
        }
    }

    /// <summary>
    /// Logging under the tag T (GameLog, LogicLog, FrameworkLog, SceneLog).
    /// </summary>
    public class LogSystem<T> : LogSystemBase
    {
        public static void Debug(string s)
        {
            Output(typeof(T), Log_Type.Debug, s);
        }

        public static void Info(string s)
        {
            Output(typeof(T), Log_Type.Info, s);
        }

        public static void Error(string s)
        {
            Output(typeof(T), Log_Type.Error, s);
        }

        public static void Error(string fmt, params object[] args)
        {
            // string.Format throws on a bad format string or too few arguments, and nothing here
            // catches that.
            Output(typeof(T), Log_Type.Error, string.Format(fmt, args));
        }

        public static void Exception(System.Exception e)
        {
            Output(typeof(T), Log_Type.Exception, e.ToString());
        }
    }
}

/// <summary>
/// Each tag class derives from LogSystem of itself, so GameLog.Error logs with GameLog as the
/// sender.
/// </summary>
public class GameLog : hcore.LogSystem<GameLog> { }
public class LogicLog : hcore.LogSystem<LogicLog> { }
public class FrameworkLog : hcore.LogSystem<FrameworkLog> { }
public class SceneLog : hcore.LogSystem<SceneLog> { }

/// <summary>
/// With logAll set, every log line is kept and Flush appends them to log.txt in the data folder.
/// </summary>
public static class FileLog
{
    public static bool logAll = false;
    static readonly StringBuilder s_pending = new StringBuilder();

    internal static void Write(Type sender, hcore.Log_Type type, string msg)
    {
        lock (s_pending)
        {
            // Each line reads "HH:mm:ss.fff Sender Type message", in local time.
            s_pending.Append(DateTime.Now.ToString("HH:mm:ss.fff")).Append(' ').Append(sender.Name)
                .Append(' ').Append(type).Append(' ').Append(msg).Append('\n');
        }
    }

    public static void Flush()
    {
        string text;
        // The buffer is read and emptied under the same lock Write uses, so a line written from
        // another thread meanwhile is neither lost nor written twice.
        lock (s_pending)
        {
            text = s_pending.ToString();
            s_pending.Clear();
        }
        // AppendAllText creates log.txt if it is missing. An empty buffer appends nothing.
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), text);
    }
}

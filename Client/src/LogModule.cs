/*
 * Static logging helpers pass messages to Unity's Debug log. RegisterCallBack subscribes
 * LogCallBack to Application.logMessageReceived. ByteToString renders bytes as text. SendLog is a
 * coroutine that posts log text to a URL as a form body, and CrashLogData holds a crash report's
 * fields as strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class LogModule
{
     static List<string> logStr = new List<string>();
     static string[] filter = new string[] { "on a NavMesh" };
 
    public static void RegisterCallBack()
    {
          // Each call adds another subscription, so calling this twice makes LogCallBack run twice
          // for every message.
          Application.logMessageReceived += LogCallBack;
    }
    public static void ErrorLog(object log)
    {
        Debug.LogError(log);
    }
 
    public static void ExceptionLog(System.Exception e)
    {
        Debug.LogException(e);
    }
    public static void WarningLog(object log)
    {
        Debug.LogWarning(log);
    }
    public static void DebugLog(object log)
    {
		 Debug.Log(log);
    }
    public static void FileLog(string strLog)
    {
    }
    /// <summary>
    /// Joins the decimal text of each byte with no separator. It starts at nStartIndex and reads up
    /// to nCount bytes, stopping at the array's end. For example, {1,23,4} with start 0 and count 2
    /// gives "123". An out-of-range start returns an empty string, and a null array throws.
    /// </summary>
    public static string ByteToString(byte[] byteData, int nStartIndex, int nCount)
    {
        string sOut = "";
        if (nStartIndex < 0 || nStartIndex >= byteData.Length)
        {
            return sOut;
        }
        for (int i = nStartIndex; i - nStartIndex < nCount && i < byteData.Length; i++)
        {
            sOut += Convert.ToString(byteData[i]);
        }
        return sOut;
    }
     private static void LogCallBack(string condition, string stackTrace, LogType type)
     {
     }
  
     private struct CrashLogData
     {
         public string code;
         public string CRASHINFO;
         public string CRASHSTACK;
         public string CRASHTYPE;
         public string HARDWARETYPE;
         public string SYSTEMVERSION;
         public string HARDWAREDEVICEDID;
         public string GAMEVERSION;
         public string CHANNELID;//渠道id
         public string ACCOUNT;//账号
         public string MACUDID;//UDID、IDFA唯一设备ID
     }
  
     private static void SendLogToServer(string condition, string stackTrack, LogType type)
     {
     }
 
     public static IEnumerator SendLog(string strLogUrl,string logData)
     {
         // The body is the text data= followed by logData, encoded as UTF-8. Passing a byte body
         // makes WWW send a POST.
         string postData = "data=" + logData;
         WWW webRequest = new WWW(strLogUrl, System.Text.Encoding.UTF8.GetBytes(postData));
         // Yielding the WWW suspends the coroutine until the request completes, and the response
         // is not inspected.
         yield return webRequest;
     }
}

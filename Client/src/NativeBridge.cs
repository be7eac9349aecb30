/*
 * Bridges Unity code to the Android activity: requests go out as named Java calls on the current
 * activity, and file-choice results come back as JSON text to OnChooseFile. A result is only
 * delivered when its reqID matches the latest ChooseFile request.
 */
using System;
using hcore;
using UnityEngine;

public class NativeBridge : MonoBehaviour
{
    public static NativeBridge instance;

    private static AndroidJavaObject s_activity;
    public static AndroidJavaObject activity
    {
        get
        {
            if (s_activity == null)
            {
                // Looked up once and cached, so later reads reuse this activity object.
                s_activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return s_activity;
        }
    }


    private static Action<int,string> s_choose_file_callback;
    private static long s_choose_id = 0;
    public static void ChooseFile(string type, Action<int,string> callback)
    {
        s_choose_file_callback = callback;
        // Pre-increment makes the first request send id 1; each call replaces any earlier stored
        // callback.
        activity.Call("ChooseFile",type, ++s_choose_id);
    }

    public void OnChooseFile(string args)
    {
        var result = SimpleJSON.JSON.Parse(args);
        long reqID = 0;
        int errno = 0;
        string path = "";

        result.GetChildValue(ref reqID, "reqID");
        result.GetChildValue(ref errno, "errno");
        result.GetChildValue(ref path, "path");
        LogSystem<GameLog>.Info("OnChooseFile:" + args);
        // Replies to older requests are dropped, so only the latest callback runs.
        if (reqID == s_choose_id)
        {
            s_choose_file_callback(errno, path);
        }
    }

    public void CopyTextToClipboard(string text)
    {
        activity.Call("CopyTextToClipboard",text);
    }

    public NativeBridge()
    {
        // The most recently constructed bridge becomes the shared instance.
        instance = this;
    }

    public void Login(Action<int, string> callback)
    {

    }
}

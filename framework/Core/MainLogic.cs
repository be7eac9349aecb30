using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main loop's pump: a hidden object kept across scenes, created on first access, that runs
/// posted work and OnUpdate every frame and raises OnAppStopped once when the app stops.
/// </summary>
public class MainLogic : MonoBehaviour
{
    public static Action OnUpdate;
    public static Action OnAppStopped;

    static MainLogic s_instance;
    static readonly object s_lock = new object();
    static readonly Queue<Action> s_posted = new Queue<Action>();
    bool mStopped;

    public static MainLogic Instance
    {
        get
        {
            lock (s_lock)
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("MainLogic");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<MainLogic>();
                }
                return s_instance;
            }
        }
    }

    /// <summary>
    /// Queues work for the next frame; safe from any thread.
    /// </summary>
    public void Post(Action a)
    {
        lock (s_posted)
        {
            s_posted.Enqueue(a);
        }
    }

    void Update()
    {
        Action[] posted;
        lock (s_posted)
        {
            posted = s_posted.ToArray();
            s_posted.Clear();
        }
        // Work posted while these run waits for the next frame; one that throws is logged as an
        // exception and the rest still run.
        foreach (Action a in posted)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                hcore.LogSystem<FrameworkLog>.Exception(e);
            }
        }
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    void OnApplicationQuit()
    {
        Stop();
    }

    void OnDestroy()
    {
        Stop();
    }

    void Stop()
    {
        if (!mStopped)
        {
            mStopped = true;
            if (OnAppStopped != null)
            {
                OnAppStopped();
            }
        }
    }

    /// <summary>
    /// Touching Instance creates the pump on the main thread while the Logic part initialises,
    /// before any other thread posts to it.
    /// </summary>
    [InitOnLoad]
    static void Init()
    {
        Instance.enabled = true;
    }
}

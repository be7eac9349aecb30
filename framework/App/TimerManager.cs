using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-frame callbacks that do not depend on the registering component being enabled. Late
/// callbacks run after every normal Update of the frame. Removal is by delegate equality.
/// </summary>
public class TimerManager : Singleton<TimerManager>
{
    List<Action> _updates = new List<Action>();
    List<Action> _lateUpdates = new List<Action>();

    public void AddUpdate(Action a)
    {
        FrameworkRunner.Ensure();
        _updates.Add(a);
    }

    public void RemoveUpdate(Action a)
    {
        _updates.Remove(a);
    }

    public void AddLateUpdate(Action a)
    {
        FrameworkRunner.Ensure();
        _lateUpdates.Add(a);
    }

    public void RemoveLateUpdate(Action a)
    {
        _lateUpdates.Remove(a);
    }

    internal void Update()
    {
        Run(_updates);
    }

    internal void LateUpdate()
    {
        Run(_lateUpdates);
    }

    // A copy is walked, so callbacks may add or remove callbacks.
    static void Run(List<Action> list)
    {
        foreach (Action a in list.ToArray())
        {
            a();
        }
    }
}

/// <summary>
/// Hidden object, kept across scenes, that ticks TimerManager and hosts the framework's coroutines
/// and background music.
/// </summary>
public class FrameworkRunner : MonoBehaviour
{
    static FrameworkRunner _instance;

    public static FrameworkRunner Ensure()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("FrameworkRunner");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<FrameworkRunner>();
        }
        return _instance;
    }

    void Update()
    {
        TimerManager.instance.Update();
    }

    void LateUpdate()
    {
        TimerManager.instance.LateUpdate();
    }
}

/// <summary>
/// Interval timer polled from Update: At() is true once each time interval seconds have passed, and
/// false while disabled. realTime timers use unscaled time, so they keep running while the game is
/// paused with Time.timeScale = 0.
/// </summary>
public class SimpleTimer
{
    public bool enabled = true;

    float _interval;
    bool _realTime;
    float _start;

    public SimpleTimer(float interval, bool realTime)
    {
        _interval = interval;
        _realTime = realTime;
        _start = Now;
    }

    float Now
    {
        get { return _realTime ? Time.realtimeSinceStartup : Time.time; }
    }

    public bool At()
    {
        if (!enabled || Now - _start < _interval)
        {
            return false;
        }
        _start = Now;
        return true;
    }

    /// <summary>Restarts the interval; with fireNow the next At() is true at once.</summary>
    public void Reset(bool fireNow)
    {
        _start = fireNow ? Now - _interval : Now;
    }
}

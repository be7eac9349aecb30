/*
 * A timed progress bar driven by events. E_ShowProgressBar opens it, and E_HideProgressBar closes
 * it. Type 0 fills from empty to full over the given seconds. Type 1 drains from full to empty.
 * When it reaches the end, the bar disables its own Update, runs the optional completion callback
 * and hides itself.
 */
using System;
using UnityEngine;
using FrameWork;
using hcore;

public class ProgressBarUIBehavior : UIBehavior
{
    public UISprite m_Progress;
    public GameObject m_ProgressHead;
    public UILabel m_TextLabel;

    /// <summary>
    /// process_ is the duration in seconds, and process_start_time_ is the Time.time when the bar
    /// was shown. Update needs both to compute elapsed progress.
    /// </summary>
    float process_;
    float process_start_time_;
    Action process_over;
    /// <summary>
    /// Starts at -1, which matches neither branch in Update, so nothing animates until a show event
    /// sets a type.
    /// </summary>
    int _ProgressType = -1;

    [InitOnLoad]
    private static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowProgressBar>((evt) => { Show(evt); });
        EventManager.RegisterEventHandler<E_HideProgressBar>((evt) => { HideUI<ProgressBarUIBehavior>(false); });
    }

    void Update()
    {
        if (enabled == false)
        { return; }

        if (process_ <= 0)
        { return; }

        if (_ProgressType == 0)
        {
            // Elapsed time divided by duration. For example, with a 4-second bar, 1 second after
            // showing gives a fill of 0.25, and the head sits at a quarter of the bar's width.
            m_Progress.fillAmount = (Time.time - process_start_time_) / process_;
            m_ProgressHead.transform.localPosition = new Vector3(m_Progress.fillAmount * m_Progress.width, 0, 0);
            if (m_Progress.fillAmount >= 1)
            {
                // Disabling first stops Update from running the completion callback again on a
                // later frame.
                enabled = false;
                if (process_over != null) { process_over(); }
                Hide();
            }
        }
        else if (_ProgressType == 1)
        {
            // The reverse case: 1 second into a 4-second draining bar gives a fill of 0.75.
            m_Progress.fillAmount = 1 - (Time.time - process_start_time_) / process_;
            m_ProgressHead.transform.localPosition = new Vector3(m_Progress.fillAmount * m_Progress.width, 0, 0);
            if (m_Progress.fillAmount <= 0)
            {
                enabled = false;
                if (process_over != null) { process_over(); }
                Hide();
            }
        }
    }

    public static void Show(E_ShowProgressBar evt)
    {
        ShowUIImp<ProgressBarUIBehavior>(evt);
    }

    protected override void OnShowImp(params object[] args)
    {
        E_ShowProgressBar evt = args[0] as E_ShowProgressBar;
        if (evt == null)
        { return; }

        // An event with no time returns here before any state is set. Update also does nothing
        // while process_ is 0 or less.
        if (evt._ProgressTime <= 0)
        { return; }

        _ProgressType = evt._ProgressType;
        process_ = evt._ProgressTime;
        process_start_time_ = Time.time;
        m_TextLabel.text = evt._ProgressText;

        if (_ProgressType == 0)
        {
            m_Progress.fillAmount = 0;
            m_ProgressHead.transform.localPosition = Vector3.zero;
        }
        else if (_ProgressType == 1)
        {
            m_Progress.fillAmount = 1;
            m_ProgressHead.transform.localPosition = new Vector3(m_Progress.width, 0, 0);
        }

        // Re-enabling restarts Update after an earlier run disabled it when it finished.
        enabled = true;
        process_over = evt._delProgressOver;
    }
}

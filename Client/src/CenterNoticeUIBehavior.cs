/*
 * Queues center-screen notices and shows them in two stacked slots, with slot 1 holding the newest
 * line and slot 0 the one before it. OnShowImp parses each message and appends it to a static FIFO
 * list. Update drains that list: a slot is cleared once five seconds pass since its timer was last
 * set. The next notice is taken when no slot is within that window or when showNextTimer fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CenterNoticeUIBehavior : UIBehavior
{
    public GameObject[] m_Notice = new GameObject[2];
    public UILabel[] m_NoticeLabel = new UILabel[2];

    private float[] m_ShowTimer = new float[2];
    /// <summary>
    /// Static, so queued notices outlive any one instance of this UI.
    /// </summary>
    private static List<string> m_NoticeList = new List<string>();
    private const int m_DefaultNoticeCount = 2;
    private const int m_ShowTime = 5;
    private SimpleTimer showNextTimer = new SimpleTimer(1f, true);

    [InitOnLoad]
    private static void Init()
    {
        EventManager.RegisterEventHandler<E_CenterNotice>((evt) => { Show(evt.Content); });
        EventManager.RegisterEventHandler<E_MagicTowerCenterNotice>(
                (evt) => { UIBehavior.ShowUIByNameImp("MagicTowerCenterNotice", evt.Content); });
    }

    void OnEnable()
    {
        for (int i = 0; i < m_DefaultNoticeCount; i++)
        {
            // Setting every timer to now makes both slots count as showing for the first five
            // seconds, so Update waits for showNextTimer before the first notice.
            m_ShowTimer[i] = Time.time;
            m_Notice[i].SetActive(false);
            m_NoticeLabel[i].text = "";
        }
    }

    public static void Show(string msg)
    {
        UIBehavior.ShowUIImp<CenterNoticeUIBehavior>(msg);
    }

    protected override void OnShowImp(params object[] args)
    {
        Add((string)args[0]);
    }

    void Update()
    {
        // Goes false if any slot's timer is within five seconds, even when that slot is inactive.
        bool noneShowing = true;
        for (int i = 0; i < m_DefaultNoticeCount; i++)
        {
            if (Time.time - m_ShowTimer[i] > m_ShowTime)
            {
                m_Notice[i].SetActive(false);
                m_NoticeLabel[i].text = "";
            }
            else
            {
                if (noneShowing)    noneShowing = false;
            }
        }

        if (!noneShowing && !showNextTimer.At())
            return;

        string str = GetNextNotice();
        if (!string.IsNullOrEmpty(str))
        {
            ShowNextNotice(str);
            showNextTimer.Reset(false);
        }
    }

    void Add(string szNotice, bool bFilterRepeat = false)
    {
        string noticeText = StrDictionary.ParseStr(szNotice);
        // With the filter on, a notice is dropped only when it equals the last queued one, so only
        // adjacent repeats are caught.
        if (m_NoticeList.Count > 0 && bFilterRepeat)
        {
            if (m_NoticeList[m_NoticeList.Count - 1] != noticeText)
            {
                m_NoticeList.Add(noticeText);
            }
        }
        else
        {
            m_NoticeList.Add(noticeText);
        }
    }

    private string GetNextNotice()
    {
        string strNot = "";
        if (m_NoticeList.Count <= 0)
        {
            return "";
        }
        else
        {
            strNot = m_NoticeList[0];
            m_NoticeList.RemoveAt(0);
            return strNot;
        }
    }

    private void ShowNextNotice(string szNotice)
    {
        // Slot 1's old text moves down to slot 0, and both timers restart together. Example: after
        // A and then B, slot 0 holds A and slot 1 holds B; after C, slot 0 holds B and slot 1
        // holds C, and A is gone.
        if (m_Notice[0].activeSelf)
        {
            m_NoticeLabel[0].text = m_NoticeLabel[1].text;
            m_ShowTimer[0] = Time.time;
        }
        else if (m_Notice[1].activeSelf)
        {
            m_NoticeLabel[0].text = m_NoticeLabel[1].text;
            m_Notice[0].SetActive(true);
            m_ShowTimer[0] = Time.time;
        }

        m_NoticeLabel[1].text = szNotice;
        m_Notice[1].SetActive(true);
        m_ShowTimer[1] = Time.time;
    }
}

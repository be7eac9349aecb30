/*
 * Scrolling marquee with five priority queues. Each show is added to the list for its priority,
 * and one notice at a time rolls from right to left. UpdateRoll moves the label every 0.02
 * seconds. Once it passes the left bound, the next notice comes from the lowest-numbered non-empty
 * list, or the label and background are cleared when all lists are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RollNoticeUIBehavior : UIBehavior
{
    public UILabel objNoticeLables;
    public GameObject BackGround;
    Transform trfmCell;

    /// <summary>
    /// Index 0 is served first; Awake creates all five lists.
    /// </summary>
    List<string>[] m_Notices = new List<string>[5];
    public float ClipWidth;
    public float RollSpeed;
    bool m_IsRolling = false;

    [InitOnLoad]
    static void Init()
    {
        //系统跑马灯
        EventManager.RegisterEventHandler<E_RollNotice>(evt => { Show(evt.Content, evt.priority); });
    }

    public static void Show(string strNotice, int priority)
    {
        UIBehavior.ShowUIImp<RollNoticeUIBehavior>(strNotice, priority);
    }

    protected override void OnShowImp(params object[] args)
    {
        string notice = (string)args[0];
        int priority = (int)args[1];
        // Priorities outside 0 to 4, and null or empty notices, are dropped silently.
        if (priority < 0 || priority > 4)
            return;

        if (string.IsNullOrEmpty(notice))
            return;
        m_Notices[priority].Add(notice);
        ShowRollNotice();
    }

    void Awake()
    {
        for (int i = 0; i < m_Notices.Length; i++)
        {
            m_Notices[i] = new List<string>();
        }
        trfmCell = objNoticeLables.gameObject.transform;
    }

    void Start()
    {
        // After a 0.1 second delay the method repeats every 0.02 seconds, so RollSpeed is distance
        // per tick, about 50 ticks a second, whatever the frame rate.
        InvokeRepeating("UpdateRoll", 0.1F, 0.020F);
    }

    void UpdateRoll()
    {
        if (!m_IsRolling)
            return;
        Vector3 vec3 = trfmCell.localPosition;
        vec3.x -= RollSpeed;
        trfmCell.localPosition = vec3;
        // The label starts at x = ClipWidth, so it travels 2 * ClipWidth + width. Example:
        // ClipWidth 400, width 300 and RollSpeed 2 go from 400 to below -700 in about 550 ticks,
        // roughly 11 seconds.
        if (vec3.x < -ClipWidth - objNoticeLables.width)
        {
            // Cleared first so ShowRollNotice's guard lets it pick the next notice; if none is
            // left, the flag stays false and the label is cleaned up.
            m_IsRolling = false;
            ShowRollNotice();
            if (!m_IsRolling)
                CleanUp();
        }
    }

    //回收控件
    void CleanUp()
    {
        objNoticeLables.text = "";
        BackGround.SetActive(false);
    }

    //显示系统滚动公告[系统控制]
    void ShowRollNotice()
    {
        // A rolling notice is never interrupted; new ones wait in their list.
        if (m_IsRolling)
            return;

        for (int i = 0; i < m_Notices.Length; i++)
        {
            if (m_Notices[i].Count > 0)
            {
                ShowNotice(m_Notices[i][0]);
                m_Notices[i].RemoveAt(0);
                break;
            }
        }
    }

    void ShowNotice(string notice)
    {
        if (!string.IsNullOrEmpty(notice))
        {
            InitLabel();
            // The text is parsed only when shown, so queued entries keep the raw string.
            objNoticeLables.text = StrDictionary.ParseStr(notice);
        }

        m_IsRolling = true;
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    void InitLabel()
    {
        trfmCell.localPosition = new Vector3(ClipWidth, 0, 0);
        objNoticeLables.text = "";
        if (!BackGround.activeInHierarchy)
        {
            BackGround.SetActive(true);
        }
    }

}

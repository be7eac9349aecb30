/*
 * Gathers log output into a static buffer as soon as the type is loaded, and shows it in a label
 * when the box opens. Lines build up even while no box is showing. Clearing empties both the
 * buffer and the label.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class DebugLogBoxUIBehavior : UIBehavior
{
    public UILabel LogLabel;
    public UIScrollView ScrollView;

    /// <summary>
    /// Filled by the handler registered in Init, so every instance shares it.
    /// </summary>
    static LinkedList<string> m_LogList = new LinkedList<string>();

    [InitOnLoad]
    static void Init()
    {
        // Keeps only the latest 100 log lines, oldest dropped first.
        hcore.LogSystemBase.OnOutput += (sender, type, msg) =>
                                                 {
                                                     m_LogList.AddLast(msg);
                                                     if(m_LogList.Count > 100)
                                                     {
                                                         m_LogList.RemoveFirst();
                                                     }
                                                 };
    }

    public static void Show()
    {
        UIBehavior.ShowUIImp<DebugLogBoxUIBehavior>();
    }

    protected override void OnShowImp(params object[] args)
    {
        // Shows at most the last 5000 characters, so a line at the front may be cut partway.
        LogLabel.text = GetLog(5000);
    }

    public void OnBtnClear()
    {
        m_LogList.Clear();
        LogLabel.text = "";
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// AppendLine ends each entry with a line break.
    /// </summary>
    public static string GetLog(int length)
    {
        var sb = new StringBuilder();
        foreach (var str in m_LogList)
        {
            sb.AppendLine(str);
        }

        string log = sb.ToString();
        // Trims from the front so the newest text is kept: with 6000 characters and a length of
        // 5000, the result starts at index 1000.
        if (log.Length > length)
        {
            return log.Substring(log.Length - length);
        }
        return log;
    }
}

/*
 * On each enable, moves this transform and/or fades all child UIWidgets from the From values
 * toward the To values. Playback starts after m_Delay and runs once or as a ping-pong, then
 * onPlayOver fires. Update steps the values by a fixed rate each frame, and PlayOver snaps them to
 * their final values when time is up. OnDisable restores the From values, so the next enable
 * replays from the start. With both play flags false, every entry point does nothing.
 */
using UnityEngine;

public class OpenPlayEffect : MonoBehaviour
{
    public enum PlayMode
    {
        Once,
        PingPong
    }

    /// <summary>
    /// PingPong plays forward, then back over another m_Duration, and ends on the From values.
    /// </summary>
    public PlayMode m_PlayMode;

    public bool m_PlayPos = false;
    public bool m_PlayAlpha = false;

    public Vector3 m_FromPos;
    public Vector3 m_ToPos;
    public float m_FromAlpha;
    public float m_ToAlpha;

    public float m_Delay;
    public float m_Duration;
    public EventDelegate onPlayOver;

    private Transform m_trans;
    /// <summary>
    /// Collected once in Awake, so widgets added later are not faded.
    /// </summary>
    private UIWidget[] m_widgets;
    private bool m_isPlaying = false;
    private bool m_delayPassed = false;
    private float m_elapsed;
    private float m_startTime;
    void Awake()
    {
        m_trans = transform;

        // 修正内部组件的颜色值。（编辑器预览时候为了看起来行为正常，可能会改变它们颜色值）
        UIButton[] buttons = m_trans.GetComponentsInChildren<UIButton>();
        if (buttons != null)
        {
            for (int i = 0; i < buttons.Length; ++i)
            {
                buttons[i].defaultColor = Color.white;
            }
        }

        m_widgets = m_trans.GetComponentsInChildren<UIWidget>();
    }

    void OnEnable()
    {
        if (!m_PlayPos && !m_PlayAlpha)
            return;

        if (m_trans == null)
            m_trans = transform;

        if (m_PlayPos)
            m_trans.localPosition = m_FromPos;

        if (m_PlayAlpha && m_widgets != null)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                m_widgets[i].alpha = m_FromAlpha;
            }
        }

        m_elapsed = 0.0f;
        m_isPlaying = true;
        m_forward = true;
        // The delay is measured from this moment using Time.time.
        m_startTime = Time.time;
        m_delayPassed = false;
    }

    /// <summary>
    /// Direction for PingPong; OnEnable and PlayOver reset it to forward.
    /// </summary>
    bool m_forward = true;
    void Update()
    {
        if (!m_PlayPos && !m_PlayAlpha)
            return;

        if (!m_isPlaying)
            return;

        if (!m_delayPassed && (Time.time - m_startTime >= m_Delay))
            m_delayPassed = true;

        if (!m_delayPassed)
            return;

        if (m_PlayPos && m_Duration > 0)
            m_trans.localPosition += (m_ToPos - m_FromPos) * Time.deltaTime / m_Duration * (m_forward ? 1 : -1);

        if (m_PlayAlpha && m_Duration > 0 && m_widgets != null)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                m_widgets[i].alpha += (m_ToAlpha - m_FromAlpha) * Time.deltaTime / m_Duration * (m_forward ? 1 : -1);
            }
        }
        //时间到位了就强制到达目标位置
        m_elapsed += Time.deltaTime;
        // With m_Duration 0 nothing is stepped. Once ends on the first frame after the delay, and
        // PingPong turns back on that frame and ends on the next.
        if (m_elapsed >= m_Duration)
        {
            if (m_PlayMode == PlayMode.PingPong && m_forward)
            {
                m_elapsed = 0;
                m_forward = false;
            }
            else
            {
                PlayOver();
            }
        }
    }

    void OnDisable()
    {
        if (!m_PlayPos && !m_PlayAlpha)
            return;

        // Unity's object test also fails for a destroyed transform.
        if (m_PlayPos && m_trans)
            m_trans.localPosition = m_FromPos;

        if (m_PlayAlpha)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                if (m_widgets[i] != null)
                    m_widgets[i].alpha = m_FromAlpha;
            }
        }
    }

    void PlayOver()
    {
        if (!m_PlayPos && !m_PlayAlpha)
            return;

        if (m_trans == null)
            m_trans = transform;

        if (m_PlayPos)
            m_trans.localPosition = (m_PlayMode == PlayMode.PingPong) ? m_FromPos : m_ToPos;

        if (m_PlayAlpha && m_widgets != null)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                m_widgets[i].alpha = (m_PlayMode == PlayMode.PingPong) ? m_FromAlpha : m_ToAlpha;
            }
        }

        m_isPlaying = false;
        m_elapsed = 0.0f;
        m_forward = true;

        if (onPlayOver != null)
            onPlayOver.Execute();
    }
}

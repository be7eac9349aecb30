/*
 * Moves a draggable stick on press and drag, measuring everything from its local position at
 * Awake. Each drag adds the pointer delta, snaps back any half-axis whose Can flag is false, and
 * clamps the stick to a circle of MaxRadius. It then reports the offset divided by MaxRadius
 * through m_func. Press and release send their own events, and release tweens the stick back to
 * the origin. m_isPressed gates drags so only motion between a press and a release counts.
 */
using UnityEngine;

public partial class JoyStick2 : MonoBehaviour
{
    /// <summary>
    /// The three calls fill parameters 0 to 2 (event type as int, then x, then y), so the bound
    /// method needs at least three parameters.
    /// </summary>
    public EventDelegate m_func;

    private TweenPosition m_tween;
    private Transform m_trans;
    /// <summary>
    /// Captured once in Awake. Every offset, the clamp circle and the tween's target are measured
    /// from it.
    /// </summary>
    private Vector3 m_originPos;

    private bool m_isPressed = false;

    /// <summary>
    /// Offset divided by MaxRadius, so each component stays within -1 to 1 after clamping. Only
    /// OnDrag writes it.
    /// </summary>
    private Vector2 m_delta;
    //与中心点的距离比例
    public Vector2 delta
    {
        get
        {
            return m_delta;
        }
    }
    void Awake()
    {
        m_trans = gameObject.transform;
        m_originPos = m_trans.localPosition;

        // Played forward on release, it carries the stick back to the origin in 0.1 seconds.
        m_tween = gameObject.TryAddComponent<TweenPosition>();
        m_tween.to = m_originPos;
        m_tween.duration = 0.1f;
    }
    void OnPress(bool press)
    {
        if (press)
        {
            PressJoyStick();
        }
        else
        {
            ReleaseJoyStick();
        }
    }
    void OnDrag(Vector2 delta)
    {
        if (!m_isPressed)
            return;

        m_trans.localPosition += (Vector3)delta;
        //越界处理
        Vector3 pos = m_trans.localPosition;
        // A false flag forbids one side of one axis; for example, with CanXI false any positive x
        // offset is set back to the origin's x.
        if (!CanXI && pos.x - m_originPos.x > 0)
            pos.x = m_originPos.x;
        if (!CanXD && pos.x - m_originPos.x < 0)
            pos.x = m_originPos.x;
        if (!CanYI && pos.y - m_originPos.y > 0)
            pos.y = m_originPos.y;
        if (!CanYD && pos.y - m_originPos.y < 0)
            pos.y = m_originPos.y;

        m_trans.localPosition = pos;
        //大于最大距离则作范围约束
        if (Vector3.Distance(m_trans.localPosition, m_originPos) > MaxRadius)
        {
            float x = 0;
            float y = 0;
            // A purely vertical offset has no slope, so x stays 0 and y becomes plus or minus
            // MaxRadius.
            if (m_trans.localPosition.x == m_originPos.x)
            {
                x = 0;
            }
            else if (m_trans.localPosition.x - m_originPos.x != 0)
            {
                float k = (m_trans.localPosition.y - m_originPos.y) / (m_trans.localPosition.x - m_originPos.x);
                x = Mathf.Sqrt(Mathf.Pow(MaxRadius, 2) / (Mathf.Pow(k, 2) + 1));
                x *= m_trans.localPosition.x > m_originPos.x ? (1) : (-1);
            }
            y = Mathf.Sqrt(Mathf.Pow(MaxRadius, 2) - Mathf.Pow(x, 2));
            // The sign comes from the unclamped position. When y equals the origin, x is already
            // MaxRadius, so y is 0 whichever sign is chosen.
            y *= m_trans.localPosition.y > m_originPos.y ? (1) : (-1);
            m_trans.localPosition = m_originPos + new Vector3(x, y, 0);
        }
        m_delta = (m_trans.localPosition - m_originPos) / MaxRadius;
        //回调
        if (m_func != null)
        {
            // These equal m_delta.x and m_delta.y just computed.
            float offsetX = (m_trans.localPosition.x - m_originPos.x) / MaxRadius;
            float offsetY = (m_trans.localPosition.y - m_originPos.y) / MaxRadius;
            if (m_func.isValid)
            {
                m_func.parameters[0] = new EventDelegate.Parameter((int)EventType.Drag);
                m_func.parameters[1] = new EventDelegate.Parameter(offsetX);
                m_func.parameters[2] = new EventDelegate.Parameter(offsetY);
                m_func.Execute();
            }
        }
    }
    private void PressJoyStick()
    {
        if (m_isPressed == false)
        {
            m_isPressed = true;
            // The tween starts from where the press happened, and it is rewound here so it can be
            // played again on release.
            m_tween.from = m_trans.localPosition;
            m_tween.ResetToBeginning();

            if (m_func.isValid)
            {
                m_func.parameters[0] = new EventDelegate.Parameter((int)EventType.Press);
                // A press reports the pointer position relative to the stick, not a normalized
                // offset.
                Vector3 localPos = UIManager.GetLastMouseRelativeUIPos(m_trans);
                m_func.parameters[1] = new EventDelegate.Parameter(localPos.x);
                m_func.parameters[2] = new EventDelegate.Parameter(localPos.y);
                m_func.Execute();
            }
        }
    }

    public void ReleaseJoyStick()
    {
        if (m_isPressed)
        {
            m_isPressed = false;
            // Starts the return from the release point.
            m_tween.from = m_trans.localPosition;
            m_tween.PlayForward();

            if (m_func.isValid)
            {
                m_func.parameters[0] = new EventDelegate.Parameter((int)EventType.Release);
                // A release always reports a zero offset.
                m_func.parameters[1] = new EventDelegate.Parameter(0);
                m_func.parameters[2] = new EventDelegate.Parameter(0);
                m_func.Execute();
            }
        }
    }
    /// <summary>
    /// Snaps back at once with no tween and no callback, and leaves m_delta unchanged.
    /// </summary>
    public void ResetJoyStick()
    {
        m_isPressed = false;
        m_trans.localPosition = m_originPos;
    }

    void OnDisable()
    {
        // Disabling while pressed is reported as a Release event.
        ReleaseJoyStick();
    }

    /// <summary>
    /// The int value of each member is sent as callback parameter 0.
    /// </summary>
    public enum EventType
    {
        Drag,
        Press,
        Release,
    }

    /// <summary>
    /// Offsets are divided by this value, so it must be positive.
    /// </summary>
    public float MaxRadius = 100;
    public bool CanXI = true;
    public bool CanXD = true;
    public bool CanYI = true;
    public bool CanYD = true;
}

using UnityEngine;

/// <summary>
/// 接受一个长按事件并通知
/// </summary>
public class LongClickNotify : MonoBehaviour
{
    /// <summary>
    /// 触发长按的有效时间
    /// </summary>
    public float second = 0.6f;

    private float pressStartTime;

    public EventDelegate OnLongClicked;

    private bool isPressed = false;

    protected void OnPress(bool pressed)
    {
        Debug.Log("OnPress:" + pressed);

        // The start time is set only on press, so release just stops the check.
        if (pressed)
            pressStartTime = Time.time;
        
        isPressed = pressed;
    }

    void Update()
    {
        if (!isPressed)
            return;

        // This fires once per press, on the first frame after the threshold.
        if (Time.time -pressStartTime > second)
        {
            isPressed = false;
            if (OnLongClicked != null)
            {
                OnLongClicked.Execute();
            }
        }
    }
}

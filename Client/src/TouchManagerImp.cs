/*
 * Routes touch input to the events inherited from TouchManager. NGUI drag callbacks are forwarded
 * through static handlers, and FingerGestures tap, pinch and drag gestures go to either the normal
 * or the "Single" event set, chosen by EnableSingleTouch. Awake also installs a global touch
 * filter that keeps a lone finger on a UI element away from FingerGestures.
 */
using UnityEngine;
using LogicClient;
using ClientLoader;

public class TouchManagerImp : TouchManager
{
    private void Awake()
    {
        // The object survives scene loads, so the static NGUI subscriptions below stay in effect
        // after a scene change.
        DontDestroyOnLoad(gameObject);
        UICamera.onDragStart += OnDragStart;
        UICamera.onDrag += OnDragUpdate;
        UICamera.onDragEnd += OnDragEnd;

        // 最多仅允许一指拖动UI，防止漏触
        FingerGestures.GlobalTouchFilter = (fingerIndex, position) =>
        {
            // Counts the fingers that are down, from index 0 up to the first one that is not.
            int dragingFingerNum = 0;
            // Counting stops at the first finger slot that is up, so with fingers down in slots 0
            // and 2 only one is counted.
            for (int i = 0; i < FingerGestures.Instance.InputProvider.MaxSimultaneousFingers; i++)
            {
                // 根据输入返回结果判断是否支持此路手指触摸
                bool isDown;
                UnityEngine.Vector2 outPos;
                FingerGestures.Instance.InputProvider.GetInputState(i, out isDown, out outPos);
                if (!isDown)
                {
                    break;
                }
                dragingFingerNum ++;
            }
            // Returning false rejects the touch. With two or more fingers down, or with a touch
            // that misses the UI, the touch passes through.
            if (dragingFingerNum == 1 && UICamera.Raycast(position))
            {
                return false;
            }
            else
            {
                return true;
            }
        };
    }

    void OnTap(TapGesture gesture)
    {
        // One finger fires the tap events and two fingers fire the double-tap events.
        // EnableSingleTouch picks exactly one event set.
        if (gesture.Fingers.Count == 1)
        {
            if (!EnableSingleTouch && On_Tap != null)
            {
                On_Tap(gesture.Position);
            }

            if (EnableSingleTouch && On_TapSingle != null)
            {
                On_TapSingle(gesture.Position);
            }
        }
        else if (gesture.Fingers.Count == 2)
        {
            if (!EnableSingleTouch && On_DoubleTap != null)
            {
                On_DoubleTap();
            }

            if (EnableSingleTouch && On_DoubleTapSingle != null)
            {
                On_DoubleTapSingle();
            }

        }
    }

    void OnPinch(PinchGesture gesture)
    {
        if (!EnableSingleTouch && On_Pinch != null)
        {
            On_Pinch(gesture.State, gesture.Delta);
        }

        // In single-touch mode only the first handler in On_PinchSingle is invoked. On_DragSingle
        // below works the same way.
        if (EnableSingleTouch && On_PinchSingle.Count > 0)
        {
            On_PinchSingle[0](gesture.State, gesture.Delta);
        }
    }

    void OnDrag(DragGesture gesture)
    {
        if (!EnableSingleTouch && On_Drag != null)
        {
            On_Drag(gesture.State, gesture.DeltaMove);
        }

        if (EnableSingleTouch && On_DragSingle.Count > 0)
        {
            On_DragSingle[0](gesture.State, gesture.DeltaMove);
        }
    }

    #region NGUI事件分发

    /// <summary>
    /// Each forwarder checks for null because invoking an event with no listeners would throw.
    /// </summary>
    static void OnDragStart(GameObject obj)
    {
        if (OnUIDragStart != null)
        {
            OnUIDragStart(obj);
        }
    }

    static void OnDragUpdate(GameObject obj, Vector2 delta)
    {
        if (OnUIDragUpdate != null)
        {
            OnUIDragUpdate(obj, delta);
        }
    }

    static void OnDragEnd(GameObject obj)
    {
        if (OnUIDragEnd != null)
        {
            OnUIDragEnd(obj);
        }
    }
    #endregion
}

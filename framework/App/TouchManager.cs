using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene touch gestures, delivered by the client's subclass from the gesture recognisers. While
/// EnableSingleTouch is on, only the *Single handlers get gestures, and of the pinch/drag lists only
/// the first (most recently inserted) one.
/// </summary>
public class TouchManager : MonoBehaviour
{
    public delegate void PinchHandler(GestureState state, float delta);
    public delegate void DragHandler(GestureState state, Vector2 delta);

    public static bool EnableSingleTouch;

    public static Action<Vector2> On_Tap;
    public static Action<Vector2> On_TapSingle;
    public static Action On_DoubleTap;
    public static Action On_DoubleTapSingle;
    public static PinchHandler On_Pinch;
    public static List<PinchHandler> On_PinchSingle = new List<PinchHandler>();
    public static DragHandler On_Drag;
    public static List<DragHandler> On_DragSingle = new List<DragHandler>();

    /// <summary>NGUI drags of UI objects.</summary>
    public static Action<GameObject> OnUIDragStart;
    public static Action<GameObject, Vector2> OnUIDragUpdate;
    public static Action<GameObject> OnUIDragEnd;
}

/// <summary>
/// The on-screen joystick. The client's subclass reports moves through the static callbacks.
/// </summary>
public abstract class JoystickManager : MonoBehaviour
{
    public static bool IsJoystickMoved;
    public static Action<Vector2> On_MoveStart;
    public static Action<Vector2> On_Move;
    public static Action On_MoveEnd;

    public abstract bool IsShow { get; }
    public abstract Vector2 Delta { get; }
    public abstract Vector2 Move { get; }
    public abstract void ShowJoyStick();
    public abstract void HideJoyStick();
    public abstract void ReleaseJoyStick();
}

/// <summary>
/// Scene object selection: a tap that hits a collider in the main camera's view raises
/// On_SelectObject(object, hit point), unless an E_CheckCanSelectObject handler objects (e.g. the
/// tap is over UI). CurControlTransform is the object the player controls, if any.
/// </summary>
public static class ControllerManager
{
    public static Action<GameObject, Vector3> On_SelectObject;
    public static Transform CurControlTransform;

    [InitOnLoad]
    static void Init()
    {
        TouchManager.On_Tap += OnTap;
    }

    static void OnTap(Vector2 pos)
    {
        Camera camera = Camera.main;
        if (On_SelectObject == null || camera == null)
        {
            return;
        }
        E_CheckCanSelectObject check = new E_CheckCanSelectObject();
        EventManager.DispatchEvent(check);
        RaycastHit hit;
        if (check.can && Physics.Raycast(camera.ScreenPointToRay(pos), out hit))
        {
            On_SelectObject(hit.collider.gameObject, hit.point);
        }
    }
}

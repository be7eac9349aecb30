/*
 * Exposes a JoyStick2 widget through the JoystickManager interface. Its properties read the
 * widget's live state. The widget starts hidden and is shown or hidden by direct calls or by
 * framework events. Raw joystick events become the On_MoveStart, On_Move and On_MoveEnd callbacks,
 * while IsJoystickMoved records whether a press or drag is in progress.
 */
using FrameWork.Event;
using UnityEngine;

public partial class JoystickManagerImp : JoystickManager
{
    public JoyStick2 _joystick;

    public override bool IsShow
    {
        get
        {
            return _joystick.gameObject.activeSelf;
        }
    }

    public override Vector2 Delta
    {
        get
        {
            return _joystick.delta;
        }
    }

    public override Vector2 Move
    {
        get
        {
            return _joystick.move;
        }
    }

    void Awake()
    {
        // Kept across scene loads, so the handlers registered below stay attached for the whole
        // session.
        DontDestroyOnLoad(gameObject);

        // Starts hidden.
        HideJoyStick();

        EventManager.RegisterEventHandler<E_ShowJoyStick>(OnShowJoyStick);
        EventManager.RegisterEventHandler<E_HideJoyStick>(OnHideJoyStick);
    }

    private void OnHideJoyStick(E_HideJoyStick evt)
    {
        HideJoyStick();
    }

    public override void ShowJoyStick()
    {
        _joystick.gameObject.SetActive(true);
        _joystick.enabled = true;
    }

    public override void HideJoyStick()
    {
        _joystick.gameObject.SetActive(false);
        _joystick.enabled = false;
    }

    public override void ReleaseJoyStick()
    {
        // Sends an OnPress(false) notification to the widget through UICamera, so it ends its
        // current press as a real release would.
        UICamera.Notify(_joystick.gameObject, "OnPress", false);
    }
    /// <summary>
    /// eventType is a JoyStick2.EventType: Drag is move, Press is move start, Release is move end;
    /// other values are ignored and leave IsJoystickMoved unchanged.
    /// </summary>
    public void OnJoyStickEvent(int eventType, float horizon, float vertical)
    {
        // Drag and Press both set IsJoystickMoved, and only Release clears it. Each callback is
        // skipped when nothing is subscribed.
        if (eventType == (int)JoyStick2.EventType.Drag)
        {
            IsJoystickMoved = true;
            if (On_Move != null)
            {
                On_Move(new Vector2(horizon, vertical));
            }
        }
        else if(eventType == (int)JoyStick2.EventType.Press)
        {
            IsJoystickMoved = true;
            if (On_MoveStart != null)
            {
                On_MoveStart(new Vector2(horizon, vertical));
            }
        }
        else if (eventType == (int)JoyStick2.EventType.Release)
        {
            IsJoystickMoved = false;
            if (On_MoveEnd != null)
            {
                On_MoveEnd();
            }
        }
    }
}

public partial class JoystickManagerImp
{
    /// <summary>
    /// Handles E_ShowJoyStick by calling ShowJoyStick; the event's fields are not read.
    /// </summary>
    private void OnShowJoyStick(E_ShowJoyStick evt)
    {
        ShowJoyStick();
    }
}

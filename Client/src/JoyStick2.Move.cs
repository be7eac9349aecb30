using UnityEngine;

public partial class JoyStick2
{
    /// <summary>
    /// The knob's offset from where it rests, in UI units; delta is the same over MaxRadius.
    /// </summary>
    public Vector2 move
    {
        get { return m_delta * MaxRadius; }
    }
}

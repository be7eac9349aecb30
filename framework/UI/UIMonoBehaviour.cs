using UnityEngine;

/// <summary>
/// Base of components inside a window. Like the window, it receives OnShow and OnHide by name when
/// the window is shown or hidden.
/// </summary>
public class UIMonoBehaviour : MonoBehaviour
{
}

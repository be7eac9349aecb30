/*
 * Holds one static instance per T, set through SetInstance. Destroying any component of this type
 * clears the slot.
 */
using UnityEngine;

public class UIControllerBase<T> : MonoBehaviour
{
    private static T s_instance;

    public static T Instance()
    {
        return s_instance;
    }

    public static void SetInstance(T instance)
    {
        s_instance = instance;
    }

    void OnDestroy()
    {
        Release();
    }

    void Release()
    {
        s_instance = default(T);
    }
}

using System;
using UnityEngine;

/// <summary>
/// One lazily created instance of T.
/// </summary>
public class Singleton<T> where T : class, new()
{
    static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }
}

/// <summary>
/// On a base class: InitOnLoadMethodManager creates one instance of each concrete subclass in the
/// part being initialised (the constructor keeps it, as GfxSystem's does).
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class SingltonClassAttribute : Attribute
{
}

/// <summary>
/// instance is the live component: set when it wakes, cleared when it is destroyed, null before.
/// </summary>
public class SingletonMonoBehavior<T> : MonoBehaviour where T : SingletonMonoBehavior<T>
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}

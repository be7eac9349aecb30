using System;
using System.Collections.Generic;

/// <summary>
/// Typed attribute key: the lambda ignores its argument and returns the key number.
/// </summary>
public delegate int Dummy<T>(T p);

/// <summary>
/// Attribute bag keyed by Dummy keys; a missing key reads as the default.
/// </summary>
public class Packet
{
    readonly Dictionary<int, object> mValues = new Dictionary<int, object>();

    public T Get<T>(Dummy<T> key)
    {
        return Get(key, default(T));
    }

    public T Get<T>(Dummy<T> key, T def)
    {
        object value;
        return mValues.TryGetValue(key(default(T)), out value) ? (T)value : def;
    }

    public void Set<T>(Dummy<T> key, T v)
    {
        mValues[key(v)] = v;
    }
}

/// <summary>
/// Marker of the display side of a component (made by GfxSystem.createGfxComponent).
/// </summary>
public interface IComponentGfx
{
}

/// <summary>
/// The fixed type number of an ObjectComponent class (the enum ComponentType lists them).
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ComponentTypeAttribute : Attribute
{
    public int type;

    public ComponentTypeAttribute(int type)
    {
        this.type = type;
    }
}

public class ObjectComponent
{
    public LogicObject logicObject;
    protected IComponentGfx _gfx;

    public long logicObjectId
    {
        get { return logicObject.id; }
    }

    /// <summary>
    /// Called once the component is on its object; components create their gfx here.
    /// </summary>
    public virtual void Start()
    {
    }

    public T GetComponent<T>() where T : ObjectComponent
    {
        return logicObject.GetComponent<T>();
    }
}

/// <summary>
/// A logic entity: at most one component per component type, and its own event handlers.
/// </summary>
public class LogicObject
{
    public static int ComponentTypeNumber;
    public static int GfxComponentTypeNumber;

    public readonly long id;
    ObjectComponent[] mComponents = new ObjectComponent[ComponentTypeNumber];
    readonly Dictionary<Type, List<Action<ModuleEvent>>> mHandlers = new Dictionary<Type, List<Action<ModuleEvent>>>();

    public LogicObject(long id)
    {
        this.id = id;
    }

    /// <summary>
    /// Adds a component of a registered type and starts it, so add the components it reads first.
    /// </summary>
    public T AddComponent<T>() where T : ObjectComponent, new()
    {
        T component = new T();
        component.logicObject = this;
        mComponents[LogicObjectManager.GetComponentType(typeof(T))] = component;
        component.Start();
        return component;
    }

    public T GetComponent<T>() where T : ObjectComponent
    {
        foreach (ObjectComponent component in mComponents)
        {
            T found = component as T;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public void RegisterHandler<T>(Action<T> h) where T : ModuleEvent
    {
        List<Action<ModuleEvent>> list;
        if (!mHandlers.TryGetValue(typeof(T), out list))
        {
            list = new List<Action<ModuleEvent>>();
            mHandlers.Add(typeof(T), list);
        }
        list.Add(e => h((T)e));
    }

    /// <summary>
    /// Calls this object's handlers for e's exact type, in registration order.
    /// </summary>
    public void DispatchEvent(ModuleEvent e)
    {
        List<Action<ModuleEvent>> list;
        if (mHandlers.TryGetValue(e.GetType(), out list))
        {
            foreach (Action<ModuleEvent> h in list.ToArray())
            {
                h(e);
            }
        }
    }

    internal void Destroy()
    {
        mHandlers.Clear();
        mComponents = new ObjectComponent[ComponentTypeNumber];
    }
}

public class LogicObjectManager : Singleton<LogicObjectManager>
{
    static readonly Dictionary<Type, int> s_componentTypes = new Dictionary<Type, int>();
    readonly Dictionary<long, LogicObject> mObjects = new Dictionary<long, LogicObject>();
    long mNextId = 1;

    /// <summary>
    /// Records T's [ComponentType] number; it must be below LogicObject.ComponentTypeNumber.
    /// </summary>
    public static void RegistryComponent<T>() where T : ObjectComponent
    {
        int type = ((ComponentTypeAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComponentTypeAttribute))).type;
        s_componentTypes[typeof(T)] = type;
    }

    internal static int GetComponentType(Type type)
    {
        return s_componentTypes[type];
    }

    public LogicObject CreateLogicObject()
    {
        LogicObject obj = new LogicObject(mNextId++);
        mObjects.Add(obj.id, obj);
        return obj;
    }

    /// <summary>
    /// Tears every logic object down (scene switch).
    /// </summary>
    public void Destroy()
    {
        foreach (LogicObject obj in mObjects.Values)
        {
            obj.Destroy();
        }
        mObjects.Clear();
    }
}

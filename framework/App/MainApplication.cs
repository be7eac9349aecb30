using System.Collections.Generic;
using hcore;

/// <summary>
/// The application: keeps the managers alive and, once the client has loaded its resources and
/// tables, starts the app and calls the post-start hook.
/// </summary>
public class MainApplication
{
    public delegate void OnPostStartedMethod();

    /// <summary>Called at the end of StartApp; the client opens its first window here.</summary>
    public static OnPostStartedMethod OnPostStarted;

    public static string AppName;

    public static MainApplication Instance
    {
        get { return Singleton<MainApplication>.instance; }
    }

    static List<BaseManager> _managers = new List<BaseManager>();

    public static void AddManager(BaseManager manager)
    {
        _managers.Add(manager);
    }

    public void StartApp()
    {
        LogSystem<FrameworkLog>.Info("MainApplication.StartApp " + AppName);
        if (OnPostStarted != null)
        {
            OnPostStarted();
        }
    }
}

/// <summary>Base of the managers handed to MainApplication.AddManager.</summary>
public abstract class BaseManager
{
}

/// <summary>A manager of type T; it sets itself up in its constructor.</summary>
public abstract class BaseManager<T> : BaseManager where T : BaseManager<T>
{
}

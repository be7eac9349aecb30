using System;
using hcore;
using UnityEngine;

/// <summary>
/// A designer-wired action. Run calls RunImp; an exception is logged with the object's path so one
/// broken action does not stop the ones after it.
/// </summary>
public class ScriptAction : MonoBehaviour
{
    public void Run()
    {
        try
        {
            RunImp();
        }
        catch (Exception e)
        {
            LogError(e.ToString());
        }
    }

    protected virtual void RunImp()
    {
    }

    protected void LogError(string msg)
    {
        string path = name;
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        LogSystem<GameLog>.Error(GetType().Name + " at " + path + ": " + msg);
    }
}

/// <summary>Runs its actions in order.</summary>
public class ScriptActionList : ScriptAction
{
    public ScriptAction[] Actions;

    protected override void RunImp()
    {
        foreach (ScriptAction a in Actions)
        {
            a.Run();
        }
    }
}

/// <summary>Runs its actions when its window is shown (UIManager runs it).</summary>
public class OnShowUIAction : ScriptActionList
{
}

/// <summary>Runs its actions when its window is hidden (UIManager runs it).</summary>
public class OnHideUIAction : ScriptActionList
{
}

/// <summary>Marks an inactive object that runs its activation code once when its window is shown.</summary>
public class ActivateWhenLoad : MonoBehaviour
{
}

/// <summary>Marks an object that is made active again whenever its window is shown.</summary>
public class KeepActiveOnLoad : MonoBehaviour
{
}

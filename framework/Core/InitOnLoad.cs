using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// Marks a static parameterless method that runs when its part (assembly) is initialised.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitOnLoadAttribute : Attribute
{
}

public static class InitOnLoadMethodManager
{
    static readonly HashSet<MemberInfo> s_done = new HashSet<MemberInfo>();

    /// <summary>
    /// Runs the [InitOnLoad] methods of the marker's assembly, each at most once; first it creates
    /// the one instance of every concrete class below a [SingltonClass] base. A method that throws
    /// stops the pass and is not marked done, so the next call runs it and the ones not yet run.
    /// </summary>
    public static void ProcessInitOnLoadMethods(Type marker)
    {
        Type[] types = marker.Assembly.GetTypes();
        foreach (Type type in types)
        {
            if (!type.IsAbstract && !type.IsGenericTypeDefinition && type.GetCustomAttribute<SingltonClassAttribute>(true) != null && s_done.Add(type))
            {
                Activator.CreateInstance(type);
            }
        }
        foreach (Type type in types)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.GetCustomAttribute<InitOnLoadAttribute>() == null || s_done.Contains(method))
                {
                    continue;
                }
                try
                {
                    method.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                s_done.Add(method);
            }
        }
    }
}

// The Logic part's files import FrameWork.Module; none of the types they use lives there.
namespace FrameWork.Module { }

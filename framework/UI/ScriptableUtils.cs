using System;
using System.Collections.Generic;
using System.Reflection;

namespace hjxczd
{
    /// <summary>
    /// Kinds of script signatures. Each kind is a class of that name whose methods declare the
    /// signatures, e.g. ShowUIFunctionTypes.&lt;window&gt;OnShow(...) lists a window's show parameters.
    /// </summary>
    public enum ScriptDataTypes
    {
        ShowUIFunctionTypes,
    }

    /// <summary>Reflection helpers of the script layer.</summary>
    public static class ScriptableUtils
    {
        /// <summary>The method name of the class named after kind, or null when either is missing.</summary>
        public static MethodInfo getMethod(ScriptDataTypes kind, string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(kind.ToString());
                if (type != null)
                {
                    return type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
                }
            }
            return null;
        }

        /// <summary>The parameters of method in order, keeping out parameters and/or the others.</summary>
        public static List<ParameterInfo> getParams(MethodInfo method, bool withOut, bool withIn)
        {
            List<ParameterInfo> result = new List<ParameterInfo>();
            foreach (ParameterInfo p in method.GetParameters())
            {
                if (p.IsOut ? withOut : withIn)
                {
                    result.Add(p);
                }
            }
            return result;
        }
    }
}

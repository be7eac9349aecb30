// Stands in for NGUI's EventDelegate: a target component's method with parameters (bound in a view) or a code callback, run by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        // A view binds either an object (GameObject or component) or a literal kept as its text.
        public UnityEngine.Object obj;
        /// <summary>
        /// NGUI's Parameter names a field or property of obj and reads the value from it; this stub
        /// reads no member and holds literal text instead.
        /// </summary>
        public string literal;
        [NonSerialized] object mValue;
        [NonSerialized] bool mHasValue;
        [NonSerialized] public Type expectedType = typeof(object);

        public Parameter() { }
        public Parameter(UnityEngine.Object obj) { this.obj = obj; }
        public Parameter(object val) { value = val; }

        public object value
        {
            get
            {
                if (mHasValue) return mValue;
                if (literal != null) return ParseLiteral(literal, expectedType);
                if (obj is GameObject go && typeof(Component).IsAssignableFrom(expectedType)) return go.GetComponent(expectedType);
                if (obj is Component c && expectedType == typeof(GameObject)) return c.gameObject;
                return obj;
            }
            set { mValue = value; mHasValue = true; }
        }

        internal object ValueFor(Type type)
        {
            expectedType = type;
            object v = value;
            if (v == null || type.IsInstanceOfType(v)) return v;
            if (v is IConvertible && (type.IsPrimitive || type.IsEnum || type == typeof(string)))
                return type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(v, CultureInfo.InvariantCulture)) : Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            return v;
        }

        static object ParseLiteral(string text, Type type)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return text.Substring(1, text.Length - 2);
            if (bool.TryParse(text, out bool b)) return b;
            if (type == typeof(object) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                return type == typeof(object) ? (object)(float)d : d;
            return text;
        }
    }

    public static EventDelegate current;

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] mParameters;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

    MethodInfo method
    {
        get
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return null;
            int count = mParameters != null ? mParameters.Length : 0;
            MethodInfo found = null;
            for (Type t = target.GetType(); t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && (found == null || m.GetParameters().Length == count)) found = m;
            return found;
        }
    }

    // The method's parameters, grown to the method's parameter count so callers can write them by index.
    public Parameter[] parameters
    {
        get
        {
            MethodInfo m = method;
            if (m == null) return mParameters ?? (mParameters = new Parameter[0]);
            ParameterInfo[] ps = m.GetParameters();
            if (mParameters == null || mParameters.Length < ps.Length)
            {
                var list = new Parameter[ps.Length];
                for (int i = 0; i < ps.Length; ++i)
                    list[i] = mParameters != null && i < mParameters.Length ? mParameters[i] : new Parameter { expectedType = ps[i].ParameterType };
                mParameters = list;
            }
            return mParameters;
        }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        MethodInfo m = method;
        if (m == null)
        {
            if (target != null) Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
            return false;
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null : new object[ps.Length];
        for (int i = 0; i < ps.Length; ++i)
        {
            Type type = ps[i].ParameterType;
            Parameter p = mParameters != null && i < mParameters.Length ? mParameters[i] : null;
            object v = p != null ? p.ValueFor(type) : null;
            args[i] = v == null && type.IsValueType ? Activator.CreateInstance(type) : v;
        }
        EventDelegate prev = current;
        current = this;
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
        finally { current = prev; }
        return true;
    }

    public override string ToString()
    {
        if (mCallback != null) return mCallback.Method.Name;
        return target != null ? target.GetType().Name + "." + methodName : methodName;
    }

    // Runs every delegate of the list; one that fails is logged and the rest still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception e) { Debug.LogException(e); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
            }
            // No delegate is ever removed here, whereas NGUI drops a one-shot delegate from the
            // list once it has run; this stub has no one-shot delegates.
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        // This always appends, even when the list already holds the same callback, and a null list
        // throws here. NGUI's Add returns the existing delegate for a duplicate and logs a warning
        // for a null list.
        list.Add(del);
        return del;
    }

    // View value: "Path/To/Object.Method(arg, ...)"; an arg is a path (GameObject or, by the method's parameter type,
    // its component), a number, true/false or a "string". The target is the component on the object owning the method.
    public static object ParseViewValue(string text, Func<string, Type, object> resolve)
    {
        text = text.Trim();
        if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2).Trim();
        if (text.Length == 0) return null;
        int open = text.IndexOf('(');
        string head = open < 0 ? text : text.Substring(0, open);
        int dot = head.LastIndexOf('.');
        var del = new EventDelegate { methodName = head.Substring(dot + 1).Trim() };
        var go = resolve(dot < 0 ? "" : head.Substring(0, dot).Trim(), typeof(GameObject)) as GameObject;
        if (go != null)
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                for (Type t = mb.GetType(); t != null && del.target == null; t = t.BaseType)
                    if (t.GetMethod(del.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) del.target = mb;
        var args = new List<Parameter>();
        if (open >= 0)
        {
            string inner = text.Substring(open + 1, Math.Max(0, text.LastIndexOf(')') - open - 1));
            foreach (string raw in SplitArgs(inner))
            {
                string a = raw.Trim();
                bool literal = a.StartsWith("\"") || bool.TryParse(a, out _) ||
                    double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                args.Add(literal ? new Parameter { literal = a } : new Parameter(resolve(a, typeof(GameObject)) as UnityEngine.Object));
            }
        }
        del.mParameters = args.ToArray();
        return del;
    }

    static List<string> SplitArgs(string s)
    {
        var list = new List<string>();
        if (s.Trim().Length == 0) return list;
        bool quoted = false;
        int start = 0;
        for (int i = 0; i < s.Length; ++i)
        {
            if (s[i] == '"') quoted = !quoted;
            else if (s[i] == ',' && !quoted) { list.Add(s.Substring(start, i - start)); start = i + 1; }
        }
        list.Add(s.Substring(start));
        return list;
    }
}

using System;
using UnityEngine;

/// <summary>
/// A designer-wired value. getType tells callers what getValue returns; setValue applies a value
/// of that type.
/// </summary>
public class ScriptVariable : MonoBehaviour
{
    public virtual object getValue()
    {
        return null;
    }

    public virtual void setValue(object obj)
    {
    }

    public virtual Type getType()
    {
        return typeof(object);
    }
}

/// <summary>Holds any object, e.g. the data of one list item.</summary>
public class ObjectVariable : ScriptVariable
{
    public object value;

    public override object getValue()
    {
        return value;
    }

    public override void setValue(object obj)
    {
        value = obj;
    }
}

/// <summary>
/// Names the variables that receive a window's show arguments: argument i goes to every variable
/// whose name is the name of parameter i of the method "&lt;window&gt;OnShow".
/// </summary>
public class OnShowUIParams : MonoBehaviour
{
    [Serializable]
    public class ShowParam
    {
        public string name;
        public ScriptVariable variable;
    }

    public ShowParam[] showParams = new ShowParam[0];
}

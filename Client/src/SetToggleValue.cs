/*
 * Sets a UIToggle from a Boolean ScriptVariable, or from the value field when no variable is
 * assigned.
 */
using System;


public class SetToggleValue : ScriptAction
{
    public UIToggle Toggle;
    public ScriptVariable Variable;
    public Boolean value;

    protected override void RunImp()
    {
        if (Variable == null)
        {
            Toggle.Set(value);
            return;
        }

        // A variable of any other type is logged and leaves the toggle unchanged.
        if (Variable.getType() != typeof(Boolean))
        {
            base.LogError("invalid variable type!");
            return;
        }
        Toggle.Set((Boolean)Variable.getValue());
    }

}

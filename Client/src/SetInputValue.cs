/*
 * Copies a string ScriptVariable into a UIInput's text; a missing variable is skipped quietly and
 * a non-string type is logged.
 */
using System;



public class SetInputValue : ScriptAction
{
    public UIInput Input;
    public ScriptVariable Variable;
    public Boolean value;



    protected override void RunImp()
    {
        if (Variable == null)
        {
            return;
        }

        if (Variable.getType() != typeof(String))
        {
            base.LogError("invalid variable type!");
            return;
        }
        Input.value = (String)Variable.getValue();
    }

}

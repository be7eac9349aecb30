/*
 * Writes a ScriptVariable's value into a UILabel's text, and logs and stops when the label or the
 * variable is missing.
 */
using System;

public class SetLabelValue : ScriptAction
{
    public UILabel Label;
    public ScriptVariable Variable;
    public Boolean stringType = true;

    public Boolean enableNullValue;//是否有时候会出现null的情况
    protected override void RunImp()
    {
        if (Label == null)
        {
            base.LogError("null Label!");
            return;
        }

        if (Variable == null)
        {
            base.LogError("null variable!");
            return;
        }

        // A null value is logged unless enableNullValue is set; in both cases the label keeps its
        // old text.
        if (Variable.getValue() == null)
        {
            if(!enableNullValue)
            {
                base.LogError("null variable value!");
            }
            return;
        }

        // With stringType off, any type is shown through ToString, so an int 5 shows as "5".
        if (stringType && Variable.getType() != typeof(String))
        {
            base.LogError("invalid variable type!");
            return;
        }

        Label.text = Variable.getValue().ToString();
    }



}

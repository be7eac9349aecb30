/*
 * Copies a string script variable's value into a UI sprite's name, logging an error and stopping
 * if the variable is missing or not a string.
 */
using System;


public class SetSpriteName : ScriptAction
{
    public UISprite Sprite;
    public ScriptVariable Variable;

    protected override void RunImp()
    {
        if (Variable == null)
        {
            base.LogError("null variable!");
            return;
        }

        if (Variable.getType() != typeof(String))
        {
            base.LogError("invalid variable type!");
            return;
        }
        // Concatenating with an empty string turns a null value into an empty name rather than
        // null.
        Sprite.spriteName = "" + Variable.getValue();
    }

}

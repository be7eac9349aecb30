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
        // The sprite name is the variable object's string form, not what getValue returns.
        Sprite.spriteName = "" + Variable;
    }

}

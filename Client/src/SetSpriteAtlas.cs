/// <summary>
/// Assigns a UIAtlas held in a ScriptVariable to a UISprite; any other declared type is logged and
/// leaves the sprite unchanged.
/// </summary>
public class SetSpriteAtlas : ScriptAction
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

        if (Variable.getType() != typeof(UIAtlas))
        {
            base.LogError("invalid variable type!");
            return;
        }
        Sprite.atlas = (UIAtlas)Variable.getValue();
    }

}

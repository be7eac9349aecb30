/*
 * Sets a UISprite's color to the configured Color32 tint when the action runs.
 */
using UnityEngine;

public class SetSpriteColorTint : ScriptAction
{
    public UISprite Sprite;
    public Color32 colorTint;

    protected override void RunImp()
    {
        Sprite.color = colorTint;
    }

}

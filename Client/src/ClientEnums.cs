/// <summary>
/// Guide bubbles by id; GuideBubble stores "Guide_" + the number once a guide is done.
/// </summary>
public enum GuideBubbleType
{
    None = 0,
}

/// <summary>
/// Where SetRenderQueue puts its materials: above or below the draw calls of its panel, or at
/// its own fixed queue.
/// </summary>
public enum ENUM_RENDER_TYPE
{
    E_HIGHER_THAN_PANEL,
    E_LOWER_THAN_PANEL,
    E_ABSTRACT,
}

/// <summary>
/// Scenes by kind; the values are Scene table ids, as GameSceneManager.ChangeScene takes them.
/// Normal_Gameplay is the scene outside the mini games, where the login screen lives.
/// </summary>
public enum GameSceneType
{
    Normal_Gameplay = (int)GameSceneManager.SceneType.LOGIN,
}
